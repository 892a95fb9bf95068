using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ground units to be inahirited from
/// </summary>
public class GroundUnitBase : UnitBase
{
    #region Objective
    /// <summary>
    /// List of objectives completed already
    /// so this unit can avoid returning to called for them points
    /// </summary>
    protected List<GroundUnitObjective> completedObjectives = new List<GroundUnitObjective>();
    #endregion

    #region Serviceable
    public GameObject DieEffect;
    public GameObject DustEffect;

    /// <summary>
    /// Models for LODs in order:
    ///     - first: LOD1 (near models)
    ///     - second: LOD2 (far models)
    /// </summary>
    public GameObject[] GroundUnitModels;

    Vector3 initPosition;

    GameObject dustGO;

    #endregion

    #region RealTime

    /// <summary>
    /// Trigger zone the unit last reached; its sector is used by crafting and sector objectives.
    /// </summary>
    public TriggerObject CurrentTriggerObject
    {
        get;
        protected set;
    }

    public GameObject CurrentActiveLodModel
    {
        get
        {
            // Out of range lod values, including -1, give no model.
            if (CurrentLod >= 0 && CurrentLod < GroundUnitModels.Length)
            {
                return GroundUnitModels[CurrentLod];
            }
            return null;
        }
    }

    /// <summary>
    /// True while the unit turns its gun to the target; its weapons hold fire meanwhile.
    /// </summary>
    public virtual bool IsTargetingNow
    {
        get { return false; }
    }

    public override bool IsVisible
    {
        get
        {
            // Lod -1 means no model is shown, so the unit counts as invisible.
            if (CurrentLod == -1)
            {
                return false;
            }
            return base.IsVisible;
        }
    }

    #endregion

    #region Unity Methods

    public override IEnumerator AffectEMP(float Duration)
    {  
        // Disables movement and weapons for the duration, then enables them again.
        AffectEMP(false);

        yield return new WaitForSeconds(Duration);

        AffectEMP(true);
    }

    public override Vector3 GetPositionAfter(float time)
    {
        // Aim prediction adds the movement AI's expected offset to the aim point.
        return AimPoint + movenetsAI.GetPositionOffsetAfter(time);
    }

    public virtual void BackToRoute(bool animationStarted = false)
    {
        // While the player controls the unit through friendly fire, it keeps its forced target
        // instead of the route.
        if (movenetsAI != null && !isOnFriendlyFireControl)
        {
            movenetsAI.BackToRoute();
            animationMoveStarted = animationStarted;
        }
    }

    public override void AffectModifier(ModifierEffect effect, float initialDamage)
    {
        switch (effect)
        {
            case ModifierEffect.BulletPlusOne:
                Hit(1);
                break;
            case ModifierEffect.BulletPlusTwo:
                Hit(2);
                break;
            case ModifierEffect.BulletSlowing:
				// Dependent on the movement AI existing; no null check here.
				movenetsAI.SlowDown ();
                break;
            case ModifierEffect.FShellEmp:
                if (gameObject.activeSelf)
                {
                    // Coroutines cannot start on an inactive object, so EMP is skipped there.
                    StartCoroutine(AffectEMP(1f));
                }
                break;
            case ModifierEffect.FShellFiftyPercent:
                Hit(initialDamage * 0.5f);
                break;
            case ModifierEffect.RayExpandFiftyPercent:
                Hit(initialDamage * 0.5f);
                break;
            case ModifierEffect.RayPlusOne:
                Hit(1);
                break;
            case ModifierEffect.RocketEmp:
                if (gameObject.activeSelf)
                {
                    StartCoroutine(AffectEMP(1.5f));
                }
                break;
            case ModifierEffect.RocketFurious:
                // No extra effect for this modifier on ground units.
                break;
            case ModifierEffect.ShellEMP:
                if (gameObject.activeSelf)
                {
                    StartCoroutine(AffectEMP(1.5f));
                }
                break;
            case ModifierEffect.ShellTenPercent:
                Hit(initialDamage * 0.1f);
                break;
            case ModifierEffect.ShellUranimThirtyPercent:
                Hit(initialDamage * 0.3f);
                break;
            case ModifierEffect.none:
                break;
        }
    }

