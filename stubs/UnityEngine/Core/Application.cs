// Stand-in for UnityEngine.Application (Unity 4), the scene part: levels load from the host's build settings.
namespace UnityEngine
{
	public static partial class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount
		{
			get { return Engine.Scenes.Count; }
		}
		public static bool isLoadingLevel
		{
			get { return Engine.PendingLevel >= 0; }
		}

		public static void LoadLevel(int index)
		{
			Engine.PendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.Scenes.FindIndex(s => s.Name == name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' is not in the build settings");
			else
				LoadLevel(index);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}
}
