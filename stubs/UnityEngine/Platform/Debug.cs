// Stand-in for Unity's Debug (Unity 4): the log written to standard output, with a count of errors for the tests.
using System;
using System.Threading;

namespace UnityEngine
{
	public static class Debug
	{
		static int errors;

		public static int errorCount
		{
			get { return errors; }
			set { errors = value; }
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Interlocked.Increment(ref errors);
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Interlocked.Increment(ref errors);
			Write("Exception: ", exception);
		}

		static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
