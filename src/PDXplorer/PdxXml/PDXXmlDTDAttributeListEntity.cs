/*
 * Pairs an element name, fixed at construction, with the attribute entities declared for it. The
 * attribute collection stays null until PDXXmlDtd assigns it.
 */
namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDAttributeListEntity
	{
		private PDXXmlDTDAttributeEntities	pdxXmlDTDAttributeEntities;
		private string							elementName				= "";

		public PDXXmlDTDAttributeListEntity (string elementName)
		{
			this.elementName	= elementName;
		}

		public PDXXmlDTDAttributeEntities PDXXmlDTDAttributeEntities
		{
			get	{ return pdxXmlDTDAttributeEntities;}
			set	{ this.pdxXmlDTDAttributeEntities = value;}
		}

		public string ElementName
		{
			get	{ return this.elementName;}
		}
	}
}
