using System.Collections.Generic;
using System.Reflection;
using Navigation;
using UnityEngine;
using Xunit;

public class CombatTests
{
	const string Routes = "<Routes><Route type=\"0\" start=\"(0.0, 0.0, 0.0)\" end=\"(30.0, 0.0, 50.0)\">"
		+ "<P WSCenter=\"(0.0, 0.0, 0.0)\" WSNormal=\"(0.0, 1.0, 0.0)\" WSForward=\"(0.0, 0.0, 1.0)\" CAngle=\"0\" />"
		+ "<P WSCenter=\"(0.0, 0.0, 50.0)\" WSNormal=\"(0.0, 1.0, 0.0)\" WSForward=\"(1.0, 0.0, 0.0)\" CAngle=\"90\" BreakInWanr=\"1\" />"
		+ "<P WSCenter=\"(30.0, 0.0, 50.0)\" WSNormal=\"(0.0, 1.0, 0.0)\" WSForward=\"(1.0, 0.0, 0.0)\" CAngle=\"0\" />"
		+ "</Route></Routes>";

	static void Boot()
	{
		GameBoot.Start();
		Assert.True(ProfileManager.CreateNewProfile("player", true));
		WWW.WaitForPending(5000);
		Engine.Run(5);
		global::Time.timeScale = 1;
		typeof(MissionManager).GetField("Routes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Route.Deserialize(Routes));
	}

	static T Unit<T>(UnitName type, Vector3 position, bool moving = false) where T : UnitBase
	{
		GameObject go = new GameObject("unit");
		go.SetActive(false);
		go.layer = 11;
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		if (moving)
			go.AddComponent<GroundUnitMovement>();
		T unit = go.AddComponent<T>();
		unit.UnitType = type;
		if (unit is GroundUnitBase)
			(unit as GroundUnitBase).GroundUnitModels = new GameObject[0];
		unit.Init(StageRank.Rank1);
		return unit;
	}

	[Fact]
	public void UnitFollowsItsRouteToTheEndAndWarnsOnceOfTheEngagedSector()
	{
		Boot();
		try
		{
			GroundUnitBase unit = Unit<InfantryGroundUnit>(UnitName.Soldier, new Vector3(2, 0, -3), true);
			GroundUnitMovement move = unit.GetComponent<GroundUnitMovement>();
			Engine.Run(60);
			Assert.Equal(-1, MissionManager.showedEngageSectorWarning);
			Engine.Run(120);
			Assert.Equal(1, MissionManager.showedEngageSectorWarning);
			// the session's first warning stays while its unit lives
			Assert.NotNull(Object.FindObjectOfType(typeof(WarningEngage)));
			Assert.Equal(new Vector3(10, 0, 0), move.GetPositionOffsetAfter(1), new Vector3Comparer());

			// under mind control it leaves the route for its point, and takes the route up again after
			unit.FriendlyFire(new Vector3(-20, 5, 20));
			Engine.Run(150);
			Assert.Equal(new Vector3(-20, 0, 20), unit.Transform.position);
			unit.FriendlyFireEnd();
			Engine.Run(300);
			Assert.Equal(new Vector3(30, 0, 50), unit.Transform.position);
		}
		finally
		{
			MissionManager.showedEngageSectorWarning = -1;
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void EveryProjectileKindHitsTheUnitColliderAndDealsItsDamage()
	{
		Boot();
		try
		{
			Dictionary<System.Type, ProjectileType> kinds = new Dictionary<System.Type, ProjectileType> { { typeof(Bullet), ProjectileType.Bullet }, { typeof(Ray), ProjectileType.Ray },
				{ typeof(Plasma), ProjectileType.Plasma }, { typeof(FShells), ProjectileType.FShells }, { typeof(Rocket), ProjectileType.Rocket }, { typeof(MortarShell), ProjectileType.MortarShell } };
			foreach (System.Type kind in kinds.Keys)
			{
				GroundUnitBase unit = Unit<InfantryGroundUnit>(UnitName.Destroyer, new Vector3(0, 0, 100));
				float health = unit.Health;
				ProjectileBase pr = (ProjectileBase)new GameObject(kind.Name).AddComponent(kind);
				Vector3 from = Vector3.zero;
				Vector3 direction = Vector3.forward;
				if (pr is Rocket)
				{
					// fired aside, it turns to the locked unit
					from = new Vector3(30, 0, 0);
				}
				if (pr is MortarShell)
				{
					// 45 degrees up: the shell rises and falls back onto the unit
					float range = ProjectileHelper.GetProjectileSpeed(ProjectileType.MortarShell);
					range = range * range / MortarShell.DownAcceleration;
					from = new Vector3(0, 0, 100 - range);
					direction = new Vector3(0, 1, 1);
				}
				pr.Init(null, from, direction, ProjectileHelper.GetProjectileSpeed(kinds[kind]), 7);
				Assert.Equal(kinds[kind], pr.ProjectileType);
				pr.SetLockedOntarget(unit.Transform);
				int start = UnityEngine.Time.frameCount;
				Assert.True(Engine.RunUntil(() => !pr.IsActive, 1200), kind.Name);
				Assert.True(pr.Damage > 0);
				Assert.Equal(health - pr.Damage, unit.Health, 3);
				if (pr is MortarShell)
				{
					// the flight time of the arc: 2 * v * sin(45) / g
					float flight = 2 * ProjectileHelper.GetProjectileSpeed(ProjectileType.MortarShell) * Mathf.Sqrt(0.5f) / MortarShell.DownAcceleration;
					Assert.InRange((UnityEngine.Time.frameCount - start) / 30f, flight - 0.3f, flight + 0.3f);
				}
				unit.gameObject.SetActive(false);
			}
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void UnitWeaponHitsTheTurretItIsSentToAndTheInstalledShieldTakesTheHitFirst()
	{
		Boot();
		try
		{
			GameObject place = new GameObject("Turret");
			place.SetActive(false);
			Turret turret = place.AddComponent<Turret>();
			ObjectiveForEnemy objective = place.GetComponent<ObjectiveForEnemy>();
			turret.HorizontalRotation = turret.VerticalRotation = place.transform;
			place.SetActive(true);
			Assert.True(objective.IsTurret);
			Profile.Current.AddShield(ShieldType.Energy, 0);
			Shield shield = Profile.Current.InstalledShield;

			// a rocket launcher at close range never misses
			GroundUnitBase unit = Unit<InfantryGroundUnit>(UnitName.Hummer, new Vector3(0, 0, 150));
			GroundUnitWeapon weapon = unit.gameObject.AddComponent<GroundUnitWeapon>();
			weapon.WeaponType = GroundUnitsWeapons.UUR;
			unit.enabled = false;
			unit.SetObjective(new GroundUnitObjective { ObjectiveState = GroundUnitObjectiveState.DestroyingMinorTargets, ObjectiveGameObject = place });
			unit.Objective.Init(0);
			Assert.Same(objective, weapon.Target);

			Engine.Step();
			float damage = weapon.Info.WeaponDamage;
			Assert.Equal(500 - damage, shield.HP);
			Assert.Equal(objective.MaxHp, objective.AimHitPoints);

			Profile.Current.RemoveShield(ShieldType.Energy);
			Engine.Run((int)(weapon.Info.ShootingRate * 30) + 1);
			Assert.Equal(objective.MaxHp - damage, objective.AimHitPoints);
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void KilledUnitLeavesItsWaveAndPaysItsReward()
	{
		Boot();
		try
		{
			GameObject waveObject = new GameObject("Wave");
			waveObject.SetActive(false);
			WaveBase wave = waveObject.AddComponent<StandartWave>();
			GroundUnitBase killed = Unit<AbramsGroundUnit>(UnitName.Abrams, Vector3.zero, true);
			GroundUnitBase alive = Unit<AbramsGroundUnit>(UnitName.Abrams, Vector3.zero);
			foreach (GroundUnitBase unit in new[] { killed, alive })
			{
				wave.AddNewUnitToWave(unit);
				wave.AliveUnitsNow.Add(unit);
			}
			int money = Profile.Current.Money;
			uint experience = Profile.Current.Experience;

			Engine.Step();
			killed.Hit(10000f);

			Assert.True(killed.IsDead);
			Assert.False(killed.IsActive);
			Assert.Equal(new[] { alive }, wave.AliveUnitsNow);
			Assert.Equal(money + GroundUnitRankHelper.GetInitialMoneyInfo(UnitName.Abrams) + (int)killed.RankInfo.MoneyIncrease * (int)killed.UnitRank, (int)Profile.Current.Money);
			Assert.Equal(experience + (uint)(GroundUnitRankHelper.GetInitialExpInfo(UnitName.Abrams) + (int)killed.RankInfo.ExperienceIncrease * (int)killed.UnitRank), Profile.Current.Experience);

			// the respawn queue hands the dead unit out again through Init: it moves and can be hit
			killed.Init(StageRank.Rank1);
			Assert.True(killed.GetComponent<GroundUnitMovement>().enabled);
			Assert.True(killed.collider.enabled);

			// an EMP still pending when the unit dies does not bring its movement back while it sinks
			killed.AffectModifier(ModifierEffect.ShellEMP, 0);
			killed.Die(2f);
			Engine.Run(50);
			Assert.False(killed.GetComponent<GroundUnitMovement>().enabled);
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	class Vector3Comparer : IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }
		public int GetHashCode(Vector3 v) { return 0; }
	}
}
