using System.Xml;
using PDXplorer.IPCStandard;

namespace PDXComparerUI
{
    /// <summary>
    /// Reads the compare rules once from the file named "CompareConditions" in
    /// XML\Configuration.xml: each CompareCondition child of the root has an elementName and the
    /// comma-separated attributeNames to match on; one marked topLevelItem="Yes" applies instead to
    /// the top-level Item in top-level item match mode.
    /// </summary>
    public static class CompareConditionsProvider
    {
        private static XmlElement m_compareConditionsRootNode;

        /// <summary>
        /// Never null: an element without a rule gets a condition with no attributes.
        /// </summary>
        public static CompareCondition GetCompareConditions(string elementName, bool isTopLevelItemMatchMode, bool isTopLevelItemElement)
        {
            if (m_compareConditionsRootNode == null)
            {
                m_compareConditionsRootNode = AttributeEntityDescriptor.LoadDescriptorFile("CompareConditions");
            }

            string topLevelItem = (isTopLevelItemMatchMode && isTopLevelItemElement) ? "Yes" : "";
            var compareCondition = new CompareCondition(elementName);
            foreach (XmlElement conditionNode in m_compareConditionsRootNode.SelectNodes("CompareCondition"))
            {
                if (conditionNode.GetAttribute("elementName") == elementName && conditionNode.GetAttribute("topLevelItem") == topLevelItem)
                {
                    compareCondition.AttributeNames.AddRange(conditionNode.GetAttribute("attributeNames").Split(','));
                    break;
                }
            }

            return compareCondition;
        }
    }
}
