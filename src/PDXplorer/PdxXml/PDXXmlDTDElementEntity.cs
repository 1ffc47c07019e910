/*
 * Holds one element declaration. The name is set only through Create, and the child entities stay
 * null until PDXXmlDtd assigns them after parsing the content model.
 */
namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDElementEntity
	{
		private PDXXmlDTDChildElementEntities	pdxXmlDTDChildElementEntities;
		private string							elementName			= "";

		private PDXXmlDTDElementEntity ()
		{
		}
        
		public static PDXXmlDTDElementEntity Create (string elementName)
		{
			PDXXmlDTDElementEntity	pdxXmlDtdElementEntity	= new PDXXmlDTDElementEntity ();

			pdxXmlDtdElementEntity.elementName	= elementName;
	
			return pdxXmlDtdElementEntity;
		}

		public PDXXmlDTDChildElementEntities PDXXmlDTDChildElementEntities
		{
			get	{ return this.pdxXmlDTDChildElementEntities;}
			set	{ this.pdxXmlDTDChildElementEntities = value;}
		}

		public string ElementName
		{
			get	{ return this.elementName; }
		}
	}
}
