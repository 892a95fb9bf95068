/// <summary>
/// Model quality levels: None is 0, Low is 1 and High follows as 2.
/// </summary>
public enum ModelQuality
{
	None,
	Low = 1,
	High
}
