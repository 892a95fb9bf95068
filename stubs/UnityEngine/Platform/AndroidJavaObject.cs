// Stand-in for Unity's AndroidJavaObject (Unity 4): the device's Java side without the game's plug-ins; logs and records each call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> calls = new List<string>();
		public static readonly List<object[]> callArguments = new List<object[]>();
		readonly string className;
		readonly string value;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("<init>", args);
			if (args != null && args.Length > 0)
			{
				AndroidJavaObject inner = args[0] as AndroidJavaObject;
				value = inner != null ? inner.value : Convert.ToString(args[0], CultureInfo.InvariantCulture);
			}
		}

		internal AndroidJavaObject(string className, string value, bool record)
		{
			this.className = className;
			this.value = value;
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		public T Get<T>(string fieldName)
		{
			Record(fieldName, null);
			return Answer<T>(fieldName);
		}

		/// <summary>
		/// Releases nothing, while Unity's Dispose frees the Java-side reference.
		/// </summary>
		public void Dispose()
		{
		}

		public override string ToString()
		{
			return className;
		}

		internal void Record(string member, object[] args)
		{
			calls.Add(className + "." + member);
			callArguments.Add(args ?? new object[0]);
			Debug.Log("AndroidJava: " + className + "." + member + "(" + (args == null ? "" : string.Join(", ", args)) + ")");
		}

		/// <summary>
		/// A member with no scripted reply yields default(T), or a fresh placeholder object when T
		/// is AndroidJavaObject. Unity would call into Java and throw for a member that does not
		/// exist.
		/// </summary>
		internal T Answer<T>(string member)
		{
			object reply = Reply(member);
			if (reply is T)
			{
				return (T)reply;
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(className + "." + member + "()", null, false);
			}
			return default(T);
		}

		object Reply(string member)
		{
			switch (className + "." + member)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity":
					return new AndroidJavaObject("android.app.Activity", null, false);
				case "android.app.Activity.getFilesDir":
					return new AndroidJavaObject("java.io.File", Application.persistentDataPath, false);
				case "android.app.Activity.getPackageName":
					return "stand.in.package";
				case "android.app.Activity.getPackageManager":
					return new AndroidJavaObject("android.content.pm.PackageManager", null, false);
				case "android.content.pm.PackageManager.getPackageInfo":
					return new AndroidJavaObject("android.content.pm.PackageInfo", null, false);
				case "android.content.pm.PackageInfo.signatures":
					return new AndroidJavaObject[] { new AndroidJavaObject("android.content.pm.Signature", "0000", false) };
				case "android.content.pm.Signature.toChars":
					return new AndroidJavaObject("char[]", value, false);
				case "java.io.File.getCanonicalPath":
				case "java.io.File.getAbsolutePath":
				case "java.lang.String.toString":
				case "java.lang.Long.toString":
					return value;
			}
			return null;
		}
	}
}