    public override void Init(StageRank unitRank)
    {
        // Position is saved before and restored after base init, so base init cannot move the
        // unit.
        initPosition = transform.position;

        base.Init(unitRank);
        
        transform.position = initPosition;
        
        // One renderer per lod slot; null slots stay null.
        GroundUnitsLodsRenderers = new Renderer[GroundUnitModels.Length];
        for (int i = 0; i < GroundUnitModels.Length; i ++)
        {
            if (GroundUnitModels[i] != null)
            {
                GroundUnitsLodsRenderers[i] = CollectLodRenderers(GroundUnitModels[i]);
                if (GroundUnitsLodsRenderers[i] == null)
                {
                    Debug.LogError("Error: lod model \"" + GroundUnitModels[i] + "\" doesn't have any renderer attached. Fix it!");
                }
            }   
        }

        // Animations are gathered only on the first init and kept when the unit is reused.
        if (UnitAnimations == null)
        {
            UnitAnimations = new Animation[GroundUnitModels.Length];
            for (int i = 0; i < GroundUnitModels.Length; i ++)
            {
                if (GroundUnitModels[i] != null && GroundUnitModels[i].animation != null)
                {
                    UnitAnimations[i] = GroundUnitModels[i].animation;
                }
            }
        }
        
        animationMoveStarted = false;

        completedObjectives.Clear();
        
        inited = true;

        // Units outranking the stage are reported to the interface, except on timekiller stages.
        if (MissionManager.CurrentStageInfo != null
            && !MissionManager.CurrentStageInfo.isTimekillerStage
            && UnitRank > MissionManager.CurrentStageInfo.Rank)
        {
            GuiManager.RegisterHighRankUnit(this);
        }
        
        ResetMovement();
        
        // Dust effect is created once and parented so it follows the unit.
        if (DustEffect != null && dustGO == null)
        {
            dustGO = (GameObject)Instantiate(DustEffect);
            dustGO.transform.position = transform.position;
            dustGO.transform.rotation = transform.rotation;
            dustGO.transform.parent = transform;
        }
    }

    public override void Hit(ProjectileBase pr)
    {
        WeaponBase owner = pr.Owner;
        // Damage from non-player owners is treated as RPK damage.
        PlayersWeapons weaponType = PlayersWeapons.RPK;
        if (owner != null && owner.Fraction == WeaponsFraction.Player)
        {
            weaponType = owner.GetPlayerWeaponType();
        }

        // Gaussian damage hits shield and health together.
        if (weaponType == PlayersWeapons.GaussianGun)
        {
            ShieldEnergy -= pr.Damage;
            Health -= pr.Damage;
        }
        else if (weaponType == PlayersWeapons.VRTX)
        {
            // Vortex damage is per second; it drains the shield first and only reaches health once
            // the shield is empty. Overflow past zero shield is not carried to health.
            if (ShieldEnergy > 0)
            {
                ShieldEnergy -= pr.Damage * Time.deltaTime;
            }
            else
            {
                Health -= pr.Damage * Time.deltaTime;
            }
        }
        else
        {
            if (ShieldEnergy > 0)
            {
                ShieldEnergy -= pr.Damage;
            }
            else
            {
                Health -= pr.Damage;
            }
        }
        
        if (owner != null && owner.Fraction == WeaponsFraction.Player)
        {
            AffectModifier(pr.ProjectileModifier, pr.Damage);
            
            if (!IsDead)
            {
                // Player hits give engineers and hummers a 10% chance to lose control.
                if (this.UnitType == UnitName.Engineer || this.UnitType == UnitName.Hummer)
                {
                    if (UnityEngine.Random.value < 0.1f && movenetsAI != null)
                    {
                        movenetsAI.LoseControlHadling();
                    }
                }
            }
        }
        
        base.Hit(pr);
    }

