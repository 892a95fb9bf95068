using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using Assets.Scripts.Utils;

/// <summary>
/// Trigger zone of a sector: the units it affects get a point to move to and its objectives
/// </summary>
public class TriggerInformation
{
	public static string TagSector = "Sector";
	public static string TagTrigger = "Trigger";
	public static string SectorIdAttr = "sid";
	public static string NameAttr = "name";
	public static string AffectUnitsAttr = "au";
	public static string PositionAttr = "pos";
	public static string SizeAttr = "size";
	public static string MovementTargetAttr = "mt";

	public string Name;
	public int Sector;
	/// <summary>
	/// UnitName.Any affects every unit
	/// </summary>
	public UnitName AffectUnits = UnitName.Any;
	public Vector3 Position;
	public Vector3 Size = Vector3.one;
	public Vector3 MovementTarget;
	public List<GroundUnitObjective> Objectives = new List<GroundUnitObjective>();

	public void InstantiateMe(Transform sectorParent)
	{
		GameObject triggerObj = new GameObject(Name);
		triggerObj.layer = (int)Layer.GroundUnitsTriggers;
		triggerObj.transform.parent = sectorParent;
		triggerObj.transform.position = Position;

		BoxCollider box = triggerObj.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = Size;
		triggerObj.AddComponent<Rigidbody>().isKinematic = true;

		TriggerObject trigger = triggerObj.AddComponent<TriggerObject>();
		trigger.Sector = Sector;
		trigger.AffectUnits = AffectUnits;
		trigger.MovementTarget = MovementTarget;
		trigger.Objectives = Objectives;
	}

	/// <summary>
	/// Reads a trigger node; its sector comes from the parent sector node
	/// </summary>
	public static TriggerInformation Deserialize(XmlElement triggerNode)
	{
		TriggerInformation res = new TriggerInformation();
		res.Name = triggerNode.GetAttribute(NameAttr);
		int.TryParse(((XmlElement)triggerNode.ParentNode).GetAttribute(SectorIdAttr), out res.Sector);
		int tmpInt;
		if (int.TryParse(triggerNode.GetAttribute(AffectUnitsAttr), out tmpInt))
		{
			res.AffectUnits = (UnitName)tmpInt;
		}
		res.Position = ParseVector3(triggerNode.GetAttribute(PositionAttr));
		if (triggerNode.HasAttribute(SizeAttr))
		{
			res.Size = ParseVector3(triggerNode.GetAttribute(SizeAttr));
		}
		res.MovementTarget = ParseVector3(triggerNode.GetAttribute(MovementTargetAttr));

		foreach (XmlElement node in triggerNode.ChildNodes())
		{
			if (node.GetName() == GroundUnitObjective.TagObjective)
			{
				res.Objectives.Add(GroundUnitObjective.Deserealize(node));
			}
		}
		return res;
	}

	/// <summary>
	/// Writes the trigger into its sector node under the stage's triggers node, replacing a trigger of the same name
	/// </summary>
	public static void Serialize(ref XmlDocument doc, ref XmlElement triggersParent, TriggerInformation info)
	{
		XmlElement sectorNode = null;
		foreach (XmlElement node in triggersParent.ChildNodes())
		{
			if (node.GetAttribute(SectorIdAttr) == info.Sector.ToString())
			{
				sectorNode = node;
			}
		}
		if (sectorNode == null)
		{
			sectorNode = doc.CreateElement(TagSector);
			sectorNode.SetAttribute(SectorIdAttr, info.Sector.ToString());
			triggersParent.AppendChild(sectorNode);
		}

		XmlElement triggerNode = null;
		foreach (XmlElement node in sectorNode.ChildNodes())
		{
			if (node.GetAttribute(NameAttr) == info.Name)
			{
				triggerNode = node;
				triggerNode.RemoveAll();
			}
		}
		if (triggerNode == null)
		{
			triggerNode = doc.CreateElement(TagTrigger);
			sectorNode.AppendChild(triggerNode);
		}

		triggerNode.SetAttribute(NameAttr, info.Name);
		triggerNode.SetAttribute(AffectUnitsAttr, ((int)info.AffectUnits).ToString());
		triggerNode.SetAttribute(PositionAttr, info.Position.ToString());
		triggerNode.SetAttribute(SizeAttr, info.Size.ToString());
		triggerNode.SetAttribute(MovementTargetAttr, info.MovementTarget.ToString());
		for (int i = 0; i < info.Objectives.Count; i++)
		{
			triggerNode.AppendChild(info.Objectives[i].Serealize(ref doc, i));
		}
	}

	/// <summary>
	/// Path of the prefab under a Resources folder, without the extension
	/// </summary>
	public static string GetPrefabAssetPath(GameObject prefab)
	{
#if UNITY_EDITOR
		string path = UnityEditor.AssetDatabase.GetAssetPath(prefab);
		const string toCheck = "Resources/";
		path = path.Substring(path.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) + toCheck.Length);
		return path.Substring(0, path.LastIndexOf('.'));
#else
		return prefab.name;
#endif
	}

	/// <summary>
	/// Reads the "(x, y, z)" form of Vector3.ToString; anything else gives Vector3.zero
	/// </summary>
	public static Vector3 ParseVector3(string str)
	{
		string[] split = str.Split(new char[] { ',', ')', '(' }, StringSplitOptions.RemoveEmptyEntries);
		Vector3 result = Vector3.zero;
		if (split.Length == 3
			&& float.TryParse(split[0], NumberStyles.Float, CultureInfo.InvariantCulture, out result.x)
			&& float.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out result.y)
			&& float.TryParse(split[2], NumberStyles.Float, CultureInfo.InvariantCulture, out result.z))
		{
			return result;
		}
		return Vector3.zero;
	}
}
