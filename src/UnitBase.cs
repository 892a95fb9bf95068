/*
 * Base component for enemy units: it holds health and shield, resolves death, awards experience
 * and money, and keeps per-frame caches for visibility and LOD. Init readies a pooled unit for
 * reuse by reactivating it, computing max health from type and rank, restoring the shield,
 * re-enabling movement, collider and weapons, and subscribing to the current static objective.
 * Damage flows through Hit and the Health setter. When health reaches zero the setter tells
 * network peers in the network level and then calls Die. Die either deactivates the unit at once
 * and reports it to MissionManager, or arms a timer that Update counts down while sinking the
 * body. A static pool of death explosion effects, capped at five per unit type, lets effects be
 * recycled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class UnitBase : UnityBehaviour, IHittable
{
	#region Cache
	protected float currentHealth;
	protected bool died;
	public UnitName UnitType;
	public StageRank UnitRank;
	private int currentCachedLod;
	private bool currentVisibleFlag;
	private float lastUpdateVisibilityTime;
	protected bool rescanRenderesForActiveLods;
	protected Renderer[] GroundUnitsLodsRenderers;
	protected bool isOnFriendlyFireControl;
	protected BoxCollider boxCollider;
	protected Animation[] UnitAnimations;
	protected bool animationMoveStarted;
	protected GroundUnitMovement movenetsAI;
	protected WaterUnitMovement waterMovenetsAI;
	protected GroundUnitWeapon[] weapons;
	protected LODGroup LodGroup;
	protected bool inited;
	public float sqrDistanceToCamera = float.MaxValue;
	#endregion Cache

	/// <summary>
	/// Maps each UnitType to a coarse class. A type missing from the switch logs a warning and
	/// falls back to Unknown, the same result AlienEgineerAchivement gets.
	/// </summary>
	public UnitClass uClass
	{
		get
		{
			switch (this.UnitType)
			{
				case UnitName.Abrams:
				case UnitName.T80:
					return UnitClass.Tank;
				case UnitName.Destroyer:
				case UnitName.Gepard:
				case UnitName.Apocalypsis:
					return UnitClass.Destroyer;
				case UnitName.Engineer:
				case UnitName.Gaz66:
					return UnitClass.Engineer;
				case UnitName.Hummer:
				case UnitName.BRDM:
				case UnitName.Buster:
					return UnitClass.WarCar;
				case UnitName.LPTV7:
				case UnitName.BTR:
					return UnitClass.BTP;
				case UnitName.M109:
				case UnitName.MSTA:
					return UnitClass.Artillery;
				case UnitName.Apache:
					return UnitClass.Helicopter;
				case UnitName.InfantryMoto:
				case UnitName.Soldier:
					return UnitClass.Infantry;
				case UnitName.Giant:
				case UnitName.President:
					return UnitClass.Boss;
				case UnitName.Lightning:
					return UnitClass.Ship;
				case UnitName.AlienEgineerAchivement:
					return UnitClass.Unknown;
			}
			Debug.LogWarning("Warning: unknown unit class for unit: \"" + this.UnitType + "\"");
			return UnitClass.Unknown;
		}
	}

	public GroundUnitObjective Objective
	{
		get;
		protected set;
	}

	public ObjectiveForEnemy TurretTarget
	{
		get;
		protected set;
	}

	/// <summary>
	/// Static, so every unit instance of a type shares one list until ClearDeathEffects replaces
	/// the whole dictionary.
	/// </summary>
	private static Dictionary<UnitName, List<ExplosionEffect>> cachedDeathEffects = new Dictionary<UnitName, List<ExplosionEffect>>();
	private static readonly int maxEffects = 5;

	/// <summary>
	/// Return current distance LOD
	/// Lod=-1 Is not visible
	/// </summary>
	public int CurrentLod
	{
		get
		{
			// The scan runs only when rescanRenderesForActiveLods is true, and the result stays
			// cached until the flag is set again. The LOD is the index of the first visible
			// renderer: with LOD0 hidden and LOD1 and LOD2 visible it returns 1. If no renderer is
			// visible it returns -1.
			if (!this.rescanRenderesForActiveLods)
			{
				return this.currentCachedLod;
			}
			else
			{
				this.rescanRenderesForActiveLods = false;
				for (int i = 0; i < this.GroundUnitsLodsRenderers.Length; i++)
				{
					if (this.GroundUnitsLodsRenderers[i].isVisible)
					{
						this.currentCachedLod = i;
						return i;
					}
				}
				this.currentCachedLod = -1;
				return this.currentCachedLod;
			}
		}
	}

	public event System.Action<UnitBase> OnGameObjectDestoyed;

	public event System.Action<UnitBase> OnDied;

	public float initialShieldEnergy = -1f;

	#region Public
	public bool IsDead
	{
		get
		{
			return this.died;
		}
	}
	public float Health
	{
		get
		{
			return this.currentHealth;
		}
		set
		{
			// Writing an equal value does nothing. Together with the IsDead check, this keeps Die
			// from running a second time once died is set.
			if (this.currentHealth != value)
			{
				this.currentHealth = value;
				if (this.currentHealth <= 0 && !this.IsDead)
				{
					// In the network level, the unit's key in the wave's sync table goes to the
					// other players through the UnitDie RPC before local death. One RPC is sent
					// for each matching entry.
					if ((GameContent.Instance.CurrentLevel == Level.Level0_Network) &&
						NetworkManager.Instance != null && PhotonNetwork.connected && MissionManager.CurrentWave != null && MissionManager.CurrentWave.AliveUnitsForNetworkSync != null)
					{
						foreach (KeyValuePair<int, UnitBase> un in MissionManager.CurrentWave.AliveUnitsForNetworkSync)
						{
							if (un.Value == this)
							{
								PhotonNetwork.RPC(NetworkManager.Instance.photonView, "UnitDie", PhotonTargets.Others, un.Key);
							}
						}
					}

					this.Die(0);
				}
			}
		}
	}
	public void UpdateDistanceToCamera()
	{
		// A squared distance avoids a square root. Update refreshes it each frame while the unit
		// is alive.
		this.sqrDistanceToCamera = GameViewCamera.SqrDistanceToMe(this.Transform);
	}
	protected WaterUnitMovement WaterMovenetsAI {
		get {
			// The component is fetched on first access and then cached. Init uses it only for the
			// Lightning type.
			if (waterMovenetsAI == null) {
				waterMovenetsAI = GetComponent<WaterUnitMovement> ();
			}

			return waterMovenetsAI;
		}
	}
	public float Health01
	{
		get
		{
			// MaxHealth defaults to 1 until Init sets it. The ratio is clamped to 0..1, so 30 of
			// 120 gives 0.25.
			return Mathf.Clamp01(currentHealth / this.MaxHealth);
		}
	}

	public float Shield01
	{
		get
		{
			return Mathf.Clamp01(currentShieldEnergy / this.initialShieldEnergy);
		}
	}

	public virtual bool IsVisible
	{
		get
		{
			if (!this.IsActive)
			{
				return false;
			}
			else
			{
				// Time.time is constant within a frame, so several calls in one frame share one
				// Linecast. The unit counts as visible when nothing on the masked layers lies
				// between AimPoint and the main camera.
				if (this.lastUpdateVisibilityTime != Time.time)
				{
					this.lastUpdateVisibilityTime = Time.time;
					this.currentVisibleFlag = !Physics.Linecast(AimPoint, GameViewCamera.MainCameraTransform.position, 16);
				}
				return this.currentVisibleFlag;
			}
		}
	}
	
	public float ShieldEnergy
	{
		get
		{
			return this.currentShieldEnergy;
		}
		protected set
		{
			this.currentShieldEnergy = value;
		}
	}
	
	public GroundUnitRankInfo RankInfo { get; protected set; }

	public Vector3 AimPoint
	{
		get
		{
			// Half a unit above the origin along the unit's own up axis. The visibility linecast
			// starts here.
			return Transform.position + Transform.up * 0.5f;
		}
	}
	
	#endregion Public
	
	#region Protected
	/// <summary>
	/// The default of 1 keeps Health01 from dividing by zero before Init.
	/// </summary>
	protected float MaxHealth = 1;
	/// <summary>
	/// -1 marks a unit with no shield. Hit drains the shield only while it is above zero.
	/// </summary>
	protected float currentShieldEnergy = -1;
	protected string Start_Walk = "start_walking";
	protected string Walking = "walking";
	protected string End_Walk = "end_walking";
	protected string Death1 = "death_1";
	protected string Death2 = "death_2";
	protected string DeathM = "death_MEGA";
	protected string Idle = "idle";
	protected string Move = "move";
	/// <summary>
	/// -1 means no deactivation is pending. Die with a positive timeout arms it, and Update counts
	/// it down.
	/// </summary>
	protected float deactivationTimer = -1f;
	#endregion Protected
	#region Init destroy cycle
	
	public virtual void Init(StageRank unitRank)
	{
		UnityBehaviour.Active(Transform, true, true);
		this.UnitRank = unitRank;
		this.died = false;
		deactivationTimer = -1;
		isOnFriendlyFireControl = false;

		this.RankInfo = GroundUnitRankHelper.GetUnitRankInfo(this.UnitType);
		// Max health grows linearly with the numeric rank: base 100 with HPIncrease 20 at rank
		// value 3 gives 160.
		this.MaxHealth = GroundUnitRankHelper.GetInitialHealthInfo(this.UnitType) + this.RankInfo.HPIncrease * (int)UnitRank;
		this.currentHealth = this.MaxHealth;
		
		// Each spawn resets the shield to the configured initial value, and -1 leaves the unit
		// without a shield.
		this.ShieldEnergy = this.initialShieldEnergy;
		
		if (this.UnitType != UnitName.AlienEgineerAchivement)
		{
			LifeBarIndicator.Assign(this);
		}
		
		if (this.movenetsAI == null)
		{
			movenetsAI = GetComponent<GroundUnitMovement>();
		}
		if (this.weapons == null)
			weapons = GetComponents<GroundUnitWeapon>();
		// The collider is cached only if it is a BoxCollider. The movement branch below, Die and
		// ForceDie all toggle boxCollider together with movenetsAI.
		if (this.boxCollider == null && this.collider is BoxCollider)
		{
			this.boxCollider = (BoxCollider)this.collider;
		}
		if (this.movenetsAI != null)
		{
			this.movenetsAI.enabled = true;
			this.boxCollider.enabled = true;
		}
		if (weapons != null)
		{
			foreach (GroundUnitWeapon w in weapons)
			{
				w.enabled = true;
				// Each weapon gets FriendlyFireEnd on respawn, alongside the
				// isOnFriendlyFireControl reset above.
				w.FriendlyFireEnd();
			}
		}
		
		if (UnitType == UnitName.Lightning) {
			WaterMovenetsAI.FriendlyFire(false);
		}
		
		this.Objective = null;
		
		this.TurretTarget = MissionManager.GetStaticObjective();
		if ((this.TurretTarget != null))
		{
			// Removing the handler before adding it keeps exactly one subscription when a pooled
			// unit is initialised again against the same objective.
			this.TurretTarget.OnDestroyed -= this.TurretTarget_OnDestroyed;
			this.TurretTarget.OnDestroyed += this.TurretTarget_OnDestroyed;
		}
	}
	
	#endregion Init destroy cycle
	
	#region Methods
	public virtual float GetDeltaDamage()
	{
		return 0;
	}
	
	public virtual void AffectModifier(ModifierEffect effect, float initalDamage)
	{
	}
	
	public virtual bool SetObjective(GroundUnitObjective objective)
	{
		Debug.Log("METHOD MUST BE OVERRIDEN:" + this.name + " " + Transform.position);
		return false;
	}
	
	public virtual void Hit(ProjectileBase pr)
	{
		if (pr.Owner != null && pr.Owner.Fraction == WeaponsFraction.Player)
		{
			// The kill flag is Health <= 0 at the moment of the call. Kill achievements are
			// processed only in that case.
			Profile.Current.Hit(pr.Owner.GetPlayerWeaponType(), UnitType, Health <= 0);
			if (Health <= 0)
			{
				AchievementHelper.ProcessAchievemnts();
				AchievementHelper.ProcessStrikeKillAchievemnts(pr.Owner.GetPlayerWeaponType(), UnitType);
			}
		}
		else
		{
			Profile.Current.Hit(UnitType, Health <= 0);
		}
	}
	
	public virtual void Hit(float damage)
	{
		// While the shield is positive it absorbs each whole hit. With shield 10 and damage 25,
		// the shield becomes -15 and health is untouched, so the next hit goes to health.
		if (ShieldEnergy > 0)
		{
			ShieldEnergy = ShieldEnergy - damage;
		}
		else
		{
			// Going through the setter makes a drop to zero trigger network sync and Die.
			this.Health -= damage;
		}
		Profile.Current.Hit(UnitType, Health <= 0);
	}
	
	public virtual void Die(float timeout)
	{
		this.died = true;
		if (this.TurretTarget != null)
		{
			this.TurretTarget.OnDestroyed -= this.TurretTarget_OnDestroyed;
		}
		if (this.movenetsAI != null)
		{
			this.movenetsAI.enabled = false;
			this.boxCollider.enabled = false;
		}
		if (this.weapons != null)
		{
			foreach (GroundUnitWeapon w in weapons)
			{
				w.enabled = false;
			}
		}
		// Reward equals the type's base plus the per-rank increase times the rank value. Base 50,
		// MoneyIncrease 10 and rank 2 give 70. The increase is cast to int before multiplying.
		int moneyFoUnitKill = GroundUnitRankHelper.GetInitialMoneyInfo(this.UnitType) + (int)this.RankInfo.MoneyIncrease * (int)UnitRank;
		int expForUnitKill = GroundUnitRankHelper.GetInitialExpInfo(this.UnitType) + (int)this.RankInfo.ExperienceIncrease * (int)UnitRank;
		Profile.Current.AddExperience(expForUnitKill);

		// Experience is always granted, money only outside the campaign.
		if (!MissionManager.IsCampaign)
			Profile.Current.AddMoney(moneyFoUnitKill);

		LifeBarIndicator.Die(this);
		GuiManager.ShowKillUnitInfos(moneyFoUnitKill, expForUnitKill, Transform.position);
		
		// A positive timeout defers deactivation. The Health setter passes 0, so its deaths are
		// immediate.
		if (timeout > 0)
		{
			this.deactivationTimer = timeout;
		}
		else
		{
			UnityBehaviour.Active(Transform, false, true);
			MissionManager.UnitExploded(this);
		}
	}

	/// <summary>
	/// Using for disabling unit in network game
	/// </summary>
	public void ForceDie ()
	{
		// Same teardown as Die, but with no rewards, no life bar or kill info, and always an
		// immediate deactivation.
		this.died = true;
		if (this.TurretTarget != null)
		{
			this.TurretTarget.OnDestroyed -= this.TurretTarget_OnDestroyed;
		}
		if (this.movenetsAI != null)
		{
			this.movenetsAI.enabled = false;
			this.boxCollider.enabled = false;
		}
		if (this.weapons != null)
		{
			foreach (GroundUnitWeapon w in weapons)
			{
				w.enabled = false;
			}
		}
		UnityBehaviour.Active(Transform, false, true);
		MissionManager.UnitExploded(this);
	}

	public void SetSubRoute(int subroute)
	{
		// Relies on movenetsAI having been fetched by Init.
		movenetsAI.Reset(subroute);
	}
	
	public void RestoreShield(float amount)
	{
		if (!this.IsDead)
		{
			// Refills only units configured with a shield and below their initial value. One call
			// can overshoot: 90 of 100 plus 25 gives 115.
			if (this.initialShieldEnergy > 0 && this.ShieldEnergy < this.initialShieldEnergy)
			{
				ShieldEnergy += amount;
			}
		}
	}

	public void CallOnDied ()
	{
		// Die never raises this event; only calls to this method do.
		if (this.OnDied != null)
			this.OnDied (this);
	}
	#endregion Methods
	
	protected virtual void Update()
	{
		if (!this.IsDead)
		{
			this.UpdateDistanceToCamera();
		}
		
		// While the timer runs, the unit sinks at 0.5 units per second in world space. When the
		// timer crosses below zero the unit is deactivated and reported once, since the timer then
		// stays negative.
		if (deactivationTimer > 0)
		{
			deactivationTimer -= Time.deltaTime;
			Transform.Translate(Vector3.down * Time.deltaTime * .5f, Space.World);
			if (deactivationTimer < 0)
			{
				UnityBehaviour.Active(Transform, false, true);
				MissionManager.UnitExploded(this);
			}
		}
	}
	
	protected virtual void OnDestroy()
	{
		// Raised when the GameObject is destroyed, which is distinct from pooled deactivation.
		if (this.OnGameObjectDestoyed != null)
		{
			this.OnGameObjectDestoyed(this);
		}
	}
	
	#region Event Handling
	private void TurretTarget_OnDestroyed(ObjectiveForEnemy sender)
	{
		// The handler unsubscribes from the destroyed objective and then moves to the next
		// sector's objective. TurretSector is read from the old target because the argument is
		// evaluated before the assignment.
		this.TurretTarget.OnDestroyed -= this.TurretTarget_OnDestroyed;
		
		this.TurretTarget = MissionManager.GetStaticObjective(TurretTarget.TurretSector + 1);
		if ((this.TurretTarget != null))
		{
			this.TurretTarget.OnDestroyed -= this.TurretTarget_OnDestroyed;
			this.TurretTarget.OnDestroyed += this.TurretTarget_OnDestroyed;
		}
		if(!this.IsDead)
			this.SetObjective(null);
	}
	#endregion Event Handling
	
	protected static ExplosionEffect GetFreeOrInstantiateNew(UnitName unitType, GameObject dieEffectPrefab)
	{
		// The first inactive effect is reused. Destroyed entries, which compare equal to null, are
		// pruned on the way.
		if (!cachedDeathEffects.ContainsKey(unitType))
		{
			cachedDeathEffects.Add(unitType, new List<ExplosionEffect>());
		}
		List<ExplosionEffect> effects = cachedDeathEffects[unitType];
		for (int j = 0; j < effects.Count; j++)
		{
			if (effects[j] == null)
			{
				effects.RemoveAt(j);
				j--;
				continue;
			}
			if (!effects[j].IsActive)
			{
				return effects[j];
			}
		}
		// Below five per type a new instance is created. If the prefab lacks ExplosionEffect, null
		// is returned and nothing is stored.
		if (effects.Count < maxEffects)
		{
			//Create effects
			GameObject a = (GameObject)Instantiate(dieEffectPrefab);
			ExplosionEffect expEf = a.GetComponent<ExplosionEffect>();
			if (expEf != null)
			{
				effects.Add(expEf);
			}
			return expEf;
		}
		else
		{
			// At capacity the oldest entry is stopped, moved to the end and returned, so the list
			// rotates.
			ExplosionEffect effect = effects[0];
			effect.StopnClear();
			effects.RemoveAt(0);
			effects.Add(effect);
			return effect;
		}
	}
	
	public static void ClearDeathEffects()
	{
		// Replaces the dictionary without stopping or destroying the cached effects.
		cachedDeathEffects = new Dictionary<UnitName, List<ExplosionEffect>>();
	}

	public abstract IEnumerator AffectEMP(float Duration);

	public abstract Vector3 GetPositionAfter(float time);
}
