/*
 * Checks whether the running Android package's first signing certificate, read through JNI, equals
 * validationkey, and caches the answer after the first query. Non-Android platforms and any
 * failure during the lookup count as valid, and the failure is logged to Analytics.
 */
using UnityEngine;

public class ValidationManager
{
    private static bool waschecked;

    private static bool valid;

    private static string validationkey = "<APK_SIGNING_CERTIFICATE_HEX>";

    public static bool IsValidApk
    {
        get
        {
            // Caches the first result, so later reads skip the JNI lookup.
            if (!waschecked)
            {
                valid = CheckSign();
                waschecked = true;
            }
            return valid;
        }
    }

    private static bool CheckSign()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                string packageName = currentActivity.Call<string>("getPackageName");
                AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 64);
                AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
                // Only the first signature is compared; toChars yields its hex characters, which
                // are wrapped in a Java String for conversion.
                AndroidJavaObject signatureChars = signatures[0].Call<AndroidJavaObject>("toChars");
                AndroidJavaObject signatureString = new AndroidJavaObject("java.lang.String", new object[]
                {
                    signatureChars
                });
                string text = signatureString.Call<string>("toString");
                // Equality means string.Compare returns 0.
                return string.Compare(validationkey, text) == 0;
            }
            catch (System.Exception exception)
            {
                Analytics.LogException("Validation CheckSign Failed: " + System.Environment.NewLine + exception.Message, false);
                // A failed lookup returns true after logging, the same result as a non-Android
                // platform.
                return true;
            }
        }
        return true;
    }
}
