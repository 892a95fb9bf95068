/*
 * Holds the catalogue of purchasable packs, filled once by the static constructor and read through
 * GetPackInfo. Each entry gives the money the pack grants, its weapons or null, and its modifier
 * grants. Add wraps these values in a Pack under its name, and M builds one modifier grant.
 */
using System.Collections.Generic;

public class PackHelper
{
	private static readonly Dictionary<PackName, Pack> Packs = new Dictionary<PackName, Pack>();

	static PackHelper()
	{
		// Money-only packs pass no modifiers, so params supplies an empty array, which Pack stores
		// as null.
		Add(PackName.Pack5000, 5000, null);
		Add(PackName.Pack25000, 25000, null);
		Add(PackName.Pack50000, 50000, null);
		// Each M pairs an effect with the count granted, here 1000 of BulletPlusOne.
		Add(PackName.PackPiercingRain, 0, null, M(ModifierEffect.BulletPlusOne, 1000), M(ModifierEffect.BulletPlusTwo, 800));
		Add(PackName.PackPiersingStorm, 0, new[] { PlayersWeapons.Minigun }, M(ModifierEffect.BulletPlusTwo, 1500), M(ModifierEffect.BulletSlowing, 1000));
		Add(PackName.PackImChief, 10000, new[] { PlayersWeapons.M2 });
		Add(PackName.PackPyromaniac, 0, new[] { PlayersWeapons.Howitzer }, M(ModifierEffect.FShellFiftyPercent, 400), M(ModifierEffect.FShellEmp, 400));
		Add(PackName.PackRocketStrike, 0, null, M(ModifierEffect.RocketFurious, 600), M(ModifierEffect.RocketEmp, 400));
		Add(PackName.PackNovice, 5000, new[] { PlayersWeapons.M2 }, M(ModifierEffect.BulletPlusOne, 500));
		Add(PackName.PackGunner, 10000, new[] { PlayersWeapons.Minigun, PlayersWeapons.GAU8 }, M(ModifierEffect.BulletPlusTwo, 1000));
		Add(PackName.PackIntimidator, 0, new[] { PlayersWeapons.IWS2000, PlayersWeapons.LaserMinigun }, M(ModifierEffect.RayPlusOne, 1000), M(ModifierEffect.RayExpandFiftyPercent, 800));
		Add(PackName.PackPlayboy, 20000, new[] { PlayersWeapons.LaserMinigun }, M(ModifierEffect.RayPlusOne, 500));
		Add(PackName.PackRocketman, 0, new[] { PlayersWeapons.RocketLauncher }, M(ModifierEffect.RocketFurious, 600), M(ModifierEffect.RocketEmp, 600));
		Add(PackName.PackAntitank, 0, new[] { PlayersWeapons.PTGun }, M(ModifierEffect.ShellTenPercent, 600), M(ModifierEffect.ShellUranimThirtyPercent, 400));
		Add(PackName.PackArtilleryman, 10000, new[] { PlayersWeapons.Howitzer, PlayersWeapons.PTGun }, M(ModifierEffect.ShellEMP, 400));
		Add(PackName.PackDestroyer, 0, new[] { PlayersWeapons.GAU8 }, M(ModifierEffect.ShellTenPercent, 600), M(ModifierEffect.ShellEMP, 400));
		Add(PackName.DeathSpike, 20000, new[] { PlayersWeapons.GaussianGun, PlayersWeapons.VRTX });
		// The largest pack: 100000 money, six weapons and four modifier grants.
		Add(PackName.PackApocalypse, 100000, new[] { PlayersWeapons.Minigun, PlayersWeapons.GAU8, PlayersWeapons.RocketLauncher, PlayersWeapons.GaussianGun, PlayersWeapons.VRTX, PlayersWeapons.PlasmaGun },
			M(ModifierEffect.BulletPlusTwo, 2000), M(ModifierEffect.ShellUranimThirtyPercent, 1000), M(ModifierEffect.RocketFurious, 1000), M(ModifierEffect.RayExpandFiftyPercent, 1000));
	}

	private static void Add(PackName name, int sl, PlayersWeapons[] weapons, params Pack.PackModifier[] modifiers)
	{
		// Dictionary.Add throws on a repeated name, so each PackName may appear only once.
		Packs.Add(name, new Pack(name, sl, weapons, modifiers));
	}

	private static Pack.PackModifier M(ModifierEffect effect, int count)
	{
		return new Pack.PackModifier(effect, count);
	}

	public static Pack GetPackInfo(PackName name)
	{
		// Throws KeyNotFoundException for a name not listed in the static constructor.
		return Packs[name];
	}
}
