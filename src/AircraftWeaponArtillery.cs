/*
 * Artillery strike whose child shells are scattered around the strike object and flown along its
 * facing each frame. Init places the children randomly and schedules the whole object to
 * deactivate after ten seconds. Update moves each active child and raycasts its step to detect
 * hits.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponArtillery : AircraftSupportWeapon
{
	public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
	{
		base.Init(owner, from, direction, speed, damage);
		ProjectileType = global::ProjectileType.ACSArtillery;

        UnityBehaviour.Active(Transform, false, 10.0f);

		for(int i = 0 ; i < Transform.childCount ; i++)
		{
			Transform child = Transform.GetChild(i);
			
			// Each child starts within a cube of half-width Radius, then is shifted along the
			// flight line by -100 to 99 units. For example, with Radius 5 it starts inside a
			// 10-unit cube, staggered forward or back.
			child.localPosition = new Vector3(UnityEngine.Random.Range(-Info.Radius, Info.Radius),
			UnityEngine.Random.Range(-Info.Radius, Info.Radius), 
			UnityEngine.Random.Range(-Info.Radius, Info.Radius));
			child.forward = Transform.forward;
			child.Translate(Transform.forward * (float)UnityEngine.Random.Range(-100, 100), Space.World);
		}

		AudioManager.PlayAudioClipAtPosition(AudioEvent.Bombfall, Transform.position, 1000f);

		if(RegisterEffects && !effectRegistered)
		{
			effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
		}	
	}

	/// <summary>
	/// Static, so one successful registration covers every artillery instance.
	/// </summary>
	private static bool effectRegistered = false;

	protected override void Update()
	{
		for(int i = 0 ; i < Transform.childCount ; i++)
		{
			Transform child = Transform.GetChild(i);
			if(child.gameObject.activeSelf)
			{
				Vector3 moveVec = child.forward * this.speed * Time.deltaTime;
				child.Translate(moveVec, Space.World);

				RaycastHit hitInfo;
				// The ray spans exactly this frame's step. A child already queued for deactivation
				// is skipped, so each child reports one hit.
				if(RegisterEffects && !UnityBehaviour.IsInActivateList(child) && 
				   Physics.Raycast(child.position, moveVec, out hitInfo, moveVec.magnitude, 535056))
				{
					UnityBehaviour.Active(child, false, 1.5f);
					int hitLayer = hitInfo.collider.gameObject.layer;
					if(hitLayer == 13)
					{
						GroundUnitBuilding gub = hitInfo.collider.gameObject.GetComponent<GroundUnitBuilding>();
						if(gub != null)
						{
							gub.Hit(this);
						}
					}
					else if(hitLayer == 11 || 
					        hitLayer == 9)
					{
						UnitBase unit = hitInfo.collider.gameObject.GetComponent<UnitBase>();
						if(unit != null)
						{
							unit.Hit(this);
						}
					}
					ProjectileHelper.ShowProjectileHitEffect(this, hitInfo.point, hitLayer, hitInfo.normal);
				}
			}
		}
	}
}
