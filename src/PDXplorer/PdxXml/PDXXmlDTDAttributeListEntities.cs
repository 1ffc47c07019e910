/*
 * Ordered, typed list of attribute-list declarations, with a lookup by element name.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDAttributeListEntities : CollectionBase
	{
		public int Count 
		{
			get
			{
				return List.Count;
			}
		}

		public PDXXmlDTDAttributeListEntity this[int index]
		{
			get
			{
				return (PDXXmlDTDAttributeListEntity) List[index];
			}
		}
        
		public void Add(PDXXmlDTDAttributeListEntity attributeListEntity)
		{
			List.Add(attributeListEntity);
		}

		/// <summary>
		/// Scans the list in insertion order and returns the first entry whose ElementName equals
		/// the argument exactly, case included. It returns null when nothing matches, so callers
		/// must check for null.
		/// </summary>
		public PDXXmlDTDAttributeListEntity GetPDXXmlDTDAttributeListEntity (string elementNamePassed)
		{
			for (int i = 0; i < this.List.Count; ++ i)
			{
				PDXXmlDTDAttributeListEntity	pdxXmlDTDAttributeListEntity	= this [i];
				string							elementName						= pdxXmlDTDAttributeListEntity.ElementName;

				if (elementName == elementNamePassed)
				{
					return pdxXmlDTDAttributeListEntity;
				}
			}

			return null;
		}
    }
}
