using System.Collections;
using UnityEngine;

/// <summary>
/// Alien units neither react to EMP nor move predictably, so targeting aims at their current
/// position.
/// </summary>
public class AlienUnit : UnitBase
{
    /// <summary>
    /// Affects the emp.
    /// </summary>
    /// <returns>The emp.</returns>
    /// <param name="Duration">Duration.</param>
    public override IEnumerator AffectEMP(float Duration)
    {
        // No EMP effect; callers starting this as a coroutine get a null enumerator.
        return null;
    }

    /// <summary>
    /// Gets the position after the specified time.
    /// </summary>
    /// <returns>The position after.</returns>
    /// <param name="time">Time.</param>
    public override Vector3 GetPositionAfter(float time)
    {
        // Predicted position equals the current one, treating the unit as stationary for aiming.
        return Transform.position;
    }
}
