/*
 * Lists four build variants; with no explicit values, Lite through Hd take 0 to 3.
 */
namespace Assets.Scripts.Device
{
	public enum VersionType
	{
		Lite,
		Default,
		Pro,
		Hd
	}
}
