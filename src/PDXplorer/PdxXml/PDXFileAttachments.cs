/*
 * Holds attachment file paths as an ordered, string-typed list over CollectionBase. PDXPackage
 * fills it after extraction and adds each entry to the archive when it saves.
 */
using System.Collections;

namespace PDXplorer.PdxXml
{
	public class PDXFileAttachments : CollectionBase
	{
		public int Count {
            get
            {
                return List.Count;
            }
        }
        
        public string this[int index]
        {
            get
            {
                return (string) List[index];
            }
        }
        
        public void Add(string absoluteAttachmentFileName)
        {
            List.Add(absoluteAttachmentFileName);
        }
			
   }
}
