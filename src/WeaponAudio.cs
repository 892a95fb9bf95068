/*
 * Plays reload sound events as a reload progresses, each at most once per reload.
 */
using Assets.Scripts.Audio;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WeaponAudioReloadInfo
{
    public AudioEvent Event; 
    public float StartPrecentTime;
}

public class WeaponAudio : UnityBehaviour
{
    public List<WeaponAudioReloadInfo> ReloadAudioEvents;

    private HashSet<WeaponAudioReloadInfo> playedEvents = new HashSet<WeaponAudioReloadInfo>();

    public void ResetReloadEvents()
    {
        playedEvents.Clear();
    }

    /// <summary>
    /// Fires each event the first time the progress value exceeds its StartPrecentTime. For
    /// example, an entry at 0.5 plays when progress reaches 0.6 and not again until
    /// ResetReloadEvents.
    /// </summary>
    public void UpdateReload(float reloadingPercentTime)
    {
        foreach (WeaponAudioReloadInfo reloadInfo in ReloadAudioEvents)
        {
            if (!playedEvents.Contains(reloadInfo) && reloadingPercentTime > reloadInfo.StartPrecentTime)
            {
                // Uses a non-looped, single-play, non-fading clip with priority 7 and no rewind.
                AudioManager.PlayAudioClip(reloadInfo.Event, false, 1f, false, 7, false);
                playedEvents.Add(reloadInfo);
            }
        }
    }
}
