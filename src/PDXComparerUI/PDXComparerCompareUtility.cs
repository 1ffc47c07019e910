/*
 * Finds, for an element of one comparison tree, the corresponding element in another tree. Both
 * entry points first ask CompareConditionsProvider for the compare condition of the element's
 * name. They pass the global top-level match mode and whether the element is an Item whose
 * isTopLevel attribute is exactly "Yes". A root matches only when both roots carry the condition's
 * element name. A child is looked up among the other parent's children by that name and then, if
 * the condition lists attribute names, by equal values of those attributes. Matching reads each
 * attribute's first stored value only, which in a merged tree is the first file's value.
 */
using System.Collections.Generic;

namespace PDXComparerUI
{
    public class PDXComparerCompareUtility
    {
        /// <summary>
        /// This method finds a matched element first file element in second file element
        /// </summary>
        /// <param name="firstFileElement"></param>
        /// <param name="secondFileElement"></param>
        public static PDXComparerUIElement MatchRootElement(PDXComparerUIElement firstFileElement, PDXComparerUIElement secondFileElement)
        {
            string firstElementName = firstFileElement.ElementName;
            // The mode is read on every call, so changing it between calls changes the condition
            // requested for the same element.
            bool isTopLevelItemMatchMode = PDXComparerUIProcessor.IsTopLevelItemMatchMode();

            bool isTopLevelItemElement = false;
            // Only elements named Item are checked for the isTopLevel flag; any other element is
            // always treated as not top level.
            if (firstElementName == "Item")
            {
                string value = firstFileElement.StandardInstanceElement.GetAttributeValue("isTopLevel");
                // The comparison is exact and case-sensitive, so "yes" or "YES" leaves the flag
                // false.
                if (string.IsNullOrEmpty(value) == false && value == "Yes")
                {
                    isTopLevelItemElement = true;
                }
            }

            CompareCondition condition = CompareConditionsProvider.GetCompareConditions(firstElementName, isTopLevelItemMatchMode,
                                                                                      isTopLevelItemElement);
            // The result is either the second element itself or null; no search is made below the
            // root.
            PDXComparerUIElement matchedElement = GetMatchedElementBasedOnCondition(firstFileElement, secondFileElement, condition);

            return matchedElement;
        }

        /// <summary>
        /// Returns secondFileElement when both elements carry the condition's element name, else
        /// null; attribute names listed in the condition play no part at root level.
        /// </summary>
        private static PDXComparerUIElement GetMatchedElementBasedOnCondition(PDXComparerUIElement firstFileElement,
                                                                       PDXComparerUIElement secondFileElement,
                                                                       CompareCondition compareConditions)
        {
            string elementName = compareConditions.ElementName;
            if (elementName != firstFileElement.ElementName)
            {
                return null;
            }
            if (elementName != secondFileElement.ElementName)
            {
                return null;
            }

            return secondFileElement;
        }

        /// <summary>
        /// This method finds a match for a child element in matchedElement's children
        /// </summary>
        /// <param name="childElement"></param>
        /// <param name="matchedElement"></param>
        /// <returns></returns>
        internal static PDXComparerUIElement MatchChildElement(PDXComparerUIElement childElement, PDXComparerUIElement matchedElement)
        {
            string childElementName = childElement.ElementName;
            bool isTopLevelItemMatchMode = PDXComparerUIProcessor.IsTopLevelItemMatchMode();

            bool isTopLevelItemElement = false;
            if (childElementName == "Item")
            {
                string value = childElement.StandardInstanceElement.GetAttributeValue("isTopLevel");
                if (string.IsNullOrEmpty(value) == false && value == "Yes")
                {
                    isTopLevelItemElement = true;
                }
            }

            CompareCondition condition = CompareConditionsProvider.GetCompareConditions(childElementName, isTopLevelItemMatchMode, isTopLevelItemElement);
            // The search covers the direct children of matchedElement only, not deeper
            // descendants.
            List<PDXComparerUIElement> children = matchedElement.Children;
            PDXComparerUIElement matchedChildElement = GetMatchedChildElementBasedOnCondition(childElement, children, condition);

            return matchedChildElement;
        }

