/*
 * On Android, asks a Java helper class for a package's install status and logs the result. On any
 * other platform, or when the Java call throws, it returns -1.
 */
using U = UnityEngine;
using UnityEngine;
using System;

public class PackageInfoManagerAndroid : PackageInfoManagerBase
{
	static int OS = 0;
	public override int IsPackageValidInstalled( string bid )
	{
		int returnValue = -1;

		if ( U.Application.platform == RuntimePlatform.Android )
		{
			
			try
			{
				// PackageInfoProvider.isApplicationInstalled
				U.AndroidJavaClass jcls = new U.AndroidJavaClass("com.drasalor.defenceeffect.packageInfoProvider");
					returnValue = jcls.CallStatic<int>("isApplicationInstalled", bid, OS);

			}
			catch (Exception e) 
			{
				U.Debug.Log( e.Message );
				returnValue = -1;
			}
		
		
			// The logs read -1 as not installed, 0 as installed from another source and 1 as
			// installed from Google Play; other values are returned without a log.
			if (returnValue == -1)
			{
				Debug.Log( "Product:" + bid + " not installed" ); 
			}
			else if (returnValue == 0)
			{
				Debug.Log( "Product:" + bid + " installed from another source" );
			}
			else if (returnValue == 1)
			{
				Debug.Log( "Product:" + bid + " installed from google play" );
			}
		}
		
		return returnValue;
	}
}
