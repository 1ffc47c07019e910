/*
 * Ordered list of the lookup attribute mappings for one lookup element, with a casting indexer and
 * Add.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDLookupAttributes: System.Collections.CollectionBase
	{
		#region "Constructors"
		public IPC257xStandardDTDLookupAttributes()
		{
		}
		#endregion

		public IPC257xStandardDTDLookupAttribute this[int index]
		{
			get { return ((IPC257xStandardDTDLookupAttribute)List[index]); }
		}

		public void Add(IPC257xStandardDTDLookupAttribute ipc257xStandardDTDLookupAttribute)
		{
			List.Add(ipc257xStandardDTDLookupAttribute);
		}
	}
}
