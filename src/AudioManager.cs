/*
 * Routes all game sound through three channel managers: positional effects, camera-attached
 * effects and music, the last being a second CameraAudioManager instance so music is stopped and
 * scaled apart from effects. The channels are built in the static constructor, so the static play
 * and stop calls work before any scene object exists. StopAllAudioClip and PauseAllAudioClip call
 * methods on Instance, so they need the singleton to have run Awake first. Each frame the
 * singleton advances fades and frees finished tracks on every channel. While in game it also
 * refreshes nearby unit sounds about every four seconds, and it starts, pauses, resumes or stops
 * sound when the game state changes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class AudioManager : UnityBehaviour
{
    /// <summary>
    /// Plays clips at world positions, which PlayAudioClipAtPosition uses for distance-limited
    /// effects.
    /// </summary>
    public static PositionAudioManager PositionAudioManager;
    public static CameraAudioManager CameraAudioManager;
    /// <summary>
    /// Same type as the effects channel but a separate object, so MusicVolume, PlayAudioClipMusic
    /// and its Clear touch only music.
    /// </summary>
    public static CameraAudioManager MusicAudioManager;

    public static AudioManager Instance { get; private set; }

    /// <summary>
    /// Both volumes start at full (1) and are pushed to the channels only when the properties are
    /// set.
    /// </summary>
    private static float effectVol = 1f;
    private static float musicVol = 1f;
    /// <summary>
    /// Seconds counted while in game since the last nearby-unit sound refresh; it keeps its value
    /// while in other states.
    /// </summary>
    private static float timeElapsed;
    
    public static float EffectVolume
    {
        get
        {
            return effectVol;
        }
        // Writes the same value to both effect channels; the music channel is left alone.
        set
        {
            effectVol = value;
            PositionAudioManager.Volume = effectVol;
            CameraAudioManager.Volume = effectVol;
        }
    }

    public static float MusicVolume
    {
        get
        {
            return musicVol;
        }
        set
        {
            musicVol = value;
            MusicAudioManager.Volume = musicVol;
        }
    }

    public static void Clear()
    {
        CameraAudioManager.Clear();
        PositionAudioManager.Clear();
        MusicAudioManager.Clear();
    }

    /// <summary>
    /// Silent is filtered here so callers can pass it to mean "no sound" without reaching a
    /// channel; priority defaults to 128.
    /// </summary>
    public static void PlayAudioClip(Assets.Scripts.Audio.AudioEvent audioEvent, bool looped = false, float times = 1,
        bool needToFade = false, int priority = 128, bool forceRewind = false)
    {
        if (audioEvent != Assets.Scripts.Audio.AudioEvent.Silent)
        {
            CameraAudioManager.PlayAudioClip(audioEvent, looped, times, needToFade, priority, forceRewind);
        }
    }

    public static void PlayAudioClipAtPosition(Assets.Scripts.Audio.AudioEvent audioEvent, Vector3 position,
        float maxDistance = 500, bool looped = false, int priority = 128)
    {
        if (audioEvent != Assets.Scripts.Audio.AudioEvent.Silent)
        {
            PositionAudioManager.PlayAudioClip(audioEvent, position, maxDistance, looped ,priority);
        }
    }

    public static void PlayAudioClipMusic(Assets.Scripts.Audio.AudioEvent audioEvent, bool looped = false,
        float times = 1, bool needToFade = false, int priority = 128)
    {
        if (audioEvent != Assets.Scripts.Audio.AudioEvent.Silent)
        {
            MusicAudioManager.PlayAudioClip(audioEvent, looped, times, needToFade, priority, false);
        }
    }

    /// <summary>
    /// Sent to all three channels, so callers need not know which channel started the event.
    /// </summary>
    public static void StopAudioClip(Assets.Scripts.Audio.AudioEvent audioEvent)
    {
        CameraAudioManager.StopAudioClip(audioEvent);
        PositionAudioManager.StopAudioClip(audioEvent);
        MusicAudioManager.StopAudioClip(audioEvent);
    }

    public static void StopAllAudioClip()
    {
        // Cancels a ResumeAll still pending from an earlier timed pause, so a stop is not undone
        // later.
        Instance.CancelInvoke();
        CameraAudioManager.StopAllAudioClip();
        PositionAudioManager.StopAllAudioClip();
        MusicAudioManager.StopAllAudioClip();
    }

    public static void PauseAllAudioClip(float resumetime = 0)
    {
        // A new pause drops any earlier scheduled resume before possibly scheduling its own.
        Instance.CancelInvoke();
        CameraAudioManager.PauseAllAudioClip();
        PositionAudioManager.PauseAllAudioClip();
        MusicAudioManager.PauseAllAudioClip();
        if (resumetime > 0)
        {
            // Invoke finds the method by name, so this string must match the private ResumeAll
            // method below.
            Instance.Invoke("ResumeAll", resumetime);
        }
    }

    public static void ResumeAllAudioClip()
    {
        CameraAudioManager.ResumeAllAudioClip();
        PositionAudioManager.ResumeAllAudioClip();
        MusicAudioManager.ResumeAllAudioClip();
    }

    /// <summary>
    /// Picks a hit sound by damage band at priority 10, for example damage 20 fails &lt;4 and
    /// &lt;15 and passes &lt;35, playing HitBullet2; damage of 85 or more plays nothing.
    /// </summary>
    public static void PlayHitEvent(float damage)
    {
        if (damage < 4)
        {
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.HitBullet0, false, 1, false, 10);
        }
        else if (damage < 15)
        {
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.HitBullet4, false, 1, false, 10);
        }
        else if (damage < 35)
        {
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.HitBullet2, false, 1, false, 10);
        }
        else if (damage < 65)
        {
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.HitBullet3, false, 1, false, 10);
        }
        else if (damage < 85)
        {
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.HitBullet1, false, 1, false, 10);
        }
    }

    /// <summary>
    /// Runs before any static member is used, so the channel fields are never null when the static
    /// methods run.
    /// </summary>
    static AudioManager()
    {
        PositionAudioManager = new PositionAudioManager();
        CameraAudioManager = new CameraAudioManager();
        MusicAudioManager = new CameraAudioManager();
    }

    protected void Awake()
    {
        Init();
    }

    protected void Update()
    {
        // Each channel first advances its fades and then deactivates tracks that have ended.
        PositionAudioManager.FadeAwayProcessing();
        PositionAudioManager.DeactivateFinishedTracks();

        CameraAudioManager.FadeAwayProcessing();
        CameraAudioManager.DeactivateFinishedTracks();

        MusicAudioManager.FadeAwayProcessing();
        MusicAudioManager.DeactivateFinishedTracks();

        if(GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
        {
            // The refresh fires on the first frame the counter is past 4 seconds; resetting to 0
            // before adding this frame's deltaTime starts the next interval.
            if (timeElapsed > 4f)
            {
                timeElapsed = 0;
                UpdateNearestUnitSounds();
            }

            timeElapsed += Time.deltaTime;
        }
    }

    private void Init(bool force = false)
    {
        // Only the first instance survives; any later copy destroys its own GameObject and
        // registers nothing.
        if (Instance != null)
        {
            Object.Destroy(gameObject);
            return;
        }

        if (Instance != null && force)
        {
            Object.Destroy(Instance.gameObject);
        }

        // Clips are loaded before Instance is published, so nothing can play through the singleton
        // before they exist.
        Assets.Scripts.Audio.AudioSrc.Init();
        Object.DontDestroyOnLoad(gameObject);

        Instance = this;
        
        GameContent.RegisterManager(Instance);

        // Removing before adding keeps the handler registered once even if Init runs again on this
        // object.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    private void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }

    private void UpdateNearestUnitSounds()
    {
        UnitAudio.CheckDistance();
    }

    /// <summary>
    /// Whether the previous state was a pause decides between resuming paused tracks and starting
    /// the level's background music from scratch.
    /// </summary>
    private void GameStateManager_OnGameStateChanged()
    {
        bool isPaused = GameStateManager.PreviousState == GameState.OnPause ||
                        GameStateManager.PreviousState == GameState.ActivePause;

        if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
        {
            // On entering play the menu track is stopped; returning from pause resumes what was
            // paused, otherwise the background event loops on the music channel at priority 0.
            UpdateNearestUnitSounds();
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.TimeAccel, false, 1, false, 0);
            StopAudioClip(Assets.Scripts.Audio.AudioEvent.Menu);
            if (isPaused)
            {
                ResumeAllAudioClip();
            }
            else
            {
                PlayAudioClipMusic(GameContent.GetBackgroundAudioEvent(), true, 1, false, 0);
            }
        }
        else if (GameStateManager.CurrentState == GameState.Menu)
        {
            // Everything is stopped first, so coming from a pause only resumes tracks that
            // survived the stop.
            StopAllAudioClip();
            if (isPaused)
            {
                ResumeAllAudioClip();
            }
            else
            {
                PlayAudioClipMusic(GameContent.GetBackgroundAudioEvent(), true, 1, false, 0);
            }
        }
        else if (GameStateManager.CurrentState == GameState.AircraftTargetingMode || GameStateManager.CurrentState == GameState.SwitchingWeapons)
        {
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.TimeSlow, false, 1, false, 0);
        }
        else if (GameStateManager.CurrentState == GameState.LoadingLevelInProgress)
        {
            // Loading a level empties every channel so no track carries into the new scene.
            Clear();
        }
        else if (GameStateManager.CurrentState == GameState.OnPause || GameStateManager.CurrentState == GameState.ActivePause)
        {
            // Pauses every track and then plays the TimeSlow cue, which starts after the pause and
            // keeps playing.
            PauseAllAudioClip();
            PlayAudioClip(Assets.Scripts.Audio.AudioEvent.TimeSlow, false, 1, false, 0);
        }
        else if(GameStateManager.CurrentState == GameState.StageComplete)
        {
            StopAllAudioClip();
        }
    }

    /// <summary>
    /// Instance target for the timed Invoke scheduled by PauseAllAudioClip.
    /// </summary>
    private void ResumeAll()
    {
        AudioManager.ResumeAllAudioClip();
    }
}
