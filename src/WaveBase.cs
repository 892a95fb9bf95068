using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the waves: keeps the units of a wave and hears of their deaths
/// </summary>
public abstract class WaveBase : UnityBehaviour
{
	/// <summary>
	/// Alive units of the wave, released or not
	/// </summary>
	public HashSet<UnitBase> AliveUnits = new HashSet<UnitBase>();

	/// <summary>
	/// Alive units of the released groups
	/// </summary>
	public HashSet<UnitBase> AliveUnitsNow = new HashSet<UnitBase>();

	/// <summary>
	/// Units by their order in the wave, so that the keys are the same for both players
	/// </summary>
	public Dictionary<int, UnitBase> AliveUnitsForNetworkSync = new Dictionary<int, UnitBase>();

	protected int wholeGroungUnits;
	protected float ElapsedDelayTime;

	public abstract bool IsEnded { get; }
	public abstract int TotalUnitsInWave { get; }
	public abstract float UnitsInWavePercentOfAll { get; }

	public abstract void Init();
	public abstract void ForceEndWave();
	protected abstract void CheckWaveEnd();

	/// <summary>
	/// Spawns the group's units inactive; MissionManager.AddUnit adds them to the wave
	/// </summary>
	protected void InstantiateGroundUnits(WaveGroup grp, List<GameObject> units)
	{
		foreach (var unitsCount in grp.UnitsCount)
		{
			for (int i = 0; i < unitsCount.Value; i++)
			{
				UnitBase unit;
				switch (unitsCount.Key)
				{
					case UnitName.Apache:
						unit = MissionManager.AddUnit(unitsCount.Key, MissionManager.GetHelicopterRespawnPoint(), grp.GroupRank);
						break;
					case UnitName.Lightning:
					case UnitName.President:
						unit = MissionManager.AddShip(unitsCount.Key, grp.GroupRank);
						break;
					default:
						unit = MissionManager.AddGroundUnit(unitsCount.Key, grp.GroupRank);
						break;
				}
				if (unit == null)
				{
					continue;
				}
				UnityBehaviour.Active(unit.Transform, false);
				if (grp.prefferedRouteSubType != -1)
				{
					unit.SetSubRoute(grp.prefferedRouteSubType);
				}
				units.Add(unit.gameObject);
			}
		}
	}

	public void AddNewUnitToWave(UnitBase unit)
	{
		if (AliveUnits.Add(unit))
		{
			unit.OnDied += GroundUnitDied;
			AliveUnitsForNetworkSync.Add(wholeGroungUnits, unit);
			wholeGroungUnits++;
		}
	}

	protected void GroundUnitDied(UnitBase unit)
	{
		unit.OnDied -= GroundUnitDied;
		AliveUnits.Remove(unit);
		AliveUnitsNow.Remove(unit);
		foreach (var pair in AliveUnitsForNetworkSync)
		{
			if (pair.Value == unit)
			{
				AliveUnitsForNetworkSync.Remove(pair.Key);
				break;
			}
		}
		CheckWaveEnd();
	}

	public void AffectEMP(float duration)
	{
		foreach (var unit in AliveUnitsNow)
		{
			if (unit.IsActive)
			{
				unit.StartCoroutine(unit.AffectEMP(duration));
			}
		}
	}
}
