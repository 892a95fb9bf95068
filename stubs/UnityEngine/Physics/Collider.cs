// Stand-in for Unity's colliders (Unity 4): box, sphere, capsule, and a mesh collider as a box, placed by the transform.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract Shape World();

		public Bounds bounds
		{
			get { return World().Bounds(); }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal Shape Box(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 e = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
			return new Shape { box = true, a = t.TransformPoint(center), q = t.rotation, e = e };
		}

		// A segment along local axis dir (-1 for a sphere) of the given height, rounded by radius.
		internal Shape Round(Vector3 center, float radius, float height, int dir)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			float rs = 0f, hs = 0f;
			for (int i = 0; i < 3; i++)
				if (i == dir)
					hs = Mathf.Abs(Shape.C(s, i));
				else
					rs = Mathf.Max(rs, Mathf.Abs(Shape.C(s, i)));
			Vector3 c = t.TransformPoint(center);
			float r = radius * rs;
			Vector3 half = dir < 0 ? Vector3.zero : t.rotation * Shape.Axis(dir) * Mathf.Max(0f, height * hs * 0.5f - r);
			return new Shape { a = c - half, b = c + half, r = r };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Shape World()
		{
			return Box(center, size);
		}
	}

	/// <summary>
	/// Unlike Unity's MeshCollider, which collides against its sharedMesh and has no center or
	/// size, this one is an oriented box built from center and size, as BoxCollider is.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Shape World()
		{
			return Box(center, size);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Shape World()
		{
			return Round(center, radius, 0f, -1);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Shape World()
		{
			return Round(center, radius, height, direction);
		}
	}
}
