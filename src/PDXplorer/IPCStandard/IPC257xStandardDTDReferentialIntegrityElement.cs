/*
 * Names the element used for referential integrity and lists its attribute names. The attribute
 * list is created in the constructor, so an attribute can fill it right away. When the descriptor
 * finds nothing, the object keeps an empty name and an empty list.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDReferentialIntegrityElement
	{
		#region "Constructors"
		public IPC257xStandardDTDReferentialIntegrityElement()
		{
			ipc257xStandardDTDReferentialIntegrityAttributes = new IPC257xStandardDTDReferentialIntegrityAttributes();
		}
		#endregion

		#region "Properties"
		public string ElementName
		{
			get { return elementName; }
			set { elementName = value; }
		}

		public IPC257xStandardDTDReferentialIntegrityAttributes IPC257xStandardDTDReferentialIntegrityAttributes
		{
			get { return ipc257xStandardDTDReferentialIntegrityAttributes; }
			set { ipc257xStandardDTDReferentialIntegrityAttributes = value; }
		}
		#endregion

		#region "Fields"
		private string elementName = "";
		private IPC257xStandardDTDReferentialIntegrityAttributes ipc257xStandardDTDReferentialIntegrityAttributes;
		#endregion
	}
}
