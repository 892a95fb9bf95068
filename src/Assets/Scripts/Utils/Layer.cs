/*
 * Assigns names to layer numbers, several of which share a value as aliases, such as Helicopter
 * and EnemyHunters at 9 or Ground and GroundUnit at 11. The values are plain numbers, not single
 * bits, so combining two gives another member: Water (4) | Turret (8) = 12, which is
 * GroundUnitsTriggers.
 */
using System;

namespace Assets.Scripts.Utils
{
	[Flags]
	public enum Layer
	{
		Default = 0,
		TransparentFx = 1,
		IgnoreRaycast = 2,
		Water = 4,
		Turret = 8,
		Helicopter = 9,
		PlayerWeapon = 10,
		GroundUnit = 11,
		GroundUnitsTriggers = 12,
		GroundUnitBuilding = 13,
		Tonnel = 14,
		Explosion = 17,
		Projectile = 18,
		Explodable = 19,
		WorldHelpers = 20,
		LifeBar = 29,
		CameraBounds = 30,
		GuiLayer = 31,
		MainMenuObjects = 15,
		WaterSurface = 4,
		EnemyHunters = 9,
		Ground = 11,
		Buildings = 13,
		Decor = 19,
		WaterSurfaceSwamp = 21
	}
}
