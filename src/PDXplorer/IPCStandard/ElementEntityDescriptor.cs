using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// Display names of instance elements, made by the rules read once from the file named
	/// "ElementEntityDescriptor" in XML\Configuration.xml: each Element child of the root has a
	/// name and a displayName in which {attributeName} stands for that attribute's value.
	/// </summary>
	public static class ElementEntityDescriptor
	{
		private static Dictionary<string, string> m_displayNameRules;

		/// <summary>
		/// Reads attribute values only, because it is called while the element is still being built.
		/// Returns the element name when no rule applies.
		/// </summary>
		public static string GetElementDisplayName(IPC257xStandardInstanceElement element)
		{
			if (m_displayNameRules == null)
			{
				var displayNameRules = new Dictionary<string, string>();
				foreach (XmlElement elementNode in AttributeEntityDescriptor.LoadDescriptorFile("ElementEntityDescriptor").SelectNodes("Element"))
				{
					displayNameRules[elementNode.GetAttribute("name")] = elementNode.GetAttribute("displayName");
				}
				m_displayNameRules = displayNameRules;
			}

			string displayNameRule;
			if (!m_displayNameRules.TryGetValue(element.ElementName, out displayNameRule))
			{
				return element.ElementName;
			}

			return Regex.Replace(displayNameRule, @"\{(\w+)\}", match => element.GetAttributeValue(match.Groups[1].Value));
		}
	}
}
