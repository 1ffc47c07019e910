/*
 * Keeps a list of instance elements and answers name-based queries over it. GetElements filters by
 * element name, Remove drops one entry, and DoesIDElementExist checks whether an element with a
 * given name has an attribute with a given value.
 */
using System;

namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardIDElements: System.Collections.CollectionBase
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
		/// Returns a new collection holding the matching entries in their original order. When
		/// nothing matches, the result is an empty collection, never null.
		/// </summary>
		public IPC257xStandardIDElements GetElements(string elementName)
		{
			IPC257xStandardIDElements ipc257xStandardIDElements = new IPC257xStandardIDElements();
			int count = this.Count;

			for (int index = 0; index < count; index++)
			{
				if (this[index].ElementName.Equals(elementName))
				{
					ipc257xStandardIDElements.Add(this[index]);
				}
			}

			return ipc257xStandardIDElements;
		}

		/// <summary>
		/// Only the first entry for which Equals returns true is removed. Returning right after
		/// RemoveAt keeps the cached count from running past the end of the shortened list.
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

		/// <summary>
		/// Stops at the first element with that name whose attribute value equals the passed one;
		/// string == compares contents.
		/// </summary>
		public bool DoesIDElementExist(string elementName, string attributeName, string attributeValuePassed)
		{
			int count = this.Count;

			for (int index = 0; index < count; index++)
			{
				IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this[index];

				if (ipc257xStandardInstanceElement.ElementName == elementName)
				{
					string attributeValue = ipc257xStandardInstanceElement.GetAttributeValue(attributeName);

					if (attributeValue == attributeValuePassed)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
