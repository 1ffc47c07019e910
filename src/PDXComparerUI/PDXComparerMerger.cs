/*
 * Merges a newly opened file's element tree into the master tree, whose attributes hold one value
 * per opened file. Merge runs three passes in a fixed order. First it walks the master tree and
 * appends to every attribute the matched second-file value or "<null>". Next it walks the second
 * tree and copies elements with no master counterpart into the master, padding their values with
 * "<null>" for earlier files. Last it reorders every element's children to follow its DTD child
 * list. Matching in both walks goes through PDXComparerCompareUtility, and mismatched roots raise
 * ApplicationException.
 */
using System;
using System.Collections.Generic;
using PDXplorer.IPCStandard;

namespace PDXComparerUI
{
    public class PDXComparerMerger
    {
        /// <summary>
        /// Set at the start of each Merge call to the arguments passed in; being static, they are
        /// shared by all callers.
        /// </summary>
        private static PDXComparerUIElement m_elementsToBeMerged;
        private static PDXComparerUIMasterElement m_masterElement;

        public static void Merge(PDXComparerUIMasterElement masterElement, PDXComparerUIElement secondFileRootElement)
        {
            m_elementsToBeMerged = secondFileRootElement;
            m_masterElement = masterElement;
            PDXComparerUIElement firstFileRootElement = masterElement.PDXPackageElement;
            // Values must be appended before additional elements are copied in: copies already get
            // full padded value lists, and the value pass would otherwise append one more value to
            // each of them.
            MergeSecondFileToFirstFile(firstFileRootElement, secondFileRootElement);
            AddSecondFileAdditionalElements(firstFileRootElement, secondFileRootElement);

            // Reordering comes last so that copied elements, which are appended at the end of
            // their parent's children, move into their DTD position.
            RearrangeChildrenAccordingToDtd(firstFileRootElement);
        }

        /// <summary>
        /// For each name in the DTD child list in turn, all children with that name are removed and
        /// re-appended at the end. Named groups therefore end up in DTD order with their internal
        /// order kept, and children whose names are not listed stay in front. Example: children
        /// [B1, X, A1, B2] with DTD order A, B become [B1, X, B2, A1] after A and [X, A1, B1, B2]
        /// after B.
        /// </summary>
        private static void RearrangeChildrenAccordingToDtd(PDXComparerUIElement firstFileRootElement)
        {
            IPC257xStandardInstanceElement standardInstanceElement = firstFileRootElement.StandardInstanceElement;
            IPC257xStandardDTDElement standardDtdElement = standardInstanceElement.IPC257xStandardDTDElement;

            IPC257xStandardDTDChildElements childElements = standardDtdElement.IPC257xStandardDTDChildElements;
            for (int i = 0, j = childElements.Count; i < j; i++)
            {
                IPC257xStandardDTDChildElement standardDtdChildElement = childElements[i];
                string elementName = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;

                List<PDXComparerUIElement> elementsToBeRemoved = firstFileRootElement.GetChildElementsByName(elementName);
                if (elementsToBeRemoved.Count > 0)
                {
                  // Remove drops each element by reference, so removing and re-adding the same
                  // objects moves them within the list.
                  firstFileRootElement.Remove(elementsToBeRemoved);
                  firstFileRootElement.Children.AddRange(elementsToBeRemoved.ToArray());
                }
            }


            List<PDXComparerUIElement> children = firstFileRootElement.Children;
            for (int i = children.Count, j = 0; j < i; j++)
            {
                PDXComparerUIElement pdxComparerUiElement = children[j];
                RearrangeChildrenAccordingToDtd(pdxComparerUiElement);
            }
        }

        /// <summary>
        /// This is to handle  the additional elements in second file
        /// </summary>
        /// <param name="firstFileElement"></param>
        /// <param name="secondFileElement"></param>
        private static void AddSecondFileAdditionalElements(PDXComparerUIElement firstFileElement,
                                                           PDXComparerUIElement secondFileElement)
        {
            // Arguments are passed in reverse order here, so the second-file root is the element
            // being matched and the master root is the one searched.
            PDXComparerUIElement matchedElement = PDXComparerCompareUtility.MatchRootElement(secondFileElement, firstFileElement);
            if (matchedElement == null)
            {
                throw new ApplicationException("Root Elements Must Match");
            }
            // The swap continues: inside AddSecondFileAdditionalChildElements the parameter named
            // firstFileElement is the second-file element and secondFileElement is the master
            // element.
            AddSecondFileAdditionalChildElements(secondFileElement, firstFileElement);
        }

