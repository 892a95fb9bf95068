// Stand-in for Unity's AndroidJavaClass (Unity 4): a Java class of the device, whose static calls are logged and recorded.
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
