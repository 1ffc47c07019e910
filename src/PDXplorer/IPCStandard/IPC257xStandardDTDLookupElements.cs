/*
 * Ordered list of the lookup target elements an attribute refers to, appended to by
 * IPC257xStandardDTDAttribute in descriptor order.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDLookupElements: System.Collections.CollectionBase
	{
		#region "Constructors"
		public IPC257xStandardDTDLookupElements()
		{
		}
		#endregion

		public IPC257xStandardDTDLookupElement this[int index]
		{
			get { return ((IPC257xStandardDTDLookupElement)List[index]); }
		}

		public void Add(IPC257xStandardDTDLookupElement ipc257xStandardDTDLookupElement)
		{
			List.Add(ipc257xStandardDTDLookupElement);
		}
	}
}
