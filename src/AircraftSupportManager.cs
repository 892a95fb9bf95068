using System.Collections.Generic;
using ExtensionMethods;
using UnityEngine;

/// <summary>
/// The air-support strikes: their prefabs and stats, the pool of launched strikes, and the point
/// the fly camera was left at.
/// </summary>
public class AircraftSupportManager
{
	private const string PrefabsPath = "Prefabs/AircraftSupport/";

	/// <summary>
	/// Strike prefabs by type; a type whose prefab is missing can't be launched.
	/// </summary>
	public static Dictionary<AircraftSupportWeaponType, GameObject> AircraftSupportWeapons = new Dictionary<AircraftSupportWeaponType, GameObject>();

	public static Dictionary<AircraftSupportWeaponType, List<AircraftSupportWeapon>> LaunchedWeapons = new Dictionary<AircraftSupportWeaponType, List<AircraftSupportWeapon>>();

	private static readonly Dictionary<AircraftSupportWeaponType, AircraftSupportWeaponInfo> WeaponsInfo = new Dictionary<AircraftSupportWeaponType, AircraftSupportWeaponInfo>
	{
		{AircraftSupportWeaponType.Artillery, new AircraftSupportWeaponInfo(300f, 15f, 10f, 60f)},
		{AircraftSupportWeaponType.Rockets, new AircraftSupportWeaponInfo(400f, 30f, 0f, 60f)},
		{AircraftSupportWeaponType.LaserBeam, new AircraftSupportWeaponInfo(500f, 5f, 4f, 90f)},
		{AircraftSupportWeaponType.EMP, new AircraftSupportWeaponInfo(0f, 0f, 10f, 120f)},
		{AircraftSupportWeaponType.Mine, new AircraftSupportWeaponInfo(1000f, 10f, 0f, 5f)},
		{AircraftSupportWeaponType.TurretSupport, new AircraftSupportWeaponInfo(20f, 0f, 60f, 5f)},
		{AircraftSupportWeaponType.MindControl, new AircraftSupportWeaponInfo(0f, 20f, 0f, 5f)},
	};

	private static Vector3 lastPoint;
	private static bool hasLastPoint;

	static AircraftSupportManager()
	{
		foreach (AircraftSupportWeaponType type in WeaponsInfo.Keys)
		{
			GameObject prefab = Resources.Load(PrefabsPath + type) as GameObject;
			if (prefab != null)
			{
				AircraftSupportWeapons.Add(type, prefab);
			}
		}
	}

	/// <summary>
	/// Consumables are bought and spent by the piece; the others are owned once and wait for their cooldown.
	/// </summary>
	public static bool IsConsumableSupport(AircraftSupportWeaponType type)
	{
		return type == AircraftSupportWeaponType.Mine || type == AircraftSupportWeaponType.TurretSupport || type == AircraftSupportWeaponType.MindControl;
	}

	public static AircraftSupportWeaponInfo GetAircraftWeaponInfo(AircraftSupportWeaponType type)
	{
		return WeaponsInfo[type];
	}

	public static AircraftSupportWeapon InstantiateNewAircraftWeapon(AircraftSupportWeaponType type)
	{
		if (!AircraftSupportWeapons.ContainsKey(type))
		{
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(AircraftSupportWeapons[type]);
		go.name = AircraftSupportWeapons[type].name;
		return go.GetComponent<AircraftSupportWeapon>();
	}

	/// <summary>
	/// Launches a strike at the ground point that the camera aims at and starts the cooldown of its
	/// buttons. The buttons spend a consumable themselves.
	/// </summary>
	public static void AircraftLaunch(AircraftSupportWeaponType type)
	{
		AircraftSupportWeapon weapon = null;
		if (LaunchedWeapons.ContainsKey(type))
		{
			weapon = LaunchedWeapons[type].FirstFree();
		}

		if (weapon == null)
		{
			weapon = InstantiateNewAircraftWeapon(type);
			if (weapon == null)
			{
				Debug.LogError("Error: no aircraft support weapon prefab for \"" + type + "\"");
				return;
			}
			if (!LaunchedWeapons.ContainsKey(type))
			{
				LaunchedWeapons.Add(type, new List<AircraftSupportWeapon>());
			}
			LaunchedWeapons[type].Add(weapon);
		}

		weapon.Init(null, Vector3.zero, GameViewCamera.ViewVectorHitGround.point, 200.0f, 0.0f);

		foreach (CooldownControl cd in ButtonSupportWeapon.cdControls)
		{
			if (cd.WeaponType == type)
			{
				cd.timeout = GetAircraftWeaponInfo(type).CoolDown;
				cd.StartCD();
			}
		}
	}

	/// <summary>
	/// Replaces the point with where the fly camera was left, if it was.
	/// </summary>
	public static void GetLastPoint(ref Vector3 point)
	{
		if (hasLastPoint)
		{
			point = lastPoint;
		}
	}

	public static void SetLastPoint(Vector3 point)
	{
		lastPoint = point;
		hasLastPoint = true;
	}

	/// <summary>
	/// The fly camera looks the way the selected turret's sector faces.
	/// </summary>
	public static Vector3 GetSectorRotationEuler()
	{
		Turret turret = TurretHelper.SelectedTurret;
		return turret != null ? new Vector3(0, turret.Transform.eulerAngles.y, 0) : Vector3.zero;
	}

	public static bool IsPointIntoBounds(Vector3 point)
	{
		return !GameContent.IsOutOfWorld(point);
	}

	/// <summary>
	/// A new stage: strikes are taken back, cooldowns end and the fly camera starts over its turret.
	/// </summary>
	public static void Reset()
	{
		foreach (List<AircraftSupportWeapon> weapons in LaunchedWeapons.Values)
		{
			weapons.RemoveAll(w => w == null);
			foreach (AircraftSupportWeapon weapon in weapons)
			{
				weapon.Reset();
			}
		}

		foreach (CooldownControl cd in ButtonSupportWeapon.cdControls)
		{
			cd.ResetCD();
		}
		hasLastPoint = false;
	}
}
