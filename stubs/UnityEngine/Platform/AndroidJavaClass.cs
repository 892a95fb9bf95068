// Stand-in for Unity's AndroidJavaClass (Unity 4): a Java class of the device, whose static calls are logged and recorded;
// the Google Play plug-in's sign-in answers as a device signed in to no Google account.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null, false)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args);
			// The Google Play plug-in answers a sign-in through UnitySendMessage: no Google account is signed in here.
			if (methodName == "login" && ToString().EndsWith(".GooglePlay") && GameObject.Find((string)args[0]) != null)
				GameObject.Find((string)args[0]).SendMessage("onGoogleConnect", "disconnect");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Record(fieldName, null);
			return Answer<T>(fieldName);
		}
	}
}
