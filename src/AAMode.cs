/// <summary>
/// Three modes whose explicit values 0, 2 and 4 match their name multipliers.
/// </summary>
public enum AAMode
{
	None,
	x2 = 2,
	x4 = 4
}
