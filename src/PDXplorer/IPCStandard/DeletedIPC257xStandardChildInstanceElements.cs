namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// The child elements marked deleted, kept so that they can be restored.
	/// </summary>
	public class DeletedIPC257xStandardChildInstanceElements: IPC257xStandardInstanceChildElements
	{
	}
}
