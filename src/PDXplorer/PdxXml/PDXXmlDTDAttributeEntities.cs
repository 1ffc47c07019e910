/*
 * Ordered, typed list of the attributes of one attribute-list declaration. PDXXmlDtd appends them
 * in the order they appear in the declaration string.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDAttributeEntities : CollectionBase
	{
		
		public PDXXmlDTDAttributeEntities ()
		{
		}

		public int Count 
		{
            get
            {
                return List.Count;
            }
        }

        public PDXXmlDTDAttributeEntity this[int index]
        {
            get
            {
                return (PDXXmlDTDAttributeEntity) List[index];
            }
        }
        
        public void Add(PDXXmlDTDAttributeEntity attributeEntity)
        {
            List.Add(attributeEntity);
        }

	}
}
