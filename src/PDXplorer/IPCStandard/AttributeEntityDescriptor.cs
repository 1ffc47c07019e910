/*
 * Answers per-attribute display and lookup settings from a descriptor file loaded on first use.
 * Each public getter hands a property selector to GetDescribed, which finds the element's
 * descriptions, picks the attribute's entry and returns that property, or "" when the element is
 * not described. LoadElementDescriptions fills the cache by reflection, setting each XML attribute
 * of an Attribute node onto the property with the same name, so the file's attribute names must
 * match AttributeEntityDescription's properties. LoadDescriptorFile is shared with the other
 * descriptor and provider classes, which read their own files the same way.
 */
using System;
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
		/// <summary>
		/// Null until the first lookup and keyed by each Element node's name. It is built in a
		/// local and assigned only when complete, so a load that throws leaves it null and the next
		/// call tries again.
		/// </summary>
		private static Dictionary<string, AttributeEntityDescriptions> m_elementDescriptions;

		public static string GetAttributeDisplayName(string elementName, string attributeName)
		{
			string attributeDisplayName = GetDescribed(elementName, attributeName, description => description.AttributeDisplayName);
			// When the rule gives "", the raw name is shown instead, so an undescribed attribute
			// "quantity" displays as "quantity".
			return attributeDisplayName == "" ? attributeName : attributeDisplayName;
		}

		public static string GetAttributeDisplayType(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.AttributeDisplayType);
		}

		public static string GetLinkElementName(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.LinkElementName);
		}

		public static string GetLinkAttributeName(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.LinkAttributeName);
		}

		public static string GetLookup(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.Lookup);
		}

		public static string GetLookupElement(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.LookupElement);
		}

		public static string GetLookupAttribute(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.LookupAttribute);
		}

		public static string GetLookupIDREF(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.LookupIDREF);
		}

		public static string GetHasOtherAttribute(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.HasOtherAttribute);
		}

		public static string GetOtherAttribute(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.OtherAttribute);
		}

		public static string GetIsOtherAttribute(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.IsOtherAttribute);
		}

		public static string GetComplementaryAttribute(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.ComplementaryAttribute);
		}

		public static string GetDefaultValue(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.DefaultValue);
		}

		public static string GetReferentialIntegrityElement(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.ReferentialIntegrityElement);
		}

		public static string GetEnforceReferentialIntegrity(string elementName, string attributeName)
		{
			return GetDescribed(elementName, attributeName, description => description.EnforceReferentialIntegrity);
		}

		private static string GetDescribed(string elementName, string attributeName, Func<AttributeEntityDescription, string> property)
		{
			AttributeEntityDescription description = GetAttributeEntityDescription(elementName, attributeName);
			// An unknown element becomes "" here, so callers test for "" and never see a missing
			// description as null.
			return description == null ? "" : property(description);
		}

		private static AttributeEntityDescription GetAttributeEntityDescription(string elementName, string attributeName)
		{
			if (m_elementDescriptions == null)
			{
				LoadElementDescriptions();
			}

			AttributeEntityDescriptions descriptions;
			// The string indexer of AttributeEntityDescriptions picks the attribute within the
			// element; the element name itself must match a key exactly.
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
						// IgnoreCase lets an XML attribute such as attributeName set the property
						// AttributeName. Every XML attribute on an Attribute node must name a
						// public instance property, or GetProperty yields null and the load stops
						// with an exception.
						typeof(AttributeEntityDescription).GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).SetValue(description, property.Value, null);
					}
					descriptions.Add(description);
				}
				// A repeated element name replaces the earlier entry, so the last Element node
				// with that name wins.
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
			// With no resolver, Load does not fetch external resources, such as a DTD, that the
			// descriptor file declares.
			xmlDocument.XmlResolver = null;
			// Configuration.GetFileName turns the configuration name into the path that Load
			// reads. Missing files and parse errors surface from here to every caller.
			xmlDocument.Load(new Configuration().GetFileName(configurationName));
			return xmlDocument.DocumentElement;
		}
	}
}
