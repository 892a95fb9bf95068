// Stand-in for Unity's RenderSettings (Unity 4): keeps the fog flag that the game sets and reads.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}
}
