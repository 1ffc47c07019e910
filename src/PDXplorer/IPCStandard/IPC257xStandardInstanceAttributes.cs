/*
 * A typed list of instance attributes over CollectionBase. It is read by position or by name, and
 * Add appends at the end.
 */
namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// Attribute values of one instance element, kept in DTD declaration order.
	/// </summary>
	public class IPC257xStandardInstanceAttributes: System.Collections.CollectionBase
	{
		public IPC257xStandardInstanceAttribute this[int index]
		{
			get { return ((IPC257xStandardInstanceAttribute)List[index]); }
		}

		public IPC257xStandardInstanceAttribute this[string attributeName]
		{
			get
			{
				for (int index = 0; index < this.Count; index++)
				{
					// Linear scan with case-sensitive equality. If a name occurs twice, the first
					// wins; an absent name gives null instead of throwing.
					if (this[index].AttributeName == attributeName)
					{
						return this[index];
					}
				}

				return null;
			}
		}

		public void Add(IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute)
		{
			List.Add(ipc257xStandardInstanceAttribute);
		}
	}
}
