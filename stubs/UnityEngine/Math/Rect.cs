// Stand-in for UnityEngine.Rect (Unity 4), written from the game's callers (only the edges are used).
namespace UnityEngine
{
	public struct Rect
	{
		public float xMin;
		public float yMin;
		public float xMax;
		public float yMax;
	}
}
