/// <summary>
/// Contents of an in-app pack. Weapons and PackModifiers are null when the pack has none.
/// </summary>
public class Pack
{
	public Pack(PackName name, int sl, PlayersWeapons[] weapons, PackModifier[] modifiers)
	{
		Name = name.ToString();
		Sl = sl;
		Weapons = weapons;
		PackModifiers = modifiers.Length > 0 ? modifiers : null;
	}

	/// <summary>
	/// Localization key of the pack.
	/// </summary>
	public string Name { get; private set; }

	public int Sl { get; private set; }

	public PlayersWeapons[] Weapons { get; private set; }

	public PackModifier[] PackModifiers { get; private set; }

	public class PackModifier
	{
		public PackModifier(ModifierEffect effect, int count)
		{
			Effect = effect;
			Count = count;
		}

		public ModifierEffect Effect { get; private set; }

		public int Count { get; private set; }
	}
}
