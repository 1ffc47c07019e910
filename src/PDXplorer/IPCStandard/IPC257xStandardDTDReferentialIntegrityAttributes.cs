/*
 * Ordered list of referential-integrity attribute entries, with a casting indexer and Add.
 * IPC257xStandardDTDAttribute appends a fresh entry for each descriptor attribute.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDReferentialIntegrityAttributes: System.Collections.CollectionBase
	{
		#region "Constructors"
		public IPC257xStandardDTDReferentialIntegrityAttributes()
		{
		}
		#endregion

		public IPC257xStandardDTDReferentialIntegrityAttribute this[int index]
		{
			get { return ((IPC257xStandardDTDReferentialIntegrityAttribute)List[index]); }
		}

		public void Add(IPC257xStandardDTDReferentialIntegrityAttribute ipc257xStandardDTDReferentialIntegrityAttribute)
		{
			List.Add(ipc257xStandardDTDReferentialIntegrityAttribute);
		}
	}
}
