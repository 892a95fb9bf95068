/// <summary>
/// A row of the weapon switch button's sprite table.
/// </summary>
[System.Serializable]
public class WeaponsSprites
{
	public PlayersWeapons weapon;
	public string spriteName;
}
