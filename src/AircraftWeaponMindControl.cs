/*
 * Turns nearby ground units against their own side for a limited time. Init places the weapon just
 * above the targeted ground point and resets its state, Update captures units in range and drains
 * the lifetime, and Explode releases every captured unit and deactivates the weapon. The lifetime
 * drains in proportion to how many units are held, so a weapon holding none never runs out. An
 * optional on-screen indicator shows the share of lifetime left and is destroyed by Explode, Reset
 * or OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class AircraftWeaponMindControl : AircraftSupportWeapon
{
    public int maxControllingUnits = 5;
    public float lifetime = 150f;

    public GameObject ammoIndicatorPrefab;

    private SupportTurretAmmoTime ammoTime;
    private static bool effectRegistered = false;
    private float elapsed;
    /// <summary>
    /// Static, so all instances share it; each Init recomputes it from the current screen size.
    /// </summary>
    private static Vector2 ScreenDimsHalf;

    /// <summary>
    /// Colliders of the units under control. An entry leaves when its unit dies, which frees a slot
    /// for a new capture.
    /// </summary>
    private HashSet<Collider> currentControlledUnits = new HashSet<Collider>();


    public void Explode()
    {
        // Ends friendly fire only on units that are still alive; dead ones are skipped.
        foreach (Collider currentColl in currentControlledUnits)
        {
            GroundUnitBase unit =  currentColl.GetComponent<GroundUnitBase>();
            if (unit != null && !unit.IsDead)
            {
                unit.FriendlyFireEnd();
            }                        
        }

        ProjectileHelper.ShowProjectileHitEffect(this, Transform.position, 11, Vector3.up);
        UnityBehaviour.Active(Transform, false);

        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }

    public override void Reset()
    {
        base.Reset();

        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);

        this.ProjectileType = global::ProjectileType.ACSMindControl;
        Transform.position = this.targetPointOnGround + Vector3.up;
        Transform.up = Vector3.up;

        // effectRegistered is static, so the effects are registered once for the class. It stays
        // false if registration fails, so the next Init tries again.
        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(this.ProjectileType, this.HitEffects);
        }

        if (ammoIndicatorPrefab != null)
        {
            ammoTime = UnityBehaviour.InstantiateAttach<SupportTurretAmmoTime>(GuiManager.Instance.LifeBarCamera.transform, this.ammoIndicatorPrefab);
        }

        ScreenDimsHalf = new Vector2(Screen.width, Screen.height) / 2f;

        elapsed = 0;
        currentControlledUnits.Clear();
    }

    protected override void Update()
    {
        // Each held unit uses up lifetime at real speed. With 5 units and a lifetime of 150, the
        // weapon explodes after 30 seconds; with none held, elapsed does not grow.
        elapsed += Time.deltaTime * currentControlledUnits.Count;

        if (elapsed > lifetime)
        {
            Explode();
            return;
        }

        if (ammoTime != null)
        {
            Vector3 pos = GameViewCamera.ScreenCoords(Transform.position + Vector3.up * 4);
            // Clamps each axis to half the screen size recorded in Init.
            pos.x = Mathf.Clamp(pos.x, -ScreenDimsHalf.x, ScreenDimsHalf.x);
            pos.y = Mathf.Clamp(pos.y, -ScreenDimsHalf.y, ScreenDimsHalf.y);
            ammoTime.Transform.localPosition = pos;
            // The fill drops from 1 to 0, for example to 0.5 once elapsed reaches 75 of 150.
            ammoTime.fg.fillAmount = 1f - elapsed / lifetime;
        }


        if (currentControlledUnits.Count < maxControllingUnits)
        {
            // Scans only while a slot is free, looking for colliders on layer 11 within 20 units;
            // bosses are skipped below.
            Collider[] colls = Physics.OverlapSphere(Transform.position, 20, 1 << 11);

            foreach (Collider coll in colls)
            {
                if (!currentControlledUnits.Contains(coll))
                {
                    GroundUnitBase gub = coll.GetComponent<GroundUnitBase>();

                    if (gub != null && gub.uClass != UnitClass.Boss)
                    {
                        currentControlledUnits.Add(coll);
                        // The integer Random.Range excludes its upper bound, so each axis gets -1
                        // or 0, giving an offset of -3 or 0 per axis.
                        gub.FriendlyFire(Transform.position + (new Vector3(Random.Range(-1, 1), Random.Range(-1, 1), Random.Range(-1, 1)) * 3));
                        // Removing the handler before adding it keeps a single subscription per
                        // unit, even if the unit is captured again later.
                        gub.OnDied -= gub_OnDied;
                        gub.OnDied += gub_OnDied;
                    }
                }


            }

        }
    }

    void gub_OnDied(UnitBase sender)
    {
        sender.OnDied -= gub_OnDied;
        currentControlledUnits.Remove(sender.collider);
    }



    void OnDestroy()
    {
        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }
}
