/*
 * Tracks hit points for an object that enemies attack, which is either a turret (it has a Turret
 * component) or some other unit. Damage arrives through Hit; for turrets it first plays a hit
 * sound, passes through the installed shield and may shake the camera. The AimHitPoints setter
 * then clamps the value and runs ObjectiveDestroyed once when it reaches zero, which shows an
 * effect, can swap in a crash model and raises OnDestroyed. Awake calls Init to prepare the crash
 * model, subscribe to stage end and fill hit points. At stage end, survivors pay a bonus and
 * non-turrets are restored.
 */
using UnityEngine;

public class ObjectiveForEnemy : UnityBehaviour, IHittable
{
    public event System.Action<ObjectiveForEnemy> OnDestroyed;

    public GameObject DieEffect;
    public bool DestroyObjectAfterExlode;
    public GameObject CrashModel;
    public Vector3 CrashModelOffset;

    public int StageSavingBonusXP = 100;
    public int StageSavingBonusMoney = 40;
    
    /// <summary>
    /// Created once by Init or at stage end, kept hidden and parented beside this object until
    /// destruction shows it.
    /// </summary>
    private GameObject intsantiatedCrashModel;
    public Vector3 OffsetFromTransformAimPoint = Vector3.zero;
    public Vector3 AimPoint { get { return Transform.position + OffsetFromTransformAimPoint; } }
    float curHP;
    public float MaxHitPoints = 1000;

    #region IHit
    public float AimHitPoints
    {
        get { return curHP; }
        private set
        {
            // Changes are ignored once destroyed, so ObjectiveDestroyed runs only once until Init
            // or stage end clears the flag. Example with MaxHitPoints 1000: curHP 50 hit for 80
            // gives -30, clamped to 0, which triggers destruction; healing 200 at 900 clamps to
            // 1000.
            if (value != curHP && !destroyed)
            {
                curHP = value;
                curHP = Mathf.Clamp(curHP, 0f, MaxHitPoints);

                if (curHP <= 0f)
                    ObjectiveDestroyed();
            }
        }
    }

    public float MaxHp { get { return MaxHitPoints; } }
    /// <summary>
    /// Fraction of maximum, e.g. 250 of 1000 gives 0.25.
    /// </summary>
    public float HitPoints01 { get { return AimHitPoints / MaxHp; } }
    #endregion

    public bool IsTurret { get; private set; }

    /// <summary>
    /// Cache where -1 means not yet read; the first getter call on a turret fills it from
    /// Turret.Sector.
    /// </summary>
    public int turretSector = -1;
    public int TurretSector
    {
        get
        {
            // Non-turrets always report -1, whatever the field holds.
            if (!IsTurret)
                return -1;
            if (turretSector == -1)
            {
                Turret turret = GetComponent<Turret>();
                turretSector = turret.Sector;
            }
            return turretSector;
        }
    }

    public void Hit(ProjectileBase pr)
    {
        Hit(pr.Damage);
    }

    public void Hit(float damage)
    {
        if (IsTurret)
        {
            AudioManager.PlayHitEvent(damage);

            // The shield returns the damage left after absorbing its share.
            if (Profile.Current.InstalledShield != null)
                damage = Profile.Current.InstalledShield.Hit(damage);

            if(damage > 0f)
                AchievementHelper.OnLostLife();

            Turret tt = gameObject.GetComponent<Turret>();
            // Uses hit points from before this hit is subtracted, so only a selected turret
            // between 300 and 400 shakes.
            if (tt != null && tt.IsSelected && AimHitPoints < 400 && AimHitPoints > 300)
                GameViewCamera.MakeCameraShake(/*strength*/ new Vector3(.2f, .2f, .2f),
            /*total duration, secs*/  .8f, /*roll speed*/ 100);
        }
        
        AimHitPoints -= damage;
    }

    /// <summary>
    /// Raises OnDestroyed without touching hit points or the destroyed flag.
    /// </summary>
    public void SectorEngaded()
    {
        if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
        {
            GameViewCamera.ChangeToGroundMode();
        }

        if (OnDestroyed != null)
        {
            OnDestroyed(this);
        }
    }

    public void Heal(float healAmount)
    {
        AimHitPoints += healAmount;
    }

