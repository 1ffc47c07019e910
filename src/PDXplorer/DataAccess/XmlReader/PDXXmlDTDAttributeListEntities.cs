/*
 * Holds the ATTLIST declaration strings that PDXXmlReader builds from a document's DTD. Callers
 * can only append, count and read an entry by index.
 */
using System.Collections;
using System.Collections.Generic;

namespace PDXplorer.DataAccess.XmlReader
{
    public class PDXXmlDTDAttributeListEntities:CollectionBase
    {
        public int Count
        {
            get
            {
                return base.List.Count; 
            }
        }

        public string this[int index]
        {
            get
            {
                return (string)List[index];
            }
        }

        public void Add(string attributeEntity)
        {
            List.Add(attributeEntity);
        }
    }
}
