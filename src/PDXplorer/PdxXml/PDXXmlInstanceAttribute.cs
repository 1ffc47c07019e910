/*
 * Name/value pair copied from one XML attribute by PDXXmlInstance. Both values are fixed at
 * construction and exposed read-only.
 */
namespace PDXplorer.PdxXml
{
	public class PDXXmlInstanceAttribute
	{
		private string attributeName		= "";
		private string attributeValue		= "";

		public PDXXmlInstanceAttribute (string attributeName, string attributeValue)
		{
			this.attributeName		= attributeName;
			this.attributeValue		= attributeValue;
		}
			
		public string AttributeName
		{
			get	{ return this.attributeName;}
		}

		public string AttributeValue
		{
			get	{ return this.attributeValue;}
		}
	}
}
