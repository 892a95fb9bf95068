/*
 * Fires a salvo in which each child transform is one rocket. Init picks up to one ground target
 * per rocket near the aim point, scatters the rockets around the parent and prepares their
 * effects. Update then steers every still-active rocket toward its target each frame. A rocket
 * that comes within three units of its aim point deactivates, damages a living target and shows a
 * hit effect. Rockets without a target fly to the ground point, or are switched off when
 * AllowMoveWithoutTarget is false.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;

public class AircraftWeaponRockets : AircraftSupportWeapon
{
    public bool AllowMoveWithoutTarget = true;

    public float dampen = 0.04f;
    public float randomDir = 0.01f;
    public float rocketSpeed = 50f;

    private static bool effectRegistered = false;

    /// <summary>
    /// Maps each launched rocket to its target, or to null when it has none; rebuilt on every Init.
    /// </summary>
    private Dictionary<Transform, GroundUnitBase> rocketsTargets = new Dictionary<Transform, GroundUnitBase>();

    private Vector3 randDirVec;


    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);
        // Overrides the speed passed in, so every salvo flies at rocketSpeed.
        this.speed = rocketSpeed;

        rocketsTargets = new Dictionary<Transform, GroundUnitBase>();
        this.ProjectileType = global::ProjectileType.ACSRockets;
        var targetsList = FindTargets(this.Transform.childCount);
        for (int i = 0; i < this.Transform.childCount; i++)
        {
            Transform rocket = this.Transform.GetChild(i);
            // Rockets beyond the number of targets found get null.
            GroundUnitBase target = i >= targetsList.Count ? null : targetsList[i];


            if (target != null || AllowMoveWithoutTarget)
            {
                // Starts at a random point inside a cube whose side is twice Info.Radius around
                // the parent. It is then shifted along the parent's forward by an integer from
                // -100 to 99, so the rockets' start distances differ.
                rocket.localPosition = new Vector3(Random.Range(-this.Info.Radius, this.Info.Radius), Random.Range(-this.Info.Radius, this.Info.Radius), Random.Range(-this.Info.Radius, this.Info.Radius));
                rocket.forward = this.Transform.forward;
                rocket.Translate(this.Transform.forward * Random.Range(-100, 100), Space.World);
                rocketsTargets.Add(rocket, target);  
                var particle = rocket.GetComponentInChildren<ParticleSystem>();
                var trailRenderer = rocket.GetComponentInChildren<TrailRenderer>();

                if (particle == null)
                {
                    Debug.LogWarning("Warning: Aircraft rocket has no ParticleSystem Attached");
                }

                if (trailRenderer == null)
                {
                    Debug.LogWarning("Warning: Aircraft rocket has no TrailRenderer Attached");
                }

                // HD-capable devices keep the particle system and hide the trail; all others hide
                // the particle system and keep the trail.
                if (Version.IsHdCapable)
                {
                    if (particle != null)
                    {
                        particle.Clear();
                        particle.Play();
                    }

                    if (trailRenderer != null)
                    {
                        UnityBehaviour.Active(trailRenderer.gameObject, false);
                    }
                }
                else
                {
                    if (particle != null)
                    {
                        UnityBehaviour.Active(particle.gameObject, false);
                    }
                }
            }
            else
            {
                UnityBehaviour.Active(rocket, false);
            }



        }

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(this.ProjectileType, this.HitEffects);
        }
    }

    protected override void Update()
    {
        foreach (KeyValuePair<Transform, GroundUnitBase> pair in rocketsTargets)
        {
            if(pair.Key.gameObject.activeSelf)
                RocketMove(pair.Key, pair.Value);
        }
    }

    void RocketMove(Transform rocket, GroundUnitBase target)
    {
        Vector3 currSpeed = Vector3.zero;
        // A dead or missing target sends the rocket to the original ground point instead.
        Vector3 targetPos = (target == null || target.IsDead) ? this.targetPointOnGround : target.Transform.position;
        Vector3 direction = (targetPos - rocket.position).normalized;
        // currSpeed starts at zero on every call, so SmoothDamp takes a single step from the
        // current heading toward the target direction, using dampen as the smooth time and speed
        // as the cap.
        rocket.forward = Vector3.SmoothDamp(rocket.forward, direction, ref currSpeed, dampen, speed);
        Vector3 movVec = rocket.forward * speed * Time.deltaTime;

        rocket.Translate(movVec, Space.World);        

        // A squared distance under 9 means the rocket is within 3 units of its aim point.
        if ((rocket.position - targetPos).sqrMagnitude < 9f)
        {
            UnityBehaviour.Active(rocket, false);

            if (target != null && !target.IsDead)
            {
                target.Hit(Info.Damage);
            }

            ShowHitEffect(rocket.position);
        }

        // Adds a small random jitter of up to randomDir per axis to the heading each frame, so the
        // paths wobble.
        randDirVec.x = Random.Range(-randomDir, randomDir);
        randDirVec.y = Random.Range(-randomDir, randomDir);
        randDirVec.z = Random.Range(-randomDir, randomDir);

        rocket.forward += randDirVec;
    }

    void ShowHitEffect(Vector3 position)
    {
        if (RegisterEffects)
        {
            AudioManager.StopAudioClip(AudioEvent.Bombfall);
            ProjectileHelper.ShowProjectileHitEffect(this, position, 4, Vector3.up);
        }        
    }

    List<GroundUnitBase> FindTargets(int targetsCount)
    {
        // Collects living, non-Apache ground units on layer 11 within Info.Radius of the aim
        // point, and returns as soon as targetsCount have been found.
        List<GroundUnitBase> result = new List<GroundUnitBase>(targetsCount);

        var cols = Physics.OverlapSphere(targetPointOnGround, Info.Radius, 1 << 11);

        foreach (Collider col in cols)
        {
            GroundUnitBase unit = col.GetComponent<GroundUnitBase>();
            const UnitName flyType = UnitName.Apache;

            if (unit != null && unit.Health > 0 && unit.UnitType != flyType && !rocketsTargets.ContainsValue(unit))
            {
                result.Add(unit);
            }

            if (result.Count >= targetsCount)
            {
                return result;
            }
        }

        if (result.Count > 0)
        {
            int readyCount = result.Count;
            int i = 0;    

            // When fewer were found than requested, repeats the found units in order to fill the
            // list. With 2 found and 4 needed, it appends result[0] and then result[1]. If none
            // were found, the list stays empty and every rocket gets null.
            while (readyCount < targetsCount)
            {
                if (i > result.Count)
                {
                    i = 0;
                }
                result.Add(result[i]);                
                readyCount++;
                i++;
            }
        }
        return result;
    }

    
}
