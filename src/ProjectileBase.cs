/*
 * Base behaviour for moving and hitscan projectiles. Init places the projectile, stores damage and
 * speed, activates it and applies the firing weapon's modifier. Subclasses then call
 * UpdatePhysics, either each frame or once, to raycast ahead, damage the component on the hit
 * layer and request hit effects from ProjectileHelper. Update destroys objects that were never
 * initialised and deactivates ones that leave the world. Subclasses set ProjectileType before
 * calling base Init, because InitModifiers reads it when it spends a modifier charge.
 */
using UnityEngine;
using Assets.Scripts.Utils;

public class ProjectileBase : UnityBehaviour {
 /// <summary>
 /// Masks are built by shifting 1 by each layer index and OR-ing the results. The world mask adds
 /// water and decor to the unit layers, so raycasts stop on scenery, while overlap checks with the
 /// units mask only collect hunters, ground units and buildings.
 /// </summary>
 protected const int WorldLayerMask = 1 << (int)Layer.WaterSurface | 1 << (int)Layer.EnemyHunters | 1 << (int)Layer.Ground | 1 << (int)Layer.Buildings | 1 << (int)Layer.Decor;
 protected const int UnitsLayerMask = 1 << (int)Layer.EnemyHunters | 1 << (int)Layer.Ground | 1 << (int)Layer.Buildings;

 public Vector3 Direction { get; protected set; }
 public Vector3 Position { get; protected set; }
 public ProjectileType ProjectileType { get; protected set; }
 public float Damage { get { return damage; } }
 protected float damage;
 protected float speed;
 protected bool Inited = false;
 public WeaponBase Owner  { get; protected set; }
 private bool additionalFragmentationDamage = false;
 /// <summary>
 /// Held as a field so subclasses such as VortexRay can raycast into the same hit record.
 /// </summary>
 protected RaycastHit lastHit = new RaycastHit();
 public ModifierEffect ProjectileModifier { get; private set; }

 public bool RegisterEffects = false;
 public ProjectileHitEffects HitEffects = null;

 public virtual void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
 {
  Transform.position = from;
  Direction = direction.normalized;
  this.damage = damage;
  this.speed = speed;
  Active(Transform, true);
  Inited = true;
  enabled = true;
  Owner = owner;
  additionalFragmentationDamage = false;

  // Runs after speed is stored, so the RocketFurious doubling applies to the final speed.
  InitModifiers(owner);
 }
  
 public virtual void SetLockedOntarget(Transform lockon)
 {
  
 }

 public void CheckInfiniteHit()
 {
  RaycastHit hit = new RaycastHit();
  // Casts to the map edge along Direction from Position, not from the transform position, and
  // damages only a helicopter. Any other layer stops the ray with no effect, and the projectile is
  // not disabled.
  if (Physics.Raycast(Position, Direction, out hit, GameContent.GetDistanceToEndOfMap(Position, Direction), WorldLayerMask))
  {
   switch (hit.collider.gameObject.layer)
   {
    case (int)Layer.EnemyHunters:
     Helicopter h = hit.collider.gameObject.GetComponent<Helicopter>();
     if (h != null)
      h.Hit(this);
     break;
   }
  }
 }

 protected void InitModifiers(WeaponBase owner)
 {
  if (owner is Weapon)
  {
   var w = (Weapon)owner;
   ProjectileModifier = w.CurrentModifier;
   // Example: a projectile fired at speed 100 travels at 200 under this modifier.
   if (ProjectileModifier == ModifierEffect.RocketFurious)
   {
    speed *= 2;
   }

   if (ProjectileModifier != ModifierEffect.none)
   {
    // Spends one charge for this projectile type. When the weapon's remaining count for its own
    // projectile type is zero or below, the weapon drops the modifier, so later shots fire plain.
    Profile.Current.ShootModifyier(ProjectileType, ProjectileModifier, MissionManager.IsCampaign);
   }

   if (Profile.Current.GetModifiersCount(w.ProjectileType, ProjectileModifier, MissionManager.IsCampaign) <= 0)
   {
    w.RemoveModifier();
   }
  }
 }


