/*
 * Holds one parsed attribute declaration: its name, its type, the allowed values when the type is
 * "CHOICE", and the default token. PDXXmlDtd fills every property through the setters after
 * construction and leaves the choices null for other types.
 */
namespace PDXplorer.PdxXml
{

	public class  PDXXmlDTDAttributeEntity
	{
        private string	attributeName		= "";
        private string	attributeType		= "";
		private PDXXmlDTDAttributeEntityChoices	pdxXmlDTDAttributeEntityChoices;
        private string	attributeDefaultValue= "";

		public PDXXmlDTDAttributeEntity ()
		{
		}

        public string AttributeName
		{
			get	{ return this.attributeName;}
			set	{ this.attributeName = value;}	
		}

		public string AttributeType
		{
			get	{ return this.attributeType;}
			set	{ this.attributeType = value;}
		}

		public PDXXmlDTDAttributeEntityChoices PDXXmlDTDAttributeEntityChoices
		{
			get	{ return this.pdxXmlDTDAttributeEntityChoices;}
			set	{ this.pdxXmlDTDAttributeEntityChoices = value;}
		}

		public string AttributeDefaultValue
		{
			get	{ return this.attributeDefaultValue;}
			set	{ this.attributeDefaultValue = value;}
		}
	}
}
