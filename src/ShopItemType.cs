/// <summary>
/// Five shop item categories, valued 0 to 4 in declared order.
/// </summary>
public enum ShopItemType
{
	Weapon,
	Shield,
	Modificator,
	Money,
	Support
}
