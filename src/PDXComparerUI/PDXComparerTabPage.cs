/*
 * A tab page that also carries a comparer element and its content type.
 */
using System.Windows.Forms;

namespace PDXComparerUI
{
    public class PDXComparerTabPage : TabPage
    {
        public PDXComparerUIElement PDXComparerTabPageElement { get; set; }

        public PDXComparerTabPageContentType ContentType{get;set;}
    }
}
