using System;

namespace Assets.Scripts.Utils
{
	/// <summary>
	/// Culling masks: one bit per Layer index.
	/// </summary>
	[Flags]
	public enum LayerBitMask
	{
		Water = 1 << Layer.Water,
		Turret = 1 << Layer.Turret,
		Helicopter = 1 << Layer.Helicopter
	}
}
