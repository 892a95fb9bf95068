/*
 * Abstract base whose single method reports a package's install status as an int.
 */
using UnityEngine;

public abstract class PackageInfoManagerBase
{
	public abstract int IsPackageValidInstalled(string bid);
}
