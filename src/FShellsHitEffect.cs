using Assets.Scripts.Audio;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(SphereCollider))]
/// <summary>
/// Эффект разрывных снарядов от FGT
/// </summary>
public class FShellsHitEffect : HitEffectBase
{
    SphereCollider CachedCollider = null;

	/// <summary>
	/// Also damages every aircraft, unit or jammer on layers 9, 11 and 13 within the sphere
	/// collider's radius.
	/// </summary>
	public override void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal)
	{
        base.Init(parent,  layerHit,  position,  normal);

        // The collider is cast only once; if it is not a SphereCollider a radius of 20 is used.
        if (CachedCollider == null)
            CachedCollider = (SphereCollider)collider;

        //берем всё с колайдерами в радиусе
        Collider[] cachedColliders = Physics.OverlapSphere(Transform.position, 
            CachedCollider == null ? 20 : CachedCollider.radius, 
            (1 << 9)//самолеты
            | (1 << 11)
            | (1 << 13));
        // A collider with a UnitBase is never checked for a Jammer; each collider found counts as
        // a separate hit.
        foreach (Collider collider in cachedColliders)
        {
            //не проверяем tag, для сокращения проверок проверяем сразу каждый компонент

            //проверяем аирюнит
            UnitBase unit = collider.gameObject.GetComponent<UnitBase>();
            if (unit != null)
            {
                // Damage comes from the projectile, so parent must be set by base.Init first.
                unit.Hit(parent);
            }
            else
            {
                //проверяем глушитель
                Jammer j = collider.gameObject.GetComponent<Jammer>();
                if (j != null)
                {
                    j.Hit(parent);
                }
            }
        }
    }

}
