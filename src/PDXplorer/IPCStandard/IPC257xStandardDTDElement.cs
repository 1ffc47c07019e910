/*
 * Represents one declared DTD element as a node in the content-model graph built by
 * IPC257xStandardDTDElements. The constructor fixes the name and creates the attribute and child
 * collections empty. Those collections have no setters, so they are filled through their Add
 * methods. The builder assigns ParentDTDElement and the two flags, while
 * IsIDElementOrHasAnyChildIDElements reads IsIDElement and walks the child entries.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDElement
	{
		#region "Constructors"
		public IPC257xStandardDTDElement(string elementName)
		{
			this.elementName = elementName;
			ipc257xStandardDTDAttributes = new IPC257xStandardDTDAttributes();
			ipc257xStandardDTDChildElements = new IPC257xStandardDTDChildElements();
		}
		#endregion

		#region "Properties"
		public IPC257xStandardDTDElement ParentDTDElement
		{
			get { return parentDTDElement; }
			set { parentDTDElement = value; }
		}

		public string ElementName
		{
			get { return elementName; }
		}

		public IPC257xStandardDTDAttributes IPC257xStandardDTDAttributes
		{
			get { return ipc257xStandardDTDAttributes; }
		}

		public IPC257xStandardDTDChildElements IPC257xStandardDTDChildElements
		{
			get { return ipc257xStandardDTDChildElements; }
		}

		public bool IsIDElement
		{
			get { return isIDElement; }
			set { isIDElement = value; }
		}

		public bool IsIDREFElement
		{
			get { return isIDREFElement; }
			set { isIDREFElement = value; }
		}
		#endregion

		/// <summary>
		/// Recursive depth-first search through child elements. Each element is searched once, so
		/// content models that form a cycle end the search.
		/// </summary>
		public bool IsIDElementOrHasAnyChildIDElements(System.Collections.Generic.HashSet<IPC257xStandardDTDElement> searchedElements = null)
		{
			// The ID check runs before the visited set is consulted, so an ID element answers true
			// even when it is reached a second time.
			if (isIDElement == true)
			{
				return true;
			}

			// One set is shared by the whole recursion. A caller that passes its own set also
			// skips elements marked by earlier calls with that set, which makes those elements
			// report false.
			searchedElements = searchedElements ?? new System.Collections.Generic.HashSet<IPC257xStandardDTDElement>();
			// Add returns false for an element already in the set. For a cycle A to B to A with no
			// ID element, the inner visit of A stops here, so B and then A return false.
			if (!searchedElements.Add(this))
			{
				return false;
			}

			int ipc257xStandardDTDChildElementsCount = this.ipc257xStandardDTDChildElements.Count;

			for (int ipc257xStandardDTDChildElementIndex = 0; ipc257xStandardDTDChildElementIndex < ipc257xStandardDTDChildElementsCount; ipc257xStandardDTDChildElementIndex++)
			{
				IPC257xStandardDTDChildElement ipc257xStandardDTDChildElement = this.ipc257xStandardDTDChildElements[ipc257xStandardDTDChildElementIndex];
				IPC257xStandardDTDElement ipc257xStandardDTDElement = ipc257xStandardDTDChildElement.IPC257xStandardDTDElement;

				if (ipc257xStandardDTDElement.IsIDElementOrHasAnyChildIDElements(searchedElements) == true)
				{
					return true;
				}
			}

			return false;
		}

		#region "Fields"
		private IPC257xStandardDTDElement parentDTDElement;
		private string elementName = "";
		private IPC257xStandardDTDAttributes ipc257xStandardDTDAttributes;
		private IPC257xStandardDTDChildElements ipc257xStandardDTDChildElements;
		private bool isIDElement = false;
		private bool isIDREFElement = false;
		#endregion
	}
}
