namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// The live child elements of an instance element, in document order.
	/// </summary>
	public class IPC257xStandardInstanceChildElements: System.Collections.CollectionBase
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
		/// An index equal to Count appends.
		/// </summary>
		public void Insert(int index, IPC257xStandardInstanceElement ipc257xStandardInstanceElement)
		{
			List.Insert(index, ipc257xStandardInstanceElement);
		}
	}
}
