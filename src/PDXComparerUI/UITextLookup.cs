/*
 * Turns a group and name into display text taken from an XML file, which is loaded once and
 * cached. Groups are matched by element name, and entries by their name attribute, both ignoring
 * case. When no match is found, the lookup name itself is returned.
 */
using System;
using System.Xml;
using PDXplorer;

namespace PDXComparerUI
{
	public class UITextLookup
	{
		private static XmlElement m_uiTextNodes;

		internal static string GetUIText(string lookupGroup, string lookupName)
		{
			if (m_uiTextNodes == null)
			{
				LoadUiTextNodes();
			}

			string value = lookupName;

			XmlNode uiTextNode = null;

			if (m_uiTextNodes == null)
			{
				return lookupName;
			}

			var count = m_uiTextNodes.ChildNodes.Count;
			for (int i = 0; i < count; i++)
			{
				if (m_uiTextNodes.ChildNodes[i].Name.Equals(lookupGroup, StringComparison.OrdinalIgnoreCase))
				{
					uiTextNode = m_uiTextNodes.ChildNodes[i];
					break;
				}
			}
			if (uiTextNode == null)
			{
				// This fallback returns the name untouched. The path below also applies the
				// newline replacement when the group exists but the entry does not.
				return lookupName;
			}
			var childCount = uiTextNode.ChildNodes.Count;
			for (int i = 0; i < childCount; i++)
			{
				if (uiTextNode.ChildNodes[i].Attributes["name"].Value.Equals(lookupName, StringComparison.OrdinalIgnoreCase))
				{
					value = uiTextNode.ChildNodes[i].Attributes["displayName"].Value;
					break;
				}
			}

			// A literal backslash-n written in the file becomes a real line break, so
			// "Line1\nLine2" displays on two lines.
			return value.Replace("\\n", Environment.NewLine);
		}

		private static void LoadUiTextNodes()
		{
			var xmlDocument = new XmlDocument();
			// With no resolver, external resources referenced by the file are not fetched while it
			// loads.
			xmlDocument.XmlResolver = null;
			string fileName = new Configuration().GetFileName("UITextLookup");
			xmlDocument.Load(fileName);
			m_uiTextNodes = xmlDocument.DocumentElement;
		}
	}
}
