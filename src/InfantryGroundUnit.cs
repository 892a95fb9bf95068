/*
 * A ground unit that, when killed, turns to a random heading and plays one of three death clips,
 * passing the clip length to the base as the timeout; after each trigger zone it resumes route
 * movement.
 */
using UnityEngine;

public class InfantryGroundUnit : GroundUnitBase
{
	#region Override
	public override void Init(StageRank unitRank)
	{
		base.Init(unitRank);
	}

	protected override void Update()
	{
		base.Update();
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
			// Turns about the up axis by a random whole number from 0 to 359 before the clip
			// starts.
			Transform.RotateAround(Vector3.up, Random.Range(0, 360));
			// The integer overload yields 0, 1 or 2, making each clip equally likely.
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
			// The clip length overrides the caller's timeout for base death.
			timeout = clip.length;
		}
			
		base.Die(timeout);
	}

	public override void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
	{
		base.TriggerZoneReached(movementTarget, reachedObject);
		MoveFromRouteTo(movementTarget);
	}
	#endregion
}
