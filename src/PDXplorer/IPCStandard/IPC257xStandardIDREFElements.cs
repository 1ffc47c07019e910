/*
 * Keeps a list of instance elements and updates their lookup attribute values.
 * EnforceReferentialIntegrity scans every attribute of every element. When an attribute's DTD
 * metadata marks a lookup into the given element name, and the sibling attribute named by its
 * LookupIDREF holds the given reference value, that attribute's value is replaced.
 */
using System;

namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardIDREFElements: System.Collections.CollectionBase
	{
		public IPC257xStandardInstanceElement this[int index]
		{
			get { return ((IPC257xStandardInstanceElement)List[index]); }
		}

		public void Add(IPC257xStandardInstanceElement ipc257xStandardInstanceElement)
		{
			List.Add(ipc257xStandardInstanceElement);
		}

		/// <summary>
		/// Removes only the first entry whose Equals matches and returns at once, so the cached
		/// count is never used after RemoveAt shrinks the list.
		/// </summary>
		public void Remove(IPC257xStandardInstanceElement ipc257xStandardInstanceElement)
		{
			int count = this.Count;
			
			for (int index = 0; index < count; index++)
			{
				IPC257xStandardInstanceElement ipc257xStandardInstanceElements = this[index];

				if (ipc257xStandardInstanceElements.Equals(ipc257xStandardInstanceElement))
				{
					this.RemoveAt(index);
					return;
				}
			}
		}

		public void EnforceReferentialIntegrity(string elementName, string referentialAttributeName, string referentialAttributeValue, string attributeValue)
		{
			int referentialIntegrityElementsCount = this.Count;
			
			for (int referentialIntegrityElementIndex = 0; referentialIntegrityElementIndex < referentialIntegrityElementsCount; referentialIntegrityElementIndex++)
			{
				IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this[referentialIntegrityElementIndex];
				int sourceInstanceAttributesCount = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count;

				for (int sourceInstanceAttributeIndex = 0; sourceInstanceAttributeIndex < sourceInstanceAttributesCount; sourceInstanceAttributeIndex++)
				{
					IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[sourceInstanceAttributeIndex];
					// Lookup must be exactly "Yes"; the comparison is case-sensitive.
					bool lookup = ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.Lookup.Equals("Yes");
					
					if (lookup && ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.LookupElement == elementName)
					{
						// The attribute is fetched again by its own name to read LookupIDREF,
						// which names the sibling attribute holding the reference. For example,
						// take attribute partName (lookup into Part, LookupIDREF partRef) and
						// partRef = "P1": a call with "Part", "P1" and "New" sets partName to
						// "New".
						string attributeName = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.AttributeName].IPC257xStandardDTDAttribute.LookupIDREF;
						
						if (ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[attributeName].AttributeValue == referentialAttributeValue)
						{
							// The loops have no early exit, so every matching attribute in every
							// element is updated.
							ipc257xStandardInstanceAttribute.AttributeValue = attributeValue;
						}
					}
				}
			}
		}
	}
}
