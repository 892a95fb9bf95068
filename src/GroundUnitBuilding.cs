using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for any building raised by ground units on the stage
/// </summary>
public class GroundUnitBuilding : UnityBehaviour
{
    /// <summary>
    /// Building model
    /// </summary>
    public GameObject buildingObject;
    
    /// <summary>
    /// Die explosion effect
    /// </summary>
    public GameObject DieEffectPrfab;
    
    /// <summary>
    /// Building max health
    /// </summary>
    public float MaxHitPoints = 100f;
    
    /// <summary>
    /// Building speed building from every soldier
    /// </summary>
    public float oneUnitsIncreaseSpeed = 0.25f;

    #region private values
    /// <summary>
    /// Explosion effect is created once and reused across deaths when the building is pooled.
    /// </summary>
    private ExplosionEffect dieEffect;

    /// <summary>
    /// The current hit points.
    /// </summary>
    protected float currentHitPoints = 100f;

    /// <summary>
    /// The animation stage.
    /// </summary>
    private int animationStage = -1;

    /// <summary>
    /// The animation count
    /// </summary>
    private int MaxAnimations = -1;

    /// <summary>
    /// Building sector on map (for all enemyes units)
    /// Void value = -1
    /// </summary>
    private int sector = -1;

    /// <summary>
    /// The animation build prefix.
    /// </summary>
    private string AnimationBuildPrefix = "build_stage";

    /// <summary>
    /// Cached animation.
    /// </summary>
    private Animation cachedAnimation;

    /// <summary>
    /// Building animation clips
    /// </summary>
    private AnimationClip[] buildingAnimations;

    /// <summary>
    /// All souldiers now crafting this bilding
    /// </summary>
    private HashSet<GroundUnitBase> UnitsInCraft = new HashSet<GroundUnitBase>();
    #endregion private values

    #region properties
    /// <summary>
    /// Building is destroyed
    /// </summary>
    public bool Died { get; private set; }

    /// <summary>
    /// Building is builded and working for mobs. Don't attack it
    /// </summary>
    public bool Builded { get; private set; }

    /// <summary>
    /// Sectors holding a finished building; shared by all buildings, a sector can appear more than
    /// once.
    /// </summary>
    public static List<int> EngagedSectors { get; private set; }

    public float HitPoints01
    {
        get
        {
            // Fraction of health left, 1 when full; can drop below zero after the killing hit.
            return currentHitPoints / MaxHitPoints;
        }
    }
    #endregion properties

    /// <summary>
    /// Static initialized value
    /// </summary>
    static GroundUnitBuilding()
    {
        EngagedSectors = new List<int>();
    }

    /// <summary>
    /// Inits object
    /// </summary>
    public virtual void Init()
    {
        animationStage = -1;
        Builded = false;
        Died = false;
        sector = -1;
        // A fresh set drops references to soldiers from any previous use.
        UnitsInCraft = new HashSet<GroundUnitBase>();

        // Clips are looked up once; animations are expected named build_stage1..build_stageN, one
        // per clip on the model.
        if (cachedAnimation == null)
        {
            cachedAnimation = buildingObject.animation;

            MaxAnimations = cachedAnimation.GetClipCount();
            buildingAnimations = new AnimationClip[MaxAnimations];
            
            for (int i = 1; i <= MaxAnimations; ++i)
            {
                buildingAnimations[i-1] = cachedAnimation.GetClip(AnimationBuildPrefix + i.ToString());
            }
        }

        // The building stays hidden until the first soldier starts crafting it.
        UnityBehaviour.Active(Transform, false, true);
        currentHitPoints = MaxHitPoints;
    }

