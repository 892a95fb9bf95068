/*
 * A ground unit that, once the base accepts an objective, turns its first weapon's muzzle pitch
 * and tower yaw toward the weapon's target, one part after the other. SetObjective computes start
 * and goal rotations, Update advances two interpolation factors from 0 past 1 and hands control
 * between the muzzle and tower phases, and IsTargetingNow reports whether either phase is active.
 * When the objective is cleared or the unit moves on, both parts turn back to identity while route
 * navigation is paused, and a coroutine re-enables navigation after the combined animation time.
 */
using UnityEngine;
using System.Collections;

public class M109GroundUnit : GroundUnitBase
{
	#region Member
	/// <summary>
	/// Interpolation factor gained per second; at 0.2 a full tower turn takes 5 seconds.
	/// </summary>
	public float TowerRotationSpeed = 0.2f;
	/// <summary>
	/// At 0.3 a full muzzle turn takes about 3.33 seconds.
	/// </summary>
	public float MuzzleRotationSpeed = 0.3f;
	/// <summary>
	/// Phase flags that Update passes between; both can advance in the single frame where the
	/// muzzle phase hands over to the tower.
	/// </summary>
	private bool startAnimationTower = false;
	private bool startAnimationMuzzle = false;
	private Quaternion initialTowerRotation;
	private Quaternion initialMuzzleRotation;
	private Quaternion targetTowerRotation;
	private Quaternion targetMuzzleRotation;
	private GroundUnitWeapon weapon;
	/// <summary>
	/// Lerp factors reset to 0 by GetTargetRotations; a value above 1 means that part has finished.
	/// </summary>
	private float tTower;
	private float tMuzzle;
	#endregion
	#region Override
	public override bool IsTargetingNow
	{
		get
		{
			return startAnimationMuzzle || startAnimationTower;
		}
	}

	public override void Init(StageRank unitRank)
	{
		base.Init(unitRank);
		// Only the first weapon is animated, so this assumes base Init leaves at least one weapon.
		weapon = weapons[0];
	}

	public override void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
	{		
		// Only base handling runs; route movement is not resumed here.
		base.TriggerZoneReached(movementTarget, reachedObject);
	}
	
	public override bool SetObjective(GroundUnitObjective objective)
	{
		// Rotations are recomputed only when the base accepts the objective, so a rejected
		// objective leaves any running animation untouched.
		if (base.SetObjective(objective))
		{
			GetTargetRotations();
			return true;	
		}
		return false;
	}

	
	protected override void Update()
	{
		base.Update();
		
		//Turn muzzle
		if (startAnimationMuzzle == true)
		{
			// A missing transform list pushes the factor past 1 so the phase ends this frame.
			if (weapon.MuzzleOfWeaponLODSTransforms != null)
			{
				tMuzzle += Time.deltaTime * MuzzleRotationSpeed;
				// Quaternion.Lerp clamps its factor, so overshooting 1 simply holds the goal
				// rotation.
				Quaternion newRot = Quaternion.Lerp(initialMuzzleRotation, targetMuzzleRotation, tMuzzle);
				foreach(Transform muzzle in weapon.MuzzleOfWeaponLODSTransforms)
				{
					muzzle.localRotation = newRot;
				}
			}
			else 
				tMuzzle = 2.0f;
			
			// When finished, hands over to the tower only if the tower's turn is still incomplete.
			if (tMuzzle > 1.0)
			{
				startAnimationTower = (tTower < 1.0f) ? true : false;
				startAnimationMuzzle = false;
			}
		}
		
		//Turn tower
		if (startAnimationTower == true)
		{
			if (weapon.TowerOfWeaponLODTransforms != null)
			{
				tTower += Time.deltaTime * TowerRotationSpeed;			
				Quaternion newRot = Quaternion.Lerp(initialTowerRotation, targetTowerRotation, tTower);
				foreach(Transform tower in weapon.TowerOfWeaponLODTransforms)
				{
					tower.localRotation = newRot;
				}
			}
			else 
				tTower = 2.0f;
			
			// When finished, returns to the muzzle phase if it is incomplete, as on the way back
			// to the route, where only the tower flag starts out set.
			if (tTower > 1.0)
			{
				startAnimationTower = false;
				startAnimationMuzzle = (tMuzzle < 1.0f) ? true : false;
			}
		}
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
			timeout = clip.length;
		}		
		
