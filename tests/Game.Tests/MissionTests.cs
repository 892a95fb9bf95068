/*
 * Checks the loaded mission data and the runtime objects built from it. The first test reads
 * MissionManager.AllMissions and checks its shape: level order, stages tied to their level,
 * campaign indices, and that the waves together spawn the whole UnitName set. The trigger test
 * places a trigger zone under a bare sector and sends it OnTriggerEnter by hand. The wave tests
 * load a stage or level, step Engine frame by frame and watch the current wave release and end its
 * groups, stopping time in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void MissionsLoadIntoTheFourLevelsWithTheirStagesWavesAndTriggers()
	{
		List<LevelMissionInformation> missions = MissionManager.AllMissions;

		// The order matters: later lines pick levels by index, with [2] as the network level and
		// [3] as the education level.
		Assert.Equal(new[] { Level.Level0, Level.Level1, Level.Level0_Network, Level.Level0_Education }, missions.Select(m => m.LevelName));
		foreach (LevelMissionInformation lmi in missions)
		{
			Assert.NotNull(lmi.GlobalLevelTriggers);
			Assert.All(lmi.CampaignStages.Concat(lmi.SurvivalStages), s => Assert.Equal(lmi.LevelName, s.StageLevel));
			// Campaign stages must carry a stageIndex equal to their position, 0, 1, 2 and so on.
			Assert.Equal(lmi.CampaignStages.Select((s, i) => i), lmi.CampaignStages.Select(s => s.stageIndex));
			Assert.All(lmi.CampaignStages, s => Assert.True(s.isCampaignStage));
			Assert.All(lmi.SurvivalStages, s => Assert.False(s.isCampaignStage));
		}
		Assert.Equal(2, missions[2].SurvivalStages.Count);
		Assert.Equal(2, missions[3].CampaignStages[0].StageWaves.Count);

		StageInformation first = missions[0].CampaignStages[0];
		Assert.Equal(new[] { PlayersWeapons.RPK, PlayersWeapons.M2 }, first.StageWeapons);
		// Single fails on none or several entries, so the first stage must list the mine support
		// exactly once, with 3.
		Assert.Equal(3, first.StageSupports.Single(s => s.Key == AircraftSupportWeaponType.Mine).Value);
		// StageWaves is keyed by wave and then indexed by group: here the second group of wave 0
		// waits 10 after the one before it.
		Assert.Equal(10f, first.StageWaves[0][1].DelayFromPrevious);
		GroundUnitObjective craft = first.StageTriggersPerSector[0][0].Objectives.Single();
		Assert.Equal(GroundUnitObjectiveState.Crafting, craft.ObjectiveState);
		Assert.Equal(new Vector3(350, 0, 560), craft.CraftPostion);

		// the level's triggers, for the stages without their own
		TriggerInformation bunker = missions[0].GlobalLevelTriggers[2].Single();
		Assert.Equal(2, bunker.Sector);
		Assert.Equal(UnitName.Any, bunker.AffectUnits);

		// every unit that a wave can spawn, but the achievement's alien
		HashSet<UnitName> used = new HashSet<UnitName>(missions.SelectMany(m => m.CampaignStages.Concat(m.SurvivalStages))
			.SelectMany(s => s.StageWaves.Values).SelectMany(w => w).SelectMany(g => g.UnitsCount.Keys));
		// Every UnitName except Any and AlienEgineerAchivement must appear in some wave group, and
		// nothing else may.
		Assert.Equal(Enum.GetValues(typeof(UnitName)).Cast<UnitName>().Where(u => u != UnitName.Any && u != UnitName.AlienEgineerAchivement).OrderBy(u => u), used.OrderBy(u => u));
	}

	[Fact]
	public void TriggerGivesEachAffectedUnitEnteringItItsOwnObjectiveAndFreesItOnceDone()
	{
		GameBoot.Start();
		TriggerInformation info = MissionManager.AllMissions[0].CampaignStages[1].StageTriggersPerSector[0][0];
		Transform sector = new GameObject("Sector_0").transform;
		// The zone becomes the sector's first child, which the next line relies on.
		info.InstantiateMe(sector);
		GameObject zone = sector.GetChild(0).gameObject;
		TriggerObject trigger = zone.GetComponent<TriggerObject>();
		Assert.Equal(0, trigger.Sector);
		Assert.True(zone.collider.isTrigger);

		GroundUnitBase first = Unit(UnitName.Soldier);
		GroundUnitBase second = Unit(UnitName.Hummer);
		int engaged = 0;
		Action onEngaged = () => engaged++;
		MissionManager.OnSectorEngaged += onEngaged;
		try
		{
			zone.SendMessage("OnTriggerEnter", first.collider);
			zone.SendMessage("OnTriggerEnter", second.collider);

			Assert.Same(trigger, first.CurrentTriggerObject);
			Assert.Equal(GroundUnitObjectiveState.SectorEngage, first.Objective.ObjectiveState);
			// Each unit receives its own copy of the objective, distinct from the template in
			// info.Objectives, so finishing one leaves the other's intact.
			Assert.NotSame(first.Objective, second.Objective);
			Assert.NotSame(info.Objectives[0], first.Objective);

			// Engaging raises OnSectorEngaged once and clears the objective of only the unit that
			// finished.
			first.Objective.EngageSector(trigger.Sector);
			Assert.Equal(1, engaged);
			Assert.Null(first.Objective);
			Assert.NotNull(second.Objective);
		}
		finally
		{
			MissionManager.OnSectorEngaged -= onEngaged;
		}

		// a trigger for one unit type leaves the others on their route
		MissionManager.AllMissions[0].CampaignStages[1].StageTriggersPerSector[0][1].InstantiateMe(sector);
		GroundUnitBase soldier = Unit(UnitName.Soldier);
		sector.GetChild(1).gameObject.SendMessage("OnTriggerEnter", soldier.collider);
		Assert.Null(soldier.Objective);
		Assert.Null(soldier.CurrentTriggerObject);
	}

	/// <summary>
	/// Built on an inactive GameObject, so Unity does not run the components' Awake as they are
	/// added; every type, Hummer included, uses InfantryGroundUnit with only UnitType set.
	/// </summary>
	static GroundUnitBase Unit(UnitName type)
	{
		GameObject go = new GameObject(type.ToString());
		go.SetActive(false);
		go.AddComponent<BoxCollider>();
		GroundUnitBase unit = go.AddComponent<InfantryGroundUnit>();
		unit.UnitType = type;
		return unit;
	}

	[Fact]
	public void StandartWaveReleasesItsGroupsByDelayAndEndsWhenItsUnitsDie()
	{
		GameStateTests.Menu();
		try
		{
			MissionManager.LoadStage(MissionManager.AllMissions[0].CampaignStages[0]);
			Engine.Run(2);
			StandartWave wave = Assert.IsType<StandartWave>(MissionManager.CurrentWave);
			Assert.Equal(10, wave.AliveUnits.Count);
			Assert.Empty(wave.AliveUnitsNow);

			// the first group at once, the second ten seconds after it
			GameStateManager.ChangeGameState(GameState.InGame);
			Engine.Step();
			Assert.Equal(6, wave.AliveUnitsNow.Count);
			Assert.All(wave.AliveUnitsNow, u => Assert.True(u.gameObject.activeInHierarchy));
			// After 1 + 295 frames the second group has not come; 10 more frames bring it, for 6 +
			// 4 = 10 units.
			Engine.Run(295);
			Assert.Equal(6, wave.AliveUnitsNow.Count);
			Engine.Run(10);
			Assert.Equal(10, wave.AliveUnitsNow.Count);

			// Iterates a copy, as the deaths may change AliveUnits while the loop runs.
			foreach (UnitBase unit in wave.AliveUnits.ToArray())
				unit.Die(0);
			Assert.True(Engine.RunUntil(() => MissionManager.CurrentWaveIndex == 1, 300));
			Assert.NotSame(wave, MissionManager.CurrentWave);
			Engine.Step();
			// Compared with == so UnityEngine.Object's overloaded equality decides; it reports a
			// destroyed object as null, and the old wave must be destroyed one frame after the
			// next starts.
			Assert.True(wave == null);
		}
		finally
		{
			global::Time.timeScale = 0;
		}
	}

	[Fact]
	public void InfinityWaveKeepsLaunchingEverBiggerGroups()
	{
		GameStateTests.Menu();
		// Loading level 0's scene directly, not through a campaign stage, gives an InfinityWave.
		Application.LoadLevel((int)Level.Level0);
		Engine.Run(2);
		InfinityWave wave = Assert.IsType<InfinityWave>(MissionManager.CurrentWave);
		int launched = 0;
		Action onLaunch = () => launched++;
		MissionManager.OnNextWave += onLaunch;
		try
		{
			GameStateManager.ChangeGameState(GameState.InGame);
			Engine.Step();
			Assert.Equal(1, launched);
			Assert.Equal(2, wave.AliveUnitsNow.Count);
			Engine.Run(20 * 30 + 1);
			Assert.Equal(2, wave.currentGroup);
			Assert.Equal(5, wave.AliveUnitsNow.Count);

			// a group wiped out brings the next one at once
			foreach (UnitBase unit in wave.AliveUnitsNow.ToArray())
				unit.Die(0);
			Assert.True(Engine.RunUntil(() => launched == 3, 200));
			Assert.Equal(4, wave.AliveUnitsNow.Count);
			Assert.False(wave.IsEnded);
		}
		finally
		{
			MissionManager.OnNextWave -= onLaunch;
			global::Time.timeScale = 0;
		}
	}
}