 protected virtual void Update()
 {
  if (!Inited)
  {
   // An object that skipped Init is destroyed on its first frame, and the out-of-world check below
   // still runs in that frame.
   Destroy(gameObject);
  }
  if (GameContent.IsOutOfWorld(Transform.position))
  {
   Active(Transform, false);
  }
 }

 protected virtual void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTimeout = 0)
 {
  UpdatePhysics(Direction, fwdStepMngt, DisableWhenHit, DisableTimeout);
 }

 protected virtual void UpdatePhysics(Vector3 forwardVector, float fwdStepMngt, bool DisableWhenHit = true, float DisableTimeout = 0)
 {
  // A zero step would cast a zero-length ray, so nothing is tested.
  if (fwdStepMngt == 0f)
   return;
  // Only the nearest collider within this step is handled, and the projectile is then disabled
  // when DisableWhenHit is set.
  if (Physics.Raycast(Transform.position, forwardVector, out lastHit, fwdStepMngt, WorldLayerMask))
  {
   int whatWeHit = lastHit.collider.gameObject.layer;

   // When the flag is set, every unit-layer collider within 3 units of the projectile also takes
   // Hit. Init clears the flag on each shot.
   if (additionalFragmentationDamage == true)
   {
    Collider[] hitColliders = Physics.OverlapSphere(Transform.position, 3f, UnitsLayerMask);
    foreach (var hitCollider in hitColliders)
    {
     GroundUnitBase gub = hitCollider.gameObject.GetComponent<GroundUnitBase>();
                
     gub.Hit(this);
                
    }
   }

   switch (whatWeHit)
   {
    case (int)Layer.EnemyHunters:
     Helicopter h = lastHit.collider.gameObject.GetComponent<Helicopter>();
     if (h != null)
      h.Hit(this);
     if (RegisterEffects)
     {
      ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, whatWeHit, lastHit.normal);
     }
     break;
    case (int)Layer.Ground:
     GroundUnitBase gub = lastHit.collider.gameObject.GetComponent<GroundUnitBase>();
     if (gub != null)
      gub.Hit(this);
     if (RegisterEffects)
     {
      // Hits on units with shield energy pass the Default layer, which ProjectileHelper maps to
      // the shield effect prefab.
      if (gub != null && gub.ShieldEnergy > 0)
      {
       ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, (int)Layer.Default, lastHit.normal);
      }
      else
      {
       ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, whatWeHit, lastHit.normal);
      }
     }
     break;
    case (int)Layer.Buildings:
     GroundUnitBuilding bld = lastHit.collider.gameObject.GetComponent<GroundUnitBuilding>();

     // Energy stations show the shield effect even when RegisterEffects is false.
     if (bld is EnergyStation)
     {
      ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, (int)Layer.Default, lastHit.normal);
     }
     if (bld != null)
      bld.Hit(this);
     break;
    case (int)Layer.Decor:
     Explodable explo = lastHit.collider.gameObject.GetComponent<Explodable>();
     if (explo != null)
      explo.Hit();
     break;
    case (int)Layer.WaterSurface:
     if (RegisterEffects)
     {
      // Swamp colliders are recognised by name and switched to the swamp layer value, whose effect
      // is the water prefab. Ordinary water uses the ground prefab.
      if (lastHit.collider.name == "swamp")
      {
       whatWeHit = (int)Layer.WaterSurfaceSwamp;
      }
      ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, whatWeHit, lastHit.normal);
     }
     break;
   }

   if (DisableWhenHit)
   {
    // With a timeout, the component stops updating at once and the timeout is passed on to Active.
    // Without one, the object is deactivated immediately.
    if (DisableTimeout > 0)
    {
     enabled = false;
     UnityBehaviour.Active(Transform, false, DisableTimeout);
    }
    else
    {
     UnityBehaviour.Active(Transform, false);
    }
   }
  }
 }
}
