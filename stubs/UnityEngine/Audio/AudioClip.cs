// Stand-in for Unity's AudioClip and AudioListener (Unity 4): a clip is only a name and a length (1 s unless set).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip()
		{
			length = 1f;
		}

		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
