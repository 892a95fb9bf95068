// Stand-in for Unity's Light and Gizmos (Unity 4): a light keeps its colour and intensity; gizmos draw nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float intensity = 1f;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
