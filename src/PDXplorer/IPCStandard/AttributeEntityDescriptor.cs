using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// Display and lookup rules of the DTD attributes, read once from the file named
	/// "AttributeEntityDescriptor" in XML\Configuration.xml. Each Element child of the root names an
	/// element; each of its Attribute children carries an attributeName and any of the other
	/// AttributeEntityDescription properties as XML attributes. Nothing described reads as "".
	/// </summary>
	public static class AttributeEntityDescriptor
	{
		private static Dictionary<string, AttributeEntityDescriptions> m_elementDescriptions;

		public static string GetAttributeDisplayName(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return (description == null || description.AttributeDisplayName == "") ? attributeName : description.AttributeDisplayName;
		}

		public static string GetAttributeDisplayType(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.AttributeDisplayType;
		}

		public static string GetLinkElementName(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.LinkElementName;
		}

		public static string GetLinkAttributeName(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.LinkAttributeName;
		}

		public static string GetLookup(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.Lookup;
		}

		public static string GetLookupElement(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.LookupElement;
		}

		public static string GetLookupAttribute(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.LookupAttribute;
		}

		public static string GetLookupIDREF(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.LookupIDREF;
		}

		public static string GetHasOtherAttribute(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.HasOtherAttribute;
		}

		public static string GetOtherAttribute(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.OtherAttribute;
		}

		public static string GetIsOtherAttribute(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.IsOtherAttribute;
		}

		public static string GetComplementaryAttribute(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.ComplementaryAttribute;
		}

		public static string GetDefaultValue(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.DefaultValue;
		}

		public static string GetReferentialIntegrityElement(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.ReferentialIntegrityElement;
		}

		public static string GetEnforceReferentialIntegrity(string elementName, string attributeName)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			return description == null ? "" : description.EnforceReferentialIntegrity;
		}

		private static AttributeEntityDescription GetAttributeEntityDescription(string elementName, string attributeName)
		{
			if (m_elementDescriptions == null)
			{
				LoadElementDescriptions();
			}

			AttributeEntityDescriptions descriptions;
			return m_elementDescriptions.TryGetValue(elementName, out descriptions) ? descriptions[attributeName] : null;
		}

		private static void LoadElementDescriptions()
		{
			var elementDescriptions = new Dictionary<string, AttributeEntityDescriptions>();

			foreach (XmlElement elementNode in LoadDescriptorFile("AttributeEntityDescriptor").SelectNodes("Element"))
			{
				var descriptions = new AttributeEntityDescriptions();
				foreach (XmlElement attributeNode in elementNode.SelectNodes("Attribute"))
				{
					var description = new AttributeEntityDescription();
					foreach (XmlAttribute property in attributeNode.Attributes)
					{
						typeof(AttributeEntityDescription).GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).SetValue(description, property.Value, null);
					}
					descriptions.Add(description);
				}
				elementDescriptions[elementNode.GetAttribute("name")] = descriptions;
			}

			m_elementDescriptions = elementDescriptions;
		}

		/// <summary>
		/// Loads the root element of the descriptor file that XML\Configuration.xml names.
		/// </summary>
		internal static XmlElement LoadDescriptorFile(string configurationName)
		{
			var xmlDocument = new XmlDocument();
			// Stops external DTDs and entities from being fetched while loading.
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(new Configuration().GetFileName(configurationName));
			return xmlDocument.DocumentElement;
		}
	}
}
