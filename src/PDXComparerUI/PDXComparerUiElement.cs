/*
 * A node of the comparison tree, holding an element name and attributes whose value lists hold one
 * entry per opened file. It also holds child elements and links to the standard instance element
 * and a tree node. Queries read values by file index and find attributes by first matching name.
 * They group consecutive same-named children into pages and test for differences either on the
 * element alone or down the whole subtree. The merger builds and reorders these nodes through
 * Children, AddComparerUiAttribute, AddChildComparerElement and Remove.
 */
using System.Collections.Generic;
using System.Linq;
using PDXplorer.IPCStandard;
using System.Text;

namespace PDXComparerUI
{
    public class PDXComparerUIElement
    {
        public string ElementName { get; set; }

        public string ElementDisplayName { get; set; }

        public bool IsTopLevelElement { get; set; }

        private readonly List<PDXComparerUIAttribute> m_attributes = new List<PDXComparerUIAttribute>();

        public List<PDXComparerUIAttribute> Attributes
        {
            get { return m_attributes; }
        }

        /// <summary>
        /// Copies the element's current ElementName into the attribute, so ElementName must be set
        /// before attributes are added; a later rename does not reach existing attributes.
        /// </summary>
        internal PDXComparerUIAttribute AddComparerUiAttribute()
        {
            var attribute = new PDXComparerUIAttribute();
            attribute.ElementName = ElementName;
            m_attributes.Add(attribute);

            return attribute;
        }

        /// <summary>
        /// The child is created empty and attached at once; the caller fills in its fields.
        /// </summary>
        internal PDXComparerUIElement AddChildComparerElement()
        {
            var childelement = new PDXComparerUIElement();
            m_children.Add(childelement);
            return childelement;
        }

        public int CountOfAttributes
        {
            get { return m_attributes.Count; }
        }

        public PDXComparerUIAttribute GetAttributeAt(int index)
        {
            return m_attributes[index];
        }

        /// <summary>
        /// Child order matters: matching picks the first candidate, and page counting groups
        /// adjacent names.
        /// </summary>
        private readonly List<PDXComparerUIElement> m_children = new List<PDXComparerUIElement>();

        public int CountOfChildren
        {
            get { return m_children.Count; }
        }

        public PDXComparerUIElement GetChildElementAt(int index)
        {
            return m_children[index];
        }

        public IPC257xStandardInstanceElement StandardInstanceElement { get; set; }

