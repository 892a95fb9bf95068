/*
 * Serializable set of five audio events for a player weapon, each defaulting to Silent until
 * assigned.
 */
using Assets.Scripts.Audio;
using UnityEngine;

[System.Serializable]
public class PlayerWeaponAudionEvents
{
    public AudioEvent ShootEvent = AudioEvent.Silent;
    public AudioEvent ShootStartEvent = AudioEvent.Silent;
    public AudioEvent ShootEndEvent = AudioEvent.Silent;
    public AudioEvent RotateEvent = AudioEvent.Silent;
    public AudioEvent InstallEvent = AudioEvent.Silent;
}
