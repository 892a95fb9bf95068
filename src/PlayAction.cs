/// <summary>
/// Two play choices: StartOver as 0 and Continue as 1.
/// </summary>
public enum PlayAction
{
	StartOver,
	Continue
}
