/*
 * Holds a parent's child entries in content-model order, reachable by position or by the
 * referenced element's name.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDChildElements: System.Collections.CollectionBase
	{
		public IPC257xStandardDTDChildElement this[int index]
		{
			get { return ((IPC257xStandardDTDChildElement)List[index]); }
		}

		/// <summary>
		/// Reads the name through IPC257xStandardDTDElement, so every entry must reference an
		/// element; the builder skips undeclared names to keep this true. Returns the first match,
		/// or null when none matches.
		/// </summary>
		public IPC257xStandardDTDChildElement this[string childElementName]
		{
			get
			{
				int ipc257xStandardDTDChildElementsCount = this.Count;

				for (int ipc257xStandardDTDChildElementIndex = 0; ipc257xStandardDTDChildElementIndex < ipc257xStandardDTDChildElementsCount; ipc257xStandardDTDChildElementIndex++)
				{
					IPC257xStandardDTDChildElement ipc257xStandardDTDChildElement = this[ipc257xStandardDTDChildElementIndex];
					string ipc257xStandardDTDChildElementName = ipc257xStandardDTDChildElement.IPC257xStandardDTDElement.ElementName;

					if(ipc257xStandardDTDChildElementName == childElementName)
					{
						return ipc257xStandardDTDChildElement;
					}
				}

				return null;
			}
		}

		public void Add(IPC257xStandardDTDChildElement element)
		{
			List.Add(element);
		}
	}
}
