/*
 * Holds one attribute value string and a file name; ToString returns the value.
 */
namespace PDXComparerUI
{
    public class PDXComparerUIAttributeValue
    {
        public string FileName { get; set; }
        
        public string AttributeValue { get; set; }

        public override string ToString()
        {
            return AttributeValue;
        }
    }
}
