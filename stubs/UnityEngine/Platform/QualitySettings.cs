// Stand-in for Unity's QualitySettings (Unity 4): keeps the LOD limit that the game sets.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int maximumLODLevel { get; set; }
	}
}
