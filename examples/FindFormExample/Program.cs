namespace FindFormExample
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using PDXplorer;
    using PDXplorer.IPCStandard;

    /// <summary>
    /// Shows FindForm over a tree of a package's elements, each node's Tag the index of its element
    /// in the list that FindForm searches, and selects the node that the dialog reports.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            List<IPC257xStandardInstanceElement> elements = new List<IPC257xStandardInstanceElement>();
            TreeView treeView = new TreeView();
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.Nodes.Add(BuildTreeNode(IPC257xStandard.Create().GetProductDataeXchangePackageElement(args[0]), elements));
            treeView.ExpandAll();

            Form form = new Form();
            form.Text = "FindForm example";
            form.Controls.Add(treeView);
            form.Shown += delegate
            {
                FindForm findForm = null;
                findForm = new FindForm(treeView.Nodes[0], elements, delegate { treeView.SelectedNode = findForm.NodeFound; });
                findForm.StartPosition = FormStartPosition.Manual;
                findForm.Location = new System.Drawing.Point(form.Right, form.Top);
                findForm.Show(form);
            };
            Application.Run(form);
        }

        /// <summary>
        /// Children that the package loads on demand are left out.
        /// </summary>
        internal static TreeNode BuildTreeNode(IPC257xStandardInstanceElement element, List<IPC257xStandardInstanceElement> elements)
        {
            TreeNode treeNode = new TreeNode(element.ElementDisplayName);
            treeNode.Tag = elements.Count;
            elements.Add(element);
            for (int index = 0; index < element.IPC257xStandardInstanceChildElements.Count; index++)
            {
                treeNode.Nodes.Add(BuildTreeNode(element.IPC257xStandardInstanceChildElements[index], elements));
            }
            return treeNode;
        }
    }
}
