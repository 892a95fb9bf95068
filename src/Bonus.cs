/// <summary>
/// Ten bonus kinds, valued 0 to 9 in declared order.
/// </summary>
public enum Bonus
{
	Shield,
	Sturdy,
	First,
	FirstAtAll,
	Friend,
	Spitfire,
	Careerist,
	Duelist,
	Tactician,
	Strategist
}
