/// <summary>
/// Seven helicopter names, valued 0 to 6 in declared order.
/// </summary>
public enum HelicopterName
{
	Apache,
	AS332,
	CH14,
	Comanche,
	CSH,
	Ka52,
	Ka58
}
