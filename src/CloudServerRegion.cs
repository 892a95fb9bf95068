/// <summary>
/// Four cloud server regions, valued 0 to 3 in declared order.
/// </summary>
public enum CloudServerRegion
{
	EU,
	US,
	Asia,
	Japan
}
