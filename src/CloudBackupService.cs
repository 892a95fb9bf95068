/*
 * On Android only, asks a Java backup agent class to request a cloud backup; on every other
 * platform the call does nothing.
 */
using UnityEngine;

public class CloudBackupService
{
	// Request backup to cloud
	public static void BackUp()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass backupAgent = new AndroidJavaClass("com.drasalor.ubh.DrasalorBackupAgent");
			backupAgent.CallStatic("requestBackup");
		}
	}
}
