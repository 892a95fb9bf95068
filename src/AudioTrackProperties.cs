/*
 * Plain settings holder that AudioTrack.SetAudioClip copies onto a track; it does not read
 * Position or MaxDistance.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class AudioTrackProperties
{
    public AudioTrackProperties()
    {        
    }

    public bool Looped { get; set; }

    public float Volume { get; set; }

    public float Times { get; set; }

    public bool NeedToFade { get; set; }

    public int Priority { get; set; }

    public Vector3 Position { get; set; }

    public float MaxDistance { get; set; }

    public AudioEvent AudioEvent { get; set; }
}
