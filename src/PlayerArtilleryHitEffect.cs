/*
 * On impact, spins the effect to a random angle about its vertical axis, then gives the
 * projectile's damage to each unit found by a sphere sweep using the attached collider's radius.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class PlayerArtilleryHitEffect : HitEffectBase {
    TrailRenderer TrailRend;
    SphereCollider CachedCollider;

    public override void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal) {
        base.Init(parent, layerHit, position, normal);
        
        if (CachedCollider == null) {
            CachedCollider = (SphereCollider) collider;
        }

        Transform.RotateAroundLocal(Vector3.up, Random.Range(0, 360));
        
        // Sweeps upward one unit with layer mask 2048, which is 1 << 11 and so selects only layer
        // 11.
        RaycastHit[] hits = Physics.SphereCastAll(Transform.position, CachedCollider.radius, Vector3.up, 1, 2048);
        foreach (RaycastHit hit in hits) {
            GroundUnitBase unit = hit.collider.gameObject.GetComponent<GroundUnitBase>();
            unit.Hit(parent.Damage);
        }
    }
}
