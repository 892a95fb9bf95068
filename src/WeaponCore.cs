using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;

/// <summary>
/// These setters change the Time class below, not UnityEngine.Time.
/// </summary>
public class TimeManager
{
    static Dictionary<UnityBehaviour, System.DateTime> Times = new Dictionary<UnityBehaviour, System.DateTime>();

    static float previousTimeScale = 1;

    public static void SlowTime(float slowDownAmount)
    {
        Time.timeScale = slowDownAmount;
    }

    public static void IncreaseTime(int multiplier)
    {
        Time.timeScale = multiplier;
    }

    public static void StopTime()
    {
        if (Time.timeScale != 0)
        {
            previousTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
    }

    public static void ReleaseTime()
    {
        // Restores the scale saved by StopTime. If none was saved, this restores 1.
        if (Time.timeScale == 0)
        {
            Time.timeScale = previousTimeScale;
        }
    }

    /// <summary>
    /// Wall-clock seconds since this owner's last call. The first call, or the first call after
    /// Reset, returns 0.
    /// </summary>
    public static float DeltaTime(UnityBehaviour own)
    {
        float delta = 0;

        if (Times.ContainsKey(own))
        {
            delta = (float)(System.DateTime.Now - Times[own]).TotalSeconds;
            Times[own] = System.DateTime.Now;
        }
        else
        {
            Times.Add(own, System.DateTime.Now);
        }

        return delta;
    }

    public static void Reset(UnityBehaviour own)
    {
        Times.Remove(own);
    }
}
/// <summary>
/// In these files, Time resolves to this class rather than UnityEngine.Time. timeScale starts at 0,
/// so deltaTime is 0 until a TimeManager setter runs.
/// </summary>
public class Time
{
    public static float timeScale { get; set; }

    public static float time { get { return UnityEngine.Time.time; } }

    public static float deltaTime { get { return UnityEngine.Time.deltaTime * timeScale; } }
}
