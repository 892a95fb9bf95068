/*
 * Plays sounds at world positions, creating a separate GameObject with its own linear-rolloff
 * AudioSource for each pool slot.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class PositionAudioManager: BaseAudioManager
{
    /// <summary>
    /// Never forces a rewind. The audible range defaults to 500, and the current manager Volume is
    /// copied into the track.
    /// </summary>
    public void PlayAudioClip(AudioEvent audioEvent, Vector3 position, float maxDistance = 500, bool looped = false, int priority = 128)
    {
        AudioTrackProperties properties = new AudioTrackProperties();
        properties.Position = position;
        properties.Volume = Volume;
        properties.MaxDistance = maxDistance;
        properties.Looped = looped;
        properties.Priority = priority;
        PlayAudioClip(audioEvent, properties, false);
    }

    protected override AudioTrack CreateAudioTrack(int index)
    {
        // The slot index appears in the object name, so each pool slot is identifiable in the
        // scene.
        GameObject go = new GameObject("AudioObject_" + index);
        AudioSource audioSource = go.AddComponent<AudioSource>();
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        return new AudioTrack(audioSource, go.transform);
    }

    /// <summary>
    /// Passes true as the second argument where the base passes false.
    /// </summary>
    protected override void DeactivateTrack(AudioTrack track)
    {
        track.ActivateAudioSource(false, true);
    }
}
