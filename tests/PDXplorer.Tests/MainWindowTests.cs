/*
 * Drives the main viewer window as a user would. Each test gets a fresh, shown viewer with package
 * A, reaches its controls and handlers by name through Field and Call, and checks selection, find,
 * breadcrumb navigation, clipboard copying, status messages, window placement and toolbar state.
 * Dispose disposes the viewer and then calls the base Dispose. Settings.Default is read after the
 * find window and the viewer close.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PDXComparerUI;
using PDXplorer.Properties;
using Xunit;

namespace PDXplorer.Tests
{
    public class MainWindowTests : PackageTest
    {
        readonly CalveVelViewer viewer;
        readonly TreeView navTv;

        public MainWindowTests()
        {
            viewer = new CalveVelViewer(new[] { Opened(MakePackage("A")) });
            // Showing the window creates its controls and handles, which the focus, selection and
            // clipboard steps in the tests rely on.
            viewer.Show();
            navTv = Field<TreeView>(viewer, "navTv");
        }

        public override void Dispose()
        {
            viewer.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Follows child indexes from a root: Node(0, 1) is the second child of the first root. The
        /// first index is read before anything else, so an empty path throws.
        /// </summary>
        TreeNode Node(params int[] path)
        {
            TreeNode node = navTv.Nodes[path[0]];
            foreach (int index in path.Skip(1))
            {
                node = node.Nodes[index];
            }
            return node;
        }

        ToolStripButton Button(string name)
        {
            return Field<ToolStripButton>(viewer, name);
        }

        [Fact]
        public void Find_next_selects_each_matching_node_and_close_saves_the_options()
        {
            navTv.SelectedNode = Node(0);
            Call(viewer, "findTSB_Click", null, EventArgs.Empty);
            TextFindForm find = Field<TextFindForm>(viewer, "m_textFindForm");
            Field<RadioButton>(find, "optElement").Checked = true;
            Field<TextBox>(find, "txtFind").Text = "2000";

            // An element search for "2000" steps through matches in tree order. The first press
            // selects "I-2000-B x 2", the second selects "2000 Rev B", and the status counts two
            // finds.
            Field<Button>(find, "btnFindNext").PerformClick();
            Assert.Equal("I-2000-B x 2", navTv.SelectedNode.Text);
            Field<Button>(find, "btnFindNext").PerformClick();
            Assert.Equal("2000 Rev B", navTv.SelectedNode.Text);
            Assert.Equal("Found 2", Field<Label>(find, "lblStatus").Text);

            // Closing the find window stores the chosen scope: elements on, attributes off.
            Field<Button>(find, "btnFindCancel").PerformClick();
            Assert.True(Settings.Default.SearchElements);
            Assert.False(Settings.Default.SearchAttributes);
        }

        [Fact]
        public void Find_next_that_finds_nothing_leaves_the_selected_node_and_the_breadcrumb()
        {
            // Two selections put Items and then Contacts in the breadcrumb. A search with no hit
            // must keep Contacts selected and add nothing, so Back still returns to Items.
            navTv.SelectedNode = Node(0, 0);
            navTv.SelectedNode = Node(0, 1);
            Call(viewer, "findTSB_Click", null, EventArgs.Empty);
            TextFindForm find = Field<TextFindForm>(viewer, "m_textFindForm");
            Field<TextBox>(find, "txtFind").Text = "no such text";

            Field<Button>(find, "btnFindNext").PerformClick();
            Field<Button>(find, "btnFindCancel").PerformClick();
            Assert.Same(Node(0, 1), navTv.SelectedNode);
            Button("backTSB").PerformClick();
            Assert.Same(Node(0, 0), navTv.SelectedNode);
        }

        [Fact]
        public void Back_and_forward_walk_the_selected_nodes()
        {
            navTv.SelectedNode = Node(0, 0);
            navTv.SelectedNode = Node(0, 1);

            // The tool tips name the node each button would go to: after Back, the forward tip is
            // Contacts; after Forward, the back tip is Items.
            Button("backTSB").PerformClick();
            Assert.Same(Node(0, 0), navTv.SelectedNode);
            Assert.Equal("Contacts", Button("fwdTSB").ToolTipText);
            Button("fwdTSB").PerformClick();
            Assert.Same(Node(0, 1), navTv.SelectedNode);
            Assert.Equal("Items", Button("backTSB").ToolTipText);
        }

        [Fact]
        public void Copy_puts_the_node_text_or_the_grid_cells_on_the_clipboard()
        {
            // Focus decides what is copied. With the tree focused, the node text goes to the
            // clipboard; with the grid focused, its selected cells go, as tab-separated label and
            // value.
            navTv.Focus();
            navTv.SelectedNode = Node(1, 0);
            Call(viewer, "copyTSB_Click", null, EventArgs.Empty);
            Assert.Equal("1000 Rev A", Clipboard.GetText());

            DataGridView grid = Grids(Field<Panel>(viewer, "mainPnl")).First();
            grid.Focus();
            grid.SelectAll();
            Call(viewer, "copyTSB_Click", null, EventArgs.Empty);
            Assert.StartsWith("Unique Identifier\tI-1000-A", Clipboard.GetText());
        }

        static System.Collections.Generic.IEnumerable<DataGridView> Grids(Control control)
        {
            // Depth-first walk over all nested controls that yields every DataGridView at any
            // depth, each before its own descendants.
            return control.Controls.Cast<Control>().SelectMany(child => (child is DataGridView ? new[] { (DataGridView)child } : Enumerable.Empty<DataGridView>()).Concat(Grids(child)));
        }

        [Fact]
        public void A_summary_row_shows_its_attributes_and_a_double_click_selects_its_node()
        {
            navTv.SelectedNode = Node(0, 0);
            // Lets the window process pending messages, so the grids for the new node exist before
            // they are searched.
            Application.DoEvents();
            // The summary is the grid sitting directly in Panel1 of a SplitContainer; Single fails
            // the test unless exactly one grid does.
            DataGridView summary = Grids(Field<Panel>(viewer, "mainPnl")).Single(grid => grid.Parent == ((SplitContainer)grid.Parent.Parent).Panel1);

            summary.Rows[1].Selected = true;
            // Selecting row 1 fills the details grid in that row's own split container, whose
            // second column holds values such as Resistor.
            DataGridView details = Grids(((PDXComparerDataGridViewRow)summary.Rows[1]).ContainingSplitContainer.Panel2).Single();
            Assert.Contains(details.Rows.Cast<DataGridViewRow>(), row => (string)row.Cells[1].Value == "Resistor");

            // Double-clicking row 1 of the summary selects the matching child of the node, at
            // 0/0/1.
            Call(viewer, "dgv_CellDoubleClick", summary, new DataGridViewCellEventArgs(0, 1));
            Assert.Same(Node(0, 0, 1), navTv.SelectedNode);
        }

        [Fact]
        public void Leaving_the_status_bar_rotates_the_messages()
        {
            // Each mouse leave moves to the next status message, so two calls give two different
            // texts.
            Call(viewer, "mainTsStatusLbl_MouseLeave", null, EventArgs.Empty);
            string first = Field<ToolStripStatusLabel>(viewer, "mainTsStatusLbl").Text;
            Call(viewer, "mainTsStatusLbl_MouseLeave", null, EventArgs.Empty);

            Assert.StartsWith("CalveVel® PLM: ", first);
            Assert.NotEqual(first, Field<ToolStripStatusLabel>(viewer, "mainTsStatusLbl").Text);
        }

        [Fact]
        public void Closing_saves_the_placement_and_deletes_the_package_folder_and_starting_restores_it_clamped()
        {
            // The folder path is read before closing, because closing deletes the folder.
            string packageFolder = PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(0);
            viewer.Location = new Point(40, 50);
            viewer.Size = new Size(700, 500);
            viewer.Close();

            Assert.Equal(new Point(40, 50), Settings.Default.WindowLocation);
            Assert.Equal(new Size(700, 500), Settings.Default.WindowSize);
            Assert.False(Directory.Exists(packageFolder));

            // On the next start, an X of -5000 is clamped to 20, while Y 60 and the saved size
            // stay as they were.
            Settings.Default.WindowLocation = new Point(-5000, 60);
            using (var restarted = new CalveVelViewer(new string[0]))
            {
                restarted.Show();
                Assert.Equal(new Point(20, 60), restarted.Location);
                Assert.Equal(new Size(700, 500), restarted.Size);
            }
        }

        [Fact]
        public void Breadcrumb_drops_the_forward_entries_when_a_node_is_added_after_going_back()
        {
            var breadcrumb = new Breadcrumb();
            TreeNode a = new TreeNode("a"), b = new TreeNode("b"), c = new TreeNode("c");
            // Back on an empty breadcrumb gives null. Adding b twice keeps one entry, so one Back
            // reaches a, a second finds nothing, and b remains the next node.
            Assert.Null(breadcrumb.BackSelect());
            breadcrumb.Add(a);
            breadcrumb.Add(b);
            breadcrumb.Add(b);
            Assert.Same(a, breadcrumb.BackSelect());
            Assert.Null(breadcrumb.BackSelect());
            Assert.Same(b, breadcrumb.NextNode);

            // Adding after going back drops the forward entry b, so Forward turns off and a
            // becomes the previous node.
            Assert.Same(c, breadcrumb.AddSelect(c));
            Assert.False(breadcrumb.EnableForward);
            Assert.Same(a, breadcrumb.PreviousNode);
        }

        [Fact]
        public void LimitLength_and_TrimLeadingTab_shorten_and_trim_only_when_they_must()
        {
            // Text within the limit is returned as is; "abcdef" at a limit of 5 becomes "ab"
            // followed by " …".
            Assert.Equal("abc", Call(viewer, "LimitLength", "abc", 3));
            Assert.Equal("ab …", Call(viewer, "LimitLength", "abcdef", 5));

            // When the text starts with a tab, one leading tab is cut from every line and each
            // line, the last included, ends in Environment.NewLine. Text with no leading tab comes
            // back unchanged.
            Assert.Equal("a\tb" + Environment.NewLine + "c" + Environment.NewLine, Call(viewer, "TrimLeadingTab", new DataObject(DataFormats.UnicodeText, "\ta\tb\r\n\tc")));
            Assert.Equal("a\tb\r\n\tc", Call(viewer, "TrimLeadingTab", new DataObject(DataFormats.UnicodeText, "a\tb\r\n\tc")));
        }

        [Fact]
        public void Buttons_follow_the_selected_node_and_the_number_of_packages()
        {
            navTv.Focus();
            navTv.SelectedNode = Node(0, 1);
            // With a child of the first root selected, export, find and copy are on and expGrpTSB
            // is off. A child of the second root reverses export and expGrpTSB.
            Assert.True(Button("exportDataTSB").Enabled && Button("findTSB").Enabled && Button("copyTSB").Enabled);
            Assert.False(Button("expGrpTSB").Enabled);

            navTv.SelectedNode = Node(1, 0);
            Assert.True(Button("expGrpTSB").Enabled);
            Assert.False(Button("exportDataTSB").Enabled);

            // Once a second package is opened for comparison, export stays off even on the node
            // where it was on.
            Call(viewer, "AddPackagesToCompare", Opened(MakePackage("B", quantity: "3")));
            navTv.SelectedNode = Node(0, 1);
            Assert.False(Button("exportDataTSB").Enabled);

            // A package that fails to open still leaves the open button enabled.
            Call(viewer, "AddPackagesToCompare", MakeBrokenPackage());
            Assert.True(Button("openFileTSB").Enabled);
        }
    }
}
