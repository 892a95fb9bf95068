/// <summary>
/// Two user kinds: User as 0 and Friend as 1.
/// </summary>
public enum UserType
{
	User,
	Friend
}
