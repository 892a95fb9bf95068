/*
 * Implementation that returns -1 for every package identifier without any lookup.
 */
using U = UnityEngine;
using UnityEngine;

public class PackageInfoManageriOS : PackageInfoManagerBase
{
	public override int IsPackageValidInstalled(string bid)
	{
		
		return -1;
	}
}
