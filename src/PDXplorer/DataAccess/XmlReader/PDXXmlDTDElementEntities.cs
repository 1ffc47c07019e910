/*
 * Holds the ELEMENT declaration strings that PDXXmlReader builds from a document's DTD. Callers
 * can only append, count and read an entry by index.
 */
using System.Collections;

namespace PDXplorer.DataAccess.XmlReader
{
    public class PDXXmlDTDElementEntities:CollectionBase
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

        public void Add(string elementEntity)
        {
            List.Add(elementEntity);
        }
    }
}
