/// <summary>
/// Two helper kinds: Alba as 0 and Sergeant as 1.
/// </summary>
public enum HelperType
{
	Alba,
	Sergeant
}
