using System.Xml;

namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// The elements a lookup attribute takes its values from, read once from the file named
	/// "LookupDescriptor" in XML\Configuration.xml: Lookup (elementName, attributeName) holds
	/// LookupElement (elementName) entries, each with LookupAttribute (sourceAttributeName,
	/// targetAttributeName) pairs.
	/// </summary>
	public static class LookupDescriptor
	{
		private static XmlElement m_lookupRootNode;

		/// <summary>
		/// Returns an empty collection when nothing is described for the attribute.
		/// </summary>
		public static IPC257xStandardDTDLookupElements GetLookupElements(string elementName, string attributeName)
		{
			if (m_lookupRootNode == null)
			{
				m_lookupRootNode = AttributeEntityDescriptor.LoadDescriptorFile("LookupDescriptor");
			}

			var lookupElements = new IPC257xStandardDTDLookupElements();
			foreach (XmlElement lookupNode in m_lookupRootNode.SelectNodes("Lookup"))
			{
				if (lookupNode.GetAttribute("elementName") != elementName || lookupNode.GetAttribute("attributeName") != attributeName)
				{
					continue;
				}

				foreach (XmlElement lookupElementNode in lookupNode.SelectNodes("LookupElement"))
				{
					var lookupElement = new IPC257xStandardDTDLookupElement();
					lookupElement.ElementName = lookupElementNode.GetAttribute("elementName");
					foreach (XmlElement lookupAttributeNode in lookupElementNode.SelectNodes("LookupAttribute"))
					{
						var lookupAttribute = new IPC257xStandardDTDLookupAttribute();
						lookupAttribute.SourceAttributeName = lookupAttributeNode.GetAttribute("sourceAttributeName");
						lookupAttribute.TargetAttributeName = lookupAttributeNode.GetAttribute("targetAttributeName");
						lookupElement.IPC257xStandardDTDLookupAttributes.Add(lookupAttribute);
					}
					lookupElements.Add(lookupElement);
				}
			}

			return lookupElements;
		}
	}
}
