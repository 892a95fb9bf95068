/*
 * Base for movement controllers that predict their displacement over time.
 */
using UnityEngine;

public abstract class MovementAI : UnityBehaviour
{
    public abstract Vector3 GetPositionOffsetAfter(float time);
}
