namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// The default contact of a new package: the attributes of the root element of the file named
	/// "ContactInfo" in XML\Configuration.xml, by Contact attribute name.
	/// </summary>
	public class ContactInfo
	{
		private System.Xml.XmlElement contactNode = AttributeEntityDescriptor.LoadDescriptorFile("ContactInfo");

		/// <summary>
		/// Returns "" for an attribute the file does not give, so that the DTD default stays.
		/// </summary>
		public string GetValue(string attributeName)
		{
			return contactNode.GetAttribute(attributeName);
		}
	}
}
