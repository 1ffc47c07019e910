using System.Xml;
using PDXplorer.IPCStandard;

namespace PDXComparerUI
{
    /// <summary>
    /// Reads once from the file named "IgnoreAttributes" in XML\Configuration.xml the attributes
    /// whose differences between packages are not marked: Attribute children of the root with an
    /// elementName and an attributeName.
    /// </summary>
    public static class IgnoreAttributesProvider
    {
        private static XmlElement m_ignoreAttributesRootNode;

        public static bool CanAttributeBeIgnoredInComparison(string elementName, string attributeName)
        {
            if (m_ignoreAttributesRootNode == null)
            {
                m_ignoreAttributesRootNode = AttributeEntityDescriptor.LoadDescriptorFile("IgnoreAttributes");
            }

            foreach (XmlElement attributeNode in m_ignoreAttributesRootNode.SelectNodes("Attribute"))
            {
                if (attributeNode.GetAttribute("elementName") == elementName && attributeNode.GetAttribute("attributeName") == attributeName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
