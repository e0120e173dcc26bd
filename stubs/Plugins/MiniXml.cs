// Stand-in for MiniXml, the small XML DOM reader the scripts use; it hands the parsing on to System.Xml.
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class MiniXml
{
	public List<Node> ChildNodes = new List<Node>();

	public Node FirstChild
	{
		get { return ChildNodes.Count > 0 ? ChildNodes[0] : null; }
	}

	// Fragment mode: the atlas readers (CBaseNode, CPackTexture) pass text with several top-level elements.
	// Only elements become nodes; malformed text throws XmlException.
	public void LoadXml(string text)
	{
		ChildNodes.Clear();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ConformanceLevel = ConformanceLevel.Fragment;
		XmlDocument doc = new XmlDocument();
		using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
		{
			XmlNode xmlNode;
			while ((xmlNode = doc.ReadNode(reader)) != null)
				Node.Add(ChildNodes, xmlNode);
		}
	}

	public class Node
	{
		public string Name;
		public string InnerText;
		public List<Node> ChildNodes = new List<Node>();
		public List<Attribute> Attributes = new List<Attribute>();
		List<Node> m_siblings;
		int m_index;

		public Node FirstChild
		{
			get { return ChildNodes.Count > 0 ? ChildNodes[0] : null; }
		}

		public Node NextSibling
		{
			get { return m_index + 1 < m_siblings.Count ? m_siblings[m_index + 1] : null; }
		}

		public Attribute GetNamedItem(string name)
		{
			foreach (Attribute attr in Attributes)
				if (attr.Name == name)
					return attr;
			return null;
		}

		internal static void Add(List<Node> list, XmlNode xmlNode)
		{
			if (xmlNode.NodeType != XmlNodeType.Element)
				return;
			Node node = new Node();
			node.Name = xmlNode.Name;
			node.InnerText = xmlNode.InnerText;
			foreach (XmlAttribute xmlAttr in xmlNode.Attributes)
			{
				Attribute attr = new Attribute();
				attr.Name = xmlAttr.Name;
				attr.Value = xmlAttr.Value;
				node.Attributes.Add(attr);
			}
			foreach (XmlNode child in xmlNode.ChildNodes)
				Add(node.ChildNodes, child);
			node.m_siblings = list;
			node.m_index = list.Count;
			list.Add(node);
		}
	}

	public class Attribute
	{
		public string Name;
		public string Value;
	}
}
