using System.Linq;
using UnityEngine;
using Xunit;

// The turret's fight in a stage started as the game starts it: the menu, LoadStage, the loading screen's click.
public class TurretTests
{
	static Turret Play(int stage = 0, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int mission = 0)
	{
		GameBoot.Start(platform);
		Assert.True(ProfileManager.CreateNewProfile("player", true));
		MissionManager.LoadStage(MissionManager.AllMissions[mission].CampaignStages[stage]);
		Engine.Run(3);
		// the loading screen's click: a tap on a phone
		if (platform == RuntimePlatform.Android)
			Tap(Vector2.zero);
		else
			StageTests.Tap();
		Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
		return TurretHelper.SelectedTurret;
	}

	// A wave's unit held on the current weapon's line of fire, a hundred metres off.
	static UnitBase InSight()
	{
		UnitBase unit = MissionManager.CurrentWave.AliveUnitsNow.First(u => u.IsActive);
		Transform weapon = TurretHelper.SelectedTurret.CurrentWeapon.transform;
		unit.Transform.position += weapon.position + weapon.forward * 100 - unit.collider.bounds.center;
		return unit;
	}

	// the effects playing at the effects volume
	static string[] Playing()
	{
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying && s.clip != null && s.volume == AudioManager.EffectVolume).Select(s => s.clip.name).ToArray();
	}

	[Fact]
	public void EveryWeaponFiresHitsAUnitAndReloads()
	{
		try
		{
			Turret turret = Play();
			AudioManager.EffectVolume = 0.5f;
			UISprite fill = MenuTests.Find("IngameUI(Clone)/Ammo/Fill").GetComponent<UISprite>();
			// the first shot's sound that AudioSrc names for each weapon, in PlayersWeapons' order
			string[] shots = { "RPKStart", "M2_Browning_start", "Minigun_start", "lasergun", "GAU8_start", "PTGun", "Howitzer", "RocketLauncher", "gauss", "IWS2000_Shot", "vrtx", "", "plasmagun" };
			foreach (PlayersWeapons type in System.Enum.GetValues(typeof(PlayersWeapons)))
			{
				// the wave fires on the turret from its routes' end: turret and shield are mended for each weapon
				turret.ThisObjectiveObject.Heal(turret.ThisObjectiveObject.MaxHp);
				Profile.Current.InstalledShield.Recharge();
				Profile.Current.AddCampaignWeapons(type, 0);
				WeaponManager.ReInitWeapon(type);
				WeaponManager.SetWeapon(type);
				Assert.True(Engine.RunUntil(() => turret.CurrentWeapon.WeaponType == type && !Turret.IsSwitchingWeaponNow, 600), type + " installed");
				Weapon weapon = turret.CurrentWeapon;
				UnitBase unit = InSight();
				float health = unit.Health;
				int bullets = weapon.BulletsCount;
				bool heard = false;
				Input.SetMouseButton(0, true);
				Assert.True(Engine.RunUntil(() => { InSight(); heard |= Playing().Contains(shots[(int)type]); return unit.Health < health || unit.IsDead; }, 300), type + " hits");
				Assert.True(weapon.BulletsCount < bullets && heard, type + " shoots, heard");
				if (type == PlayersWeapons.VRTX)
				{
					// fed by the shield's energy: no magazine
					Input.SetMouseButton(0, false);
					continue;
				}
				// the HUD's ammo fill drops with the magazine and fills again with the reload
				Assert.True(Engine.RunUntil(() => weapon.ReloadingTimeoutPercent < 1 && fill.fillAmount < 0.5f, 3000), type + " reloads");
				Input.SetMouseButton(0, false);
				Assert.True(Engine.RunUntil(() => weapon.BulletsCount == bullets && fill.fillAmount == 1, 900), type + " reloaded");
			}
		}
		finally
		{
			Input.Reset();
			global::Time.timeScale = 0;
		}
	}

	static void Tap(Vector2 at, int frames = 1)
	{
		Input.SetTouches(new Touch(1, at, TouchPhase.Began) { tapCount = 1 });
		Engine.Run(frames);
		Input.SetTouches();
		Engine.Step();
	}

	[Fact]
	public void TheTurretAimsByMouseAndByTheTouchStickAndZoomsByRightClickOrACentreTap()
	{
		try
		{
			foreach (RuntimePlatform platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.Android })
			{
				Play(0, platform);
				Transform view = GameViewCamera.MainCameraTransform;
				Vector3 forward = view.forward;
				float fov = GameViewCamera.Camera.fieldOfView;
				if (platform == RuntimePlatform.Android)
				{
					Vector3 stick = UICamera.mainCamera.WorldToScreenPoint(((Joystick)Object.FindObjectOfType(typeof(Joystick))).transform.position);
					// a drag on the stick, which the stand-in's scene puts at the screen's centre: no tap there
					Input.SetTouches(new Touch(0, new Vector2(stick.x + 50, stick.y - 30), TouchPhase.Moved) { tapCount = 0 });
					Engine.Run(15);
					Input.SetTouches();
					Engine.Step();
				}
				else
				{
					Input.SetAxis("Horizontal", 1);
					Input.SetAxis("Vertical", -1);
					Engine.Run(15);
					Input.SetAxis("Horizontal", 0);
					Input.SetAxis("Vertical", 0);
				}
				Assert.True(view.forward.x > forward.x + 0.01f, platform + " turns right");
				Assert.True(view.forward.y > forward.y + 0.01f, platform + " turns up");

				Assert.Equal(ZoomState.None, InputManager.CurrentZoomState);
				if (platform == RuntimePlatform.Android)
					Tap(new Vector2(Screen.width / 2, Screen.height / 2));
				else
					StageTests.Tap(1);
				Assert.Equal(ZoomState.x2, InputManager.CurrentZoomState);
				Assert.True(GameViewCamera.Camera.fieldOfView < fov, platform + " zooms");
				Input.Reset();
			}
		}
		finally
		{
			Input.Reset();
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void ZAndXSwitchToTheStagesNextAndPreviousWeapon()
	{
		try
		{
			Turret turret = Play();
			Assert.Equal(PlayersWeapons.RPK, turret.CurrentWeapon.WeaponType);
			foreach (PlayersWeapons next in new[] { PlayersWeapons.M2, PlayersWeapons.RPK })
			{
				KeyCode key = next == PlayersWeapons.M2 ? KeyCode.Z : KeyCode.X;
				Input.SetKey(key, true);
				Engine.Step();
				Input.SetKey(key, false);
				Assert.True(Turret.IsSwitchingWeaponNow);
				Assert.True(Engine.RunUntil(() => !Turret.IsSwitchingWeaponNow, 300));
				Assert.Equal(next, turret.CurrentWeapon.WeaponType);
			}
			// taken back while it is still going out, the weapon comes in again and the switch ends
			foreach (KeyCode key in new[] { KeyCode.Z, KeyCode.X })
			{
				Input.SetKey(key, true);
				Engine.Step();
				Input.SetKey(key, false);
			}
			Assert.True(Engine.RunUntil(() => !Turret.IsSwitchingWeaponNow, 300));
			Assert.Equal(PlayersWeapons.RPK, turret.CurrentWeapon.WeaponType);
		}
		finally
		{
			Input.Reset();
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void UnitsFollowTheirRoutesIntoTheTriggersAndCraftTheBuildingOrEngageTheSector()
	{
		int engaged = 0;
		System.Action onEngaged = () => engaged++;
		try
		{
			Play(0);
			Vector3[] start = MissionManager.CurrentWave.AliveUnitsNow.Select(u => u.Transform.position).ToArray();
			Engine.Run(60);
			Assert.All(MissionManager.CurrentWave.AliveUnitsNow.Zip(start, (u, p) => (u.Transform.position - p).magnitude), d => Assert.True(d > 1));
			// the second wave's engineers craft the workshop's jammer
			foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.ToArray())
				unit.Die(0);
			Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType(typeof(GroundUnitBuilding)).Cast<GroundUnitBuilding>().Any(b => b.Builded), 30 * 300), "crafted");

			// the next stage's breach: any unit entering it engages the sector
			Play(1);
			MissionManager.OnSectorEngaged += onEngaged;
			Assert.True(Engine.RunUntil(() => engaged > 0, 30 * 300), "engaged");
		}
		finally
		{
			MissionManager.OnSectorEngaged -= onEngaged;
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void EnemyFireHitsTheShieldAndThenTheTurret()
	{
		try
		{
			Turret turret = Play(0);
			ObjectiveForEnemy objective = turret.GetComponent<ObjectiveForEnemy>();
			Shield shield = Profile.Current.InstalledShield;
			Assert.NotNull(shield);
			float hp = shield.HP;
			Assert.True(Engine.RunUntil(() => shield.HP < hp, 30 * 300), "shield hit");
			Assert.Equal(objective.MaxHp, objective.AimHitPoints);
			Assert.True(Engine.RunUntil(() => objective.AimHitPoints < objective.MaxHp, 30 * 600), "turret hit");
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void TheSecondWavesHelicopterAttacksTheTurret()
	{
		try
		{
			Play(0);
			foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.ToArray())
				unit.Die(0);
			Assert.True(Engine.RunUntil(() => MissionManager.CurrentWaveIndex == 1, 300));
			Shield shield = Profile.Current.InstalledShield;
			float hp = shield.HP;
			// the wave's ground units die as they come: only the Apache's fire reaches the shield
			Assert.True(Engine.RunUntil(() =>
			{
				// a stage helper pauses the game till its Ok is tapped
				if (GameStateManager.CurrentState == GameState.ActivePause)
					UICamera.Click(MenuTests.Find("BBHelper(Clone)/Ok"));
				foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnitsNow.Where(u => u.UnitType != UnitName.Apache && u.IsActive).ToArray())
					unit.Die(0);
				return shield.HP < hp;
			}, 30 * 300));
			Assert.Contains(MissionManager.CurrentWave.AliveUnitsNow, u => u.UnitType == UnitName.Apache);
			// shot down in its attack, it falls with its guns silent
			UnitBase apache = MissionManager.CurrentWave.AliveUnitsNow.First(u => u.UnitType == UnitName.Apache);
			apache.Die(0);
			Engine.Step();
			Assert.All(apache.GetComponents<GroundUnitWeapon>(), w => Assert.False(w.enabled));
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void TheShipsGunReachesTheTurretFromItsWater()
	{
		try
		{
			// Level1's last stage: its second wave is the President ship
			Play(2, mission: 1);
			foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.ToArray())
				unit.Die(0);
			Assert.True(Engine.RunUntil(() => MissionManager.CurrentWaveIndex == 1, 300));
			Assert.Equal(UnitName.President, Assert.Single(MissionManager.CurrentWave.AliveUnits).UnitType);
			Shield shield = Profile.Current.InstalledShield;
			float hp = shield.HP;
			// its water is in the gun's range of the turret: it fires within half a minute
			Assert.True(Engine.RunUntil(() => shield.HP < hp, 30 * 30), "shield hit");
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	// The fly camera panned by the arrow keys till its view falls where the unit stands, the unit held there.
	static Vector3 PanOnto(UnitBase unit)
	{
		Vector3 point = unit.Transform.position;
		Assert.True(Engine.RunUntil(() =>
		{
			unit.Transform.position = point;
			Vector3 to = point - GameViewCamera.ViewVectorHitGround.point;
			to.y = 0;
			Vector3 forward = GameViewCamera.MainCameraTransform.forward;
			forward.y = 0;
			Input.SetAxis("Vertical", Mathf.Clamp(Vector3.Dot(to, forward.normalized), -1, 1));
			Input.SetAxis("Horizontal", Mathf.Clamp(Vector3.Dot(to, GameViewCamera.MainCameraTransform.right), -1, 1));
			return to.magnitude < 1;
		}, 30 * 60), "view on the unit");
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		return point;
	}

	[Fact]
	public void EveryAirSupportStrikeLaunchesFromTheTargetingModeAndSpendsItsCooldownOrOneConsumable()
	{
		try
		{
			Play(0);
			float cooldown = 0;
			foreach (AircraftSupportWeaponType type in System.Enum.GetValues(typeof(AircraftSupportWeaponType)))
			{
				bool consumable = AircraftSupportManager.IsConsumableSupport(type);
				if (consumable)
					Profile.Current.AddSupport(type, 2, true);
				else
					Profile.Current.AddSupport(type, true);
				int count = Profile.Current.ConsumableSupportCount(type, true);
				// Artillery, Rockets and the Mine each called on a living unit of the wave where it stands, held there
				bool strike = type <= AircraftSupportWeaponType.Rockets || type == AircraftSupportWeaponType.Mine;
				UnitBase unit = strike ? MissionManager.CurrentWave.AliveUnitsNow.First(u => u.IsActive && !u.IsDead) : null;
				float health = strike ? unit.Health : 0;
				AircraftSupportWeapon launched = CallSupport(type, unit);
				if (consumable)
					Assert.Equal(count - 1, Profile.Current.ConsumableSupportCount(type, true));
				else
				{
					CooldownControl cd = MenuTests.Find("AircraftWeaponsUI(Clone)/" + type).GetComponent<CooldownControl>();
					Assert.True(cd.StartCd && !cd.EnabledForClick, type + " cools down");
					cooldown = Mathf.Max(cooldown, AircraftSupportManager.GetAircraftWeaponInfo(type).CoolDown);
				}
				if (strike)
					Hits(type, unit, health, launched);
			}
			Engine.Run((int)(cooldown * 30) + 30);
			Assert.All(ButtonSupportWeapon.cdControls, cd => Assert.True(cd.EnabledForClick, cd.WeaponType + " ready"));

			// Level1's Gate: its first wave's units are in reach where it puts them too, and from the next turret once its fire takes the first
			Play(0, mission: 1);
			Profile.Current.AddSupport(AircraftSupportWeaponType.Artillery, true);
			Profile.Current.AddSupport(AircraftSupportWeaponType.Mine, 2, true);
			UnitBase first = MissionManager.CurrentWave.AliveUnitsNow.First(u => u.IsActive);
			Hits(AircraftSupportWeaponType.Artillery, first, first.Health, CallSupport(AircraftSupportWeaponType.Artillery, first));
			Assert.True(Engine.RunUntil(() => TurretHelper.SelectedTurret.Sector == 1 && !Tonnel.IsInTonnel, 30 * 300), "next turret");
			UnitBase next = MissionManager.CurrentWave.AliveUnitsNow.First(u => u.IsActive && !u.IsDead);
			Hits(AircraftSupportWeaponType.Mine, next, next.Health, CallSupport(AircraftSupportWeaponType.Mine, next));
		}
		finally
		{
			Input.Reset();
			global::Time.timeScale = 0;
		}
	}

	// The targeting mode's strike, aimed at the unit if one is given, back to the turret.
	static AircraftSupportWeapon CallSupport(AircraftSupportWeaponType type, UnitBase unit)
	{
		MenuTests.Click("IngameUI(Clone)/AircraftTargeting");
		Assert.True(Engine.RunUntil(() => GameStateManager.CurrentState == GameState.AircraftTargetingMode, 300), type + " targeting");
		Vector3 point = unit != null ? PanOnto(unit) : Vector3.zero;
		MenuTests.Click("AircraftWeaponsUI(Clone)/" + type);
		AircraftSupportWeapon launched = Assert.Single(AircraftSupportManager.LaunchedWeapons[type]);
		if (AircraftSupportManager.IsConsumableSupport(type))
		{
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Input.SetKey(KeyCode.Escape, false);
		}
		Assert.True(Engine.RunUntil(() => { if (unit != null) unit.Transform.position = point; return GameStateManager.CurrentState == GameState.InGame; }, 300), type + " back");
		return launched;
	}

	// Hit where it stands, with no shell left in the air (the barrage lasts 10 s); rockets home on theirs in the nearest one's straight flight
	static void Hits(AircraftSupportWeaponType type, UnitBase unit, float health, AircraftSupportWeapon launched)
	{
		Vector3 point = unit.Transform.position;
		float flight = type == AircraftSupportWeaponType.Rockets ? launched.transform.Cast<Transform>().Min(r => (r.position - point).magnitude) / ((AircraftWeaponRockets)launched).rocketSpeed : 10;
		Assert.True(Engine.RunUntil(() => { unit.Transform.position = point; return unit.Health < health && Object.FindObjectOfType(typeof(AircraftWeaponArtillery)) == null; }, (int)(flight * 30) + 10), type + " hits");
	}
}
