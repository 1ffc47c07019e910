/*
 * Ordered, typed list of the child entries of one element declaration. PDXXmlDtd appends them in
 * the order the children appear between the commas.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDChildElementEntities : CollectionBase
	{
		public int Count 
		{
			get
			{
				return List.Count;
			}
		}

        public PDXXmlDTDChildElementEntity this[int index]
        {
            get
            {
                return (PDXXmlDTDChildElementEntity)List[index];
            }
        }
        
        public void Add(PDXXmlDTDChildElementEntity childElementEntity)
        {
            List.Add(childElementEntity);
        }

    }
}
