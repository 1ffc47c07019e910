/*
 * One node of the instance tree: the element name, a link to the parent (null at the root), and
 * its attribute and child collections.
 */
namespace PDXplorer.PdxXml
{
	public class PDXXmlInstanceElement
	{
        private PDXXmlInstanceElement			parentElement;
        private PDXXmlInstanceAttributes		pdxXmlInstanceAttributes;
        private PDXXmlChildInstanceElements		pdxXmlChildInstanceElements;
        
        private string							elementName			= "";

		/// <summary>
		/// Both collections start empty rather than null. This lets PDXXmlInstance add children
		/// right away, and an element with no attributes or children still exposes empty
		/// collections.
		/// </summary>
		public PDXXmlInstanceElement (string elementName, PDXXmlInstanceElement parentElement)
		{
			this.elementName						= elementName;
			this.parentElement						= parentElement;
			this.pdxXmlInstanceAttributes			= new PDXXmlInstanceAttributes	();
			this.pdxXmlChildInstanceElements		= new PDXXmlChildInstanceElements ();
		}

		public string ElementName
		{
			get	{return this.elementName;}
		}

		public PDXXmlInstanceElement ParentInstanceElement
		{
			get	{ return this.parentElement; }
		}

		public  PDXXmlInstanceAttributes PDXXmlInstanceAttributes
		{
			get	{ return this.pdxXmlInstanceAttributes; }
			set	{ this.pdxXmlInstanceAttributes = value; }
		}

		public PDXXmlChildInstanceElements PDXXmlChildInstanceElements
		{
			get	{ return this.pdxXmlChildInstanceElements; }
			set	{ this.pdxXmlChildInstanceElements = value; }
		}
    }
}
