/*
 * Ordered, typed list of the attributes of one instance element, kept in the order PDXXmlInstance
 * reads them.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlInstanceAttributes : CollectionBase
	{
		public int Count 
		{
			get{ return List.Count; }
		}

        public PDXXmlInstanceAttribute this[int index]
        {
            get{ return (PDXXmlInstanceAttribute) List[index]; }
        }
        
        public void Add(PDXXmlInstanceAttribute attribute)
        {
            List.Add(attribute);
        }
	}
}