        private static void AddSecondFileAdditionalChildElements(PDXComparerUIElement firstFileElement, PDXComparerUIElement secondFileElement)
        {
            List<PDXComparerUIElement> children = firstFileElement.Children;
            foreach (PDXComparerUIElement childElement in children)
            {
                PDXComparerUIElement matchedChildElement = PDXComparerCompareUtility.MatchChildElement(childElement, secondFileElement);

                if (matchedChildElement == null)
                {
                    AddElementToMasterElements(childElement, secondFileElement);
                    // After a copy, matchedChildElement is the second-file child itself, so the
                    // recursion compares that child's children against its own children rather
                    // than against the master.
                    matchedChildElement = childElement;
                }


                if (matchedChildElement != null)
                {
                    // For a matched child the recursion goes one level down, adding second-file
                    // grandchildren that are missing under the matched master child.
                    AddSecondFileAdditionalChildElements(childElement, matchedChildElement);
                }
            }
        }

        private static void AddElementToMasterElements(PDXComparerUIElement childElement,PDXComparerUIElement secondFileElement)
        {
            var newMasterChildElement = new PDXComparerUIElement();
            // ElementName must be set before attributes are added, because AddComparerUiAttribute
            // copies the element's current name into each attribute, where
            // IgnoreAttributesProvider later reads it.
            newMasterChildElement.ElementName = childElement.ElementName;
            newMasterChildElement.ElementDisplayName= childElement.ElementDisplayName;
            newMasterChildElement.IsTopLevelElement= childElement.IsTopLevelElement;
            newMasterChildElement.StandardInstanceElement = childElement.StandardInstanceElement;

            
            if (childElement.IsTopLevelElement)
            {
                PDXComparerUIProcessor.AddTopLevelElement(newMasterChildElement);
            }

            foreach (PDXComparerUIAttribute attribute in childElement.Attributes)
            {
                PDXComparerUIAttribute masterAttribute = newMasterChildElement.AddComparerUiAttribute();
                masterAttribute.AttributeName = attribute.AttributeName;
                masterAttribute.AttributeDisplayName = attribute.AttributeDisplayName;
                masterAttribute.StandardDTDAttribute = attribute.StandardDTDAttribute;

                AddMasterAttributeValues(attribute, masterAttribute);
            }

            //Add cihldren
            AddChildren(childElement, newMasterChildElement);

            secondFileElement.Children.Add(newMasterChildElement);
        }

        private static void AddChildren(PDXComparerUIElement childElement, PDXComparerUIElement childElementToBeAdded)
        {
            List<PDXComparerUIElement> children = childElement.Children;

            foreach (PDXComparerUIElement child in children)
            {
                // AddChildComparerElement attaches the new element to its parent before any field
                // is set; ElementName is then set ahead of the attribute loop for the same reason
                // as in AddElementToMasterElements.
                PDXComparerUIElement newMasterChildElement = childElementToBeAdded.AddChildComparerElement();

                newMasterChildElement.ElementName = child.ElementName;
                newMasterChildElement.ElementDisplayName = child.ElementDisplayName;
                newMasterChildElement.IsTopLevelElement = child.IsTopLevelElement;
                newMasterChildElement.StandardInstanceElement = child.StandardInstanceElement;

                if (child.IsTopLevelElement)
                {
                    PDXComparerUIProcessor.AddTopLevelElement(newMasterChildElement);
                }


                List<PDXComparerUIAttribute> nestedChildAttributes = child.Attributes;

                foreach (PDXComparerUIAttribute attribute in nestedChildAttributes)
                {
                    PDXComparerUIAttribute masterAttribute = newMasterChildElement.AddComparerUiAttribute();
                    masterAttribute.AttributeName = attribute.AttributeName;
                    masterAttribute.AttributeDisplayName = attribute.AttributeDisplayName;
                    masterAttribute.StandardDTDAttribute = attribute.StandardDTDAttribute;

                    AddMasterAttributeValues(attribute, masterAttribute);
                }


                AddChildren(child, newMasterChildElement);
            }
        }

