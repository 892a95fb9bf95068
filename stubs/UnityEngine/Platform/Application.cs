// Stand-in for Unity's Application (Unity 4), platform half: platform, data folder, language and network that the host sets.
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		static string dataFolder = Path.Combine(Path.GetTempPath(), "unity-stand-in");
		static bool folderMade;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string srcValue { get; set; } = "";
		public static string lastOpenedURL { get; private set; }

		public static bool isPlaying
		{
			// Fixed at true, where Unity reports false in the editor outside play mode.
			get { return true; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (!folderMade)
				{
					Directory.CreateDirectory(dataFolder);
					folderMade = true;
				}
				return dataFolder;
			}
			set
			{
				dataFolder = Path.GetFullPath(value);
				folderMade = false;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>
		/// Only records and logs the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		OSXDashboardPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		MetroPlayerX86,
		MetroPlayerX64,
		MetroPlayerARM,
		WP8Player
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Afrikaans,
		Arabic,
		Basque,
		Belarusian,
		Bulgarian,
		Catalan,
		Chinese,
		Czech,
		Danish,
		Dutch,
		English,
		Estonian,
		Faroese,
		Finnish,
		French,
		German,
		Greek,
		Hebrew,
		Hungarian,
		Icelandic,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Latvian,
		Lithuanian,
		Norwegian,
		Polish,
		Portuguese,
		Romanian,
		Russian,
		SerboCroatian,
		Slovak,
		Slovenian,
		Spanish,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		Unknown
	}
}
