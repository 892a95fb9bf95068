/*
 * Downloads a news XML once. When its id is newer than the one stored in PlayerPrefs, it shows the
 * text in the player's language with any listed packs and stores the new id. The component removes
 * itself once the download finishes, whether or not it succeeded.
 */
using System;
using System.Text;
using System.Xml;
using UnityUtils;
using UnityEngine;


public class NewsLoader : UnityBehaviour
{
	private static readonly string PrefName = "news";
	private WWW www;

	public void Awake()
	{
		www = new WWW(ServerConnection.ServerSettings.GetUrl("http://content.example/news.xml"));
	}

	public void Update()
	{
		if (www.isDone)
		{
			if (www.error != null)
			{
				Debug.LogWarning("No connection:" + www.error);
			}
			else
			{
				string text = www.text;
				Profile profile = Profile.Current;	
				if (profile != null)
				{
					try
					{
						string[] packages = null;

							int prefID = PlayerPrefs.GetInt(PrefName, 0);
							int newID = -1;
							
							// Shown only when a profile exists; an id of -1, or one not above the
							// stored value, shows nothing.
							string rewNews = ReadNewsXML(text, ref newID, ref packages);

							if (newID > prefID)
							{
								ShowNews(rewNews, packages);
								PlayerPrefs.SetInt(PrefName, newID);
							}

					}
					catch (Exception ex)
					{
						Debug.LogWarning(ex + " : " + ex.StackTrace);
					}
				}
			}
			Destroy(this);
		}
	}

	/// <summary>
	/// Drops anything before the first '&lt;' so leading bytes don't break parsing; text without
	/// '&lt;' yields an empty string.
	/// </summary>
	static String TrimStartTo(String input)
	{
		for (int i = 0; i < input.Length; i++)
		{
			if (input[i] == '<')
			{
				return input.Substring(i);
			}
		}
		return String.Empty;
	}

	/// <summary>
	/// Each child of the news element overwrites id and, when it has a package attribute, packages,
	/// so the last child wins. For example, ids 5 then 7 give 7, and a last child without a
	/// parsable id gives 0. Texts from all children are joined with blank lines.
	/// </summary>
	public static string ReadNewsXML(string rawXml, ref int id, ref string[] packages)
	{
		packages = null;

		StringBuilder sb = new StringBuilder();
		XmlDocument myXmlDoc = new XmlDocument();
		myXmlDoc.XmlResolver = null;
		string lang = (Profile.Current == null) ? "English" : Profile.Current.Language.ToString();
		myXmlDoc.LoadXml(TrimStartTo(rawXml));
		XmlElement newsNode = (XmlElement)myXmlDoc.SelectSingleNode("news");
		if (newsNode == null)
		{
			newsNode = (XmlElement)myXmlDoc.SelectSingleNode("root/news");
		}


		if (newsNode != null)
		{
			var nodes = newsNode.ChildNodes();
			foreach (XmlElement childNode in nodes)
			{
				Int32.TryParse(childNode.GetAttribute("id"), out id);
				string val = childNode.GetAttribute(lang);
				if (!String.IsNullOrEmpty(val))
				{
						
					sb.AppendLine(val).AppendLine();
				}

				if (!String.IsNullOrEmpty(childNode.GetAttribute("package")))
				{
					packages = childNode.GetAttribute("package").Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
				}
			}
		} else
		{
			Debug.LogWarning("News node is null");
		}
		return sb.ToString();
	}

	public static void ShowNews(string newsText, string[] packages)
	{
		if (!String.IsNullOrEmpty(newsText)) {
			if (packages != null)
			{
				PackName[] names = new PackName[packages.Length];
				for (int i = 0; i < packages.Length; i++)
				{
					// An unknown pack name makes Enum.Parse throw.
					names[i] = (PackName)Enum.Parse(typeof(PackName), packages[i]);
				}

				GuiManager.ShowNews(newsText, names);
			}
			else
			{
				GuiManager.ShowNews(newsText, null);
			}
		}
	}
}
