namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// An instance element whose children are not built yet, with the XML element they are built
	/// from when LoadChildInstanceElements is called.
	/// </summary>
	public class UnloadedIPC257xStandardInstanceElement
	{
		public IPC257xStandardInstanceElement IPC257xStandardInstanceElement { get; set; }

		public PdxXml.PDXXmlInstanceElement PDXXmlInstanceElement { get; set; }
	}
}
