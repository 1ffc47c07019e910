using System.Xml;

namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// The identifying attributes of elements that lookups refer to, read once from the file named
	/// "ReferentialIntegrityDescriptor" in XML\Configuration.xml: Element (name) entries, each with
	/// Attribute (name) children.
	/// </summary>
	public static class ReferentialIntegrityDescriptor
	{
		private static XmlElement m_referentialIntegrityRootNode;

		/// <summary>
		/// Returns null when nothing is described for the element.
		/// </summary>
		public static IPC257xStandardDTDReferentialIntegrityElement GetReferentialIntegrityDTDElement(string elementName)
		{
			if (m_referentialIntegrityRootNode == null)
			{
				m_referentialIntegrityRootNode = AttributeEntityDescriptor.LoadDescriptorFile("ReferentialIntegrityDescriptor");
			}

			foreach (XmlElement elementNode in m_referentialIntegrityRootNode.SelectNodes("Element"))
			{
				if (elementNode.GetAttribute("name") != elementName)
				{
					continue;
				}

				var referentialIntegrityElement = new IPC257xStandardDTDReferentialIntegrityElement();
				referentialIntegrityElement.ElementName = elementName;
				foreach (XmlElement attributeNode in elementNode.SelectNodes("Attribute"))
				{
					var referentialIntegrityAttribute = new IPC257xStandardDTDReferentialIntegrityAttribute();
					referentialIntegrityAttribute.AttributeName = attributeNode.GetAttribute("name");
					referentialIntegrityElement.IPC257xStandardDTDReferentialIntegrityAttributes.Add(referentialIntegrityAttribute);
				}
				return referentialIntegrityElement;
			}

			return null;
		}
	}
}