        /// <summary>
        /// Matched Children and their attribute values
        /// </summary>
        /// <param name="childElement"></param>
        /// <param name="children"></param>
        /// <param name="conditions"> </param>
        /// <returns></returns>
        private static PDXComparerUIElement GetMatchedChildElementBasedOnCondition(PDXComparerUIElement childElement,
                                                                            List<PDXComparerUIElement> children,
                                                                            CompareCondition conditions)
        {
            string conditionalElementName = conditions.ElementName;
            // Candidates keep the order of the children list, which decides the winner when
            // several match.
            List<PDXComparerUIElement> elementsMatchingName = new List<PDXComparerUIElement>();
            foreach (PDXComparerUIElement child in children)
            {
                string elementName = child.ElementName;
                if (elementName == conditionalElementName)
                {
                    elementsMatchingName.Add(child);
                }
            }

            // With no condition attributes, every same-named child is a candidate and the first in
            // list order wins. Example: take a condition naming Item and listing the attribute
            // name, children Item(name=B) and Item(name=A), and a searched Item whose name is A.
            // The name filter keeps both children, the attribute filter keeps only the second, and
            // that one is returned.
            if (conditions.AttributeNames.Count > 0)
            {
                elementsMatchingName = GetMatchedElementsBasedOnAttributes(childElement, elementsMatchingName, conditions);
            }
            if (elementsMatchingName.Count > 0)
            {
                // Later candidates are ignored, so several elements that compare equal all resolve
                // to the same first match.
                return elementsMatchingName[0];
            }

            return null;
        }


        private static List<PDXComparerUIElement> GetMatchedElementsBasedOnAttributes(PDXComparerUIElement childElement,
                                                                                      List<PDXComparerUIElement> elementsMatchingName,
                                                                                      CompareCondition conditions)
        {
            List<PDXComparerUIElement> elementsToBeReturned = new List<PDXComparerUIElement>();

            // The searched element's values are read once and then compared with each candidate's
            // values in the condition's attribute order.
            List<string> childElementCompareAttributesValues = GetElementCompareConditionAttributeValues(childElement, conditions);

            foreach (PDXComparerUIElement elementMatchingName in elementsMatchingName)
            {
                List<string> elementMatchingNameConditionalValues = GetElementCompareConditionAttributeValues(elementMatchingName, conditions);

                bool isConditionallyMatched = MatchElementConditionValues(childElementCompareAttributesValues, elementMatchingNameConditionalValues);
                if (isConditionallyMatched)
                {
                    elementsToBeReturned.Add(elementMatchingName);
                }
            }

            return elementsToBeReturned;
        }

        private static bool MatchElementConditionValues(List<string> childElementCompareAttributesValues,
                                                       List<string> elementMatchingNameConditionalValues)
        {
            // Both lists come from the same condition, so they have the same length and position i
            // holds the same attribute in each. Every pair must be equal by ordinal string
            // comparison, and two empty lists match.
            for (int i = 0; i < childElementCompareAttributesValues.Count; i++)
            {
                string childValue = childElementCompareAttributesValues[i];
                string fileValue = elementMatchingNameConditionalValues[i];

                if (childValue != fileValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Values against each conditional attribute name
        /// </summary>
        /// <param name="childElement"></param>
        /// <param name="conditions"></param>
        /// <returns></returns>
        private static List<string> GetElementCompareConditionAttributeValues(PDXComparerUIElement childElement,
                                                                          CompareCondition conditions)
        {
            List<string> childValues = new List<string>();
            List<string> childAttributeValues = conditions.AttributeNames;
            foreach (string childAttributeValue in childAttributeValues)
            {
                // Values are added in the condition's attribute order, which
                // MatchElementConditionValues relies on to pair them by position.
                var attribute = childElement.GetAttributeByAttributeName(childAttributeValue); 
                var value = attribute.GetAttributeValue();
                childValues.Add(value);
            }
            return childValues;
        } 
    }
}
