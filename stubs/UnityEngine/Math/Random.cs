// Stand-in for UnityEngine.Random (Unity 4), written from the game's callers; seeded, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static int s;
		static System.Random rng = new System.Random(0);

		public static int seed
		{
			get { return s; }
			set { s = value; rng = new System.Random(value); }
		}

		// In [0, 1], both ends included.
		public static float value { get { return rng.Next(16777217) / 16777216f; } }

		// max excluded; when max < min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
				}
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
