// Stand-in for Unity's Screen (Unity 4): a 1280x720 screen whose size and dpi the host may set.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
	}
}
