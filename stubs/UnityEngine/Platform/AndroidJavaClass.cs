// Stand-in for Unity's AndroidJavaClass (Unity 4): a Java class of the device, whose static calls are logged and recorded;
// the Google Play plug-in's sign-in answers for the Google account that googlePlayAccount names (a host setting; null: none).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public static string googlePlayAccount;

		public AndroidJavaClass(string className) : base(className, null, false)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args);
			// The Google Play plug-in answers a sign-in through UnitySendMessage.
			if (methodName == "login" && ToString().EndsWith(".GooglePlay") && GameObject.Find((string)args[0]) != null)
				GameObject.Find((string)args[0]).SendMessage("onGoogleConnect", googlePlayAccount == null ? "disconnect" : "connect");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			if (googlePlayAccount != null && ToString().EndsWith(".GooglePlay"))
			{
				object reply = methodName == "isReady" ? (object)true : methodName == "getUserName" || methodName == "getUserId" ? googlePlayAccount : null;
				if (reply is T)
					return (T)reply;
			}
			return Answer<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Record(fieldName, null);
			return Answer<T>(fieldName);
		}
	}
}
