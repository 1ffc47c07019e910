/*
 * Drives two forms through their private members. PDXViewerComparerForm is given one good package
 * and one broken package, and then its navigation tree, summary grid and file buttons are used.
 * FindForm searches a tree built by FindFormExample.Program.BuildTreeNode and reports the hit
 * through a callback. Private handlers and controls are reached through PackageTest's Call and
 * Field helpers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PDXplorer.IPCStandard;
using Xunit;

namespace PDXplorer.Tests
{
    public class OtherWindowsTests : PackageTest
    {
        [Fact]
        public void The_viewer_and_comparer_window_opens_a_package()
        {
            // The form starts with no command-line packages; the test adds them itself.
            using (var form = new PDXViewerComparerForm(new string[0]))
            {
                // Opened only records the path for Dispose, because the form opens the package
                // itself.
                Call(form, "AddPackagesToCompare", Opened(MakePackage("A")));
                // The broken file is not a zip; the test expects the form to cope with it, and the
                // checks below still find package A at the first node.
                Call(form, "AddPackagesToCompare", MakeBrokenPackage());

                TreeView tree = Field<TreeView>(form, "treeViewNavigation");
                Assert.Equal("ProductDataeXchangePackage", tree.Nodes[0].Text);
                // Below the package node is Items, and below that is the first Item.
                Assert.Equal("1000 Rev A", tree.Nodes[0].Nodes[0].Nodes[0].Text);
                // Selecting the Items node fills the summary grid with one row per Item.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                // The grid is the first control in Panel1 of the split container in cell (0,1) of
                // tableLayoutPanel2.
                var summary = (DataGridView)((SplitContainer)Field<TableLayoutPanel>(form, "tableLayoutPanel2").GetControlFromPosition(0, 1)).Panel1.Controls[0];
                Assert.Equal(new[] { "1000", "2000" }, new[] { summary.Rows[0].Cells[0].Value, summary.Rows[1].Cells[0].Value });

                // A current cell and focus on the grid give the file handlers a selected row to
                // act on.
                summary.CurrentCell = summary.Rows[0].Cells[0];
                form.ActiveControl = summary;
                Call(form, "btnFileView_Click", null, System.EventArgs.Empty);
                Call(form, "btnFileExport_Click", null, System.EventArgs.Empty);
            }
        }

        [Fact]
        public void FindForm_finds_the_next_element_of_the_example_tree()
        {
            // BuildTreeNode fills this list with the instance elements that FindForm searches.
            var elements = new List<IPC257xStandardInstanceElement>();
            TreeNode root = FindFormExample.Program.BuildTreeNode(IPC257xStandard.Create().GetProductDataeXchangePackageElement(MakePackage("A")), elements);
            FindForm findForm = null;
            TreeNode selected = null;
            // The delegate captures findForm, which is assigned before any search can run the
            // callback.
            findForm = new FindForm(root, elements, delegate { selected = findForm.NodeFound; });
            // The form is shown because Button.PerformClick raises Click only when the button can
            // be selected, which needs a visible form.
            findForm.Show();
            Field<RadioButton>(findForm, "optElement").Checked = true;
            // The element search for "2000" matches only the second Item.
            Field<TextBox>(findForm, "txtFind").Text = "2000";

            Field<Button>(findForm, "btnFindNext").PerformClick();

            Assert.Equal("2000 Rev B", selected.Text);
            Assert.Equal("Found 1", Field<Label>(findForm, "lblStatus").Text);
            // SearchingStatus(true) disables Find Next while a search runs.
            Call(findForm, "SearchingStatus", true);
            Assert.False(Field<Button>(findForm, "btnFindNext").Enabled);
            // The form is not in a using block, so it is disposed here.
            findForm.Dispose();
        }
    }
}
