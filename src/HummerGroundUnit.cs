/*
 * A ground unit that resumes its route after base trigger-zone handling and, on death, plays a
 * randomly chosen death clip whose length becomes the death timeout.
 */
using UnityEngine;

public class HummerGroundUnit : GroundUnitBase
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
		//Play ani
		if (UnitAnimations != null 
			&& CurrentLod >= 0 
			&& UnitAnimations[CurrentLod] != null)
		{
			//Stop current animation
			UnitAnimations[CurrentLod].Stop();
			
			AnimationClip clip = null;
			// The integer Range call returns 0, 1 or 2, so the three clips are equally likely.
			switch (Random.Range(0, 3))
			{
				case 0:
					clip = UnitAnimations[CurrentLod].GetClip(DeathM);
					break;
				case 1:
					clip = UnitAnimations[CurrentLod].GetClip(Death1);
					break;
				case 2:
					clip = UnitAnimations[CurrentLod].GetClip(Death2);
					break;
				default:
					break;
			}
			UnitAnimations[CurrentLod].Play(clip.name);
			// The clip's length replaces the caller's timeout before the base death runs.
			timeout = clip.length;
		}
			
		base.Die(timeout);
	}
	#endregion
}
