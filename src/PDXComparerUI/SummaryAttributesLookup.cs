/*
 * Maps an element name to its summary attribute names, read from an XML descriptor file that is
 * loaded once on first use and cached in a static field. Each non-comment child of the root is an
 * element entry that carries a name attribute, and its own non-comment children list the attribute
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PDXplorer;

namespace PDXComparerUI
{
	public class SummaryAttributesLookup
	{
		private static XmlElement m_summaryAttributesRootNode;

		/// <summary>
		/// Returns null when no entry has that name. Names are compared case-sensitively, and the
		/// first matching entry wins.
		/// </summary>
		public static string[] GetSummaryAttributesOfElement(string elementName)
		{
			if (m_summaryAttributesRootNode == null)
			{
				LoadSummaryAttributesRootNode();
			}

			var nodeChildNodes = m_summaryAttributesRootNode.ChildNodes;
			foreach (XmlNode childNode in nodeChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Comment)
				{
					continue;
				}
				// Every non-comment child must carry a name attribute. Without one, the indexer
				// yields null and reading Value throws.
				var name = childNode.Attributes["name"].Value;
				if (name == elementName)
				{
					return GetAttributesOfNode(childNode);
				}
			}
			return null;
		}

		private static string[] GetAttributesOfNode(XmlNode childNode)
		{
			var attributes = new List<string>();

			var attributeNodes = childNode.ChildNodes;
			foreach (XmlNode attributeNode in attributeNodes)
			{
				if (attributeNode.NodeType == XmlNodeType.Comment)
				{
					continue;
				}
				var name = attributeNode.Attributes["name"].Value;
				attributes.Add(name);
			}

			return attributes.ToArray();
		}

		private static void LoadSummaryAttributesRootNode()
		{
			var xmlDocument = new XmlDocument();
			// With no resolver, external resources referenced by the file are not fetched while it
			// loads.
			xmlDocument.XmlResolver = null;
			string fileName = new Configuration().GetFileName("SummarAttributesDescriptor");
			xmlDocument.Load(fileName);
			m_summaryAttributesRootNode = xmlDocument.DocumentElement;
		}
	}
}
