// Stand-in for Unity's SystemInfo (Unity 4): plain device values that the host may set.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "stand-in-device";
		public static string deviceModel { get; set; } = "Stand-in PC";
		public static string processorType { get; set; } = "Stand-in CPU";
		public static string graphicsDeviceName { get; set; } = "Stand-in GPU";
		public static int systemMemorySize { get; set; } = 4096;
	}
}