    public override bool SetObjective(GroundUnitObjective objective)
    {
        
        // A null objective is always accepted; a non-null one only when not completed before and
        // not already complete.
        if (!completedObjectives.Contains(objective) || objective == null)
        {
            if (objective != null && objective.IsComplete)
            {
                return false;
            }
            
            this.Objective = objective;

            // With no active objective state the unit returns to its route.
            if (Objective == null || Objective.ObjectiveState == GroundUnitObjectiveState.MovingToNextTriggerZone)
            {
                BackToRoute();
            }
            
            return true;
        }
        
        return false;
    }

    public override float GetDeltaDamage()
    {
        if (this.RankInfo == null)
        {
            // Rank info is loaded lazily on first use.
            this.RankInfo = GroundUnitRankHelper.GetUnitRankInfo(this.UnitType);
        }

        // Bonus grows linearly with rank; a DamageIncrease of 2 at rank 3 gives 6.
        return this.RankInfo.DamageIncrease * (int)UnitRank;
    }

    #endregion

    public override void Die(float timeout)
    {
        died = true;
        
        if (UnitAnimations != null && CurrentLod >= 0 && UnitAnimations[CurrentLod] != null)
        {
            UnitAnimations[CurrentLod].Stop();
            AnimationClip clip = null;

            // One of three death clips is chosen at random; the timeout then matches the chosen
            // clip length.
            switch (Random.Range(0, 3))
            {
                case 0:
                    clip = UnitAnimations[CurrentLod].GetClip(DeathM);
                    break;
                case 1:
                    clip = UnitAnimations[CurrentLod].GetClip(Death1);
                    break;
                default:
                    clip = UnitAnimations[CurrentLod].GetClip(Death2);
                    break;
            }

            if (clip != null)
            {
                UnitAnimations[CurrentLod].Play(clip.name);
                timeout = clip.length;
            }
        }

        if (DieEffect != null)
        {
            var expl = GetFreeOrInstantiateNew(UnitType, DieEffect);

            if (expl != null)
            {
                expl.Init(Transform.position);
            }
        }
        
        // Stops a pending EMP coroutine so it cannot re-enable systems after death.
        StopAllCoroutines();
        CurrentTriggerObject = null;
        
        CancelInvoke();
        
        base.Die(timeout);
    }

    public void ResetMovement()
    {
        if (movenetsAI != null)
         {
            // Resets the movement AI with -1 as its argument.
            movenetsAI.Reset(-1);
         }
    }

    public virtual void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
    {
        CurrentTriggerObject = reachedObject;
        MoveFromRouteTo(movementTarget);
        
        if (UnitAnimations != null)
        {
            foreach (var anim in UnitAnimations)
            {
                if (anim != null)
                {
                    anim.Play(Idle, PlayMode.StopAll);
                }
            }
        }
    }

    public void MoveFromRouteTo(Vector3 movingTarget)
    {
        if (movenetsAI != null)
        {
            movenetsAI.MoveTo(movingTarget);
        }
    }
    
    public void MakeObjectiveComplete(GroundUnitObjective guo)
    {
        if (guo == Objective && !completedObjectives.Contains(guo))
        {
            // Recorded objectives are refused by SetObjective later.
            completedObjectives.Add(Objective);

        }
        else if (guo == Objective && completedObjectives.Contains(guo))
        {
            Debug.LogError("Objective: " + guo + " has been completed already");
        }
    }
    
    /// <summary>
    /// initializes friendly fire to selected by player position
    /// </summary>
    public virtual void FriendlyFire(Vector3 point)
    {
        isOnFriendlyFireControl = true;
        // Target height is clamped to the unit's height so it moves on its own plane.
        point.y = Transform.position.y;
        MoveFromRouteTo(point);
        foreach (var weapon in weapons)
        {
            weapon.FriendlyFire();
        }

        if (UnitType == UnitName.Lightning)
        {
            var waterMovement = GetComponent<WaterUnitMovement>();
            if (waterMovement != null)
            {
                waterMovement.FriendlyFire(true);
            }
        }
    }

    public void FriendlyFireEnd()
    {
        isOnFriendlyFireControl = false;
        if (movenetsAI != null)
        {
            movenetsAI.BackToRoute();
        }
        
        foreach (var weapon in weapons)
        {
            weapon.FriendlyFireEnd();
        }

        if (UnitType == UnitName.Lightning)
        {
            WaterMovenetsAI.FriendlyFire(false);
        }
    }

