/*
 * Ordered, typed list of one PDXXmlInstanceElement's child elements over CollectionBase.
 * PDXXmlInstance appends the children in document order while it builds the tree.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlChildInstanceElements : CollectionBase
	{
		public int Count 
		{
            get
            {
                return List.Count;
            }
        }

        public PDXXmlInstanceElement this[int index]
        {
            get
            {
                return (PDXXmlInstanceElement) List[index];
            }
        }
        
        public void Add(PDXXmlInstanceElement element)
        {
            List.Add(element);
        }
	}
}
