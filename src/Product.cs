/*
 * Links store product ids to packs. Each id is a fixed prefix plus a per-pack suffix, looked up
 * forward by GetPackBundleId and backward by a linear search in GetPack. A Product wraps one id,
 * and ProcessPurchase resolves it to its pack through PackHelper, then credits money, missing
 * weapons and modifier charges to a profile.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app product: a store bundle id and the pack it grants.
/// </summary>
public class Product
{
	private const string BundlePrefix = "com.drasalor.defenceeffectfree.android.";

	private static readonly Dictionary<PackName, string> PackBundleIds = new Dictionary<PackName, string>
	{
		{PackName.Pack5000, "pack5000sl"},
		{PackName.Pack25000, "pack25000sl"},
		{PackName.Pack50000, "pack50000sl"},
		{PackName.PackPiercingRain, "packpiercingrain"},
		{PackName.PackPiersingStorm, "piercingstorm"},
		{PackName.PackImChief, "likeaboss"},
		{PackName.PackPyromaniac, "piro"},
		{PackName.PackRocketStrike, "rocketstricke"},
		{PackName.PackNovice, "novice"},
		{PackName.PackGunner, "gunner"},
		{PackName.PackIntimidator, "intimidator"},
		{PackName.PackPlayboy, "playboy"},
		{PackName.PackRocketman, "rocketman"},
		{PackName.PackAntitank, "antitank"},
		{PackName.PackArtilleryman, "artiman"},
		{PackName.PackDestroyer, "destroyer"},
		{PackName.DeathSpike, "deathspike"},
		{PackName.PackApocalypse, "apocalypse"},
	};

	private Product(string bundleId)
	{
		BundleId = bundleId;
	}

	public string BundleId { get; private set; }

	/// <summary>
	/// A store's own test ids name no pack: their product grants nothing.
	/// </summary>
	public static Product GetProductBybundle(string bundleId)
	{
		// Any id is accepted here; whether it names a pack is checked only when the purchase is
		// processed.
		return new Product(bundleId);
	}

	public static string GetPackBundleId(PackName pack)
	{
		return BundlePrefix + PackBundleIds[pack];
	}

	public static string GetProductLocalizationNameByBundleId(string bundleId)
	{
		PackName pack;
		// An unknown id falls back to the id itself as the display key.
		return GetPack(bundleId, out pack) ? PackHelper.GetPackInfo(pack).Name : bundleId;
	}

	private static bool GetPack(string bundleId, out PackName pack)
	{
		foreach (KeyValuePair<PackName, string> pair in PackBundleIds)
		{
			// Compares the full id, prefix included, against each entry in turn.
			if (BundlePrefix + pair.Value == bundleId)
			{
				pack = pair.Key;
				return true;
			}
		}
		pack = PackName.Pack5000;
		return false;
	}

	/// <summary>
	/// Gives the pack's money, weapons not owned yet and modifiers to the profile.
	/// </summary>
	public void ProcessPurchase(Profile profile)
	{
		PackName packName;
		if (!GetPack(BundleId, out packName))
		{
			Debug.LogError("Error: product \"" + BundleId + "\" has no pack");
			return;
		}

		Pack pack = PackHelper.GetPackInfo(packName);
		if (pack.Sl > 0)
		{
			profile.AddMoney(pack.Sl);
		}

		if (pack.Weapons != null)
		{
			foreach (PlayersWeapons weapon in pack.Weapons)
			{
				// Weapons already owned outside the campaign keep their level; new ones start at
				// level 0.
				if (!profile.HasWeapon(weapon, false))
				{
					profile.AddWeapon(weapon, 0);
				}
			}
		}

		if (pack.PackModifiers != null)
		{
			foreach (Pack.PackModifier modifier in pack.PackModifiers)
			{
				// Charges go to the non-campaign list, under the projectile type tied to the
				// effect.
				profile.AddModifier(ModifiersHelper.GetTypeOfModifierEffect(modifier.Effect), modifier.Effect, modifier.Count, false);
			}
		}
	}
}