    protected void AffectEMP(bool affect)
    {
        // Soldiers and Apaches are immune to EMP.
        if (this.UnitType != UnitName.Soldier && this.UnitType != UnitName.Apache)
        {
            if (movenetsAI != null)
            {
                movenetsAI.enabled = affect;
            }

            if (WaterMovenetsAI != null)
            {
                WaterMovenetsAI.enabled = affect;
            }
            
            if (weapons != null)
            {
                foreach (var weapon in weapons)
                {
                    if (weapon != null)
                    {
                        weapon.enabled = affect;
                    }
                }
            }

			// While EMP'd the unit idles; on recovery the move animation is restarted on the next
			// update.
			if (affect == false && UnitAnimations != null)
			{
				foreach (var anim in UnitAnimations)
				{
					if (anim != null)
					{
						Debug.Log(anim.Play(Idle, PlayMode.StopAll));
					}
				}
			}
			else
			{
                animationMoveStarted = false;
            }
        }
    }

    #region Non Visible methods
    protected override void Update()
    {
        // Lod renderers are rescanned every frame.
        rescanRenderesForActiveLods = true;
        
        if (!IsDead)
        {
            // Units spawned without init are initialised here and added to the current wave.
            if (!inited)
            {
                Debug.LogWarning("Unitialized UNIT \"" + name + "\" forcing initialization");
                Init(UnitRank);
                MissionManager.AddUnitToCurrentWave(this);
            }
            
            if (!animationMoveStarted)
            {
                animationMoveStarted = true;
                foreach (var anim in UnitAnimations)
                {
                    if (anim != null)
                    {
                        if (UnitType == UnitName.Soldier)
                        {
                            // Soldiers get a random 1 to 1.5 animation speed so groups do not walk
                            // in step.
                            float animationSpeed = Random.Range(1f, 1.5f);
                            foreach (AnimationState state in anim)
                            {
                                state.speed = animationSpeed;
                            }
                            anim.Play(Walking, AnimationPlayMode.Queue);
                        }
                        else
                        {
                            anim.Play(Move, AnimationPlayMode.Queue);
                        }
                    }
                }
            }
            
            if (Objective != null)
            {
                if (Objective.ObjectiveState == GroundUnitObjectiveState.MovingToNextTriggerZone)
                {
                    BackToRoute(animationMoveStarted);
                }
                else if (Objective.ObjectiveState == GroundUnitObjectiveState.Crafting)
                {
                    // Crafting and sector objectives need CurrentTriggerObject to be set by a
                    // reached trigger zone.
                    Objective.Craft(this, CurrentTriggerObject.Sector);
                }
                else if (Objective.ObjectiveState == GroundUnitObjectiveState.NewUnitCreation)
                {
                    // False means the objective was completed already, so it is dropped.
                    if (!Objective.InstantiateNewUnits(this))
                    {
                        Debug.LogError("Trying to complete already completed objective");
                        SetObjective(null);
                    }
                }
                else if (Objective.ObjectiveState == GroundUnitObjectiveState.SectorEngage)
                {
                    Objective.EngageSector(this.CurrentTriggerObject.Sector);
                }
                else if (Objective.ObjectiveSector != CurrentTriggerObject.Sector)
                {
                    Debug.LogError("Executing mismatch objective");
                    SetObjective(null);
                }
            }
            else
            {
                BackToRoute(animationMoveStarted);
            }
        }
            
        base.Update();
    }

    #endregion

    /// <summary>
    /// Depth-first search returning the first renderer on the object or any descendant, or null.
    /// </summary>
    private Renderer CollectLodRenderers(GameObject go)
    {
        if (go.renderer != null)
        {
            return go.renderer;
        }

        for (int i = 0; i < go.transform.childCount; i ++)
        {
            Renderer rend = CollectLodRenderers(go.transform.GetChild(i).gameObject);
            if (rend != null)
            {
                return rend;
            }
        }

        return null;
    }

    #region mono behaviour
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(initPosition, 5);
    }
    #endregion
}
