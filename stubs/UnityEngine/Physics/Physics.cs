// Stand-in for Unity's Physics (Unity 4): queries over the colliders of active objects, and each step motion and trigger/collision messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		sealed class Touch
		{
			public Collider a, b;
			public bool trigger, seen;
		}

		static readonly List<Touch> touches = new List<Touch>();

		static List<Collider> Colliders(int mask, List<Rigidbody> bodies)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
				if (!go.destroyed && go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
					{
						Collider col = c as Collider;
						if (col != null && col.enabled && !c.destroyed)
							found.Add(col);
						else if (bodies != null && c is Rigidbody && !c.destroyed)
							bodies.Add((Rigidbody)c);
					}
			return found;
		}

		// On a miss the caller's hitInfo is left as it was, as Unity 4's native call did.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return SphereCast(origin, 0f, direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, distance, layerMask).Count > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return SphereCast(ray.origin, 0f, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, distance, layerMask).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, (end - start).magnitude, layerMask);
		}

		/// <summary>
		/// Unlike Unity, whose SphereCast skips colliders the sphere already overlaps at the
		/// origin, such a collider is returned here as a hit at distance 0.
		/// </summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, radius, direction, distance, layerMask);
			if (hits.Count == 0)
			{
				Unsafe.SkipInit(out hitInfo);
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, radius, direction, distance, layerMask).ToArray();
		}

		// As Unity 4 did, this tests the sphere against the colliders' bounding boxes.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask, null))
			{
				Bounds b = c.bounds;
				if (new Shape { box = true, a = b.center, q = Quaternion.identity, e = b.size * 0.5f }.Distance(position) <= radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in Colliders(layerMask, null))
				if (c.World().Distance(position) <= radius)
					return true;
			return false;
		}

		static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero)
				return hits;
			foreach (Collider c in Colliders(layerMask, null))
			{
				RaycastHit hit;
				if (c.World().Cast(origin, d, radius, distance, out hit))
				{
					hit.collider = c;
					hits.Add(hit);
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		static bool Moves(Rigidbody rb)
		{
			return rb != null && !rb.isKinematic;
		}

		internal static void Simulate(float dt)
		{
			if (dt <= 0f)
				return;
			// Overlaps here only produce messages: nothing pushes bodies apart or changes their
			// velocity, while Unity's solver resolves each contact.
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> all = Colliders(-1, bodies);
			foreach (Rigidbody rb in bodies)
				rb.Integrate(dt);
			int n = all.Count;
			Rigidbody[] rbs = new Rigidbody[n];
			Shape[] shapes = new Shape[n];
			for (int i = 0; i < n; i++)
			{
				rbs[i] = all[i].attachedRigidbody;
				shapes[i] = all[i].World();
			}
			foreach (Touch t in touches)
				t.seen = false;
			List<Touch> current = new List<Touch>();
			for (int i = 0; i < n; i++)
			{
				if (rbs[i] == null)
					continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || rbs[j] != null && j < i || ReferenceEquals(rbs[i], rbs[j]))
						continue;
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (!trigger && !Moves(rbs[i]) && !Moves(rbs[j]) || !Shape.Overlap(shapes[i], shapes[j]))
						continue;
					Touch found = touches.Find(t => !t.seen && t.trigger == trigger && (ReferenceEquals(t.a, all[i]) && ReferenceEquals(t.b, all[j]) || ReferenceEquals(t.a, all[j]) && ReferenceEquals(t.b, all[i])));
					if (found != null)
						found.seen = true;
					current.Add(found ?? new Touch { a = all[i], b = all[j], trigger = trigger });
				}
			}
			foreach (Touch t in touches)
				if (!t.seen)
					Notify(t, "Exit");
			foreach (Touch t in current)
				Notify(t, t.seen ? "Stay" : "Enter");
			touches.Clear();
			touches.AddRange(current);
		}

		static void Notify(Touch t, string phase)
		{
			Send(t.a, t.b, t.trigger, phase);
			Send(t.b, t.a, t.trigger, phase);
		}

		// To the collider's object and, when it is part of a rigidbody on a parent, to the rigidbody's object.
		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			if (self.gameObject == null || other.gameObject == null)
				return;
			object arg = other;
			if (!trigger)
			{
				// The contact is a single estimate: the point of the other collider nearest this
				// collider's bounds centre, with the normal pointing back toward that centre.
				// Unity reports the pair's actual contact points.
				Vector3 c = self.bounds.center;
				Vector3 p = other.World().Closest(c);
				Vector3 normal = (c - p).normalized;
				if (normal == Vector3.zero)
					normal = (c - other.bounds.center).normalized;
				arg = new Collision(new ContactPoint { point = p, normal = normal == Vector3.zero ? Vector3.up : normal, thisCollider = self, otherCollider = other });
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Engine.SendToObject(self.gameObject, message, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject)
				Engine.SendToObject(rb.gameObject, message, arg);
		}
	}
}
