// Stand-in for UnityEngine.Time (Unity 4): the stand-in's clock advances a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }

		static Time()
		{
			timeScale = 1f;
			fixedDeltaTime = 1f / 30f;
		}
	}
}
