/*
 * Wraps one Unity AudioSource and its object's Transform, applying AudioTrackProperties through
 * SetAudioClip and then playing, pausing, resuming or stopping it. Pause records the playback
 * position, and Resume seeks back to it after Play. A Times value above one makes the source loop
 * and keeps IsFinished false, while TimeToEnd scales the clip length by Times.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class AudioTrack
{
    public AudioTrack(AudioSource source, Transform transform)
    {
        Source = source;
        gotransf = transform;
    }

    protected AudioSource Source { get; set; }

    public AudioEvent AudioEvent { get; set; }

    public bool NeedToFade { get; set; }

    private float Times { get; set; }

    public bool IsPlaying
    {
        get
        {
            return (Source != null) && (Source.isPlaying);
        }
    }

    public bool IsFinished
    {
        get
        {
            if (Source == null || Source.clip == null)
                return true;

            // When Times is above one, SetAudioClip has turned looping on, so the source never
            // reaches the clip end by itself; such tracks never report finished here.
            if (Times > 1f)
                return false;

            return Source.time >= Source.clip.length;
        }
    }

    protected float pauseTime;
    protected bool paused;

    private Transform gotransf;

    public bool IsPaused
    {
        get { return paused; }
        private set
        {
            paused = value;
            if (paused)
                pauseTime = Source.time;
        }
    }

    public float TimeToEnd
    {
        get
        {
            float length;
            // For example, a 2 s clip with Times 3 gives 6 s in total; at Source.time 1.5 that
            // leaves 4.5. A Times of 0 or less counts a single clip length.
            if (Times > 0f)
                length = Source.clip.length * Times;
            else
                length = Source.clip.length;

            return length - Source.time;
        }
    }

    public float Volume
    {
        get { return Source.volume; }
        set { Source.volume = value; }
    }

    public void SetAudioClip(AudioClip clip, AudioTrackProperties trackProperties)
    {
        Source.clip = clip;
        Volume = trackProperties.Volume;
        Source.rolloffMode = AudioRolloffMode.Linear;
        Source.loop = trackProperties.Looped || trackProperties.Times > 1.0f;
        NeedToFade = trackProperties.NeedToFade;
        Times = trackProperties.Times;
        Source.priority = trackProperties.Priority;
        AudioEvent = trackProperties.AudioEvent;
    }

    public void Play()
    {
        Source.Play();
        IsPaused = false;
    }

    public void Resume()
    {
        // Playback restarts only on an active object. The seek comes after Play so that the
        // restored position applies to the started source.
        if (gotransf.gameObject.activeSelf)
        {
            Source.enabled = true;
            Source.Play();
            Source.time = pauseTime;
        }
        IsPaused = false;
    }

    public void Rewind(float time)
    {
        Source.time = time;
    }

    public void PlayAtPosition(Vector3 position, float maxDistance = 500)
    {
        // Comparing squared distances avoids a square root. With the default 500, a position whose
        // squared distance exceeds 250000 is skipped without moving or playing the source.
        if (GameViewCamera.SqrDistanceToMe(position) > maxDistance * maxDistance)
        {
            return;
        }

        gotransf.position = position;
        Source.maxDistance = maxDistance;
        Source.Play();
        IsPaused = false;
    }

    public void ActivateAudioSource(bool isActive, bool isGlobalActivation)
    {
        if (isGlobalActivation)
        {
            UnityBehaviour.Active(gotransf, isActive, true);            
        }
        else if (Source != null)
        {
            Source.enabled = isActive;
        }
    }

    public void Stop()
    {
        Source.Stop();
        IsPaused = false;
    }

    public void Pause()
    {
        Source.Pause();
        IsPaused = true;
    }
}
