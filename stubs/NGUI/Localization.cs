// Stand-in for NGUI's Localization: key = value lines of Resources/Localization/<language>.txt, else the key.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static string mLanguage = "English";
	static Dictionary<string, string> mDict;
	static string mRoot;

	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mDict = null;
			foreach (Object o in Object.FindObjectsOfType(typeof(UILocalize)))
				((UILocalize)o).Localize();
		}
	}

	public static string Get(string key)
	{
		if (key == null)
			return null;
		if (mDict == null || mRoot != Resources.Root)
		{
			mRoot = Resources.Root;
			mDict = Load(mLanguage);
		}
		string val;
		return mDict.TryGetValue(key, out val) ? val : key;
	}

	static Dictionary<string, string> Load(string lang)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization/" + lang) as TextAsset;
		if (asset == null)
			return dict;
		foreach (string line in asset.text.TrimStart((char)0xFEFF).Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0 && !line.StartsWith("//"))
				dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}
}
