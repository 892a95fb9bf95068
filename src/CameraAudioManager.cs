/*
 * Plays non-positional sounds whose AudioSource components are all attached to the camera's audio
 * listener object. Its play path prepares the track even while playback is disabled and only holds
 * back the actual Play call.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class CameraAudioManager : BaseAudioManager
{
    /// <summary>
    /// The current manager Volume is copied into the properties, so later Volume changes reach the
    /// track through the Volume setter.
    /// </summary>
    public void PlayAudioClip(AudioEvent audioEvent, bool looped = false, float times = 1, bool needToFade = false, int priority = 128, bool forceRewind = false)
    {
        AudioTrackProperties properties = new AudioTrackProperties();
        properties.Looped = looped;
        properties.Volume = Volume;
        properties.Times = times;
        properties.NeedToFade = needToFade;
        properties.Priority = priority;
        properties.AudioEvent = audioEvent;
        PlayAudioClip(audioEvent, properties, forceRewind);
    }

    /// <summary>
    /// Unlike the base version, the clip is bound to a track even when CanPlay is off, and playback
    /// is never positional.
    /// </summary>
    protected override void  PlayAudioClip(AudioEvent audioEvent, AudioTrackProperties trackProperties, bool forceRewind = false)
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
            if(CanPlay)
            {
                track.Play();
            }
        }
        else if (forceRewind)
        {
            track.Rewind(0.1f);
        }
    }

    /// <summary>
    /// Every track adds another AudioSource to the same listener object, using linear rolloff.
    /// </summary>
    protected override AudioTrack CreateAudioTrack(int emptyTrackIndex)
    {
        GameObject parentObject = GameViewCamera.GetAudioListenerObject();
        AudioSource audioSource = parentObject.AddComponent<AudioSource>();
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        return new AudioTrack(audioSource, parentObject.transform);
    }
}
