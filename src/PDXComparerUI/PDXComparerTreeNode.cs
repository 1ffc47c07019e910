using System.Windows.Forms;

namespace PDXComparerUI
{
    /// <summary>
    /// Tree node that keeps the comparer element it shows, so selection can be traced back to the
    /// merged data.
    /// </summary>
    public class PDXComparerTreeNode : TreeNode
    {
        public PDXComparerTreeNode(string text) : base(text)
        {
        }

        /// <summary>
        /// Hold a reference to the PDXComparerUiElement which is being added under this tree node
        /// </summary>
        public PDXComparerUIElement TreeNodeElement { get; set; }

        /// <summary>
        /// Set for nodes that stand for top-level elements.
        /// </summary>
        public bool IsTopLevelNode { get; set; }
    }
}
