/// <summary>
/// Four difficulty levels, valued 0 to 3 in declared order.
/// </summary>
public enum DifficultyMode
{
	Dumbass,
	Schoolboy,
	Realman,
	Manwithnolife
}
