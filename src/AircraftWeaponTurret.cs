/*
 * A ground turret placed just above the targeted point that lives for a fixed time and turns its
 * tower toward the current target of its attached support weapon. It explodes when its time runs
 * out or when anything enters its trigger. An optional indicator on the life-bar camera shows the
 * time left and is destroyed on explosion, Reset or OnDestroy.
 */
using UnityEngine;
public class AircraftWeaponTurret : AircraftSupportWeapon
{
    /// <summary>
    /// The turret only turns its tower; the target it aims at is taken from this weapon.
    /// </summary>
    public SupportWeapon activeTargetWeapon;
    public Transform towerOfTurret;

    public float lifetime = 60f;

    public GameObject ammoIndicatorPrefab;

    private SupportTurretAmmoTime ammoTime;
    private static bool effectRegistered = false;
    private float elapsed;
    private static Vector2 ScreenDimsHalf;

    public void Explode()
    {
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

        this.ProjectileType = global::ProjectileType.ACSTurret;
        Transform.position = this.targetPointOnGround + Vector3.up;
        Transform.up = Vector3.up;

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(this.ProjectileType, this.HitEffects);
        }

        if (ammoIndicatorPrefab != null)
        {
            ammoTime = UnityBehaviour.InstantiateAttach<SupportTurretAmmoTime>(GuiManager.Instance.LifeBarCamera.transform, this.ammoIndicatorPrefab);
        }

        ScreenDimsHalf = new Vector2(Screen.width, Screen.height)/2f;

        elapsed = 0;
    }

    protected override void Update()
    {
        // Time runs at real speed whether or not there are targets, so with a lifetime of 60 the
        // turret explodes after 60 seconds.
        elapsed += Time.deltaTime;

        if (elapsed > lifetime)
        {
            Explode();
        }

        if (ammoTime != null)
        {
            Vector3 pos = GameViewCamera.ScreenCoords(Transform.position + Vector3.up * 4);
            // Keeps the indicator within half the screen size recorded in Init. Its fill drops
            // from 1 to 0 over the lifetime.
            pos.x = Mathf.Clamp(pos.x, -ScreenDimsHalf.x, ScreenDimsHalf.x);
            pos.y = Mathf.Clamp(pos.y, -ScreenDimsHalf.y, ScreenDimsHalf.y);
            ammoTime.Transform.localPosition = pos;                      
            ammoTime.fg.fillAmount = 1f - elapsed / lifetime;
        }

        if (activeTargetWeapon != null && activeTargetWeapon.Target != null)
        {
            // towerOfTurret must be assigned whenever the weapon has a target.
            towerOfTurret.LookAt(activeTargetWeapon.Target.Transform);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Explode();
    }

    void OnDestroy()
    {
        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }
}
