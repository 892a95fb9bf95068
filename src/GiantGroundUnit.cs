/*
 * A ground unit without its own death animation: it passes the timeout straight to the base and
 * resumes route movement after each trigger zone.
 */
using UnityEngine;

public class GiantGroundUnit : GroundUnitBase
{
	#region Override
	public override void Init(StageRank unitRank)
	{
		base.Init(unitRank);
	}

	public override void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
	{
		base.TriggerZoneReached(movementTarget, reachedObject);
		MoveFromRouteTo(movementTarget);
	}

	public override void Die(float timeout = 0)
	{
		base.Die(timeout);
	}
	#endregion
}
