/*
 * Downloads a pack price XML once and applies the cost and discount flag of each pack under the
 * root's packs element to PriceManager. It then removes itself and adds a NewsLoader to the root
 * object, so news loading follows the price update.
 */
using System;
using System.Xml;
using UnityUtils;
using UnityEngine;

public class PackageCostUpdate : UnityBehaviour
{
	private static string url = "http://content.example/packs.xml";
	private WWW www;

	public void Awake()
	{
		www = new WWW(ServerConnection.ServerSettings.GetUrl(url));
	}

	String TrimStartTo(String input)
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
				try
				{


					XmlDocument myXmlDoc = new XmlDocument();
					myXmlDoc.XmlResolver = null;
					myXmlDoc.LoadXml(TrimStartTo(text));
					XmlElement root = myXmlDoc.DocumentElement;

					if (root != null)
					{
						XmlElement packs = (XmlElement)root.SelectSingleNode("packs");

						if (packs != null)
						{
							var packNodes = packs.ChildNodes();
							foreach (XmlElement childNode in packNodes)
							{
								float cost;
								// Children without a parsable cost are skipped.
								if (Single.TryParse(childNode.GetAttribute("cost"), out cost))
								{
									string packName = childNode.GetAttribute("id");
									bool hasDiscount = true;
									// TryParse sets the flag to false when the attribute is
									// missing or unparsable, so only an explicit true, in any
									// letter case, keeps a discount.
									Boolean.TryParse(childNode.GetAttribute("discount"), out hasDiscount);
									if (String.Compare(packName, "PackPiroman", StringComparison.OrdinalIgnoreCase) == 0) {
										packName = "PackPlayboy";
									}
									// An unknown id throws, which ends the loop, so later packs
									// keep their prices.
									PackName pack = (PackName)Enum.Parse(typeof(PackName), packName);
									PriceManager.SetPackCost(pack, cost, hasDiscount);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Debug.LogWarning(ex);
				}
			}

			Destroy(this);

			transform.root.gameObject.AddComponent<NewsLoader>();
		}	
	}
}
