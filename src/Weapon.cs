/*
 * Runs a player turret weapon each frame. It aims at a point far along the camera's view, counts
 * rounds, and starts a timed reload when the magazine is empty. It also enforces a cooldown
 * between shots and spawns projectiles either locally or through a networked call. Init reads the
 * stats for the profile's upgrade level, caches the named animation clips with speeds scaled to
 * those stats, and clones the muzzle effect. Control flows from Update to UpdateUserControls to
 * Fire to Shoot, and subclasses override these steps. allowToShoot is the shared gate: switching
 * and reloading clear it, and a finished install or reload sets it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base turret weapon for the player. Init must run before Update, which otherwise logs an error
/// every frame.
/// </summary>
public class Weapon : WeaponBase
{
	public PlayerWeaponAudionEvents WeaponAudioEvents;

	/// <summary>
	/// Overwritten by Init from the current profile, or 0 when there is no profile.
	/// </summary>
	public int upgradeLevel;

	[SerializeField]
	protected GameObject GunModel;

	[SerializeField]
	protected Renderer gunModelRenderer;

	[SerializeField]
	protected GameObject effShoot;

	[SerializeField]
	protected Transform shootEffectPoint;

	protected Animation GunModelAnimation;

	protected ParticleSystem effShootSystem;

	protected WeaponInfo weaponStats;

	protected WeaponAudio weaponAudio;

	/// <summary>
	/// Set by Init; while false, Update only logs an error and fades the shot color.
	/// </summary>
	protected bool isInited;

	/// <summary>
	/// Read by the install coroutine when its delay ends. Each switch call clears its own cancel
	/// flag and sets the opposite one, so only the most recent switch raises its completion event.
	/// </summary>
	protected bool cancelInstall;

	protected bool cancelUnInstall;

	protected bool isReloading;

	/// <summary>
	/// Seconds left in the current reload, counted down by ReloadingWait.
	/// </summary>
	protected float reloadingTimeout;

	/// <summary>
	/// Seconds until the next shot is allowed; Fire sets it to ShootingRate and Update counts it
	/// down.
	/// </summary>
	protected float shootingRateTimout;

	protected bool allowToShoot;

	/// <summary>
	/// Cleared at the start of every Update and set only by ShootSinglePlayer, so it holds the
	/// projectile fired in the current frame, if any.
	/// </summary>
	protected ProjectileBase LastShootedProjectile;

	/// <summary>
	/// Spin-up stage used by subclasses; 0 means idle.
	/// </summary>
	protected int FiringStage;

	/// <summary>
	/// Filled by Init from the gun model's Animation using fixed clip names; a clip stays null if
	/// the model lacks it.
	/// </summary>
	protected AnimationClip Rotate;

	protected AnimationClip StartFire;

	protected AnimationClip Shooting;

	protected AnimationClip EndFire;

	protected AnimationClip Uninstall;

	protected AnimationClip Install;

	protected AnimationClip Reload;

	/// <summary>
	/// Alpha starts at 0. A bullet shot sets it to 1, Update fades it, and it is published every
	/// frame as a global shader color.
	/// </summary>
	protected Color GunShotColor = new Color(0.59607846f, 0.24313726f, 0.20392157f, 0f);

	public override WeaponsFraction Fraction
	{
		get
		{
			return WeaponsFraction.Player;
		}
	}

	public virtual PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.RPK;
		}
	}

	public virtual ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Bullet;
		}
	}

	/// <summary>
	/// MakeReload can set this to -1, and Update then clamps it to 0.
	/// </summary>
	public int BulletsCount { get; protected set; }

	/// <summary>
	/// Stays at 1 outside a reload and rises from 0 toward 1 while a reload runs.
	/// </summary>
	public float ReloadingTimeoutPercent { get; private set; }

	public float SwitchingTimeout
	{
		get
		{
			return this.weaponStats.InstallTime;
		}
	}

	/// <summary>
	/// Reset when each switch starts. It grows in Update whenever allowToShoot is false, so it also
	/// grows during reloads.
	/// </summary>
	public float SwitchingElapsedTime { get; private set; }

	/// <summary>
	/// True only while the install coroutine is waiting.
	/// </summary>
	public bool InstallAnimationStarted { get; private set; }

	public float AmmoPercent
	{
		get
		{
			// Needs Init to have run, because weaponStats is unset before it. Example: 30 rounds
			// of a 45-round magazine gives 0.667.
			return (float)this.BulletsCount / (float)this.weaponStats.Ammo;
		}
	}

	public ModifierEffect CurrentModifier { get; private set; }

	public event EventHandler OnWeaponInstalled;

	public event EventHandler OnWeaponStartInstall;

	public event EventHandler OnWeaponUninstalled;

	public event EventHandler OnWeaponStartUninstall;

	/// <summary>
	/// The argument sets only the delay before the uninstalled event. The uninstall clip's own
	/// speed comes from InstallTime. Shooting is blocked and the muzzle effect hidden at once.
	/// </summary>
	public virtual void PlayUninstallAnimation(float timeNeedToCompleteHideAnimation)
	{
		this.cancelUnInstall = false;
		this.cancelInstall = true;
		this.SwitchingElapsedTime = 0f;
		if (this.GunModelAnimation != null && this.Uninstall != null)
		{
			this.GunModelAnimation.Stop();
			this.GunModelAnimation.Play(this.Uninstall.name);
		}
		if (this.OnWeaponStartUninstall != null)
		{
			this.OnWeaponStartUninstall(this, null);
		}
		GameContent.Instance.StartCoroutine(this.SendUninstalledEventAfter(timeNeedToCompleteHideAnimation));
		this.allowToShoot = false;
		UnityBehaviour.Active(this.effShoot, false, true);
	}

	/// <summary>
	/// Does not set allowToShoot; shooting resumes only when the install coroutine finishes after
	/// InstallTime without being cancelled.
	/// </summary>
	public virtual void PlayInstallAnimationNow()
	{
		this.cancelUnInstall = true;
		this.cancelInstall = false;
		this.SwitchingElapsedTime = 0f;
		if (this.GunModelAnimation != null && this.Install != null)
		{
			this.GunModelAnimation.Stop();
			this.GunModelAnimation.Play(this.Install.name);
		}
		if (this.OnWeaponStartInstall != null)
		{
			this.OnWeaponStartInstall(this, null);
		}
		GameContent.Instance.StartCoroutine(this.SendIntsalledEventAfter(this.weaponStats.InstallTime));
		UnityBehaviour.Active(this.effShoot, false, true);
	}

	/// <summary>
	/// Sets the flag only. The animation and coroutine keep running, but when the delay ends the
	/// event and allowToShoot are skipped.
	/// </summary>
	public virtual void CancelInstallAnimationAndEvents()
	{
		this.cancelInstall = true;
	}

	public virtual void CancelUninstallAnimationAndEvents()
	{
		this.cancelUnInstall = true;
	}

	public override PlayersWeapons GetPlayerWeaponType()
	{
		return this.WeaponType;
	}

	public override GroundUnitsWeapons GetUnitWeaponType()
	{
		return GroundUnitsWeapons.m16;
	}

	/// <summary>
	/// Always logs an error and returns null.
	/// </summary>
	public override UnitBase GetUnitOwner()
	{
		Debug.LogError("Function \"GetUnitOwner()\" called on support unit weapon. check code!");
		return null;
	}

	public void RemoveModifier()
	{
		this.SetModifier(ModifierEffect.none);
	}

	public void SetModifier(ModifierEffect me)
	{
		this.CurrentModifier = me;
		// Refreshes the ammo icon after the modifier changes.
		AmmoSprite.SetCurrentModifierIcon();
	}

	public void MakeReload()
	{
		// -1 sends the next Update into the empty-magazine branch, which clamps the count to 0 and
		// starts a reload unless one is already running.
		this.BulletsCount = -1;
	}

	public virtual void Init()
	{
		// Applies the current game state to enabled before subscribing to later changes.
		this.GameStateManager_OnGameStateChanged();
		this.isInited = true;
		if (Profile.Current != null)
		{
			this.upgradeLevel = Profile.Current.WeaponUpgradeLevel(this.WeaponType, MissionManager.IsCampaign);
		}
		else
		{
			this.upgradeLevel = 0;
		}
		this.weaponStats = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(this.WeaponType, this.upgradeLevel);
		this.BulletsCount = this.weaponStats.Ammo;
		this.ReloadingTimeoutPercent = 1f;
		// Removing before adding keeps a single subscription when Init runs more than once.
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
		if (this.GunModel != null)
		{
			this.gunModelRenderer = this.GunModel.renderer;
			this.GunModelAnimation = this.GunModel.animation;
			if (this.GunModelAnimation != null)
			{
				this.Rotate = this.GunModelAnimation.GetClip("rotate");
				this.StartFire = this.GunModelAnimation.GetClip("start_shooting");
				this.Shooting = this.GunModelAnimation.GetClip("shooting");
				this.EndFire = this.GunModelAnimation.GetClip("end_shooting");
				this.Uninstall = this.GunModelAnimation.GetClip("uninstall");
				this.Install = this.GunModelAnimation.GetClip("install");
				this.Reload = this.GunModelAnimation.GetClip("reload");
				if (this.Shooting != null && this.Shooting.wrapMode != WrapMode.Loop)
				{
					// Scales a non-looping shooting clip to play just within one fire interval.
					// Example: a 0.8 s clip at a 0.4 s rate gets speed 2.1 and lasts about 0.38 s.
					this.GunModelAnimation[this.Shooting.name].speed = this.GunModelAnimation[this.Shooting.name].length / this.weaponStats.ShootingRate + 0.1f;
				}
				if (this.Reload != null)
				{
					// Stretches the reload clip to span ReloadTime. Example: a 3 s clip with a 1.5
					// s reload plays at speed 2.
					this.GunModelAnimation[this.Reload.name].speed = this.GunModelAnimation[this.Reload.name].length / this.weaponStats.ReloadTime;
				}
				if (this.Install != null)
				{
					// Install and uninstall clips are both scaled to InstallTime.
					this.GunModelAnimation[this.Install.name].speed = this.GunModelAnimation[this.Install.name].length / this.weaponStats.InstallTime;
				}
				if (this.Uninstall != null)
				{
					this.GunModelAnimation[this.Uninstall.name].speed = this.GunModelAnimation[this.Uninstall.name].length / this.weaponStats.InstallTime;
				}
			}
		}
		// The prefab reference is replaced by its clone, so the null check on effShootSystem
		// prevents a second clone on later Init calls.
		if (this.effShoot != null && this.effShootSystem == null)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.effShoot);
			gameObject.transform.parent = this.shootEffectPoint;
			gameObject.transform.localPosition = Vector3.zero;
			this.effShoot = gameObject;
			this.effShootSystem = this.effShoot.GetComponent<ParticleSystem>();
			UnityBehaviour.Active(this.effShoot, false, true);
		}
		if (this.weaponAudio == null)
		{
			this.weaponAudio = base.GetComponent<WeaponAudio>();
		}
	}

	private void GameStateManager_OnGameStateChanged()
	{
		// The component runs only in InGame or InNetworkGame. In any other state Update stops and
		// the firing sounds are cut.
		if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
		{
			base.enabled = true;
		}
		else
		{
			base.enabled = false;
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEndEvent);
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
		}
	}

	/// <summary>
	/// Unsubscribes from the static event so a destroyed weapon is no longer called.
	/// </summary>
	private void OnDestroy()
	{
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
	}

	private IEnumerator SendIntsalledEventAfter(float waitTime)
	{
		this.InstallAnimationStarted = true;
		yield return new WaitForSeconds(waitTime);
		this.InstallAnimationStarted = false;
		// Only an uncancelled install raises the event and re-enables shooting.
		if (!this.cancelInstall)
		{
			if (this.OnWeaponInstalled != null)
			{
				this.OnWeaponInstalled(this, null);
			}
			this.allowToShoot = true;
		}
		else
		{
			Debug.Log("Weapon:" + this.WeaponType + " install was canceled. Event Not Sent. allow to shoot false");
		}
		yield break;
	}

	private IEnumerator SendUninstalledEventAfter(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Unlike install, uninstall never changes allowToShoot here.
		if (!this.cancelUnInstall)
		{
			if (this.OnWeaponUninstalled != null)
			{
				this.OnWeaponUninstalled(this, null);
			}
		}
		else
		{
			Debug.Log(string.Concat(new object[]
			{
				"Weapon:",
				this.WeaponType,
				" uninstall was canceled. Event Not Sent. allow to shoot:",
				this.allowToShoot
			}));
		}
		yield break;
	}

	protected void ReloadingWait()
	{
		// Example: with a 1.5 s ReloadTime and 0.5 s left, the percentage is 1 - 0.333 = 0.667.
		this.reloadingTimeout -= Time.deltaTime;
		if (this.reloadingTimeout <= 0f)
		{
			this.isReloading = false;
			// Clearing the cooldown lets the first shot after a reload fire at once.
			this.shootingRateTimout = 0f;
			this.BulletsCount = this.weaponStats.Ammo;
			this.allowToShoot = true;
			this.ReloadingTimeoutPercent = 1f;
			if (this.weaponAudio != null)
			{
				this.weaponAudio.ResetReloadEvents();
			}
		}
		else
		{
			this.ReloadingTimeoutPercent = 1f - Mathf.Clamp01(this.reloadingTimeout / this.weaponStats.ReloadTime);
			if (this.weaponAudio != null)
			{
				this.weaponAudio.UpdateReload(this.ReloadingTimeoutPercent);
			}
		}
	}

	protected void UpdateUserControls()
	{
		// Aims at a point 1000 units along the camera's forward direction.
		this.Transform.LookAt(GameViewCamera.MainCameraTransform.position + 1000f * GameViewCamera.MainCameraTransform.forward);
		TurretHelper.SelectedTurret.UpdateWeaponRotation();
		TurretHelper.SelectedTurret.UpdateWeaponPosition();
		if (InputManager.IsFiringMainWeapon && this.allowToShoot)
		{
			this.Fire();
		}
	}

	protected virtual void Update()
	{
		if (this.isInited)
		{
			// Pressing R forces a manual reload through MakeReload.
			if (Input.GetKeyDown(KeyCode.R))
			{
				this.MakeReload();
			}
			this.LastShootedProjectile = null;
			if (!this.allowToShoot)
			{
				this.SwitchingElapsedTime += Time.deltaTime;
			}
			this.UpdateUserControls();
			// With a shooting clip, a looping one is stopped and the reload starts. A non-looping
			// clip that is still playing delays the reload start to a later frame until the clip
			// ends.
			if (this.BulletsCount <= 0 && !this.isReloading)
			{
				this.BulletsCount = 0;
				this.allowToShoot = false;
				if (this.Shooting != null)
				{
					if (this.GunModelAnimation[this.Shooting.name].wrapMode == WrapMode.Loop && this.GunModelAnimation.IsPlaying(this.Shooting.name))
					{
						this.GunModelAnimation.Stop(this.Shooting.name);
						this.reloadingTimeout = this.weaponStats.ReloadTime;
						this.isReloading = true;
					}
					else if (!this.GunModelAnimation.IsPlaying(this.Shooting.name))
					{
						this.reloadingTimeout = this.weaponStats.ReloadTime;
						this.isReloading = true;
					}
				}
				else
				{
					this.reloadingTimeout = this.weaponStats.ReloadTime;
					this.isReloading = true;
				}
				if (this.isReloading && this.Reload != null && !this.GunModelAnimation.IsPlaying(this.Reload.name))
				{
					this.GunModelAnimation.Play(this.Reload.name);
				}
			}
			if (this.isReloading)
			{
				this.ReloadingWait();
			}
			if (this.shootingRateTimout > 0f)
			{
				this.shootingRateTimout -= Time.deltaTime;
			}
			// A looping muzzle effect is cleared and stopped whenever the weapon is not actively
			// firing.
			if (!InputManager.IsFiringMainWeapon || this.isReloading || !this.allowToShoot)
			{
				if (this.effShootSystem != null && this.effShootSystem.isPlaying && this.effShootSystem.loop)
				{
					this.effShootSystem.Clear();
					this.effShootSystem.Stop();
					UnityBehaviour.Active(this.effShoot, false, this.effShootSystem.duration, true);
				}
			}
		}
		else
		{
			Debug.LogError("You are using uninitaziled weapon, make sure you call when creating this object init()");
		}
		// Fades at 10 per second, so a full flash lasts 0.1 s. This runs even before Init.
		if (this.GunShotColor.a > 0f)
		{
			this.GunShotColor.a = this.GunShotColor.a - Time.deltaTime * 10f;
		}
		Shader.SetGlobalColor("GunShotColor", this.GunShotColor);
		// The install sound is requested on every frame that the install or uninstall clip plays.
		if (this.GunModelAnimation != null && ((this.Install != null && this.GunModelAnimation.IsPlaying(this.Install.name)) || (this.Uninstall != null && this.GunModelAnimation.IsPlaying(this.Uninstall.name))))
		{
			AudioManager.PlayAudioClip(this.WeaponAudioEvents.InstallEvent, false, 1f, false, 7, false);
		}
	}

	/// <summary>
	/// Setting the cooldown before Shoot caps the rate. Example: a ShootingRate of 0.4 allows at
	/// most one shot per 0.4 s, rounded up to whole frames.
	/// </summary>
	protected virtual void Fire()
	{
		if (this.BulletsCount > 0 && this.shootingRateTimout <= 0f)
		{
			this.shootingRateTimout = this.weaponStats.ShootingRate;
			this.BulletsCount--;
			this.Shoot();
		}
	}

	protected virtual void Shoot()
	{
		// Uses the networked path only on the network level with a NetworkManager present and
		// Photon connected.
		if (GameContent.Instance.CurrentLevel == Level.Level0_Network && NetworkManager.Instance != null && PhotonNetwork.connected)
		{
			this.ShootMultiplayer();
		}
		else
		{
			this.ShootSinglePlayer();
		}
	}

	private void ShootMultiplayer()
	{
		// Temporarily rotates by the zoom-state offset to read forward, then rotates back. Scatter
		// has length up to the scatter angle in radians and is scaled by 0.1 and the difficulty
		// multiplier. Example: 5° gives up to 0.0087 times the multiplier, added to the unit
		// forward before normalizing.
		this.Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], -Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
		Vector3 vector = this.Transform.forward;
		vector += this.weaponStats.Scatter * 0.1f * Difficulty.Multiplier;
		this.Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
		float num = this.weaponStats.Damage;
		// Outside the campaign, damage is scaled by the booster multiplier for this weapon.
		if (!MissionManager.IsCampaign)
		{
			num *= KinematicBooster.GetDamageMultiplier(this.WeaponType);
		}
		// The projectile is spawned by the RPC handler on all clients, including this one, so
		// LastShootedProjectile stays null on this path.
		PhotonNetwork.RPC(NetworkManager.Instance.photonView, "ShootMultiplayerRPC", PhotonTargets.All, new object[]
		{
			(int)this.WeaponType,
			this.shootEffectPoint.position,
			vector.normalized,
			(int)this.ProjectileType,
			num,
			ProjectileHelper.GetProjectileSpeed(this.ProjectileType),
			Convert.ToInt32(NetworkManager.Instance.IsFirstPlayer)
		});
		Profile.Current.Shoot(this.WeaponType);
		if (this.effShootSystem != null)
		{
			if (!UnityBehaviour.WouldBeActivated(this.effShoot))
			{
				UnityBehaviour.CancelActivate(this.effShoot);
			}
			UnityBehaviour.Active(this.effShoot, true, true);
			this.effShootSystem.Play();
		}
		AchievementHelper.OnShootWeapon();
	}

	protected virtual void ShootSinglePlayer()
	{
		Vector3 position = Vector3.zero;
		// Level1 skips the zoom offset here and the projectile roll below.
		if (GameContent.Instance.CurrentLevel != Level.Level1)
		{
			this.Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], -Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
			position = this.Transform.forward;
			position += this.weaponStats.Scatter * 0.1f * Difficulty.Multiplier;
			this.Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
		}
		else
		{
			position = this.Transform.forward;
			position += this.weaponStats.Scatter * 0.1f * Difficulty.Multiplier;
		}
		this.LastShootedProjectile = WeaponManager.Shoot(this, this.shootEffectPoint.position, position.normalized, ProjectileHelper.GetProjectilePrefab(this.ProjectileType), this.weaponStats.Damage, ProjectileHelper.GetProjectileSpeed(this.ProjectileType));
		if (GameContent.Instance.CurrentLevel != Level.Level1)
		{
			// At x4 zoom, the projectile is rolled 90° about its z axis.
			this.LastShootedProjectile.Transform.Rotate(0f, 0f, (float)((InputManager.CurrentZoomState != ZoomState.x4) ? 0 : 90));
		}
		Profile.Current.Shoot(this.WeaponType);
		// Only bullets set the global shot point and restart the color flash.
		if (this.ProjectileType == global::ProjectileType.Bullet)
		{
			Shader.SetGlobalVector("GunShotPoint", this.shootEffectPoint.position);
			this.GunShotColor.a = 1f;
		}
		if (this.effShootSystem != null)
		{
			if (!UnityBehaviour.WouldBeActivated(this.effShoot))
			{
				UnityBehaviour.CancelActivate(this.effShoot);
			}
			UnityBehaviour.Active(this.effShoot, true, true);
			this.effShootSystem.Play();
		}
		AchievementHelper.OnShootWeapon();
	}
}
