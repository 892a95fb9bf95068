using System;
using UnityEngine;

public static class Version
{
    #region Settings
    private const Device PredefinedAndroidDevice = Device.Android;
    private static bool isDeviceChecked = false;
    private static Device device = Device.Pc;
    #endregion

    #region Info
    private static int MajorVersion = 1;
    private static int MinorVersion = 1;
    private static int SubMinorVersion = 4;

    public static string VersionCode { get { return MajorVersion + "." + MinorVersion + "." + SubMinorVersion; } }
    public static bool CanRunGame { get { return !IsUnsupported; } }

	#region Device
	public static Device Device
	{
		get
		{
			if (!isDeviceChecked)
				CheckDevice();
			
			return device;
		}
	}
	
	public static bool IsAndroid		{ get { return Application.platform == RuntimePlatform.Android; } }
	public static bool IsHdCapable		{ get { return device == Device.IPad2 || device == Device.IPadNew || device == Device.IPhone4S || device == Device.KindleFire || IsStandalone || IsWeb; } }
	public static bool IsHd 			{ get { return true; } }
	public static bool IsIOs			{ get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
	public static bool IsIPad			{ get { return IsIOs && (device == Device.IPad || device == Device.IPad2 || device == Device.IPadNew); } }
	public static bool IsMac				{ get { return device == Device.Mac; } }
	public static bool IsMobileOs		{ get { return IsIOs || IsAndroid || InputManager.IsTouchInput; } }
	public static bool IsPC			{ get { return device == Device.Pc; } }
	public static bool IsStandalone		{ get { return IsPC || IsMac; } }
	public static bool IsWinRtArm		{ get { return Application.platform == RuntimePlatform.MetroPlayerARM; } }
	public static bool IsWinRtX86		{ get { return Application.platform == RuntimePlatform.MetroPlayerX86; } }
	public static bool IsMetro			{ get { return IsWinRtX86 || IsWinRtArm; } }
	public static bool IsUnsupported		{ get { return device == Device.Unsupported; } }
	public static bool IsWeb			{ get { return Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer; } }
	public static bool IsWebVK			{ get { return Application.srcValue.EndsWith("vk"); } }
	#endregion

	public static bool IsDebug
	{
		get
		{
			#if UNITY_EDITOR
			return true;
			#else
			return false;
			#endif
		}
	}
	#endregion

    public static void CheckDevice()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android: device = PredefinedAndroidDevice; break;
            case RuntimePlatform.IPhonePlayer: device = Device.Unspecified; break;
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsEditor: device = Device.Pc; break;
            case RuntimePlatform.MetroPlayerARM:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerX86: device = Device.Metro; break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.OSXDashboardPlayer: device = Device.Mac; break;
            default: device = Device.Unsupported; break;
        }

        isDeviceChecked = true;
    }
}
