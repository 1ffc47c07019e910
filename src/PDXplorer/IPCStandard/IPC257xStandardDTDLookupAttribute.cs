/*
 * Maps one source attribute name to one target attribute name for a lookup. Both names start empty
 * and are filled when IPC257xStandardDTDAttribute copies descriptor data.
 */
namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDLookupAttribute
	{
		#region "Constructors"
		public IPC257xStandardDTDLookupAttribute()
		{
		}
		#endregion

		#region "Properties"
		public string SourceAttributeName
		{
			get { return sourceAttributeName; }
			set { sourceAttributeName = value; }
		}

		public string TargetAttributeName
		{
			get { return targetAttributeName; }
			set { targetAttributeName = value; }
		}
		#endregion

		#region "Fields"
		private string sourceAttributeName = "";
		private string targetAttributeName = "";
		#endregion
	}
}
