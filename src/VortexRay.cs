/*
 * Continuous drain beam kept as a single live object. The first instance to wake becomes the
 * static instance, and extra instances forward Init to it and destroy themselves. Show re-aims the
 * beam and restarts its fade while firing continues. Update fades the mesh colour, raycasts up to
 * 1000 units, moves a damager object toward the hit point and damages targets inside its radius
 * each frame. Each hit also charges or damages the player's installed shield, and the damager's
 * colour shows the share of damaging hits.
 */
using System;
using UnityEngine;

public class VortexRay : ProjectileBase
{
    public Transform vortexDamager;
    public Material vortexDamagerMaterial;
    public float timeToAlpha = 2;
    public Color color;
    Mesh projectileMesh;
    float elapsedTime;
    static bool effectRegistered = false;
    public float vortexDamagerRadius = 10f;
    Vector3 vortexTarget;

    public static VortexRay instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {

        // Any other instance passes the shot to the existing one and removes itself, so only the
        // static instance fires.
        if (instance != this)
        {
            instance.Init(owner, from, direction, speed, damage);
            Debug.Log("Warning: vortex ray was instantiated more than 1 time. Destroying this");
            Destroy(gameObject);
            return;
        }

        ProjectileType = ProjectileType.VortexRay;

        base.Init(owner, from, direction, speed, damage * Difficulty.DamageMultiplier);
        Transform.forward = Direction; ;

        elapsedTime = 0;

        if (RegisterEffects)
        {
            if (!effectRegistered)
                effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }

        // Rolls the object a quarter turn (minus pi over 2 radians) about its forward axis.
        Transform.RotateAroundLocal(Transform.forward, (float)-Math.PI / 2f);
        if (projectileMesh == null)
        {
            var mf = gameObject.GetComponent<MeshFilter>();

            if (mf != null)
            {
                // MeshFilter.mesh gives this object its own mesh copy, so the vertex colour
                // changes made in SetColor affect only this beam.
                projectileMesh = mf.mesh;
            }
            else
            {
                Debug.Log("Error: no meshfilter assigned");
            }
        }

        UnityBehaviour.Active(vortexDamager, false);
    }

    /// <summary>
    /// Refreshes aim, position and owner without touching damage or modifiers. It resets the fade,
    /// so repeated calls keep the beam visible. The damager is hidden only when the beam was
    /// inactive.
    /// </summary>
    public void Show(WeaponBase owner, Vector3 from, Vector3 direction)
    {
        Owner = owner;
        Transform.forward = Direction = direction.normalized;
        // Sets the roll to a fixed 90 degrees while keeping the current pitch and yaw.
        Transform.localRotation = Quaternion.Euler(Transform.localRotation.eulerAngles.x, Transform.localRotation.eulerAngles.y, 90);
        Transform.position = from;

        if (!gameObject.activeSelf)
        {
            Active(Transform, true);
            UnityBehaviour.Active(vortexDamager, false);
        }

        elapsedTime = 0;
    }

    protected override void Update()
    {
        // Does not call base Update, so the Inited and out-of-world checks do not apply to this
        // beam.
        elapsedTime += Time.deltaTime;
        color.a = 1 - elapsedTime / timeToAlpha;
        if (projectileMesh != null)
        {
            SetColor(projectileMesh, color);
        }
        if (elapsedTime > timeToAlpha)
        {
            Active(Transform, false);
        }


        Vector3 dist = vortexTarget - vortexDamager.position;
        // Moves the damager by five times its remaining distance per second, so it slows as it
        // nears the target. Example: 10 units away with a 0.02 second frame, it moves 1 unit.
        vortexDamager.Translate(dist * Time.deltaTime * 5, Space.World);

        if (Physics.Raycast(Transform.position, Direction, out lastHit, 1000, WorldLayerMask))
        {

            UnityBehaviour.Active(vortexDamager, true);

            // The target is set after this frame's move, so the damager follows the ray hit one
            // frame behind.
            vortexTarget = lastHit.point;

            Collider[] hitColliders = Physics.OverlapSphere(vortexDamager.position, vortexDamagerRadius, UnitsLayerMask);

            if (hitColliders.Length > 0)
            {

                int shieldedCount = 0;
                foreach (var hitCollider in hitColliders)
                {
                    UnitBase unit = hitCollider.GetComponent<UnitBase>();
                    if (unit != null)
                    {
                        if (unit.ShieldEnergy > 0)
                        {
                            unit.Hit(this);
                            // Shield changes are multiplied by frame time, so Damage acts as a
                            // per-second rate here.
                            Profile.Current.InstalledShield.Charge(Damage * Time.deltaTime);
                        }
                        else
                        {
                            unit.Hit(this);
                            Profile.Current.InstalledShield.Hit(Damage * Time.deltaTime);
                            // The count covers units without shield energy and jammers.
                            shieldedCount++;
                        }
                    }
                    else
                    {
                        // Among buildings, only jammers and energy stations are hit; any other
                        // building is skipped.
                        GroundUnitBuilding bld = hitCollider.GetComponent<GroundUnitBuilding>();
                        if (bld != null)
                        {
                            if (bld is Jammer)
                            {
                                bld.Hit(this);
                                Profile.Current.InstalledShield.Hit(Damage * Time.deltaTime);
                                shieldedCount++;
                            }
                            else if (bld is EnergyStation)
                            {
                                bld.Hit(this);
                                Profile.Current.InstalledShield.Charge(Damage * Time.deltaTime);
                            }
                        }
                    }
                }

                // The denominator includes every collider found, even ones with neither component.
                // Example: 4 colliders with 1 counted give 0.25 and the colour (0.25, 0.375, 0.75,
                // 1).
                float proportion = shieldedCount / (float)hitColliders.Length;
                vortexDamagerMaterial.SetColor("Drain", new Color(proportion, (1 - proportion) / 2, 1 - proportion, 1));
            }
            else
            {
                vortexDamagerMaterial.SetColor("Drain", new Color(1, 1, 1, color.a));
            }
        }
        else
        {
            UnityBehaviour.Active(vortexDamager, false);
        }
    }

    void SetColor(Mesh mesh, Color effColor)
    {

        Color32[] colors = mesh.colors32;
        // A mesh without vertex colours gets a new array with one entry per vertex.
        if (projectileMesh.colors.Length == 0)
        {
            colors = new Color32[projectileMesh.vertexCount];
        }

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = effColor;
        }
        projectileMesh.colors32 = colors;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