		StopCoroutine("BackToRouteAfterAni");
		base.Die(timeout);
	}
	#endregion
	#region Private
	private void GetTargetRotations()
	{
		int weaponIndex = 0;
		
		//Set initial directions
		initialTowerRotation = weapon.TowerOfWeaponLODTransforms[weaponIndex].localRotation;
		initialMuzzleRotation = weapon.MuzzleOfWeaponLODSTransforms[weaponIndex].localRotation;
		
		tMuzzle = 0;
		tTower = 0;
				
		if (Objective != null) 
		{
			if (Objective.ObjectiveState == GroundUnitObjectiveState.DestroyingMinorTargets 
				|| Objective.ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget)
			{
				if (weapon.Target != null)
				{
					// The muzzle turns first; the tower follows when the muzzle phase ends.
					startAnimationMuzzle = true;
					
					//Horizontal direction on target
					weapon.TowerOfWeaponLODTransforms[weaponIndex].LookAt(weapon.Target.AimPoint);
					targetTowerRotation = weapon.TowerOfWeaponLODTransforms[weaponIndex].localRotation;
					Vector3 euler = targetTowerRotation.eulerAngles;
					euler.x = 0;
					euler.z = 0;
					targetTowerRotation = Quaternion.Euler(euler);	
					
					/* Vertical direction on target
					*
					* 			-.B
					*		   - :	
					*		-	  h :  :
					*       :     :  :
					* 		:     : P:
					*     P------a-----x-------T
					*  createPoint    c
					*/
					Vector3 createPoint = (weapon.TowerOfWeaponLODTransforms[weaponIndex].position + weapon.Target.AimPoint) / 2;
					// The point lies above the midpoint at a height equal to the tower-to-target
					// distance; e.g. tower at the origin and target at (10,0,0) give (5,10,0), an
					// elevation of about 63 degrees.
					Vector3 x = createPoint + (weapon.TowerOfWeaponLODTransforms[weaponIndex].position - weapon.Target.AimPoint).magnitude * Vector3.up;
					weapon.TowerOfWeaponLODTransforms[weaponIndex].LookAt(x);
					targetMuzzleRotation = weapon.TowerOfWeaponLODTransforms[weaponIndex].localRotation;
					// Only the pitch is kept for the muzzle goal.
					euler = targetMuzzleRotation.eulerAngles;
					euler.y = 0;
					euler.z = 0;
					targetMuzzleRotation = Quaternion.Euler(euler);
					
					//reset tower rotaion
					weapon.TowerOfWeaponLODTransforms[weaponIndex].localRotation = initialTowerRotation;
				}
			}
		}
		
		//Back to route surface
		if (Objective == null || Objective.ObjectiveState == GroundUnitObjectiveState.MovingToNextTriggerZone)
		{
			// The tower turns first here; when it finishes, Update starts the muzzle because
			// tMuzzle is still 0.
			startAnimationTower = true;
			movenetsAI.enabled = false;

			targetMuzzleRotation = targetTowerRotation = Quaternion.identity; 
			// Coroutines cannot start on an inactive GameObject. With the default speeds the wait
			// is 1/0.2 + 1/0.3 ≈ 8.33 seconds, the tower phase followed by the muzzle phase.
			if (gameObject.activeSelf)
				StartCoroutine(BackToRouteAfterAni(1.0f / TowerRotationSpeed + 1.0f / MuzzleRotationSpeed));
		}
	}
	
	IEnumerator BackToRouteAfterAni(float aniTime)
	{
		yield return new WaitForSeconds(aniTime);
		movenetsAI.enabled = true;
		movenetsAI.SetNavigationAllowed(true);
	}
	
	private void OnDisable()
	{
	}
	#endregion
}
