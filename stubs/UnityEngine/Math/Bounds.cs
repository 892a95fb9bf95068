// Stand-in for UnityEngine.Bounds (Unity 4), written from the game's callers.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		/// <summary>
		/// Unity makes extents public, but this stub hides it.
		/// </summary>
		Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}
	}
}
