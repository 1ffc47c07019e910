using System.Windows.Forms;

namespace PDXComparerUI
{
    /// <summary>
    /// Grid row that keeps its comparer element and the split container that holds the grid.
    /// </summary>
    public class PDXComparerDataGridViewRow : DataGridViewRow
    {
        /// <summary>
        /// Hold a reference to the PDXComparerUiElement which is being added inside this 
        /// data grid
        /// </summary>
        public PDXComparerUIElement GridViewRowElement { get; set; }


        /// <summary>
        /// Container holding the grid this row belongs to.
        /// </summary>
        public SplitContainer ContainingSplitContainer { get; set; }
    }
}
