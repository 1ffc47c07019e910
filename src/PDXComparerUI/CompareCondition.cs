using System.Collections.Generic;

namespace PDXComparerUI
{
    /// <summary>
    /// Which attributes must hold equal values for two elements of this name, from different
    /// packages, to be the same element. With no attributes the first element of the name matches.
    /// </summary>
    public class CompareCondition
    {
        public CompareCondition(string elementName)
        {
            ElementName = elementName;
            AttributeNames = new List<string>();
        }

        public string ElementName { get; private set; }

        public List<string> AttributeNames { get; private set; }
    }
}