    public void Init()
    {
        destroyed = false;
        // The crash model is made only once and reused across repeated Init calls.
        if ((CrashModel != null) && (intsantiatedCrashModel == null))
        {
            intsantiatedCrashModel = (GameObject)Instantiate(CrashModel, Transform.position + CrashModelOffset, Transform.rotation);
            intsantiatedCrashModel.name = name + "_crashModel";

            intsantiatedCrashModel.layer = gameObject.layer;
            intsantiatedCrashModel.transform.parent = Transform.parent;
        }

        if (intsantiatedCrashModel != null)
            Active(intsantiatedCrashModel, false);

        // Removing first keeps a repeated Init from subscribing the handler twice.
        MissionManager.OnStageEnd -= MissionManager_OnStageEnd;
        MissionManager.OnStageEnd += MissionManager_OnStageEnd;

        IsTurret = GetComponent<Turret>() != null;
        // Turret maximum comes from the player's rank; other units are reactivated instead.
        if (!IsTurret)
            Active(gameObject, true);
        else
            MaxHitPoints = RankHelper.GetRankHP(Profile.Current.Rank);

        if (gameObject.GetComponent<SupportWeapon>())  // add current ally units
            MissionManager.AllyUnitInit(this);

        // Filled last so it matches the MaxHitPoints just chosen.
        curHP = MaxHitPoints;
    }

    public void DestroyCrashModels()
    {
        if (intsantiatedCrashModel != null)
        {
            // Deferred Destroy only works in play mode, so edit mode needs DestroyImmediate.
            if (Application.isPlaying)
                Destroy(intsantiatedCrashModel);
            else
                DestroyImmediate(intsantiatedCrashModel);
            intsantiatedCrashModel = null;
        }
    }

    void Awake()
    {
        Init();
    }

    bool destroyed = false;
    void ObjectiveDestroyed()
    {
        destroyed = true;
        if (IsTurret && GameStateManager.CurrentState == GameState.AircraftTargetingMode)
        {
            GameViewCamera.ChangeToGroundMode();
        }

        ShowDestroyEffect();
        // Without this flag the object stays visible after destruction and no crash model appears.
        if (DestroyObjectAfterExlode)
        {
            if (intsantiatedCrashModel != null)
                Active(intsantiatedCrashModel, true);
            Active(gameObject, false);
        }
        if (OnDestroyed != null)
        {
            OnDestroyed(this);
        }
        AchievementHelper.OnDestroyOurObject(IsTurret);
    }

    void ShowDestroyEffect()
    {
        if (DieEffect != null && Transform != null)
        {
            GameObject effectGO = (GameObject)Instantiate(DieEffect, Transform.position, Quaternion.identity);
            ParticleSystem particle = effectGO.GetComponent<ParticleSystem>();
            // Objects without a ParticleSystem are never removed here.
            if (particle != null)
                Destroy(effectGO, particle.duration);
        }
    }

    void MissionManager_OnStageEnd()
    {        
        // Only objects that survived the stage pay the XP and money bonus.
        if (!destroyed)
            AchievementHelper.AddBonus(StageSavingBonusXP, StageSavingBonusMoney);

        // Turrets are not restored here; other units become active again at full hit points.
        if (!IsTurret)
        {
            Active(gameObject, true);
            destroyed = false;
            if ((CrashModel != null) && (intsantiatedCrashModel == null))
            {
                intsantiatedCrashModel = (GameObject)Instantiate(CrashModel, Transform.position + CrashModelOffset, Transform.rotation);
                intsantiatedCrashModel.name = name + "_crashModel";
                intsantiatedCrashModel.transform.parent = Transform.parent;
            }

            if (intsantiatedCrashModel != null)
                Active(intsantiatedCrashModel, false);
            curHP = MaxHitPoints;

            if (gameObject.GetComponent<SupportWeapon>())  // add current ally units
                MissionManager.AllyUnitInit(this);
        }
    }

    /// <summary>
    /// Unsubscribing stops the static stage event from reaching a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        MissionManager.OnStageEnd -= MissionManager_OnStageEnd;
        DestroyCrashModels();
        MissionManager.AllyUnitObjectOnDestroy(this);
    }
}