        public bool HasAttributes
        {
            get
            {
                if (CountOfAttributes > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads only the first attribute's value count, which matches the others as long as every
        /// attribute gains one value per merge step; an element without attributes yields 0.
        /// </summary>
        public int GetCountOfValues()
        {
            if (CountOfAttributes == 0)
            {
                return 0;
            }

            PDXComparerUIAttribute attribute = GetAttributeAt(0);
            int countOfValues = attribute.CountOfValues;

            return countOfValues;
        }


        /// <summary>
        /// This method return the value at the given index of the attribute
        /// </summary>
        /// <param name="uiAttributeName"></param>
        /// <param name="valueNo"></param>
        /// <returns></returns>
        public string GetAttributeValueAt(string uiAttributeName, int valueNo)
        {
            // Null means no attribute of that name exists; an index outside the value list throws
            // from the List indexer.
            PDXComparerUIAttribute attribute = GetAttributeByName(uiAttributeName);
            if (attribute == null)
            {
                return null;
            }

            string value = attribute.GetAttributeValueAt(valueNo);

            return value;
        }

        /// <summary>
        /// Linear search returning the first attribute whose name equals the argument by ordinal
        /// comparison, or null.
        /// </summary>
        public PDXComparerUIAttribute GetAttributeByName(string uiAttributeName)
        {
            for (int i = CountOfAttributes, j = 0; j < i; j++)
            {
                PDXComparerUIAttribute uiAttribute = GetAttributeAt(j);
                string name = uiAttribute.AttributeName;
                if (name == uiAttributeName)
                {
                    return uiAttribute;
                }
            }

            return null;
        }

        public bool HasChildren
        {
            get
            {
                if (CountOfChildren > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Counts runs of consecutive same-named children, not distinct names. Example: children
        /// named A, A, B, A give 3. The count equals the number of distinct names only when
        /// same-named children are adjacent, as the merger's DTD reordering arranges.
        /// </summary>
        public int CountOfUniqueChildren
        {
            get
            {
                string previousElementName = string.Empty;
                int count = 0;
                for (int i = CountOfChildren, j = 0; j < i; j++)
                {
                    PDXComparerUIElement childElement = GetChildElementAt(j);
                    string currentElementName = childElement.ElementName;
                    if (currentElementName != previousElementName)
                    {
                        previousElementName = currentElementName;
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// This method returns the unique children for any given element,
        /// this will not include duplicate children
        /// </summary>
        /// <returns></returns>
        public List<PDXComparerUIElement> GetUniqueChildElements()
        {
            // Returns the first child of each run of consecutive same-named children, grouped the
            // same way CountOfUniqueChildren counts them, so the list length equals that count.
            var childElementCollection = new List<PDXComparerUIElement>();

            string previousElementName = string.Empty;
            for (int i = CountOfChildren, j = 0; j < i; j++)
            {
                PDXComparerUIElement childElement = GetChildElementAt(j);
                string currentElementName = childElement.ElementName;
                if (currentElementName != previousElementName)
                {
                    previousElementName = currentElementName;
                    childElementCollection.Add(childElement);
                }
            }

            return childElementCollection;
        }



        /// <summary>
        /// Returns every direct child with this exact name in child order, or an empty list rather
        /// than null when none match.
        /// </summary>
        public List<PDXComparerUIElement> GetChildElementsByName(string elementName)
        {
            List<PDXComparerUIElement> uiElements = new List<PDXComparerUIElement>();

            for (int i = CountOfChildren, j = 0; j < i; j++)
            {
                PDXComparerUIElement uielement = m_children[j];
                string name = uielement.ElementName;

                if (elementName == name)
                {
                    uiElements.Add(uielement);
                }
            }
            return uiElements;
        }

        /// <summary>
        /// One page for the element's own attributes when it has any, plus one per run of
        /// same-named children. Example: attributes present and children A, A, B give 1 + 2 = 3
        /// pages.
        /// </summary>
        public int GetNumberOfPages()
        {
            int numberOfPages = 0;
            if (HasAttributes)
            {
                numberOfPages++;
            }

            numberOfPages += CountOfUniqueChildren;
            return numberOfPages;
        }

        /// <summary>
        /// This method return the value of attribute at each opened file
        /// </summary>
        /// <param name="attributeName"></param>
        /// <param name="openedFileIndex"></param>
        /// <returns></returns>
        public string GetValueOfAttributeAt(string attributeName, int openedFileIndex)
        {
            // Uses the same search as GetAttributeByName; openedFileIndex selects the value slot,
            // so 0 is the first opened file.
            PDXComparerUIAttribute uiAttribute = null;
            for (int i = m_attributes.Count, j = 0; j < i; j++)
            {
                PDXComparerUIAttribute candidate = m_attributes[j];
                string name = candidate.AttributeName;
                if (name == attributeName)
                {
                    uiAttribute = candidate;
                    break;
                }
            }

            if (uiAttribute == null)
            {
                return null;
            }

            return uiAttribute.GetAttributeValueAt(openedFileIndex);
        }

        /// <summary>
        /// Names with no matching attribute are skipped, so the result can be shorter than the
        /// input; it keeps the input order.
        /// </summary>
        public List<PDXComparerUIAttribute> GetAttributesByAttributeName(string[] attributeNames)
        {
            var uiAttributes = new List<PDXComparerUIAttribute>();
            for (int i = attributeNames.Length, j = 0; j < i; j++)
            {
                string attributeName = attributeNames[j];
                PDXComparerUIAttribute uiAttribute = GetAttributeByName(attributeName);
                if (uiAttribute != null)
                {
                    uiAttributes.Add(uiAttribute);
                }
            }

            return uiAttributes;
        }


        internal PDXComparerUIAttribute GetAttributeByAttributeName(string attributeName)
        {
            return GetAttributeByName(attributeName);
        }

        public List<PDXComparerUIElement> Children
        {
            get { return m_children; }
        }


        /// <summary>
        /// Counts all descendants, not including this element. Example: two children with one child
        /// each give 2 + 1 + 1 = 4.
        /// </summary>
        internal int GetAllChildrenCount()
        {
            int count = CountOfChildren;
            foreach (PDXComparerUIElement childElement in Children)
            {
                int childCount = childElement.GetAllChildrenCount();
                count += childCount;
            }

            return count;
        }

        /// <summary>
        /// Checks the element's own attributes first, then recurses into its children, stopping at
        /// the first difference found anywhere in the subtree. ElementAttributesDifferent below
        /// checks the element's own attributes only.
        /// </summary>
        public bool IsAnyAttributeValueDifferent()
        {
            //first check own attributes
            for (int i = CountOfAttributes, j = 0; j < i; j++)
            {
                PDXComparerUIAttribute attribute = GetAttributeAt(j);
                bool isAttributeDifferent = attribute.IsAnyAttributeValueDifferent();
                if (isAttributeDifferent)
                {
                    return true;
                }
            }

            //now check children attributes
            for (int i = CountOfChildren, j = 0; j < i; j++)
            {
                PDXComparerUIElement childElement = GetChildElementAt(j);
                bool isChildElementAttributeDifferent = childElement.IsAnyAttributeValueDifferent();
                if (isChildElementAttributeDifferent)
                {
                    return true;
                }
            }

            return false;
        }

        public bool ElementAttributesDifferent()
        {
            //first check own attributes
            int countOfAttributes = CountOfAttributes;
            if (countOfAttributes == 0)
            {
                return false;
            }

            for (int i = 0; i < countOfAttributes; i++)
            {
                PDXComparerUIAttribute attribute = GetAttributeAt(i);
                bool isAttributeDifferent = attribute.IsAnyAttributeValueDifferent();
                if (isAttributeDifferent)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when this element or any descendant is named Attachments, found by a depth-first
        /// search that returns early.
        /// </summary>
        public bool ContainsAttachments()
        {
            if (ElementName == "Attachments")
            {
                return true;
            }

            for (int i = 0; i < CountOfChildren; i++)
            {
                PDXComparerUIElement childElement = Children[i];
                bool containsChildAttachments = ChildElementContainsAttachments(childElement);
                if (containsChildAttachments)
                {
                    return true;
                }
            }

            return false;
        }

        private bool ChildElementContainsAttachments(PDXComparerUIElement childElement)
        {
            string elementName = childElement.ElementName;
            if (elementName == "Attachments")
            {
                return true;
            }

            List<PDXComparerUIElement> children = childElement.Children;
            for (int i = 0; i < children.Count; i++)
            {
                PDXComparerUIElement uiElement = children[i];
                bool containsChildAttachment = ChildElementContainsAttachments(uiElement);
                if (containsChildAttachment)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each element is removed by reference, first occurrence only; elements that are not
        /// present are passed over, since List.Remove just returns false.
        /// </summary>
        internal void Remove(List<PDXComparerUIElement> childElements)
        {
            for (int i = childElements.Count, j = 0; j < i; j++)
            {
                PDXComparerUIElement childElement = childElements[j];
                m_children.Remove(childElement);
            }
        }

        /// <summary>
        /// Returns the first value, in file order, that is not the "&lt;null&gt;" placeholder
        /// written for a file lacking the element or attribute. Returns null when all values are
        /// placeholders or there are none.
        /// </summary>
        public string GetNonMissingAttributeValue(string attributeName)
        {
            PDXComparerUIAttribute uiAttribute = GetAttributeByAttributeName(attributeName);

            IEnumerable<PDXComparerUIAttributeValue> attributeValues = uiAttribute.AttributeValues;
            for (int i = attributeValues.Count(), j = 0; j < i; j++)
            {
                PDXComparerUIAttributeValue element = attributeValues.ElementAt(j);
                if (element.AttributeValue != "<null>")
                {
                    return element.AttributeValue;
                }
            }

            return null;
            
        }

        #region Tree View Support

        public PDXComparerTreeNode TreeNode { get; set; }

        #endregion

        /// <summary>
        /// Returns null when the attribute is absent, as distinct from an empty list when it exists
        /// without values.
        /// </summary>
        public List<string> GetAllAttributeValuesOfAttribute(string attributeName)
        {
            PDXComparerUIAttribute attribute = GetAttributeByName(attributeName);
            if (attribute == null)
            {
                return null;
            }

            List<string> valueList = new List<string>();
            foreach (PDXComparerUIAttributeValue attributeValue in attribute.AttributeValues)
            {
                string value = attributeValue.AttributeValue;
                valueList.Add(value);
            }

            return valueList;
        }

        /// <summary>
        /// Writes an opening tag holding each attribute's comma-joined values, then a line break,
        /// then each child's text in turn; no closing tags are written. Example: an Item whose
        /// attribute x holds "1" and "2", with no children, gives &lt;Item x="1,2" &gt; followed by
        /// a newline.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<{0} ",ElementName);

            for (int i = Attributes.Count, j = 0; j < i; j++)
            {
                PDXComparerUIAttribute attribute = Attributes[j];
                sb.Append(attribute.ToString());
            }
            sb.Append(">");
            sb.AppendLine();

            for (int i = Children.Count, j = 0; j < i; j++)
            {
                PDXComparerUIElement element = Children[j];
                sb.Append(element.ToString());
            }

            return sb.ToString();
        }
    }
}
