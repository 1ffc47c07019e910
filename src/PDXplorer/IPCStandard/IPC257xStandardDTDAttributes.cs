/*
 * Holds an element's attributes in declaration order, reachable by position or by attribute name.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDAttributes: System.Collections.CollectionBase
	{
		public IPC257xStandardDTDAttribute this[int index]
		{
			get { return ((IPC257xStandardDTDAttribute)List[index]); }
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive comparison. If names repeat, the first match
		/// wins, and null is returned when nothing matches.
		/// </summary>
		public IPC257xStandardDTDAttribute this[string attributeName]
		{
			get
			{
				IPC257xStandardDTDAttribute ipc257xStandardDTDAttributeFound = null;

				for (int ipc257xStandardDTDAttributeIndex = 0; ipc257xStandardDTDAttributeIndex < this.Count; ipc257xStandardDTDAttributeIndex++)
				{
					if (this[ipc257xStandardDTDAttributeIndex].AttributeName == attributeName)
					{
						ipc257xStandardDTDAttributeFound = this[ipc257xStandardDTDAttributeIndex];
						break;
					}
				}

				return ipc257xStandardDTDAttributeFound;
			}
		}

		public void Add(IPC257xStandardDTDAttribute standardDTDAttribute)
		{
			List.Add(standardDTDAttribute);
		}
	}
}
