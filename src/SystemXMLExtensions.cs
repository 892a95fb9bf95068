using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Helpers for the XML readers: the child elements of an element, and its tag name.
/// </summary>
public static class SystemXMLExtensions
{
	public static List<XmlElement> ChildNodes(this XmlElement element)
	{
		List<XmlElement> elements = new List<XmlElement>();
		foreach (XmlNode node in element.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child != null)
				elements.Add(child);
		}
		return elements;
	}
	
	public static string GetName(this XmlElement element)
	{
		return element.Name;
	}
}
