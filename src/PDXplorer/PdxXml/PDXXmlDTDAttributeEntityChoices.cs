/*
 * Ordered list of the allowed values of one enumerated attribute. PDXXmlDtd fills it in the order
 * the values were declared between the '|' separators.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDAttributeEntityChoices : CollectionBase
	{
		public int Count 
		{
            get
            {
                return List.Count;
            }
        }

        public string this[int index]
        {
            get
            {
                return (string)List[index];
            }
        }
        
        public void Add(string attributeEntityChoice)
        {
            List.Add(attributeEntityChoice);
        }
	}
}