        /// <summary>
        /// This is to add attribute values when we are adding additional children
        /// from a second file which is not matching (assumption is second file has additional children)
        /// </summary>
        /// <param name="masterAttribute"></param>
        /// <param name="masterAttributeToBeAdded"></param>
        private static void AddMasterAttributeValues(PDXComparerUIAttribute masterAttribute, PDXComparerUIAttribute masterAttributeToBeAdded)
        {
            // Pads with CountOfOpenedFiles - 1 "<null>" values, then copies every value of the
            // source attribute. Example: with three opened files and a source attribute holding
            // the single value "7", the new attribute holds "<null>", "<null>", "7", so the source
            // value sits at index 2. With zero or one opened file, no padding is added.
            int fileCount = PDXComparerUIProcessor.CountOfOpenedFiles;
            for (int i = 0; i < fileCount - 1; i++)
            {
                PDXComparerUIAttributeValue masterAttributeValue = masterAttributeToBeAdded.AddAttributeValue();
                masterAttributeValue.AttributeValue = "<null>";
            }

            foreach (PDXComparerUIAttributeValue attributeValue in masterAttribute.AttributeValues)
            {
                PDXComparerUIAttributeValue masterAttributeValue = masterAttributeToBeAdded.AddAttributeValue();
                masterAttributeValue.AttributeValue = attributeValue.AttributeValue;
            }
        }

        /// <summary>
        /// This method merges the second file element attribute values to first file element
        /// </summary>
        /// <param name="firstFileElement">The first file element.</param>
        /// <param name="secondFileElement">The second file element.</param>
        private static void MergeSecondFileToFirstFile(PDXComparerUIElement firstFileElement, PDXComparerUIElement secondFileElement)
        {
            // A master root that does not match by name stops the merge before any value is
            // added, so the master tree is left as it was.
            PDXComparerUIElement matchedElement = PDXComparerCompareUtility.MatchRootElement(firstFileElement, secondFileElement);
            if (matchedElement == null)
            {
                throw new ApplicationException("Root Elements Must Match");
            }
            AddAttributeValues(firstFileElement, matchedElement);

            BuildChildElements(firstFileElement, matchedElement);
        }

        /// <summary>
        /// This method finds a matched child element in ordered list of child elements
        /// </summary>
        /// <param name="firstFileElement">The first file element.</param>
        /// <param name="matchedElement">The matched element.</param>
        private static void BuildChildElements(PDXComparerUIElement firstFileElement, PDXComparerUIElement matchedElement)
        {
            List<PDXComparerUIElement> children = firstFileElement.Children;
            foreach (PDXComparerUIElement childElement in children)
            {
                // Several master children that compare equal all take their values from the same
                // first matching second-file child.
                PDXComparerUIElement matchedChildElement = PDXComparerCompareUtility.MatchChildElement(childElement, matchedElement);
                if (matchedChildElement != null)
                {
                    AddAttributeValues(childElement, matchedChildElement);
                }
                else
                {
                    // An unmatched child gets "<null>" for every attribute in its whole subtree,
                    // so that subtree still gains one value per attribute in this pass.
                    SetMissingAttributeValue(childElement);
                }

                if (matchedChildElement != null)
                {
                    // Recursion follows only matched pairs, since an unmatched subtree was already
                    // filled by SetMissingAttributeValue.
                    BuildChildElements(childElement, matchedChildElement);
                }
            }
        }

        private static void SetMissingAttributeValue(PDXComparerUIElement childElement)
        {
            List<PDXComparerUIAttribute> attributes = childElement.Attributes;
            foreach (PDXComparerUIAttribute attribute in attributes)
            {
                PDXComparerUIAttributeValue matchedElementValue = attribute.AddAttributeValue();
                matchedElementValue.AttributeValue = "<null>";
            }

            {
                int childCount;
                int i;
                PDXComparerUIElement nestedChildElements;
                childCount = childElement.Children.Count;
                for (i = 0; i < childCount; i++)
                {
                    nestedChildElements = childElement.Children[i];
                    SetMissingAttributeValue(nestedChildElements);
                }
            }
        }

        /// <summary>
        /// This method adds values to parent attribute from matched element's attribute values
        /// </summary>
        /// <param name="firstFileElement">The first file element.</param>
        /// <param name="matchedElement">The matched element.</param>
        private static void AddAttributeValues(PDXComparerUIElement firstFileElement, PDXComparerUIElement matchedElement)
        {
            // Only attributes already on the master element are filled; attributes that exist only
            // on the matched second-file element are not added. A missing attribute yields
            // "<null>", and a present one contributes its value at index 0.
            List<PDXComparerUIAttribute> attributes = firstFileElement.Attributes;
            foreach (PDXComparerUIAttribute attribute in attributes)
            {
                PDXComparerUIAttributeValue matchedElementValue = attribute.AddAttributeValue();
                string attributeName = attribute.AttributeName;
                PDXComparerUIAttribute matchedAttribute = matchedElement.GetAttributeByAttributeName(attributeName);
                string attributeValueToBeAdded = "<null>";
                if (matchedAttribute != null)
                {
                    attributeValueToBeAdded = matchedAttribute.GetAttributeValue();
                }

                matchedElementValue.AttributeValue = attributeValueToBeAdded;
            }
        }
    }
}