    /// <summary>
    /// Craft some ground unit
    /// </summary>
    /// <param name="unit">unit man</param>
    /// <param name="buildingSector">building sector</param>
    public virtual void Craft(GroundUnitBase unit, int buildingSector)
    {
        if (!Died)
        {
            // The first crafting call claims the sector, shows the model and starts stage 0; later
            // calls only add workers.
            if (animationStage < 0)
            {
                sector = buildingSector;
                UnityBehaviour.Active(Transform, true, true);
                animationStage = 0;
                
                LifeBarIndicator.Assign(this);
                cachedAnimation.Play(buildingAnimations[animationStage].name, PlayMode.StopAll);

                if (this is Jammer)
                {
                    BBHelper.Show(HelperEvents.BigEyes_JummerBuild, false, 5f, HelperType.Alba);
                }
                else
                {
                    BBHelper.Show(HelperEvents.BigEyes_EnergyStationBuild, false, 5f, HelperType.Alba);
                }
            }

            if (!UnitsInCraft.Contains(unit))
            {
                UnitsInCraft.Add(unit);
                // Removing before adding keeps exactly one death handler per soldier.
                unit.OnDied -= unit_OnDied;
                unit.OnDied += unit_OnDied;
            }
        }
    }

    /// <summary>
    /// Hit by the specified damage.
    /// </summary>
    public virtual void Hit(float damage)
    {
        currentHitPoints -= damage;

        // Death happens only below zero; exactly zero hit points leaves the building alive.
        if (currentHitPoints < 0)
        {
            bool wasBuilded = Builded;
            Died = true;
            Builded = false;
            LifeBarIndicator.Die(this);
            
            if (dieEffect == null)
            {
                dieEffect = InstantiateAttach<ExplosionEffect>(null, DieEffectPrfab, Transform.position,
                    Quaternion.identity);
            }

            if (dieEffect != null)
            {
                dieEffect.Init(Transform.position);
            }

            UnityBehaviour.Active(Transform, false, true);
            // Frees the sector, only if this building was finished and so holds an entry.
            if (wasBuilded)
            {
                EngagedSectors.Remove(sector);
            }
        }
    }

    /// <summary>
    /// Hit by the specified projectile
    /// </summary>
    public virtual void Hit(ProjectileBase proj)
    {
        if (proj.ProjectileType == ProjectileType.VortexRay)
        {
            // Vortex ray damage is per second, scaled by frame time.
            Hit(proj.Damage * Time.deltaTime);
        }
        else
        {
            Hit(proj.Damage);
        }
    }

    /// <summary>
    /// Updates the behavior each frame
    /// </summary>
    protected virtual void Update()
    {
        if (!Died && !Builded)
        {
            // Construction advances only while at least one soldier is crafting.
            if (animationStage >= 0 && UnitsInCraft.Count > 0)
            {
                if (!cachedAnimation.IsPlaying(buildingAnimations[animationStage].name))
                {
                    ++animationStage;
                    
                    // After the last stage the building is finished: soldiers stop being watched
                    // and the sector is engaged.
                    if (animationStage == MaxAnimations)
                    {
                        Builded = true;
                        foreach (var unitInCraft in UnitsInCraft)
                        {
                            unitInCraft.OnDied -= unit_OnDied;
                        }

                        EngagedSectors.Add(sector);
                        return;
                    }

                    cachedAnimation.Play(buildingAnimations[animationStage].name, PlayMode.StopAll);
                }

                // Each worker adds oneUnitsIncreaseSpeed; with the default 0.25, four workers play
                // at normal speed.
                cachedAnimation[buildingAnimations[animationStage].name].speed = oneUnitsIncreaseSpeed * UnitsInCraft.Count;
            }
        }
    }

    /// <summary>
    /// Hadling unit dead events
    /// </summary>
    /// <param name="sender">sender unit</param>
    void unit_OnDied(UnitBase sender)
    {
        // Unsubscribes first so a soldier that dies again is not handled twice.
        sender.OnDied -= unit_OnDied;

        GroundUnitBase man = (GroundUnitBase)sender;
        if (UnitsInCraft.Contains(man))
        {
            UnitsInCraft.Remove(man);
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        Builded = false;
    }

    /// <summary>
    /// Unity event on destroy object.
    /// </summary>
    void OnDestroy()
    {
        // Removes the sector when a finished building is destroyed.
        if (Builded)
        {
            EngagedSectors.Remove(sector);
        }
    }
}
