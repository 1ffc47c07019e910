/*
 * Links one entry of a parent's content model to the shared element object it names, together with
 * the occurrence character copied from the DTD. Occurrence is a space until set.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDChildElement
	{
		#region "Constructors"
		public IPC257xStandardDTDChildElement()
		{
		}
		#endregion

		#region "Properties"
		public char Occurrence
		{
			get { return occurrence; }
			set { occurrence = value; }
		}

		public IPC257xStandardDTDElement IPC257xStandardDTDElement
		{
			get { return ipc257xStandardDTDElement; }
			set { ipc257xStandardDTDElement = value; }
		}
		#endregion

		#region "Fields"
		private char occurrence = ' ';
		private IPC257xStandardDTDElement ipc257xStandardDTDElement;
		#endregion
	}
}
