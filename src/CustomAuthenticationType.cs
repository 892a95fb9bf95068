/// <summary>
/// Byte-backed authentication kinds; Custom is 0 and the default, None is 255.
/// </summary>
public enum CustomAuthenticationType : byte
{
	Custom,
	Steam,
	Facebook,
	None = 255
}
