using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Endless wave of the time killer stage: ever harder groups of the level's units, until it is forced to end
/// </summary>
public class InfinityWave : WaveBase
{
	public static event Action OnNextGroupLaunch;

	private static readonly float GroupDelay = 20f;
	private static readonly int MaxGroupSize = 10;

	/// <summary>
	/// Number of the launched group
	/// </summary>
	public int currentGroup;

	private List<UnitName> levelUnits;
	private bool ended;

	public override bool IsEnded
	{
		get { return ended; }
	}

	public override int TotalUnitsInWave
	{
		get { return AliveUnits.Count; }
	}

	public override float UnitsInWavePercentOfAll
	{
		get
		{
			if (AliveUnits.Count == 0) return 0;
			return AliveUnits.Count / (float)wholeGroungUnits;
		}
	}

	public override void Init()
	{
		// the units met in the level's stages
		levelUnits = new List<UnitName>();
		LevelMissionInformation lmi = MissionManager.CurrentLevelInfo;
		if (lmi != null)
		{
			List<StageInformation> stages = new List<StageInformation>(lmi.CampaignStages);
			stages.AddRange(lmi.SurvivalStages);
			foreach (var stage in stages)
			{
				foreach (var wave in stage.StageWaves.Values)
				{
					foreach (var grp in wave)
					{
						foreach (var name in grp.UnitsCount.Keys)
						{
							if (!levelUnits.Contains(name))
							{
								levelUnits.Add(name);
							}
						}
					}
				}
			}
		}
		if (levelUnits.Count == 0)
		{
			levelUnits.Add(UnitName.Soldier);
		}
		currentGroup = 0;
		ElapsedDelayTime = 0f;
	}

	void Update()
	{
		if (ended)
		{
			return;
		}

		if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame
			|| ((GameStateManager.CurrentState == GameState.ActivePause || GameStateManager.CurrentState == GameState.OnPause)
			&& GameContent.Instance.CurrentLevel == Level.Level0_Network))
		{
			ElapsedDelayTime += Time.deltaTime;
			if (ElapsedDelayTime > GroupDelay || AliveUnitsNow.Count < 1)
			{
				LaunchNextGroup();
			}
		}
	}

	/// <summary>
	/// Each group is one unit bigger up to MaxGroupSize, and one rank higher every five groups
	/// </summary>
	private void LaunchNextGroup()
	{
		ElapsedDelayTime = 0f;
		WaveGroup grp = new WaveGroup((StageRank)Mathf.Min(currentGroup / 5, (int)StageRank.Rank10));
		int size = Mathf.Min(currentGroup + 2, MaxGroupSize);
		for (int i = 0; i < size; i++)
		{
			UnitName name = levelUnits[UnityEngine.Random.Range(0, levelUnits.Count)];
			int count;
			grp.UnitsCount.TryGetValue(name, out count);
			grp.UnitsCount[name] = count + 1;
		}
		currentGroup++;

		List<GameObject> units = new List<GameObject>(size);
		InstantiateGroundUnits(grp, units);
		foreach (var obj in units)
		{
			UnityBehaviour.Active(obj, true);
			AliveUnitsNow.Add(obj.GetComponent<UnitBase>());
		}

		if (OnNextGroupLaunch != null)
		{
			OnNextGroupLaunch();
		}
	}

	/// <summary>
	/// The wave never ends by itself
	/// </summary>
	protected override void CheckWaveEnd()
	{
	}

	public override void ForceEndWave()
	{
		ended = true;
		foreach (var unit in AliveUnits)
		{
			unit.OnDied -= GroundUnitDied;
			unit.ForceDie();
		}
		AliveUnits.Clear();
		AliveUnitsNow.Clear();
		AliveUnitsForNetworkSync.Clear();

		Destroy(gameObject);
	}
}
