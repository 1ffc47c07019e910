/*
 * Carries one attribute name for a referential-integrity element; the name starts empty.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDReferentialIntegrityAttribute
	{
		#region "Constructors"
		public IPC257xStandardDTDReferentialIntegrityAttribute()
		{
		}
		#endregion

		public string AttributeName
		{
			get { return attributeName; }
			set { attributeName = value; }
		}

		#region "Fields"
		private string attributeName = "";
		#endregion
	}
}
