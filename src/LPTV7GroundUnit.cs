/*
 * A ground unit that resumes its route after each trigger zone and, on death, stops its current
 * animation and plays one of three random death clips.
 */
using UnityEngine;

public class LPTV7GroundUnit : GroundUnitBase
{
	#region Override
	public override void Init(StageRank unitRank)
	{
		base.Init(unitRank);
	}

	public override void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
	{
		// Base handling receives Vector3.zero instead of the reached target; the real target is
		// used only for MoveFromRouteTo.
		base.TriggerZoneReached(Vector3.zero, reachedObject);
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
			// Integer bounds exclude 3, so each of the three cases is equally likely.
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
			// The base gets the clip's length as its death timeout.
			timeout = clip.length;
		}
			
		base.Die(timeout);
	}
	#endregion
}
