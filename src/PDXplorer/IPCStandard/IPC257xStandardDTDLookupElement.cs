/*
 * Names one lookup target element and holds its attribute mappings. The mapping list is created in
 * the constructor, so Add works at once. The setter can replace the list, and
 * IPC257xStandardDTDAttribute fills it entry by entry.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDLookupElement
	{
		#region "Constructors"
		public IPC257xStandardDTDLookupElement()
		{
			ipc257xStandardDTDLookupAttributes = new IPC257xStandardDTDLookupAttributes();
		}
		#endregion

		#region "Properties"
		public string ElementName
		{
			get { return elementName; }
			set { elementName = value; }
		}

		public IPC257xStandardDTDLookupAttributes IPC257xStandardDTDLookupAttributes
		{
			get { return ipc257xStandardDTDLookupAttributes; }
			set { ipc257xStandardDTDLookupAttributes = value; }
		}
		#endregion

		#region "Fields"
		private string elementName = "";
		private IPC257xStandardDTDLookupAttributes ipc257xStandardDTDLookupAttributes;
		#endregion
	}
}
