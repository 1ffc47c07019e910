/*
 * Ordered, typed list of parsed element declarations, with a lookup by element name.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDElementEntities : CollectionBase
	{
		public int Count 
		{
			get
			{
				return List.Count;
			}
		}

        public PDXXmlDTDElementEntity this[int index]
        {
            get
            {
                return (PDXXmlDTDElementEntity) List[index];
            }
        }
        
        public void Add(PDXXmlDTDElementEntity elementEntity)
        {
            List.Add(elementEntity);
        }

		/// <summary>
		/// Returns the first entity whose ElementName equals the argument exactly, checked in
		/// insertion order, or null if none matches. A later duplicate declaration is therefore
		/// never returned.
		/// </summary>
		public PDXXmlDTDElementEntity GetPDXXmlDTDElementEntity (string elementNamePassed)
		{
			int count = this.Count;
			for (int i = 0; i < count; ++ i)
			{
				PDXXmlDTDElementEntity	dtdElementEntity= this [i];
				string					elementName		= dtdElementEntity.ElementName;

				if (elementName == elementNamePassed)
				{
					return dtdElementEntity;
				}
			}

			return null;
		}
	}
}
