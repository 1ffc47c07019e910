/*
 * Wraps the merged root element of the comparison and keeps a separate list of top-level elements,
 * in the order they are added through AddTopLevelElement.
 */
using System.Collections.Generic;

namespace PDXComparerUI
{
    public class PDXComparerUIMasterElement
    {
        public PDXComparerUIElement PDXPackageElement { get; set; }

        private readonly List<PDXComparerUIElement> m_topLevelElements = new List<PDXComparerUIElement>();

        public void AddTopLevelElement(PDXComparerUIElement comparerUIElement)
        {
            m_topLevelElements.Add(comparerUIElement);
        }

        public int CountOfTopLevelElements
        {
            get { return m_topLevelElements.Count; }
        }

        public PDXComparerUIElement GetTopLevelElementAt(int index)
        {
           return m_topLevelElements[index];
        }

        /// <summary>
        /// Counts the root plus every descendant, or returns 0 when no root is set. Example: a root
        /// with two children that have one child each gives 1 + (1 + 1) + (1 + 1) = 5.
        /// </summary>
        public int CountOfElements()
        {
            int count = 0;
            if (PDXPackageElement != null)
            {
                count++;
            }
            else
            {
                return count;
            }

            int childCount = 0;
            List<PDXComparerUIElement> children = PDXPackageElement.Children;
            foreach (PDXComparerUIElement child in children)
            {
                count++;
                childCount = child.GetAllChildrenCount();
                count += childCount;
            }


            return count;
        }

        public override string ToString()
        {
            // Returns an empty string when no root is set.
            return PDXPackageElement == null ? string.Empty : PDXPackageElement.ToString();
        }
    }
}
