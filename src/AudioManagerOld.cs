/*
 * Plays sound by creating AudioSource components and objects directly. It uses two separate paths.
 * Camera sounds get a new AudioSource on the listener object, tracked in staticClips with at most
 * one live source per event. Positional sounds draw from a pool of GameObjects capped at ten,
 * tracked in three parallel lists that must stay aligned by index. Update fades flagged camera
 * sources each frame and returns positional objects to the pool when their remaining time runs
 * out. Reset, also run on each level load, destroys all of them.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using Object = UnityEngine.Object;
using AudioEvent = Assets.Scripts.Audio.AudioEvent;

public class AudioManagerOld : UnityBehaviour
{
    /// <summary>
    /// Pool size above which GetAudioObject reuses idle objects or takes over the oldest playing
    /// one.
    /// </summary>
    private static readonly int MaximumAllowedPlayingObjects = 10;

    public static AudioManagerOld Instance { get; private set; }

    /// <summary>
    /// Becomes false when SoundVolume is set to 0 and true again for any other value in range or on
    /// Init; both play methods do nothing while it is false.
    /// </summary>
    public static bool CanPlay { get; private set; }

     /// <summary>
     /// The setter changes the global AudioListener volume and ignores values outside 0..1; the
     /// getter reports 1 whatever was set.
     /// </summary>
     public static float SoundVolume
    {
        get { return 1f; }
        set
        {
            if (value >= 0f && value <= 1f)
            {
                AudioListener.volume = value;

                CanPlay = value == 0f ? false : true;
            }
        }
    }

    /// <summary>
    /// These three lists hold one positional sound per index (event, its object, seconds left);
    /// every add and remove must touch all three at the same index.
    /// </summary>
    private static readonly List<AudioEvent> NowPlayingEvents = new List<AudioEvent>();
    private static readonly List<GameObject> NowPlayingObjects = new List<GameObject>();
    private static readonly List<float> NowPlayingTimeout = new List<float>();
    /// <summary>
    /// Every pooled object created so far, playing or idle; an object is idle when it is not in
    /// NowPlayingObjects.
    /// </summary>
    private static readonly List<GameObject> WholePlayingObjects = new List<GameObject>();
    /// <summary>
    /// Camera-path cache: event to (its AudioSource, whether Update should fade it out).
    /// </summary>
    private static readonly Dictionary<AudioEvent, KeyValuePair<AudioSource, bool>> staticClips = new Dictionary<AudioEvent, KeyValuePair<AudioSource, bool>>(7);


    /// <summary>
    /// Removes the entry and destroys only the AudioSource component, leaving the listener object
    /// itself in place.
    /// </summary>
    public static void StopAudioClip(Assets.Scripts.Audio.AudioEvent audioEvent)
    {
        if (staticClips.ContainsKey(audioEvent))
        {
            if (staticClips[audioEvent].Key != null)
            {
                var source = staticClips[audioEvent].Key;
                staticClips.Remove(audioEvent);
                DestroyImmediate(source);
            }
        }
    }

    public static void FindSmallestLength(Assets.Scripts.Audio.AudioEvent audioEvent, AudioClip clip)
    {
        var findValue = 0f;
        var searchLength = findValue;
        AudioSource g = null;
        if (AudioSrc.AudioClips[audioEvent].Value.length < searchLength)
        {
            g = staticClips[audioEvent].Key;
        }

        if (g != null)
        {
            g.clip = clip;
            g.Play();
        }
    }

    /// <summary>
    /// An event is skipped while its cached source still exists. If the clip is missing,
    /// GetAudioSource returns null and nothing is cached or played.
    /// </summary>
    public static void PlayAudioClip(Assets.Scripts.Audio.AudioEvent audioEvent , bool looped = false, float volume = 1, float times = 1, bool needToFade = false)
    {
        if (CanPlay)
        {
            if (!IsAlreadyPlaying(audioEvent))
            {
                AudioClip clip = GetAudioClipByEvent(audioEvent);

                AudioSource source = GetAudioSource(clip, volume, times, looped);

                if (source != null)
                {
                    AddAudioClipToCache(audioEvent, source, needToFade);

                    if (!looped)
                    {
                        // Non-looped sounds are removed by timer, for example a 2 s clip with
                        // times 3 lasts 6 s. Because times above 1 sets loop, the timer is what
                        // ends the repeats. Once destroyed, the cached source compares equal to
                        // null, so the event can play again.
                        Destroy(source, clip.length*times);
                    }

                    source.Play();
                }
            }
        }
    }

    public static void PlayAudioClipAtPosition(Assets.Scripts.Audio.AudioEvent audioEvent, Vector3 position, float volume = 1, float MaxDistance = 500f)
    {
        if (CanPlay)
        {
            AudioClip clip = null;
            if (AudioSrc.AudioClips.ContainsKey(audioEvent))
            {
                clip = AudioSrc.AudioClips[audioEvent].Value;
            }
            else
            {
                Debug.LogError("Error: trying to play audio event \"" + audioEvent +
                               "\" which was not loaded (Not initialized in AudioSrc.Init()");
                return;
            }

            var mainCamera = GameViewCamera.GetAudioListenerObject();
            if (mainCamera == null)
            {
                return;
            }

            // Sounds farther from the listener than MaxDistance are dropped outright rather than
            // played quietly.
            float distanceFromCamera = Vector3.Distance(position, mainCamera.transform.position);
            if (distanceFromCamera > MaxDistance)
            {
                return;
            }

            int indexof = NowPlayingEvents.IndexOf(audioEvent);
            // A new event takes an object from the pool and appends one aligned entry to each of
            // the three lists.
            if (indexof == -1)
            {
                var audioObject = GetAudioObject(position);
                audioObject.audio.clip = clip;
                audioObject.audio.volume = volume;
                audioObject.audio.maxDistance = MaxDistance;
                audioObject.audio.Play();

                NowPlayingTimeout.Add(clip.length);
                NowPlayingEvents.Add(audioEvent);
                NowPlayingObjects.Add(audioObject);
            }
            else
            {
                // A repeat of an event already playing reuses its object. Its countdown restarts
                // at the full clip length, it moves to the new position, and its play time is cut
                // to 20% of the current value, for example 1.5 s becomes 0.3 s.
                NowPlayingTimeout[indexof] = clip.length;
                NowPlayingObjects[indexof].audio.time -= NowPlayingObjects[indexof].audio.time*0.8f;
                NowPlayingObjects[indexof].transform.position = position;
                NowPlayingObjects[indexof].audio.Play();
            }
        }
    }

    /// <summary>
    /// Destroys every pooled object and cached camera source and empties all collections, so
    /// nothing from the old scene stays tracked.
    /// </summary>
    public static void Reset()
    {
        NowPlayingEvents.Clear();
        NowPlayingTimeout.Clear();

        foreach (var o in WholePlayingObjects)
        {
            if (o != null)
            {
                Destroy(o);
            }
        }

        WholePlayingObjects.Clear();

        foreach (var pair in staticClips.Values)
        {
            if (pair.Key != null)
            {
                Destroy(pair.Key);
            }
        }

        staticClips.Clear();

        foreach (var o in NowPlayingObjects)
        {
            if (o != null)
            {
                Destroy(o);
            }
        }

        NowPlayingObjects.Clear();
    }

    /// <summary>
    /// Overwrites any existing entry, so only the newest source for an event is tracked.
    /// </summary>
    private static void AddAudioClipToCache(Assets.Scripts.Audio.AudioEvent audioEvent, AudioSource source, bool needToFade)
    {
        if (!staticClips.ContainsKey(audioEvent))
        {
            staticClips.Add(audioEvent, new KeyValuePair<AudioSource, bool>(source, needToFade));
        }
        else
        {
            staticClips[audioEvent] = new KeyValuePair<AudioSource, bool>(source, needToFade);
        }
    }

    /// <summary>
    /// Adds a new AudioSource to the listener object on each call; returns null when there is no
    /// listener object or no clip.
    /// </summary>
    private static AudioSource GetAudioSource(AudioClip clip, float volume, float times, bool looped)
    {
        var mainCamera = GameViewCamera.GetAudioListenerObject();
        AudioSource a = null;
        if (mainCamera != null && clip != null)
        {
            a = mainCamera.AddComponent<AudioSource>();
            a.clip = clip;
            a.volume = volume;
            a.rolloffMode = AudioRolloffMode.Linear;
            a.loop = looped || times > 1f;
        }
        return a;
    }

    private static AudioClip GetAudioClipByEvent(Assets.Scripts.Audio.AudioEvent audioEvent)
    {
        AudioClip clip = null;
        if (AudioSrc.AudioClips.ContainsKey(audioEvent))
        {
            clip = AudioSrc.AudioClips[audioEvent].Value;
        }
        else
        {
            Debug.LogError("Error: trying to play audio event \"" + audioEvent +
                           "\" which was not loaded (Not initialized in AudioSrc.Init()");
        }
        return clip;
    }

    private static bool IsAlreadyPlaying(Assets.Scripts.Audio.AudioEvent audioEvent)
    {
        return staticClips.ContainsKey(audioEvent) && staticClips[audioEvent].Key != (AudioSource)null;
    }

    /// <summary>
    /// Order of choice: under the cap, an idle pooled object is reused, otherwise a new one is
    /// created and named by the pool count. At the cap, an idle one is reused. Failing that, the
    /// oldest playing sound (index 0) is stopped and taken over.
    /// </summary>
    private static GameObject GetAudioObject(Vector3 position)
    {
        if (WholePlayingObjects.Count < MaximumAllowedPlayingObjects)
        {
            foreach (var o in WholePlayingObjects)
            {
                if (!NowPlayingObjects.Contains(o))
                {
                    o.transform.position = position;
                    Active(o, true, true);

                    return o;
                }
            }
            
            GameObject newObject = new GameObject("AudioObject_" + WholePlayingObjects.Count);
            newObject.transform.position = position;
            var audioSource = newObject.AddComponent<AudioSource>();
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            WholePlayingObjects.Add(newObject);
            return newObject;
        }
        
        foreach (var o in WholePlayingObjects)
        {
            if (!NowPlayingObjects.Contains(o))
            {
                o.transform.position = position;
                Active(o, true, true);
                return o;
            }
        }

        if (NowPlayingTimeout.Count > 0 && NowPlayingObjects.Count > 0 && NowPlayingEvents.Count > 0)
        {
            // The taken-over entry is removed from all three lists so the caller can append it
            // again at the end with its new event.
            var findOne = NowPlayingObjects[0];
            NowPlayingTimeout.RemoveAt(0);
            NowPlayingObjects.RemoveAt(0);
            NowPlayingEvents.RemoveAt(0);

            findOne.audio.Stop();
            findOne.transform.position = position;
            return findOne;
        }
        else
        {
            Debug.LogError("Incorrect GetAudioObject() behaviour!!!");
            // Created only when the pool is full but no entry is playing; this object is added
            // beyond the cap.
            GameObject newObject = new GameObject("AudioObject_ERROR");
            newObject.transform.position = position;
            var audioSource = newObject.AddComponent<AudioSource>();
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            WholePlayingObjects.Add(newObject);
            return newObject;
        }    
    }

    /// <summary>
    /// The first instance wins and later copies destroy themselves. Init loads clips, enables
    /// playback and empties all static collections so nothing from an earlier instance is tracked.
    /// </summary>
    private void Init(bool force = false)
    {
        if (Instance != null)
        {
            Object.Destroy(gameObject);
            return;
        }

        if (Instance != null && force)
        {
            Object.Destroy(Instance.gameObject);
        }

        AudioSrc.Init();

        CanPlay = true;

        DontDestroyOnLoad(gameObject);

        NowPlayingEvents.Clear();
        NowPlayingObjects.Clear();
        NowPlayingTimeout.Clear();
        WholePlayingObjects.Clear();
        staticClips.Clear();


        Instance = this;

        GameContent.RegisterManager(Instance);
    }

    private void Awake()
    {
        Init();
    }

    private void Update()
    {
    
        foreach (var audioEvent in staticClips)
        {
            // Fading sources lose 1% of volume per frame, so the rate follows frame rate, for
            // example after 100 frames about 0.37 of the starting volume remains.
            if (audioEvent.Value.Value)
            {
                if (audioEvent.Value.Key != null)
                {
                    audioEvent.Value.Key.volume *= 0.99f;
                }
            }
        }

        for (int i = 0; i < NowPlayingTimeout.Count; i++)
        {
            NowPlayingTimeout[i] -= Time.deltaTime;

            // An expired entry is removed from all three lists at the same index. The object is
            // passed to Active before its list entry is removed, while index i still names it.
            if (NowPlayingTimeout[i] < 0f)
            {
                NowPlayingEvents.RemoveAt(i);
                NowPlayingTimeout.RemoveAt(i);
                Active(NowPlayingObjects[i], false, true);
                NowPlayingObjects.RemoveAt(i);
                // Steps back so the element that moved into index i after RemoveAt is checked too.
                i--;
            }
        }
    }

    /// <summary>
    /// Unity calls this after a scene loads; playback then starts from an empty pool and cache.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        Reset();
    }
}
