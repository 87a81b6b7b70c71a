using System.Xml;

/// <summary>
/// Reads XML text into XMLNodes: each element is an XMLNode in the XMLNodeList that its parent
/// keeps under the element's name; an attribute is kept under "@" + its name, the text under "_text".
/// So "news>0>item>1>title>0>_text" is the title text of the second item.
/// </summary>
public static class XMLParser
{
	public static XMLNode Parse(string content)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);
		XMLNode root = new XMLNode();
		AddElement(root, doc.DocumentElement);
		return root;
	}

	static void AddElement(XMLNode parent, XmlElement element)
	{
		XMLNode node = new XMLNode();
		foreach (XmlAttribute attribute in element.Attributes)
			node["@" + attribute.Name] = attribute.Value;
		foreach (XmlNode child in element.ChildNodes)
		{
			if (child is XmlElement)
				AddElement(node, (XmlElement)child);
			else if (child is XmlText || child is XmlCDataSection)
				node["_text"] = (node["_text"] as string) + child.Value;
		}

		XMLNodeList list = parent[element.Name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			parent[element.Name] = list;
		}
		list.Push(node);
	}
}
