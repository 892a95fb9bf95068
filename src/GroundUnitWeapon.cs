using UnityEngine;

/// <summary>
/// Enemy unit weapon: picks its target, rolls the hit by distance and fires pooled projectiles at
/// its rate. Under mind control it shoots the other units of the wave.
/// </summary>
public class GroundUnitWeapon : WeaponBase
{
    public GroundUnitsWeapons WeaponType;

    /// <summary>
    /// Smoke and shot points: first for high quality models, second for low.
    /// </summary>
    public Transform[] EffPointLODTransforms;
    public Transform[] MuzzleOfWeaponLODSTransforms;
    public Transform[] TowerOfWeaponLODTransforms;

    /// <summary>
    /// How far a missed shot goes past its target.
    /// </summary>
    public float MissScatter = 5f;

    private GroundunitWeaponInfo info;
    private UnitBase owner;
    private bool ownerSearched;
    private bool friendlyFire;
    private float shootingTimeout;

    public override WeaponsFraction Fraction
    {
        get { return WeaponsFraction.GroundUnit; }
    }

    public UnitBase Owner
    {
        get
        {
            if (!ownerSearched)
            {
                owner = GetComponent<UnitBase>();
                ownerSearched = true;
            }
            return owner;
        }
    }

    public GroundunitWeaponInfo Info
    {
        get
        {
            if (info == null)
            {
                info = GroundUnitWeaponHelper.InitWeaponInfo(WeaponType, Owner != null ? Owner.GetDeltaDamage() : 0);
            }
            return info;
        }
    }

    public Vector3 ShootingDirection { get; private set; }

    public IHittable Target
    {
        get { return PickTarget(); }
    }

    /// <summary>
    /// Artillery and tank guns send their shell to the target point, the others a bullet along a direction.
    /// </summary>
    private bool AimsAtPoint
    {
        get
        {
            return WeaponType == GroundUnitsWeapons.m126 || WeaponType == GroundUnitsWeapons.a64
                || WeaponType == GroundUnitsWeapons.m256 || WeaponType == GroundUnitsWeapons.a46;
        }
    }

    public override PlayersWeapons GetPlayerWeaponType()
    {
        Debug.LogError("Function \"GetPlayerWeaponType()\" called on ground unit weapon. check code!");
        return PlayersWeapons.RPK;
    }

    public override GroundUnitsWeapons GetUnitWeaponType()
    {
        return WeaponType;
    }

    public override UnitBase GetUnitOwner()
    {
        return Owner;
    }

    public void FriendlyFire()
    {
        friendlyFire = true;
    }

    public void FriendlyFireEnd()
    {
        friendlyFire = false;
    }

    public Transform GetEffPointTransform(bool highQuality)
    {
        int index = highQuality ? 0 : 1;
        if (EffPointLODTransforms != null && EffPointLODTransforms.Length > index && EffPointLODTransforms[index] != null)
        {
            return EffPointLODTransforms[index];
        }
        return Transform;
    }

    protected virtual IHittable PickTarget()
    {
        if (friendlyFire)
        {
            return GetNearestUnit();
        }
        if (Owner == null)
        {
            return null;
        }
        GroundUnitObjective objective = Owner.Objective;
        if (objective != null && objective.ObjectiveScript != null
            && (objective.ObjectiveState == GroundUnitObjectiveState.DestroyingMinorTargets || objective.ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget))
        {
            return objective.ObjectiveScript;
        }
        // Ally turrets in range draw the fire away from the player's turret.
        foreach (ObjectiveForEnemy ally in MissionManager.AliveAllies)
        {
            if (ally != null && ally.IsActive && ally.AimHitPoints > 0 && (ally.AimPoint - Transform.position).sqrMagnitude < Info.SqrMaxShootingDistance)
            {
                return ally;
            }
        }
        return Owner.TurretTarget;
    }

    /// <summary>
    /// Nearest alive unit of the current wave in range, other than the owner.
    /// </summary>
    protected UnitBase GetNearestUnit()
    {
        UnitBase nearest = null;
        float minSqrDistance = Info.SqrMaxShootingDistance;
        if (MissionManager.CurrentWave != null)
        {
            foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnitsNow)
            {
                if (unit != null && unit != Owner && !unit.IsDead && unit.IsActive)
                {
                    float sqrDistance = (unit.AimPoint - Transform.position).sqrMagnitude;
                    if (sqrDistance < minSqrDistance)
                    {
                        minSqrDistance = sqrDistance;
                        nearest = unit;
                    }
                }
            }
        }
        return nearest;
    }

    void Update()
    {
        shootingTimeout -= Time.deltaTime;
        if (shootingTimeout > 0)
        {
            return;
        }
        GroundUnitBase groundUnit = Owner as GroundUnitBase;
        if (groundUnit != null && groundUnit.IsTargetingNow)
        {
            return;
        }
        IHittable target = Target;
        if (target == null)
        {
            return;
        }
        Transform effPoint = GetEffPointTransform(LodSettings.CurrentModelQuality != ModelQuality.Low);
        Vector3 toTarget = target.AimPoint - effPoint.position;
        float sqrDistance = toTarget.sqrMagnitude;
        if (sqrDistance > Info.SqrMaxShootingDistance || sqrDistance < Info.SqrMinShootingDistance)
        {
            return;
        }
        if (Info.NeedCheckLineOfSight && Physics.Linecast(effPoint.position, target.AimPoint, 16))
        {
            return;
        }

        shootingTimeout = Info.ShootingRate;
        ShootingDirection = effPoint.forward;
        bool hit = Random.value < GroundUnitWeaponHelper.GetAccuracyBySqrDistance(WeaponType, sqrDistance);
        // The artillery shell deals its damage on arrival; for the others it is dealt here.
        if (hit && WeaponType != GroundUnitsWeapons.m126 && WeaponType != GroundUnitsWeapons.a64)
        {
            target.Hit(Info.WeaponDamage);
        }
        Vector3 aim = hit ? target.AimPoint : target.AimPoint + Random.insideUnitSphere * MissScatter;
        GroundUnitWeaponHelper.GroundUnitShoot(this, effPoint.position, AimsAtPoint ? aim : (aim - effPoint.position).normalized);
    }
}
