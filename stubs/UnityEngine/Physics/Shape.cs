// The stand-in's geometry for Physics: a world box, or a segment rounded by a radius, with casts and overlap tests.
namespace UnityEngine
{
	struct Shape
	{
		public Vector3 a, b, e;
		public Quaternion q;
		public float r;
		public bool box;

		internal static float C(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		internal static Vector3 Axis(int i)
		{
			return i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}

		// Closest point of the box, or of the segment, to p.
		Vector3 Core(Vector3 p)
		{
			if (box)
			{
				Vector3 l = Quaternion.Inverse(q) * (p - a);
				return a + q * new Vector3(Mathf.Clamp(l.x, -e.x, e.x), Mathf.Clamp(l.y, -e.y, e.y), Mathf.Clamp(l.z, -e.z, e.z));
			}
			Vector3 ab = b - a;
			float n = ab.sqrMagnitude;
			return n < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / n);
		}

		public float Distance(Vector3 p)
		{
			return (p - Core(p)).magnitude - r;
		}

		public Vector3 Closest(Vector3 p)
		{
			Vector3 c = Core(p), d = p - c;
			return d.sqrMagnitude > r * r ? c + d.normalized * r : p;
		}

		public Bounds Bounds()
		{
			if (!box)
				return new Bounds((a + b) * 0.5f, Abs(b - a) + Vector3.one * (2f * r));
			Vector3 ext = Abs(q * new Vector3(e.x, 0f, 0f)) + Abs(q * new Vector3(0f, e.y, 0f)) + Abs(q * new Vector3(0f, 0f, e.z));
			return new Bounds(a, ext * 2f);
		}

		// Sweeps a sphere of radius rad (0 for a ray) from o along the unit direction d. A ray starting
		// inside gives no hit; a sphere overlapping at the start hits at distance 0.
		public bool Cast(Vector3 o, Vector3 d, float rad, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds bb = Bounds();
			Vector3 toC = bb.center - o;
			float s = Mathf.Clamp(Vector3.Dot(toC, d), 0f, max);
			if ((o + d * s - bb.center).magnitude > bb.size.magnitude * 0.5f + rad + 1e-3f)
				return false;
			if (box && rad == 0f)
				return Slab(o, d, max, ref hit);
			float t = 0f;
			for (int i = 0; i < 500; i++)
			{
				Vector3 p = o + d * t;
				float dist = Distance(p) - rad;
				if (dist <= 1e-4f + 1e-5f * t)
				{
					if (t == 0f && rad == 0f)
						return false;
					Vector3 n = (p - Core(p)).normalized;
					if (n == Vector3.zero)
						n = -d;
					hit.distance = t;
					hit.normal = n;
					hit.point = Core(p) + n * r;
					return true;
				}
				t += dist;
				if (t > max)
					return false;
			}
			return false;
		}

		bool Slab(Vector3 o, Vector3 d, float max, ref RaycastHit hit)
		{
			Quaternion iq = Quaternion.Inverse(q);
			Vector3 lo = iq * (o - a), ld = iq * d;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 n = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float oi = C(lo, i), di = C(ld, i), ei = C(e, i);
				if (Mathf.Abs(di) < 1e-9f)
				{
					if (Mathf.Abs(oi) > ei)
						return false;
					continue;
				}
				float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
				if (t1 > t2)
				{
					float x = t1;
					t1 = t2;
					t2 = x;
				}
				if (t1 > near)
				{
					near = t1;
					n = Axis(i) * (di > 0f ? -1f : 1f);
				}
				far = Mathf.Min(far, t2);
			}
			if (near > far || near < 0f || near > max)
				return false;
			hit.distance = near;
			hit.point = o + d * near;
			hit.normal = q * n;
			return true;
		}

		public static bool Overlap(Shape x, Shape y)
		{
			Bounds bx = x.Bounds(), by = y.Bounds();
			Vector3 lo = bx.min, hi = bx.max, lo2 = by.min, hi2 = by.max;
			if (lo.x > hi2.x || lo2.x > hi.x || lo.y > hi2.y || lo2.y > hi.y || lo.z > hi2.z || lo2.z > hi.z)
				return false;
			if (x.box && y.box)
				return BoxBox(x, y);
			if (x.box)
			{
				Shape t = x;
				x = y;
				y = t;
			}
			// The distance to a convex shape is convex along the segment: ternary search for its minimum.
			float s0 = 0f, s1 = 1f;
			for (int i = 0; i < 40 && x.a != x.b; i++)
			{
				float m0 = s0 + (s1 - s0) / 3f, m1 = s1 - (s1 - s0) / 3f;
				if (y.Distance(Vector3.Lerp(x.a, x.b, m0)) < y.Distance(Vector3.Lerp(x.a, x.b, m1)))
					s1 = m1;
				else
					s0 = m0;
			}
			return y.Distance(Vector3.Lerp(x.a, x.b, (s0 + s1) * 0.5f)) <= x.r;
		}

		// Separating axis test of two oriented boxes.
		static bool BoxBox(Shape x, Shape y)
		{
			Vector3 d = y.a - x.a;
			for (int i = 0; i < 15; i++)
			{
				Vector3 l = i < 3 ? x.q * Axis(i) : i < 6 ? y.q * Axis(i - 3) : Vector3.Cross(x.q * Axis((i - 6) / 3), y.q * Axis((i - 6) % 3));
				if (l.sqrMagnitude > 1e-8f && Mathf.Abs(Vector3.Dot(d, l)) > Radius(x, l) + Radius(y, l))
					return false;
			}
			return true;
		}

		static float Radius(Shape s, Vector3 l)
		{
			float sum = 0f;
			for (int i = 0; i < 3; i++)
				sum += Mathf.Abs(Vector3.Dot(s.q * Axis(i), l)) * C(s.e, i);
			return sum;
		}
	}
}
