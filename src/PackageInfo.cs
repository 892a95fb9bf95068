using UnityEngine;

#if UNITY_ANDROID
using U = UnityEngine;


#endif

public class PackageInfo
{
	// Native plugin instance
	private static PackageInfoManagerBase packageInfoManager;

	public PackageInfo()
	{
	}
	
	static PackageInfo() 
	{
		packageInfoManager = new PackageInfoManagerAndroid();
	}
	
	public static int IsApplicationInstalled( AdProduct ap )
	{
		switch (ap) {
		case AdProduct.Chaos:
			return IsApplicationInstalled("com.drasalor.chaosarena");
		case AdProduct.Sumo:
			return IsApplicationInstalled("com.drasalor.sumo");
		case AdProduct.HeliPedia:
			return IsApplicationInstalled("com.skyjetinter.helipedia");
		default:
			return -1;
		}
	}

	public static int IsApplicationInstalled( string bid )
	{
		if( packageInfoManager != null )
		{
			return packageInfoManager.IsPackageValidInstalled( bid );
		}
		
		return -1;
	}
	
	public static bool IsSupportThisPlatform()
	{
		if( packageInfoManager != null )
		{
			return true;
		}
		return false;
	}
}
