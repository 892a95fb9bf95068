/// <summary>
/// Eight languages valued 0 to 7; English is 0 and the default.
/// </summary>
public enum Language
{
	English,
	Russian,
	German,
	French,
	Spanish,
	Chinese,
	Korean,
	Japan
}
