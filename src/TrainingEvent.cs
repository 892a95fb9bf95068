using UnityEngine;

/// <summary>
/// Сласс описывающий событиетуториала
/// </summary>
public class TrainingEvent
{
    /// <summary>
    /// Delay counts down in seconds for Time triggers and is the Invoke delay for Action triggers.
    /// </summary>
    public System.Action TrainingAction;
    public float EventDelay;

    public TrainingTrigerType TrigerType;
}
