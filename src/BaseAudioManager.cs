/*
 * Manages a fixed-size pool of AudioTrack objects that play clips looked up by AudioEvent, and
 * gives subclasses the hook to create the actual tracks. Tracks are created lazily into the first
 * empty slot, so the array is filled from index 0 with no gaps, and every loop stops at the first
 * null. A play request reuses the track already bound to the event, then an idle track, then an
 * empty slot, and finally takes over the track closest to ending. Volume and CanPlay together
 * switch playback on and off for the whole pool.
 */
using UnityEngine;
using Assets.Scripts.Audio;

/// <summary>
/// Subclasses decide where an AudioSource lives by implementing CreateAudioTrack, and may change
/// how tracks are matched to events or deactivated.
/// </summary>
public abstract class BaseAudioManager
{
    public bool canPlay = true;
    /// <summary>
    /// The setter is private and acts only on an actual change, switching every existing track's
    /// audio source on or off to match.
    /// </summary>
    public bool CanPlay { 
        get
        { return canPlay; }
        private set
        {
            if(canPlay != value)
            {
                canPlay = value;
                foreach (AudioTrack track in Tracks)
                {
                    if (track != null)
                    {
                        track.ActivateAudioSource(canPlay, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sized once per instance from the static limit, so changing MaximumAllowedPlayingObjects
    /// later does not resize managers that already exist.
    /// </summary>
    private readonly AudioTrack[] Tracks = new AudioTrack[MaximumAllowedPlayingObjects];
    public static int MaximumAllowedPlayingObjects = 30;

    protected float volum = 1f;
    public float Volume 
    {
        get { return volum;}
        set
        {
            // The value is clamped to [0, 1] before use. For example, setting 0.05 pauses all
            // playing tracks and then turns CanPlay off, while setting 0.5 afterwards turns
            // CanPlay on, resumes the paused tracks and pushes 0.5 to each track.
            if (volum != value)
            {
                 volum = Mathf.Clamp(value, 0, 1);
                if(volum >= 0.1f)
                {
                    // Resume checks CanPlay, so playback is re-enabled before resuming.
                    if (!CanPlay)
                    {
                        CanPlay = true;
                        ResumeAllAudioClip();
                    }
                    foreach(AudioTrack track in Tracks)
                    {
                        if(track != null)
                        {
                            track.Volume = volum;;
                        }
                    }
                }
                else
                {
                    PauseAllAudioClip();
                }
                // Applied after the pause or volume pass so tracks are deactivated last when
                // volume drops below 0.1.
                CanPlay = volum >= 0.1f;
            }
        } 
    }

    /// <summary>
    /// Only the first track matched to the event is affected, and only if it is playing.
    /// </summary>
    public void StopAudioClip(AudioEvent audioEvent)
    {
        AudioTrack track = GetTrackByEvent(audioEvent);
        if (track != null)
        {
            if (track.IsPlaying)
            {
                track.Stop();
            }
        }
    }

    public void StopAllAudioClip()
    {
        for (int i = 0; i < Tracks.Length; ++i)
        {
            AudioTrack track = Tracks[i];
            if (track == null)
            {
                break;
            }

            if (track.IsPlaying)
            {
                track.Stop();
            }
        }
    }

    public void PauseAllAudioClip()
    {
        for (int i = 0; i < Tracks.Length; ++i)
        {
            AudioTrack track = Tracks[i];
            if (track == null)
            {
                break;
            }

            if (track.IsPlaying)
            {
                track.Pause();
            }
        }
    }

    public void ResumeAllAudioClip()
    {
        if (!CanPlay)
            return;
        for (int i = 0; i < Tracks.Length; ++i)
        {
            AudioTrack track = Tracks[i];
            if (track == null)
            {
                break;
            }
            if (track.IsPaused)
            {
                track.Resume();
            }
        }
    }

    public void PauseAudioClip(AudioEvent audioEvent)
    {
        AudioTrack track = GetTrackByEvent(audioEvent);
        if (track != null)
        {
            if (track.IsPlaying)
            {
                track.Pause();
            }
        }
    }

    /// <summary>
    /// Only drops the references; tracks are not stopped here, and new ones will be created into
    /// the emptied slots.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < Tracks.Length; ++i)
        {
            Tracks[i] = null;
        }
    }

    /// <summary>
    /// Finished tracks stay in their slots after deactivation, so GetFreeAudioTrack can reuse them
    /// once they are neither playing nor paused.
    /// </summary>
    public virtual void DeactivateFinishedTracks()
    {
        for (int i = 0; i < Tracks.Length; ++i)
        {
            AudioTrack track = Tracks[i];
            if (track == null)
            {
                break;
            }

            if (track.IsFinished)
            {
                DeactivateTrack(track);
            }
        }      
    }

    /// <summary>
    /// Meant to be called repeatedly; each call scales a fading track's volume by 0.99, so after
    /// 100 calls it is about 0.37 of where it started.
    /// </summary>
    public void FadeAwayProcessing()
    {
        for (int i = 0; i < Tracks.Length; ++i)
        {
            AudioTrack track = Tracks[i];
            if (track == null)
            {
                break;
            }

            if (track.IsPlaying && true == track.NeedToFade)
            {
                track.Volume *= 0.99f;
            }
        }      
    }

    /// <summary>
    /// When CanPlay is off the request is dropped entirely. A track already playing this event is
    /// not restarted; with forceRewind it is rewound instead.
    /// </summary>
    protected virtual void PlayAudioClip(AudioEvent audioEvent, AudioTrackProperties trackProperties, bool forceRewind = false)
    {
        if(CanPlay)
        {
            AudioTrack track = GetTrackByEvent(audioEvent);
            if (track == null || !track.IsPlaying)
            {
                AudioClip clip = GetAudioClipByEvent(audioEvent);
                if (track == null)
                {
                    track = GetFreeAudioTrack();
                }

                SetAudioClipProperties(track, clip, trackProperties);
                // The result of Globals.Vector3InEqual against Vector3.zero selects between
                // playing at the given position with MaxDistance and a plain Play.
                bool isPositional = Globals.Vector3InEqual(trackProperties.Position, Vector3.zero);
                if (isPositional)
                {
                    track.PlayAtPosition(trackProperties.Position, trackProperties.MaxDistance);
                }
                else
                {
                    track.Play();
                }
            }
            else if (forceRewind)
            {
                track.Rewind(0.1f);
            }
        }
    }

    protected abstract AudioTrack CreateAudioTrack(int emptyTrackIndex);

    protected virtual void SetAudioClipProperties(AudioTrack trackToPlay, AudioClip clip, AudioTrackProperties trackProperties)
    {
        trackToPlay.SetAudioClip(clip, trackProperties);
        bool isPositional = Globals.Vector3InEqual(trackProperties.Position, Vector3.zero);
        trackToPlay.ActivateAudioSource(true, isPositional);
    }

    protected virtual void DeactivateTrack(AudioTrack track)
    {
        track.ActivateAudioSource(false, false);
    }

    protected virtual bool IsEventAudioTrack(AudioTrack track, AudioEvent audioEvent)
    {
        return track.AudioEvent == audioEvent;
    }

    /// <summary>
    /// Order of preference: an existing idle track, then a new track in the first empty slot, and
    /// only when all slots are full, the track with the least TimeToEnd, which is stopped and
    /// handed out.
    /// </summary>
    protected AudioTrack GetFreeAudioTrack()
    {
        int leastTimeIndex;
        float leastTimeToEnd;
        AudioTrack freeTrack = TryToGetFreeAudioTrack(out leastTimeIndex, out leastTimeToEnd);

        if (freeTrack == null)
        { // create new track
            int emptyTrackIndex = GetEmptyTrackIndex();
            if (emptyTrackIndex == -1)
            {
                Tracks[leastTimeIndex].Stop();
                freeTrack = Tracks[leastTimeIndex];
            }
            else
            {
                Tracks[emptyTrackIndex] = CreateAudioTrack(emptyTrackIndex);
                freeTrack = Tracks[emptyTrackIndex];
            }
        }
        return freeTrack;
    }

    private int GetEmptyTrackIndex()
    {
        int result = 0;
        if(Tracks.Length > 0)
            result = -1;
        for (int i = 0; i < Tracks.Length; ++i)
        {
            if (Tracks[i] == null)
            {
                result = i;
                break;
             }
        }

        return result;
    }

    /// <summary>
    /// The value -1 works as an "unset" marker for the least remaining time. The first busy track
    /// always takes it, and later tracks replace it only with a smaller TimeToEnd. For example,
    /// busy tracks with TimeToEnd 3, 1.5 and 4 give index 1.
    /// </summary>
    private AudioTrack TryToGetFreeAudioTrack(out int mostTimeToEndIndex, out float lessTimeToEnd)
    {
        AudioTrack freeTrack = null;
        mostTimeToEndIndex = -1;
        lessTimeToEnd = -1;
        for (int i = 0; i < Tracks.Length; ++i)
        {
            AudioTrack track = Tracks[i];
            if(track == null)
                break;

            if(!track.IsPlaying && !track.IsPaused)
            {
                freeTrack = track;
                break;
            }

            if(Mathf.Abs(lessTimeToEnd + 1) < 0.1 || track.TimeToEnd < lessTimeToEnd)
            {
                mostTimeToEndIndex = i;
                lessTimeToEnd = track.TimeToEnd;
            }
        }
        return freeTrack;
    }

    /// <summary>
    /// Returns null and logs an error when the event was never loaded into AudioSrc.AudioClips.
    /// </summary>
    protected static AudioClip GetAudioClipByEvent(AudioEvent audioEvent)
    {
        AudioClip clip = null;
        if (AudioSrc.AudioClips.ContainsKey(audioEvent))
        {
            clip = AudioSrc.AudioClips[audioEvent].Value;
        }
        else
        {
            Debug.LogError("Error: trying to play audio event \"" + audioEvent.ToString() + "\" which was not loaded (Not initialized in AudioSrc.Init()");
        }
        return clip;
    }

    /// <summary>
    /// Returns the first match in slot order, or null when no filled slot matches.
    /// </summary>
    protected AudioTrack GetTrackByEvent(AudioEvent audioEvent)
    {
        AudioTrack track = null;
        foreach (AudioTrack audioTrack in Tracks)
        {
            if (audioTrack == null)
                break;
            if (IsEventAudioTrack(audioTrack, audioEvent))
            {
                track = audioTrack;
                break;
            }
        }
        return track;
    }
}
