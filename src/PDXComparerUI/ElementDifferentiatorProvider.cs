using System.Drawing;
using System.Windows.Forms;

namespace PDXComparerUI
{
    /// <summary>
    /// The colour and font that mark a value differing between the opened packages.
    /// </summary>
    public static class ElementDifferentiatorProvider
    {
        private static readonly Font m_differenceFont = new Font(Control.DefaultFont, FontStyle.Bold);

        public static Color GetForeColorFor(ElementDifferenceDepictor where)
        {
            return Color.Red;
        }

        /// <summary>
        /// Tree nodes keep the tree's font, since a bold node font is cut off at the tree's text width.
        /// </summary>
        public static Font GetFontFor(ElementDifferenceDepictor where)
        {
            return where == ElementDifferenceDepictor.TreeNode ? null : m_differenceFont;
        }
    }
}
