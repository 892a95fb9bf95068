/// <summary>
/// Three install states: NotInstalled 0, InstalledFromAnotherSource 1, Installed 2.
/// </summary>
public enum ProductInstallInfo
{
	NotInstalled,
	InstalledFromAnotherSource,
	Installed
}
