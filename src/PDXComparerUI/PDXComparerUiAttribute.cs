/*
 * Holds one attribute of a comparer element and its value list, to which the merge appends one
 * value per opened file in file order, and decides whether those values differ.
 */
using System.Collections.Generic;
using System.Text;
using PDXplorer.IPCStandard;

namespace PDXComparerUI
{
    public class PDXComparerUIAttribute
    {
        public string AttributeName { get; set; }

        private List<PDXComparerUIAttributeValue> m_attributeValues = new List<PDXComparerUIAttributeValue>();

        internal PDXComparerUIAttributeValue AddAttributeValue()
        {
            var attributeValue = new PDXComparerUIAttributeValue();
            m_attributeValues.Add(attributeValue);
            return attributeValue;
        }

        /// <summary>
        /// Returns the value at index 0, which is the one the matcher compares; an empty list makes
        /// the List indexer throw.
        /// </summary>
        internal string GetAttributeValue()
        {
            return m_attributeValues[0].AttributeValue;
        }

        public int CountOfValues
        {
            get { return m_attributeValues.Count; }
        }

        internal string GetAttributeValueAt(int valueNo)
        {
            PDXComparerUIAttributeValue attributeValue = m_attributeValues[valueNo];
            return attributeValue.AttributeValue;
        }

        public string AttributeDisplayName { get; set; }

        public IEnumerable<PDXComparerUIAttributeValue> AttributeValues
        {
            get { return m_attributeValues; }
        }

        /// <summary>
        /// Returns false when IgnoreAttributesProvider exempts this element and attribute name
        /// pair, or when only one value is stored. Otherwise every later value is compared with the
        /// first by ordinal string equality, so "&lt;null&gt;" counts as a different value.
        /// Example: "A", "A", "&lt;null&gt;" gives true; "A", "A" gives false.
        /// </summary>
        public bool IsAnyAttributeValueDifferent()
        {
            bool canBeIgnored = IgnoreAttributesProvider.CanAttributeBeIgnoredInComparison(ElementName,AttributeName);
            if (canBeIgnored)
            {
                return false;
            }


            int countOfValues = CountOfValues;
            if (countOfValues == 1)
            {
                return false;
            }


            string value1 = GetAttributeValueAt(0);
            for (int i = 0; i < countOfValues; i++)
            {
                if (i != 0)
                {
                    string value2 = GetAttributeValueAt(i);
                    if (value2 != value1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IPC257xStandardDTDAttribute StandardDTDAttribute { get; set; }

        public string ElementName { get; set; }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Example: name x with values "1" and "<null>" gives x="1,<null>" followed by one
            // space, which lets the element's ToString place attributes side by side.
            stringBuilder.AppendFormat("{0}=\"", AttributeName);

            for (int i = m_attributeValues.Count, j = 0; j < i; j++)
            {
                PDXComparerUIAttributeValue attributeValue = m_attributeValues[j];
                if (j > 0)
                {
                    stringBuilder.Append(",");
                }
                stringBuilder.Append(attributeValue.ToString());
            }
            stringBuilder.Append("\" ");

            return stringBuilder.ToString();
        }
    }
}
