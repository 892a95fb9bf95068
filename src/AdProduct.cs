/// <summary>
/// Four advertised products, valued 0 to 3 in declared order.
/// </summary>
public enum AdProduct
{
	Chaos,
	Sumo,
	MindYoga,
	HeliPedia
}
