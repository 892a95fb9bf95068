using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger zone on the map: a ground unit it affects that enters it turns to its movement target and gets its objectives, one after another
/// </summary>
public class TriggerObject : UnityBehaviour
{
	public int Sector;
	public UnitName AffectUnits = UnitName.Any;
	public Vector3 MovementTarget;
	public List<GroundUnitObjective> Objectives = new List<GroundUnitObjective>();

	/// <summary>
	/// Objectives handed out: each unit gets its own copy, with the index of the objective it copies
	/// </summary>
	private Dictionary<GroundUnitObjective, KeyValuePair<GroundUnitBase, int>> givenObjectives = new Dictionary<GroundUnitObjective, KeyValuePair<GroundUnitBase, int>>();

	void OnTriggerEnter(Collider other)
	{
		GroundUnitBase unit = other.GetComponent<GroundUnitBase>();
		if (unit == null || unit.IsDead || (AffectUnits != UnitName.Any && AffectUnits != unit.UnitType))
		{
			return;
		}
		unit.TriggerZoneReached(MovementTarget, this);
		GiveObjective(unit, 0);
	}

	private void GiveObjective(GroundUnitBase unit, int index)
	{
		for (; index < Objectives.Count; index++)
		{
			GroundUnitObjective objective = Objectives[index].Clone();
			objective.ObjectiveSector = Sector;
			objective.Init(Sector);
			if (unit.SetObjective(objective))
			{
				objective.OnUnitCompleteObjective += ObjectiveCompleted;
				givenObjectives.Add(objective, new KeyValuePair<GroundUnitBase, int>(unit, index));
				return;
			}
		}
		unit.SetObjective(null);
	}

	private void ObjectiveCompleted(GroundUnitObjective objective)
	{
		objective.OnUnitCompleteObjective -= ObjectiveCompleted;
		KeyValuePair<GroundUnitBase, int> given = givenObjectives[objective];
		givenObjectives.Remove(objective);
		given.Key.MakeObjectiveComplete(objective);
		if (!given.Key.IsDead && given.Key.Objective == objective)
		{
			GiveObjective(given.Key, given.Value + 1);
		}
	}

	public void CleanUp()
	{
		foreach (var objective in givenObjectives.Keys)
		{
			objective.CleanUp();
		}
		givenObjectives.Clear();
	}

	void OnDestroy()
	{
		CleanUp();
	}
}
