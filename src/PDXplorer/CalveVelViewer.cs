using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using NLog;
using PDXComparerUI;
using PDXcommon;
using PDXplorer.ExportDataManager;
using PDXplorer.ExportReport;
using PDXplorer.IPCStandard;
using PDXplorer.Properties;
#if WPF
using PDXplorer.WPFUserControls;
#endif
using Application = System.Windows.Forms.Application;
using File = System.IO.File;

namespace PDXplorer
{
    /// <summary>
    /// Main window. It shows the merged element tree of all opened packages, with per-package
    /// attribute grids, and handles attachment viewing, saving and CSV export.
    /// </summary>
    public class CalveVelViewer : Form
    {
        // Logging
        private static readonly Logger m_log = LogManager.GetCurrentClassLogger();
        // 
        private bool m_normalStatusText;
        private TextFindForm m_textFindForm;
        /// <summary>
        /// Shared by all instances and reset at the start of each tree build. It numbers the
        /// progress messages.
        /// </summary>
        private static int m_countOfNodes = 0;
        private int m_nextMessageIndex;
        private PDXComparerUIMasterElement m_masterElement;
        private Breadcrumb m_breadCrumb = new Breadcrumb();

        //
        private const string UNIVERSAL_RESOURCE_IDENTIFIER = 
            "universalResourceIdentifier";
        /// <summary>
        /// The placeholder an attribute value takes when a package has no value. Such values never
        /// become links.
        /// </summary>
        private const string NULL_ATTRIBUTE_VALUE = "<null>";
        private const string PDXPLORER_URL = "http://www.viewer-tool.example/";
        private const string CLICK_SOURCE = "?s=pdxvwr41";
        private const string PDXPLORER_HELP_URL =
            PDXPLORER_URL + "pdxplorer-user-guide.htm" + CLICK_SOURCE;
        //
        private const string URL_CALVEVEL_STATUS_BAR = URL_CALVEVEL + CLICK_SOURCE;
        private const string URL_CALVEVEL = "http://www.plm-vendor.example/";

        // designer
        private System.ComponentModel.IContainer components = null;
#if WPF
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private OpenedFilesWPFUserControl openedFilesWPFUC;
#endif
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel mainTsStatusLbl;
        private SplitContainer mainSC;
        private Panel tsPanel;
        private ToolStrip mainTS;
        private ToolStripButton openFileTSB;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton backTSB;
        private ToolStripButton fwdTSB;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton findTSB;
        private ToolStripButton copyTSB;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton viewFileTSB;
        private ToolStripButton exportFileTSB;
        private ToolStripButton expGrpTSB;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton helpTSB;
        private TreeView navTv;
        private Label elemDetailsLbl;
        private Panel mainPnl;
        private ToolStripButton exportDataTSB;

        public CalveVelViewer(string[] args)
        {
            InitializeComponent();

#if WPF
            // set the delegate to handle the event when the close button is clicked 
            openedFilesWPFUC.OnCloseButtonClick += openedFilesWPFUC_OnCloseButtonClick;
#endif

            // load navigation tree view imagelist
            PDXComparerUIProcessor.LoadNavigationTreeViewImageList(navTv);

            // handle arguments if any
            LoadNoFileOpenedTreeView();
            // The placeholder tree built above provides the selected node that
            // EnableDisableToolStripButtons casts below, so that call must come first.
            SetSplitterDistance();
            SetStatusTextNoFilesOpened();
            EnableDisableToolStripButtons();
            // if a PDX file is passed as an argument
            if (args.Length > 0)
            {
                // Only the first command-line argument is opened. Further arguments are ignored.
                AddPackagesToCompare(args[0]);
            }
        }

        // private methods
        private void LoadNoFileOpenedTreeView()
        {
            // clear the nav tree view
            navTv.Nodes.Clear();

            string text = PDXComparerUIProcessor.GetUIText("NavTree", "Click folder above");
            PDXComparerTreeNode root = new PDXComparerTreeNode(text);
            navTv.Nodes.Add(root);

            root.ImageIndex =
                PDXComparerUIProcessor.GetImageIndex(navTv, "ArrowNW", 0);
            root.SelectedImageIndex = navTv.Nodes[0].ImageIndex;
            navTv.SelectedNode = root;
            ActiveControl = navTv;
        }

        private void SetStatusTextNoFilesOpened()
        {
            string tip = $"{Application.ProductName} {Application.ProductVersion} ©{Application.CompanyName}";
            SetStatusNormalText(tip);
        }

        /// <summary>
        /// Clamps the saved splitter position to Panel1MinSize, which is 100. A saved value below
        /// that, such as 0 before any save, gives 100.
        /// </summary>
        private void SetSplitterDistance()
        {
            if (Settings.Default.MainSplitterDistance < mainSC.Panel1MinSize)
            {
                mainSC.SplitterDistance = mainSC.Panel1MinSize;
            }
            else
            {
                mainSC.SplitterDistance = Settings.Default.MainSplitterDistance;
            }
        }

        // handle events
        private void openFileTSB_Click(object sender, EventArgs e)
        {
            // The last open folder is used only if it still exists; otherwise the dialog starts in
            // the user's Documents folder.
            OpenFileDialog of = new OpenFileDialog();
            if (Directory.Exists(Settings.Default.FileOpenFolder))
            {
                of.InitialDirectory = Settings.Default.FileOpenFolder;
            }
            else
            {
                var folderPath = Environment.GetFolderPath
                    (Environment.SpecialFolder.Personal);
                of.InitialDirectory = folderPath;
            }
            of.Filter = "PDX Files (*.pdx)|*.pdx|All Files (*.*)|*.*";  
            of.Title = PDXComparerUIProcessor.GetUIText("FileDialog", "Open PDX");
            if (of.ShowDialog() == DialogResult.OK)
            {
                // The folder is saved before loading, so it is remembered even if opening the
                // package fails.
                Settings.Default.FileOpenFolder = Path.GetDirectoryName(of.FileName);
                Settings.Default.Save();
                // The dialog is disposed before the potentially long load. Only the chosen file
                // name is used afterwards.
                of.Dispose();

                AddPackagesToCompare(of.FileName);
            }
            else
            {
                of.Dispose();
                return;
            }
        }

        /// <summary>
        /// Adds a package to the comparison and rebuilds the whole view from the returned master
        /// element. All buttons stay disabled while it loads.
        /// </summary>
        private void AddPackagesToCompare(string pdxFileName)
        {
            try
            {
                DisableAllToolStripButtons();
                navTv.Nodes.Clear();
                mainPnl.Controls.Clear();
#if WPF
                elementHost1.Visible = false;
#endif

                var messageTxt = PDXComparerUIProcessor.GetUIText("StatusBar", "Opening PDX");
                SetStatusNormalText(messageTxt);

                m_masterElement =
                    PDXComparerUIProcessor.AddPDXPackage(pdxFileName);
                m_log.Info(m_masterElement.ToString());

                BuildTreeView(m_masterElement);

                // set countOfNodes
                SetCountOfNodesStatusText(m_masterElement);

                //
                ResetBreadCrumbs(navTv.Nodes[0]);

                EnableDisableToolStripButtons();

            }
            catch (Exception exception)
            {
                if (m_log.IsErrorEnabled)
                {
                    m_log.Error("Exception occurred when opening file " 
                                + pdxFileName + " " + exception);
                }

                // On failure the message appears as error status, which keeps the rotating
                // messages from replacing it, and Open stays available for another package.
                SetStatusErrorText(exception.Message);
                openFileTSB.Enabled = true;
            }
        }

        private void DisableAllToolStripButtons()
        {
            openFileTSB.Enabled = false;
            backTSB.Enabled = false;
            fwdTSB.Enabled = false;
            findTSB.Enabled = false;
            copyTSB.Enabled = false;
            viewFileTSB.Enabled = false;
            exportFileTSB.Enabled = false;
            expGrpTSB.Enabled = false;
        }

        /// <summary>
        /// AfterSelect is detached while nodes are added, so building the tree does not rebuild the
        /// detail panel for each node. Detaching a handler that is not attached is a no-op, and
        /// detaching first also keeps repeated builds from stacking handlers.
        /// </summary>
        private void BuildTreeView(PDXComparerUIMasterElement masterElement)
        {
            // remove the after select event
            navTv.AfterSelect -= 
                navTv_AfterSelect;

            m_countOfNodes = 0;

            var pdxPackageElement = masterElement.PDXPackageElement;

            // Build PDX Package nodes
            TreeNode childNode1 = 
                BuildPDXPackageNodes(pdxPackageElement);
            childNode1.Expand();

            // Build other nodes
            TreeNode childNode2 =
                BuildTopLevelNodes(masterElement);
            childNode2.Expand();

            // Add child nodes to tree view
            navTv.Nodes.Add(childNode1);
            navTv.Nodes.Add(childNode2);

            // add the after select event after tree view is built
            navTv.AfterSelect += navTv_AfterSelect;

            // set the first tree node selected and focused
            // This runs after AfterSelect is reattached, so selecting the package node raises it
            // and fills the detail panel. The tree was cleared by the caller, so Nodes[0] is the
            // package node added above. It comes before the focus, because Mono's tree selects
            // on focus the node that was selected before its handle existed, when none is.
            navTv.SelectedNode = navTv.Nodes[0];
            navTv.Focus();
            ActiveControl = navTv;
        }


        private TreeNode BuildPDXPackageNodes(PDXComparerUIElement pdxPackageComparerElement)
        {
            var pdxNode = AddPDXPackageRootNode(pdxPackageComparerElement);

            SetTreeLoadProgressBar(pdxPackageComparerElement);

            var countOfChildren = pdxPackageComparerElement.CountOfChildren;
            for (int i = 0; i < countOfChildren; i++)
            {
                PDXComparerUIElement childElement = pdxPackageComparerElement.GetChildElementAt(i);
                AddPDXPackageChildNodes(pdxNode, childElement);
            }

            return pdxNode;
        }

        private PDXComparerTreeNode AddPDXPackageRootNode(PDXComparerUIElement pdxPackageComparerElement)
        {
            PDXComparerTreeNode rootNode = new PDXComparerTreeNode(pdxPackageComparerElement.ElementName);
            rootNode.TreeNodeElement = pdxPackageComparerElement;
            pdxPackageComparerElement.TreeNode = rootNode;
            rootNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(navTv, pdxPackageComparerElement.ElementName, 0);
            rootNode.SelectedImageIndex = rootNode.ImageIndex;
            return rootNode;
        }

        private void SetTreeLoadProgressBar(PDXComparerUIElement pdxPackageComparerElement)
        {
            string messageTxt = PDXComparerUIProcessor.GetUIText("StatusBar", "Progress {0} {1}");
            SetStatusNormalText(string.Format(messageTxt, ++m_countOfNodes, pdxPackageComparerElement.ElementName));
        }

        /// <summary>
        /// Adds one element and, recursively, all its descendants depth-first. Each node also
        /// advances the progress counter shown in the status bar.
        /// </summary>
        private void AddPDXPackageChildNodes(PDXComparerTreeNode rootNode, PDXComparerUIElement childElement)
        {
            var textOfNode = childElement.ElementDisplayName;
            PDXComparerTreeNode childNode = new PDXComparerTreeNode(textOfNode);

            // differences logging
            StringBuilder log = new StringBuilder();
            // Identifiers are logged once per opened package, in package order, to trace
            // differences between packages.
            if (childElement.ElementName == "Item")
            {
                var countOfFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int z = 0; z < countOfFiles; z++)
                {
                    var val = childElement.GetAttributeValueAt("itemUniqueIdentifier", z);
                    log.Append(val + " ");
                }

                m_log.Info("Building " + childElement.ElementName + " " + log);
            }

            if (childElement.ElementName == "BillOfMaterialItem")
            {
                var countOfFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int x = 0; x < countOfFiles; x++)
                {
                    var val = childElement.GetAttributeValueAt(
                        "billOfMaterialItemUniqueIdentifier", x);
                    log.Append(val + " ");
                }

                m_log.Info("Building " + childElement.ElementName + " " + log);
            }

            // The node is attached to its parent before its image is set, because the parent's
            // image index is passed to GetImageIndex.
            rootNode.Nodes.Add(childNode);
            SetTreeLoadProgressBar(childElement);
            childNode.TreeNodeElement = childElement;
            childElement.TreeNode = childNode;
            // Top-level items use the image key with the "_isTopLevel" suffix.
            if (childElement.IsTopLevelElement)
            {
                childNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(navTv,
                    childElement.ElementName + "_isTopLevel", rootNode.ImageIndex);
            }
            else
            {
                childNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(navTv, childElement.ElementName,
                    rootNode.ImageIndex);
            }

            childNode.SelectedImageIndex = childNode.ImageIndex;

            var isAnyAttributeValueDifferent =
                childElement.IsAnyAttributeValueDifferent();
            if (isAnyAttributeValueDifferent)
            {
                SetDifferentTreeNode(childNode);
            }

            var countOfChildren = childElement.CountOfChildren;
            for (int i = 0; i < countOfChildren; i++)
            {
                PDXComparerUIElement granChildElement = childElement.GetChildElementAt(i);
                AddPDXPackageChildNodes(childNode, granChildElement);
            }
        }

        private void SetDifferentTreeNode(PDXComparerTreeNode childNode)
        {
            childNode.ForeColor = ElementDifferentiatorProvider.GetForeColorFor(ElementDifferenceDepictor.TreeNode);
            childNode.NodeFont = ElementDifferentiatorProvider.GetFontFor(ElementDifferenceDepictor.TreeNode);
        }

        /// <summary>
        /// Builds the "Top-Level Items" folder, with one node per top-level element and its BOM
        /// structure beneath. The folder node has no element, so selecting it shows only its label.
        /// </summary>
        private TreeNode BuildTopLevelNodes(PDXComparerUIMasterElement masterElement)
        {
            var top = PDXComparerUIProcessor.GetUIText("NavTree", "Top-Level Items");
            PDXComparerTreeNode rootNode = new PDXComparerTreeNode(top);
            rootNode.IsTopLevelNode = true;
            rootNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(navTv, "Item_isTopLevel", 0);
            rootNode.SelectedImageIndex = rootNode.ImageIndex;

            // get top level elements from masterElement for multiple files and Build child nodes
            for (int i = 0; i < masterElement.CountOfTopLevelElements; i++)
            {
                var pdxTopLevelElement = masterElement.GetTopLevelElementAt(i);
                // differences logging
                int countOfFiles =
                        PDXComparerUIProcessor.CountOfOpenedFiles;
                StringBuilder sb = new StringBuilder();
                for (int z = 0; z < countOfFiles; z++)
                {
                    var val = pdxTopLevelElement.GetAttributeValueAt(
                        "itemUniqueIdentifier", z);
                    sb.Append(val + " ");
                }

                m_log.Info("Build Top Level Item " + pdxTopLevelElement.ElementName + " " + sb);

                PDXComparerTreeNode childNode = new PDXComparerTreeNode(pdxTopLevelElement.ElementDisplayName);
                childNode.IsTopLevelNode = true;
                if (masterElement.GetTopLevelElementAt(i).IsAnyAttributeValueDifferent())
                {
                    SetDifferentTreeNode(childNode);
                }
                // Only the node's element is set. The element's TreeNode keeps pointing at its
                // package-tree node, which row double-clicks navigate to.
                childNode.TreeNodeElement = masterElement.GetTopLevelElementAt(i);
                rootNode.Nodes.Add(childNode);
                childNode.ImageIndex =
                    PDXComparerUIProcessor.GetImageIndex(navTv, "Items", 0);
                childNode.SelectedImageIndex = childNode.ImageIndex;
                // build child nodes of top item (1st level)
                PopulateTopItemNodes(pdxTopLevelElement, childNode);
            }

            return rootNode;
        }

        /// <summary>
        /// Recursively adds each bill-of-material item under the given item's node. It then
        /// descends into the item whose itemUniqueIdentifier matches the BOM item's identifiers, so
        /// the tree follows the assembly structure across packages.
        /// </summary>
        private void PopulateTopItemNodes(PDXComparerUIElement pDXComparerUIElement, TreeNode bomNode)
        {
            m_log.Info("Building Top Item Nodes " + pDXComparerUIElement.ElementName);
            List<PDXComparerUIElement> billOfMaterialElements = pDXComparerUIElement.GetChildElementsByName("BillOfMaterial");
            var countOfBillOfMaterialElements = billOfMaterialElements.Count;
            for (int i = 0; i < countOfBillOfMaterialElements; i++)
            {
                PDXComparerUIElement billOfMaterailElement = billOfMaterialElements[i];
                List<PDXComparerUIElement> bomItemElements = billOfMaterailElement.GetChildElementsByName("BillOfMaterialItem");
                var countOfBomItemElements = bomItemElements.Count;
                for (int j = 0; j < countOfBomItemElements; j++)
                {
                    PDXComparerUIElement bomItemElement = bomItemElements[j];
                    PDXComparerTreeNode childNode = new PDXComparerTreeNode(bomItemElement.ElementDisplayName);
                    // Every node in this subtree is flagged top-level, which keeps data export
                    // disabled for it.
                    childNode.IsTopLevelNode = true;

                    // differences logging
                    int countOfFiles =
                        PDXComparerUIProcessor.CountOfOpenedFiles;
                    StringBuilder sb = new StringBuilder();
                    for (int z = 0; z < countOfFiles; z++)
                    {
                        var val = bomItemElement.GetAttributeValueAt(
                            "billOfMaterialItemUniqueIdentifier", z);
                        sb.Append(val + " ");
                    }

                    m_log.Info("Building Top Level " + bomItemElement.ElementName + " " + sb);

                    if (bomItemElement.IsAnyAttributeValueDifferent())
                    {
                        SetDifferentTreeNode(childNode);
                    }

                    childNode.TreeNodeElement = bomItemElement;
                    bomNode.Nodes.Add(childNode);
                    childNode.ImageIndex =
                        PDXComparerUIProcessor.GetImageIndex(navTv, billOfMaterailElement.ElementName, bomNode.ImageIndex);
                    childNode.SelectedImageIndex = childNode.ImageIndex;
                    // Build further nodes
                    List<string>
                        achievedUniqueIdentifiers = bomItemElement.GetAllAttributeValuesOfAttribute("billOfMaterialItemUniqueIdentifier");
                    PDXComparerUIElement itemElement =
                        PDXComparerUIProcessor.GetItemElementByItemUniqueItdentifer("itemUniqueIdentifier",
                            achievedUniqueIdentifiers);
                    // we may not have an item element if the user has filtered the export
                    if (itemElement != null)
                    {
                        // recurse
                        PopulateTopItemNodes(itemElement, childNode);
                    }

                }
            }
        }

        private void ResetBreadCrumbs(TreeNode treeNode)
        {
            m_breadCrumb.Clear();
            m_breadCrumb.Add(treeNode);
            SetBreadcrumbUI();
        }

        private void SetBreadcrumbUI()
        {
            fwdTSB.Enabled = m_breadCrumb.EnableForward;
            backTSB.Enabled = m_breadCrumb.EnableBack;
            backTSB.Visible = false;
            if (m_breadCrumb.PreviousNode == null)
            {
                backTSB.ToolTipText = "";
            }
            else
            {
                backTSB.ToolTipText = LimitLength(m_breadCrumb.PreviousNode.Text, 100);
            }


            backTSB.Visible = true;
            fwdTSB.Visible = false;
            if (m_breadCrumb.NextNode == null)
            {
                fwdTSB.ToolTipText = "";
            }
            else
            {
                fwdTSB.ToolTipText = LimitLength(m_breadCrumb.NextNode.Text, 100);
            }

            fwdTSB.Visible = true;
        }

        /// <summary>
        /// Longer text is cut to maxLength - 3 characters, trimmed and followed by " …", so the
        /// result is at most maxLength - 1 characters long. Example: 150 characters with a limit of
        /// 100 give at most 97 characters plus " …". maxLength must be at least 3.
        /// </summary>
        private string LimitLength(string fullText, int maxLength)
        {
            if (fullText.Length > maxLength)
            {
                return fullText.Substring(0, maxLength - 3).Trim() + " …";
            }

            return fullText;
        }

        private void SetCountOfNodesStatusText(PDXComparerUIMasterElement masterElement)
        {
            string itemWord;
            // The singular is used only for exactly one item; zero and more use the plural.
            if (masterElement.CountOfTopLevelElements == 1)
            {
                itemWord = "Item";
            }
            else
            {
                itemWord = "Items";
            }

            string messageTxt = PDXComparerUIProcessor.GetUIText("StatusBar", "Result {0} {1} {2} {3}");
            SetStatusNormalText(string.Format(messageTxt, masterElement.CountOfElements(), masterElement.CountOfTopLevelElements,
                itemWord, PDXComparerUIProcessor.GetPDXGenerator()));
        }

        private void navTv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            mainPnl.Controls.Clear();

            TreeNode treeNode = e.Node;
            PDXComparerTreeNode comparerNode = (PDXComparerTreeNode)treeNode;
            var comparerElement = comparerNode.TreeNodeElement;
            // this is a folder node
            if (comparerElement == null)
            {
                // Folder nodes have no element. They show only their label, disable data export
                // and are not recorded in the breadcrumb.
                elemDetailsLbl.Text = comparerNode.Text;
                exportDataTSB.Enabled = false;
                return;
            }

            var childControl = BuildMainPanelContent(comparerElement);
            mainPnl.Controls.Add(childControl);

            // set breadcrumbs
            m_breadCrumb.Add(treeNode);
            SetBreadcrumbUI();

            // set tool strip enabled
            EnableDisableToolStripButtons();

            // set main details label
            elemDetailsLbl.Text = comparerElement.ElementDisplayName;
#if WPF
            elementHost1.Visible = true;
#endif
        }

        /// <summary>
        /// The panel layout is chosen from the DTD definition, not from the instance. Attributes
        /// and children give tabs, attributes alone give one grid, and children alone give child
        /// tabs.
        /// </summary>
        private Control BuildMainPanelContent(PDXComparerUIElement selectedElement)
        {
            var standardInstanceElement = selectedElement.StandardInstanceElement;
            var standardDTDElement = standardInstanceElement.IPC257xStandardDTDElement;
            var countOfAttributes = standardDTDElement.IPC257xStandardDTDAttributes.Count;
            var countOfChildElements = standardDTDElement.IPC257xStandardDTDChildElements.Count;
            // When both counts are zero, none of the branches returns, and the exception below is
            // reached.
            if (countOfAttributes > 0 && countOfChildElements > 0)
            {
                return BuildMainPanelContentOfElementHavingAttributesAndChildren(selectedElement);
            }
            else if (countOfAttributes > 0)
            {
                return BuildMainPanelContentOfElementHavingAttributes(selectedElement);
            }
            else
            {
                if (countOfChildElements > 0)
                {
                    // build tabs when an element has child elements
                    Control childElementTabControl =
                        BuildMainPanelContentOfElementHavingChildrenOnly(selectedElement);
                    return childElementTabControl;
                }
            }

            // A DTD element with neither attributes nor children throws. The exception is not
            // caught in the AfterSelect handler that calls this method.
            throw new ApplicationException($"Element {selectedElement.ElementName} does not have children and attributes");
        }

        private Control BuildMainPanelContentOfElementHavingAttributesAndChildren(PDXComparerUIElement selectedElement)
        {
            var tabControlElements = BuildTabControl();

            // attributes
            var standardInstanceElement = selectedElement.StandardInstanceElement;
            var standardDTDElement = standardInstanceElement.IPC257xStandardDTDElement;
            // A tab is added only when both the DTD allows it and the instance has content, so the
            // tab control can end up with no pages.
            if (standardDTDElement.IPC257xStandardDTDAttributes.Count > 0 && selectedElement.HasAttributes)
            {
                var attributesTabPage = BuildMainPanelContentOfElementHavingAttributesAndChildrenAttributesTabPage(selectedElement);
                tabControlElements.TabPages.Add(attributesTabPage);
            }

            // child elements
            if (standardDTDElement.IPC257xStandardDTDChildElements.Count > 0 && selectedElement.HasChildren)
            {
                // build tabs when an element having attributes has also child elements
                var childElementTabPages = BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementsTabPages(selectedElement);
                tabControlElements.TabPages.AddRange(childElementTabPages.ToArray());
            }

            return tabControlElements;
        }


        private TabControl BuildTabControl()
        {
            TabControl tabControlElements = new TabControl();
            tabControlElements.Dock = DockStyle.Fill;
            return tabControlElements;
        }

        private PDXComparerTabPage BuildMainPanelContentOfElementHavingAttributesAndChildrenAttributesTabPage(PDXComparerUIElement selectedElement)
        {

            PDXComparerTabPage attributesTab = BuildRowHeaderAttributesContentPDXComparerTabPage(selectedElement);
            DataGridView attributesDataGridView = BuildRowHeaderAttributesDataGridView(selectedElement);
            attributesTab.Controls.Add(attributesDataGridView);
            return attributesTab;
        }

        private PDXComparerTabPage BuildRowHeaderAttributesContentPDXComparerTabPage(PDXComparerUIElement selectedElement)
        {
            var abs = new PDXComparerTabPage();
            abs.Text = "General";
            abs.PDXComparerTabPageElement = selectedElement;
            abs.ContentType =
                PDXComparerTabPageContentType.Attribute;
            return abs;
        }

        private DataGridView BuildRowHeaderAttributesDataGridView(PDXComparerUIElement selectedElement)
        {
            DataGridView dgv = CreateRowHeaderAttributesDataGridView();
            var column = CreateRowHeaderAttributesDataGridViewNameColumn();
            dgv.Columns.Add(column);
            var columns = 
                BuildRowHeaderAttributesDataGridViewValueColumns();
            dgv.Columns.AddRange(columns.ToArray());
            bool addCellContentClick;
            var rows = BuildRowHeaderAttributesDataGridViewValueRows(selectedElement, out addCellContentClick);
            if (addCellContentClick)
            {
                 // The content-click handler is attached once per grid, and only when the grid
                 // contains a link cell.
                 dgv.CellContentClick += 
                     dgv_CellContentClick;
            }
            // Columns are added before the rows, because each row already carries one cell per
            // column.
            dgv.Rows.AddRange(rows.ToArray());
            return dgv;
        }

        private DataGridView CreateRowHeaderAttributesDataGridView()
        {
            DataGridView dgv = new DataGridView();
            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.CellDoubleClick +=
                dgv_CellDoubleClick;
            dgv.CellClick +=
                    dgv_CellClick;
            return dgv;
        }

        private DataGridViewColumn CreateRowHeaderAttributesDataGridViewNameColumn()
        {
            var nameColumn = new DataGridViewTextBoxColumn();
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            nameColumn.HeaderText = "Name";
            nameColumn.DefaultCellStyle.BackColor = Color.LightGray;
            return nameColumn;
        }

        private List<DataGridViewColumn> BuildRowHeaderAttributesDataGridViewValueColumns()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            var countOfOpenedPackages = PDXComparerUIProcessor.GetOpenedPDXPackageFiles().Count();
            for (int i = 0; i < countOfOpenedPackages; i++)
            {
                var pdxPackageFileName = PDXComparerUIProcessor.GetFileNameAt(i);
                var valueColumn = new DataGridViewTextBoxColumn();
                valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                valueColumn.HeaderText = pdxPackageFileName;
                columns.Add(valueColumn);
            }

            return columns;
        }

        /// <summary>
        /// Produces one row per DTD attribute in DTD order, including attributes the element does
        /// not carry. Each row has a name cell plus one value cell per opened package, matching the
        /// columns built above. The out flag reports whether any link cell was created.
        /// </summary>
        private List<PDXComparerDataGridViewRow> BuildRowHeaderAttributesDataGridViewValueRows(PDXComparerUIElement
            selectedElement, out bool addCellContentClick)
        {
            addCellContentClick = false;
            List<PDXComparerDataGridViewRow> rows = new List<PDXComparerDataGridViewRow>();
            var standardInstanceElement = selectedElement.StandardInstanceElement;
            var standardDtdElement = standardInstanceElement.IPC257xStandardDTDElement;
            IPC257xStandardDTDAttributes standardDtdAttributes = standardDtdElement.IPC257xStandardDTDAttributes;
            foreach (IPC257xStandardDTDAttribute standardDtdAttribute in standardDtdAttributes)
            {
                PDXComparerDataGridViewRow row = new PDXComparerDataGridViewRow();
                row.GridViewRowElement = selectedElement;
                var attributeName = standardDtdAttribute.AttributeName;
                var attributeDisplayName = standardDtdAttribute.AttributeDisplayName;
                DataGridViewCell nameCell = new DataGridViewTextBoxCell();
                nameCell.Value = attributeDisplayName;
                nameCell.ToolTipText = attributeName;
                PDXComparerUIAttribute attribute = selectedElement.GetAttributeByName(attributeName);
                if (attribute != null)
                {
                    if (attribute.IsAnyAttributeValueDifferent())
                    {
                        SetAttributeNameDifferent(nameCell);
                    }

                    // Attributes the processor reports as uninteresting are greyed in both the
                    // name and value cells.
                    if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                    {
                        nameCell.Style.ForeColor = Color.DarkGray;
                    }
                }
                row.Cells.Add(nameCell);
                var countOutput = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int i = 0; i < countOutput; i++)
                {
                    DataGridViewCell valueCell = null;
                    var attributeValue = selectedElement.GetAttributeValueAt(attributeName, i);
                    // Only the resource-identifier attribute becomes a clickable link, and only
                    // when its value is not the "<null>" placeholder. A placeholder is shown as
                    // plain text.
                    if (attributeName == UNIVERSAL_RESOURCE_IDENTIFIER && attributeValue != NULL_ATTRIBUTE_VALUE)
                    {
                        valueCell = AddAttributesDataGridViewLinkCell(selectedElement, i, attributeValue);
                        addCellContentClick = true;
                    }
                    else
                    {
                        valueCell = new DataGridViewTextBoxCell();
                    }

                    valueCell.Value = attributeValue;
                    if (attribute != null && PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                    {
                        valueCell.Style.ForeColor = Color.DarkGray;
                    }

                    row.Cells.Add(valueCell);
                }

                rows.Add(row);
            }

            return rows;
        }

        private DataGridViewCell AddAttributesDataGridViewLinkCell(PDXComparerUIElement comparerUIElement,
            int valueNo, string attributeValue)
        {
            PDXComparerDataGridViewLinkCell valueCell = new PDXComparerDataGridViewLinkCell();
            valueCell.UniversalResourceIdentifier = attributeValue;
            valueCell.FileIdentifier = comparerUIElement.GetAttributeValueAt("fileIdentifier", valueNo);
            valueCell.PDXPackageDirectory = PDXComparerUIProcessor.
                GetPDXPackageTempDirectoryAt(valueNo);
            valueCell.ReferenceName = comparerUIElement.GetAttributeValueAt("referenceName", valueNo);
            return valueCell;
        }

        private List<PDXComparerTabPage> BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementsTabPages(PDXComparerUIElement selectedElement)
        {
            List<PDXComparerTabPage> tabPages = new List<PDXComparerTabPage>();

            // add tabs for child elements
            var standardInstanceElement = selectedElement.StandardInstanceElement;
            var standardDtdElement = standardInstanceElement.IPC257xStandardDTDElement;
            var standardDtdChildElements = standardDtdElement.IPC257xStandardDTDChildElements;
            foreach (IPC257xStandardDTDChildElement standardDtdChildElement in standardDtdChildElements)
            {
                var childElementName = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;
                var childElements = selectedElement.GetChildElementsByName(childElementName);
                if (childElements.Count > 0)
                {
                    var childElementTabPage = BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPage(standardDtdChildElement,  selectedElement);
                    tabPages.Add(childElementTabPage);
                }
                
            }

            return tabPages;
        }

        private PDXComparerTabPage BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPage(
            IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement)
        {
            PDXComparerTabPage childElementTabPage = new PDXComparerTabPage();
            childElementTabPage.Text = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;
            childElementTabPage.ContentType =
                PDXComparerTabPageContentType.ChildElement;
            var childTabControl =
                BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContent(
                    standardDtdChildElement, selectedElement);
            childElementTabPage.Controls.Add(childTabControl);
            return childElementTabPage;
        }

        private Control BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContent(
            IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement)
         {
             // Attributes take precedence over child elements. When the DTD element has neither,
             // null is returned, and adding a null control to the tab page is ignored, leaving the
             // tab empty.
             Control childTabControl = null;
             var attributesCount = standardDtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes.Count;
             var childrenCount = standardDtdChildElement.IPC257xStandardDTDElement
                 .IPC257xStandardDTDChildElements.Count;
             if (attributesCount > 0)
             {
                 childTabControl =
                     BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithAttributes(
                         standardDtdChildElement, selectedElement);
                 return childTabControl;
             }
             else if (childrenCount > 0)
             {
                 childTabControl =
                     BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithChildren(
                         standardDtdChildElement, selectedElement);
                 return childTabControl;
             }

             return childTabControl;
         }

        private Control BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithAttributes(
            IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement)
        {
            Control childTabControl = null;
            string elementName = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;
            string[] summaryAttributes = PDXComparerUIProcessor.GetSummaryAttributesOfElement(elementName);
            if (summaryAttributes == null)
            {
                childTabControl =
                    BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithAllAttributes(
                        standardDtdChildElement, selectedElement);
            }
            else
            {
                childTabControl =
                    BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithSummaryAttributes(
                        standardDtdChildElement, selectedElement);
            }

            return childTabControl;
        }

        private Control
            BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithAllAttributes(
                IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement)
        {
            return BuildDataGridViewWithAllAttributesAsColumnHeaders(standardDtdChildElement, selectedElement);
        }

        private DataGridView BuildDataGridViewWithAllAttributesAsColumnHeaders(IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement)
        {
            DataGridView dgv = CreateDataGridViewWithAllAttributesAsColumnHeaders();
            var dataGridViewsColumns = 
                BuildDataGridViewWithAllAttributesAsColumnHeadersColumns(standardDtdChildElement, selectedElement);
            dgv.Columns.AddRange(dataGridViewsColumns.ToArray());

            bool addCellContentClick = false;
            var rows = BuildDataGridViewWithAllAttributesAsColumnHeadersRows(standardDtdChildElement, selectedElement,
                out addCellContentClick, dgv);
            dgv.Rows.AddRange(rows.ToArray());
            if (addCellContentClick)
            {
                    dgv.CellContentClick +=
                        dgv_CellContentClick;
            }

            return dgv;
        }

        private DataGridView CreateDataGridViewWithAllAttributesAsColumnHeaders()
        {
            DataGridView dgv = new DataGridView();
            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.RowHeadersVisible = true;
            dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dgv.EnableHeadersVisualStyles = false;
            dgv.CellDoubleClick +=
                dgv_CellDoubleClick;
            dgv.CellClick +=
                dgv_CellClick;
            return dgv;
        }

        private List<DataGridViewColumn> BuildDataGridViewWithAllAttributesAsColumnHeadersColumns(
            IPC257xStandardDTDChildElement standardDtdChildElement,
            PDXComparerUIElement selectedElement)
        {
            List<DataGridViewColumn> dataGridViewsColumns = new List<DataGridViewColumn>();
            IPC257xStandardDTDAttributes standardDtdChildElementAttributes =
                standardDtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes;
            foreach (IPC257xStandardDTDAttribute childAttribute in standardDtdChildElementAttributes)
            {
                DataGridViewColumn childAttributesCell = new DataGridViewTextBoxColumn();
                childAttributesCell.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                var childAttributeName = childAttribute.AttributeName;
                var childAttributeDisplayName = childAttribute.AttributeDisplayName;
                childAttributesCell.HeaderText = childAttributeDisplayName;
                childAttributesCell.ToolTipText = childAttributeName;
                dataGridViewsColumns.Add(childAttributesCell);
            }

            return dataGridViewsColumns;
        }

        private List<PDXComparerDataGridViewRow> BuildDataGridViewWithAllAttributesAsColumnHeadersRows(
            IPC257xStandardDTDChildElement standardDtdChildElement,
 PDXComparerUIElement selectedElement, out bool addCellContentClick, DataGridView dgv)
        {
            addCellContentClick = false;
            List<PDXComparerDataGridViewRow> rows = new List<PDXComparerDataGridViewRow>();
            var childElementName = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;
            var childElements = selectedElement.GetChildElementsByName(childElementName);
            foreach (PDXComparerUIElement childElement in childElements)
            {
                var countOfFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int j = 0; j < countOfFiles; j++)
                {
                    PDXComparerDataGridViewRow childRow = new PDXComparerDataGridViewRow();
                    childRow.GridViewRowElement = childElement;
                    // With a single package, the row header is left blank instead of repeating the
                    // one file name.
                    if (countOfFiles == 1)
                    {
                        childRow.HeaderCell.Value = string.Empty;
                    }
                    else
                    {
                        childRow.HeaderCell.Value = PDXComparerUIProcessor.GetFileNameAt(j);
                    }

                    var isAnyAttributeValueDifferent = childElement.IsAnyAttributeValueDifferent();
                    if (isAnyAttributeValueDifferent)
                    {
                        SetDifferentDataGridViewRow(childRow);
                    }
                    IPC257xStandardDTDAttributes standardDtdChildElementAttributes =
                        standardDtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes;
                    foreach (IPC257xStandardDTDAttribute standardDtdChildElementAttribute in standardDtdChildElementAttributes)
                    {
                        var childAttributeName = standardDtdChildElementAttribute.AttributeName;
                        DataGridViewCell valueCell = null;
                        var childAttributeValue = childElement.GetAttributeValueAt(childAttributeName, j);
                        if (childAttributeName == UNIVERSAL_RESOURCE_IDENTIFIER && childAttributeValue != NULL_ATTRIBUTE_VALUE)
                        {
                            valueCell = AddAttributesDataGridViewLinkCell(childElement, j, childAttributeValue);
                            addCellContentClick = true;
                        }
                        else
                        {
                            valueCell = new DataGridViewTextBoxCell();
                        }

                        valueCell.Value = childAttributeValue;
                        childRow.Cells.Add(valueCell);
                        // Cells are added in the same attribute order the columns were built in,
                        // so a cell's index equals its column's index. Reordering either list
                        // would style the wrong column.
                        var index = childRow.Cells.IndexOf(valueCell);
                        var column = dgv.Columns[index];
                        PDXComparerUIAttribute attribute = childElement.GetAttributeByName(childAttributeName);
                        if (attribute != null)
                        {
                            if (attribute.IsAnyAttributeValueDifferent())
                            {
                                SetDifferentDataGridViewColumnHeader(column);
                            }
                            if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                            {
                                // The column style is reapplied for every row. One matching
                                // attribute is enough to mark the whole column.
                                column.DefaultCellStyle.ForeColor = Color.DarkGray;
                            }
                        }
                    }

                    rows.Add(childRow);
                }
            }

            return rows;
        }

        private Control
            BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithSummaryAttributes(
                IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement)
        {
            var parentElementName = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;
            var summaryAttributes =
                PDXComparerUIProcessor.GetSummaryAttributesOfElement(parentElementName);
            var summaryStandardDtdAttributes = new List<IPC257xStandardDTDAttribute>();
            foreach (var summaryAttribute in summaryAttributes)
            {
                var standardDtdAttribute = standardDtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes[summaryAttribute];
                summaryStandardDtdAttributes.Add(standardDtdAttribute);
            }

            var sc = new SplitContainer();
            sc.Dock = DockStyle.Fill;
            sc.Orientation = Orientation.Horizontal;
            var dgv = 
                BuildDataGridViewOfSummaryAttributes(standardDtdChildElement, selectedElement, 
                    summaryStandardDtdAttributes, sc);
            sc.Panel1.Controls.Add(dgv);
            return sc;
        }

        private DataGridView BuildDataGridViewOfSummaryAttributes(IPC257xStandardDTDChildElement standardDtdChildElement, PDXComparerUIElement selectedElement, List<IPC257xStandardDTDAttribute> summaryStandardDtdAttributes, SplitContainer sc)
        {
            DataGridView dgv =
                CreateDataGridViewOfSummaryAttributesDataGridView();

            var columns =
                BuildDataGridViewOfSummaryAttributesColumns(standardDtdChildElement, selectedElement, 
                    summaryStandardDtdAttributes, sc);
            dgv.Columns.AddRange(columns.ToArray());

            bool addCellContentClick = false;
            var rows =
                BuildDataGridViewOfSummaryAttributesRows(standardDtdChildElement, selectedElement, summaryStandardDtdAttributes, sc, out addCellContentClick, dgv);
            dgv.Rows.AddRange(rows.ToArray());

            if (addCellContentClick)
            {
                    dgv.CellContentClick +=
                        dgv_CellContentClick;
            }

            // Rows is never empty here. This tab is built only when at least one child element
            // exists, and each element yields one row per opened package. Selecting the first row
            // raises SelectionChanged, which fills the lower pane with that row's attributes.
            dgv.Rows[0].Selected = true;

            return dgv;
        }

        private DataGridView CreateDataGridViewOfSummaryAttributesDataGridView()
        {
            DataGridView dgv = new DataGridView();
            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.RowHeadersVisible = true;
            dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.CellClick +=
                dgv_CellClick;
            dgv.CellDoubleClick +=
                dgv_CellDoubleClick;
            dgv.SelectionChanged +=
                dgv_SelectionChanged;
            return dgv;
        }

        private List<DataGridViewColumn> BuildDataGridViewOfSummaryAttributesColumns(
            IPC257xStandardDTDChildElement childStandardDtdElement,
            PDXComparerUIElement selectedElement, List<IPC257xStandardDTDAttribute> summaryStandardDtdAttributes, SplitContainer sc)
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            foreach (IPC257xStandardDTDAttribute summaryStandardDtdAttribute in summaryStandardDtdAttributes)
            {
                var summaryAttributeName = summaryStandardDtdAttribute.AttributeName;
                var summaryAttributeDisplayName = summaryStandardDtdAttribute.AttributeDisplayName;
                DataGridViewColumn column = new DataGridViewTextBoxColumn();
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                column.HeaderText = summaryAttributeDisplayName;
                column.ToolTipText = summaryAttributeName;
                columns.Add(column);
            }

            return columns;
        }

        private List<PDXComparerDataGridViewRow> BuildDataGridViewOfSummaryAttributesRows(
            IPC257xStandardDTDChildElement standardDtdChildElement, 
            PDXComparerUIElement selectedElement, 
            List<IPC257xStandardDTDAttribute> summaryStandardDtdAttributes, 
            SplitContainer sc, out bool addCellContentClick, DataGridView dgv)
        {
            addCellContentClick = false;
            List<PDXComparerDataGridViewRow> rows = new List<PDXComparerDataGridViewRow>();
            var childElementName = standardDtdChildElement.IPC257xStandardDTDElement.ElementName;
            var childElements = selectedElement.GetChildElementsByName(childElementName);
            foreach (PDXComparerUIElement childElement in childElements)
            {
                var countOfFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int i = 0; i < countOfFiles; i++)
                {
                    var fileName = PDXComparerUIProcessor.GetFileNameAt(i);
                    PDXComparerDataGridViewRow childRow = new PDXComparerDataGridViewRow();
                    childRow.ContainingSplitContainer = sc;
                    childRow.GridViewRowElement = childElement;
                    if (countOfFiles == 1)
                    {
                        childRow.HeaderCell.Value = String.Empty;
                    }
                    else
                    {
                        childRow.HeaderCell.Value = fileName;
                    }

                    var isAnyAttributeValueDifferent = childElement.IsAnyAttributeValueDifferent();
                    if (isAnyAttributeValueDifferent)
                    {
                        SetDifferentDataGridViewRow(childRow);
                    }
                    foreach (IPC257xStandardDTDAttribute summaryStandardDtdAttribute in
                        summaryStandardDtdAttributes)
                    {
                        DataGridViewCell valueCell = null;
                        var childAttributeName = summaryStandardDtdAttribute.AttributeName;
                        var childAttributeValue = childElement.GetAttributeValueAt(childAttributeName, i);

                        if (childAttributeName == UNIVERSAL_RESOURCE_IDENTIFIER && childAttributeValue != NULL_ATTRIBUTE_VALUE)
                        {
                            valueCell = AddAttributesDataGridViewLinkCell(childElement, i, childAttributeValue);
                            addCellContentClick = true;
                        }
                        else
                        {
                            valueCell = new DataGridViewTextBoxCell();
                        }

                        valueCell.Value = childAttributeValue;

                        childRow.Cells.Add(valueCell);
                        // Columns follow the summary attribute order, the same order as the cells,
                        // so the cell index locates its column.
                        var index = childRow.Cells.IndexOf(valueCell);
                        var column = dgv.Columns[index];
                        PDXComparerUIAttribute attribute = childElement.GetAttributeByName(childAttributeName);
                        if (attribute != null)
                        {
                            if (attribute.IsAnyAttributeValueDifferent())
                            {
                                SetDifferentDataGridViewColumnHeader(column);
                            }

                            if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                            {
                                column.DefaultCellStyle.ForeColor = Color.DarkGray;
                            }
                        }
                    }

                    rows.Add(childRow);
                }
            }

            return rows;
        }

        private Control
            BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementTabPageContentWithChildren(
                IPC257xStandardDTDChildElement standardDtdChildElement, 
                PDXComparerUIElement selectedElement)
        {
            TabControl childTabControl = BuildTabControl();
            var grandChildIPC257XElements =
                standardDtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDChildElements;
            foreach (IPC257xStandardDTDChildElement grandChildIPC257XElement in grandChildIPC257XElements)
            {
                var grandChildElementName = grandChildIPC257XElement.IPC257xStandardDTDElement.ElementName;
                var rowHeaderTabElements =  selectedElement.GetChildElementsByName(
                    standardDtdChildElement.IPC257xStandardDTDElement.ElementName);
                // Grandchild tabs list only the first child element's grandchildren. The caller
                // creates this tab only when at least one child element exists, so index 0 is
                // present.
                var grandChildElements = rowHeaderTabElements[0].GetChildElementsByName(grandChildElementName);
                if (grandChildElements.Count > 0)
                {
                    PDXComparerTabPage grandChildTabPage = new PDXComparerTabPage();
                    grandChildTabPage.Text = grandChildElementName;
                    grandChildTabPage.ContentType =
                        PDXComparerTabPageContentType.ChildElement;
                    var grandChildTabControl =
                        BuildChildElementTabPageContent(grandChildIPC257XElement, grandChildElements);
                    grandChildTabPage.Controls.Add(grandChildTabControl);
                    childTabControl.TabPages.Add(grandChildTabPage);
                }
            }

            return childTabControl;
        }

        private Control BuildChildElementTabPageContent(
            IPC257xStandardDTDChildElement dtdChildElement, List<PDXComparerUIElement> childElements)
        {
            Control grandChildTabControl = null;
            string elementName = dtdChildElement.IPC257xStandardDTDElement.ElementName;
            string[] summaryAttributes = PDXComparerUIProcessor.GetSummaryAttributesOfElement(elementName);
            if (summaryAttributes == null)
            {
                grandChildTabControl = BuildChildElementTabPageContentWithAllAttributes(dtdChildElement, childElements);
            }
            else
            {
                grandChildTabControl = BuildChildElementTabPageContentWithSummaryAttributes(dtdChildElement, childElements, summaryAttributes);
            }

            return grandChildTabControl;
        }

        private Control
            BuildChildElementTabPageContentWithAllAttributes(
                IPC257xStandardDTDChildElement dtdChildElement, List<PDXComparerUIElement> childElements)
        {
            DataGridView grandChildDataGridView = BuildChildElementTabPageContentWithAllAttributesDataGridView();
            var columns = 
                BuildChildElementTabPageContentWithAllAttributesDataGridViewColumns(dtdChildElement, childElements);
            grandChildDataGridView.Columns.AddRange(columns.ToArray());

            bool addCellContentClick = false;
            var rows = 
                BuildChildElementTabPageContentWithAllAttributesRows(dtdChildElement, childElements, 
                    out addCellContentClick, grandChildDataGridView);
            grandChildDataGridView.Rows.AddRange(rows.ToArray());
            if (addCellContentClick)
            {
                grandChildDataGridView.CellContentClick +=
                    dgv_CellContentClick;
            }

            return grandChildDataGridView;
        }

        private DataGridView BuildChildElementTabPageContentWithAllAttributesDataGridView()
        {
            DataGridView grandChildDataGridView = new DataGridView();
            grandChildDataGridView.Dock = DockStyle.Fill;
            grandChildDataGridView.ReadOnly = true;
            grandChildDataGridView.AllowUserToDeleteRows = false;
            grandChildDataGridView.AllowUserToAddRows = false;
            grandChildDataGridView.RowHeadersVisible = true;
            grandChildDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grandChildDataGridView.EnableHeadersVisualStyles = false;
            grandChildDataGridView.CellClick +=
                dgv_CellClick;
            grandChildDataGridView.CellDoubleClick +=
                dgv_CellDoubleClick;
            return grandChildDataGridView;
        }

        private List<DataGridViewColumn>  BuildChildElementTabPageContentWithAllAttributesDataGridViewColumns(IPC257xStandardDTDChildElement dtdChildElement, 
            List<PDXComparerUIElement> childElements)
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            var grandChildAttributes =
                dtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes;
            foreach (IPC257xStandardDTDAttribute grandChildAttribute in grandChildAttributes)
            {
                DataGridViewColumn grandChildAttributeCell = new DataGridViewTextBoxColumn();
                grandChildAttributeCell.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                var grandChildAttributeName = grandChildAttribute.AttributeName;
                var grandChildAttributeDisplayName = grandChildAttribute.AttributeDisplayName;
                grandChildAttributeCell.HeaderText = grandChildAttributeDisplayName;
                grandChildAttributeCell.ToolTipText = grandChildAttributeName;
                columns.Add(grandChildAttributeCell);
            }
            return columns;
        }

        private List<PDXComparerDataGridViewRow>
            BuildChildElementTabPageContentWithAllAttributesRows(
                IPC257xStandardDTDChildElement dtdChildElement, List<PDXComparerUIElement> childElements,
            out bool addCellContentClick, DataGridView dgv)
        {
            addCellContentClick = false;
            List<PDXComparerDataGridViewRow> rows = new List<PDXComparerDataGridViewRow>();
            foreach (PDXComparerUIElement childElement in childElements)
            {
                var countOfFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int i = 0; i < countOfFiles; i++)
                {
                    PDXComparerDataGridViewRow grandChildDataGridViewRow = new PDXComparerDataGridViewRow();
                    grandChildDataGridViewRow.GridViewRowElement = childElement;
                    if (countOfFiles == 1)
                    {
                        grandChildDataGridViewRow.HeaderCell.Value = string.Empty;
                    }
                    else
                    {
                        grandChildDataGridViewRow.HeaderCell.Value = PDXComparerUIProcessor.GetFileNameAt(i);
                    }

                    var isAnyAttributeValueDifferent = childElement.IsAnyAttributeValueDifferent();
                    if (isAnyAttributeValueDifferent)
                    {
                        SetDifferentDataGridViewRow(grandChildDataGridViewRow);
                    }

                    var grandChildAttributes =
                        dtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes;
                    foreach (IPC257xStandardDTDAttribute grandChildAttribute in grandChildAttributes)
                    {
                        var grandChildAttributeName = grandChildAttribute.AttributeName;
                        DataGridViewCell valueCell = null;
                        var grandChildAttributeValue = childElement.GetAttributeValueAt(grandChildAttributeName, i);
                        if (grandChildAttributeName == UNIVERSAL_RESOURCE_IDENTIFIER && grandChildAttributeValue != NULL_ATTRIBUTE_VALUE)
                        {
                            valueCell = AddAttributesDataGridViewLinkCell(childElement, i, grandChildAttributeValue);
                            addCellContentClick = true;
                        }
                        else
                        {
                            valueCell = new DataGridViewTextBoxCell();
                        }

                        valueCell.Value = grandChildAttributeValue;

                        grandChildDataGridViewRow.Cells.Add(valueCell);
                        // The cell index matches the column index because both follow the DTD
                        // attribute order.
                        var index = grandChildDataGridViewRow.Cells.IndexOf(valueCell);
                        var column = dgv.Columns[index];
                        PDXComparerUIAttribute attribute = childElement.GetAttributeByName(grandChildAttributeName);
                        if (attribute != null)
                        {
                            if (attribute.IsAnyAttributeValueDifferent())
                            {
                                SetDifferentDataGridViewColumnHeader(column);
                            }

                            if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                            {
                                column.DefaultCellStyle.ForeColor = Color.DarkGray;
                            }
                        }
                    }

                    rows.Add(grandChildDataGridViewRow);
                }
            }

            return rows;
        }

        private Control BuildChildElementTabPageContentWithSummaryAttributes(
            IPC257xStandardDTDChildElement dtdChildElement, List<PDXComparerUIElement> childElements, string[] summaryAttributes)
        {
            SplitContainer grandChildSplitControl = new SplitContainer();
            grandChildSplitControl.Dock = DockStyle.Fill;
            grandChildSplitControl.Orientation = Orientation.Horizontal;
            DataGridView grandChildDataGridView = CreateChildElementTabPageContentWithSummaryAttributesDataGridView();
            var columns = BuildChildElementTabPageContentWithSummaryAttributesColumns(dtdChildElement, childElements,
                summaryAttributes, grandChildSplitControl);
            grandChildDataGridView.Columns.AddRange(columns.ToArray());
            bool addCellContentClick = false;
            var rows = BuildChildElementTabPageContentWithSummaryAttributesRows(dtdChildElement, childElements,
                summaryAttributes, grandChildSplitControl, out addCellContentClick, grandChildDataGridView);
            grandChildDataGridView.Rows.AddRange(rows.ToArray());
            grandChildSplitControl.Panel1.Controls.Add(grandChildDataGridView);
            if (addCellContentClick)
            {
                grandChildDataGridView.CellContentClick +=
                    dgv_CellContentClick;
            }

            // The caller builds this grid only for a non-empty element list, so row 0 exists.
            // Selecting it fills the lower pane through SelectionChanged.
            grandChildDataGridView.Rows[0].Selected = true;
            return grandChildSplitControl;
        }

        private DataGridView CreateChildElementTabPageContentWithSummaryAttributesDataGridView()
        {
            DataGridView grandChildDataGridView = new DataGridView();
            grandChildDataGridView.Dock = DockStyle.Fill;
            grandChildDataGridView.RowHeadersVisible = true;
            grandChildDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grandChildDataGridView.AllowUserToAddRows = false;
            grandChildDataGridView.AllowUserToDeleteRows = false;
            grandChildDataGridView.ReadOnly = true;
            grandChildDataGridView.EnableHeadersVisualStyles = false;
            grandChildDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grandChildDataGridView.CellClick +=
                dgv_CellClick;
            grandChildDataGridView.CellDoubleClick +=
                dgv_CellDoubleClick;
            grandChildDataGridView.SelectionChanged +=
                dgv_SelectionChanged;
            return grandChildDataGridView;
        }

        private List<DataGridViewColumn> BuildChildElementTabPageContentWithSummaryAttributesColumns(IPC257xStandardDTDChildElement dtdChildElement, 
            List<PDXComparerUIElement> childElements, 
            string[] summaryAttributes, SplitContainer sc)
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            List<IPC257xStandardDTDAttribute> summaryStandardDtdAttributes = new List<IPC257xStandardDTDAttribute>();
            foreach (string summaryAttribute in summaryAttributes)
            {
                IPC257xStandardDTDAttribute standardDtdAttribute =
                    dtdChildElement.IPC257xStandardDTDElement.IPC257xStandardDTDAttributes[summaryAttribute];
                summaryStandardDtdAttributes.Add(standardDtdAttribute);
            }

            foreach (IPC257xStandardDTDAttribute summaryStandardDtdAttribute in 
                summaryStandardDtdAttributes)
            {
                DataGridViewColumn column = new DataGridViewTextBoxColumn();
                var summaryAttributeName = summaryStandardDtdAttribute.AttributeName;
                var summaryAttributeDisplayName = summaryStandardDtdAttribute.AttributeDisplayName;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                column.HeaderText = summaryAttributeDisplayName;
                column.ToolTipText = summaryAttributeName;
                columns.Add(column);
            }

            return columns;
        }

        private List<PDXComparerDataGridViewRow>
            BuildChildElementTabPageContentWithSummaryAttributesRows(
                IPC257xStandardDTDChildElement dtdChildElement,
                List<PDXComparerUIElement> childElements, string[] summaryAttributes, SplitContainer sc, out bool addCellContentClick, DataGridView dgv)
        {
            addCellContentClick = false;
            List<PDXComparerDataGridViewRow> rows = new List<PDXComparerDataGridViewRow>();
            foreach (PDXComparerUIElement childElement in childElements)
            {
                var countOfFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
                for (int i = 0; i < countOfFiles; i++)
                {
                    PDXComparerDataGridViewRow grandChildDataGridViewRow = new PDXComparerDataGridViewRow();
                    if (countOfFiles == 1)
                    {
                        grandChildDataGridViewRow.HeaderCell.Value = string.Empty;
                    }
                    else
                    {
                        grandChildDataGridViewRow.HeaderCell.Value = PDXComparerUIProcessor.GetFileNameAt(i);
                    }

                    grandChildDataGridViewRow.ContainingSplitContainer =
                        sc;
                    // associate the underlying element
                    grandChildDataGridViewRow.GridViewRowElement = childElement;
                    var isAnyAttributeValueDifferent = childElement.IsAnyAttributeValueDifferent();
                    if (isAnyAttributeValueDifferent)
                    {
                        SetDifferentDataGridViewRow(grandChildDataGridViewRow);
                    }

                    foreach (string summaryAttribute in summaryAttributes)
                    {
                        DataGridViewCell valueCell = null;
                        var childAttributeValue = childElement.GetAttributeValueAt(summaryAttribute, i);
                        if (summaryAttribute == UNIVERSAL_RESOURCE_IDENTIFIER && 
                            childAttributeValue != NULL_ATTRIBUTE_VALUE)
                        {
                            valueCell = AddAttributesDataGridViewLinkCell(childElement, i, childAttributeValue);
                            addCellContentClick = true;
                        }
                        else
                        {
                            valueCell = new DataGridViewTextBoxCell();
                        }

                        valueCell.Value = childAttributeValue;


                        grandChildDataGridViewRow.Cells.Add(valueCell);
                        // The summary attribute names drive both the columns and these cells, so
                        // the indexes line up.
                        var index = grandChildDataGridViewRow.Cells.IndexOf(valueCell);
                        var column = dgv.Columns[index];
                        PDXComparerUIAttribute attribute = childElement.GetAttributeByName(summaryAttribute);
                        if (attribute != null)
                        {
                            if (attribute.IsAnyAttributeValueDifferent())
                            {
                                SetDifferentDataGridViewColumnHeader(column);
                            }
                            if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                            {
                                column.DefaultCellStyle.ForeColor = Color.DarkGray;
                            }
                        }
                    }

                    rows.Add(grandChildDataGridViewRow);
                }
            }

            return rows;
        }

        private Control BuildMainPanelContentOfElementHavingAttributes(PDXComparerUIElement selectedElement)
        {
            return BuildRowHeaderAttributesDataGridView(selectedElement);
        }

        private Control BuildMainPanelContentOfElementHavingChildrenOnly(PDXComparerUIElement selectedElement)
        {
            TabControl mainTabControl = new TabControl();
            mainTabControl.Dock = DockStyle.Fill;
            var rowHeaderTabStandardDtdElement = selectedElement.StandardInstanceElement.IPC257xStandardDTDElement;
            // Tabs are added only when the instance also has children. Otherwise an empty tab
            // control is shown.
            if (rowHeaderTabStandardDtdElement.IPC257xStandardDTDChildElements.Count > 0 && selectedElement.HasChildren)
            {
                // build child element tabs
                var childElementTabPages = 
                    BuildMainPanelContentOfElementHavingAttributesAndChildrenChildElementsTabPages(selectedElement);
                mainTabControl.TabPages.AddRange(childElementTabPages.ToArray());
            }

            return mainTabControl;
        }

        /// <summary>
        /// Only summary grids subscribe to this handler, and only their rows carry
        /// ContainingSplitContainer. The lower pane is cleared first, so it always shows just the
        /// selected row's details.
        /// </summary>
        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            DataGridViewSelectedRowCollection dgvRows = dgv.SelectedRows;
            // Clearing a selection also raises SelectionChanged, with no rows selected.
            if (dgvRows.Count == 0)
            {
                return;
            }

            var dgvRow = dgv.SelectedRows[0];
            PDXComparerDataGridViewRow pdxDgvRow = (PDXComparerDataGridViewRow)dgvRow;
            var containingSplitContainerPanel =
                pdxDgvRow.ContainingSplitContainer;
            containingSplitContainerPanel.Panel2.Controls.Clear();
            var element = pdxDgvRow.GridViewRowElement;
            var grandChildInputDataGridView =
                BuildRowHeaderAttributesDataGridView(element);
            containingSplitContainerPanel.Panel2.Controls.Add(grandChildInputDataGridView);
        }

        /// <summary>
        /// Double-clicking a row selects its element's node in the package tree. A row index of -1
        /// is the column header and is ignored.
        /// </summary>
        private void dgv_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            var rowIndex = e.RowIndex;
            if (rowIndex < 0)
            {
                return;
            }
            DataGridView dgv = (DataGridView)sender;
            var dgvRow = dgv.Rows[rowIndex];
            PDXComparerDataGridViewRow pdxDgvRow = (PDXComparerDataGridViewRow)dgvRow;

            var element = pdxDgvRow.GridViewRowElement;
            // Element.TreeNode is set only when the package tree is built. Rows for elements under
            // "Top-Level Items" therefore jump into the package tree as well.
            var node = element.TreeNode;
            navTv.SelectedNode = node;
        }

        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            EnableDisableToolStripButtons();
        }

        /// <summary>
        /// A SplitContainer is itself a ContainerControl, so the form reports the container rather
        /// than the focused control inside it. One more level is examined for the summary grids,
        /// whose SplitContainer sits inside the main one. Mono reports the focused control itself,
        /// which is returned as it is.
        /// </summary>
        private Control GetActiveControl()
        {
            Control ctrl = null;
            var rtvOrSpl = ActiveControl;
            if (rtvOrSpl is SplitContainer)
            {
                SplitContainer sSc = (SplitContainer)rtvOrSpl;
                ctrl = sSc.ActiveControl;

                // see if we are dealing with a split container within a split container
                if (ctrl is SplitContainer)
                {
                    // set a reference
                    SplitContainer ssSc = (SplitContainer)ctrl;
                    // get the active control from the inner split container
                    ctrl = ssSc.ActiveControl;
                }
            }
            else
            {
                ctrl = rtvOrSpl;
            }

            return ctrl;
        }

        /// <summary>
        /// Removes one leading tab from every copied line, but only when every line starts with
        /// one. If any line does not, the clipboard text is returned unchanged. Each kept line is
        /// rejoined with Environment.NewLine, including the last one. For example,
        /// "\ta\tb\r\n\tc\td" becomes "a\tb" + NewLine + "c\td" + NewLine.
        /// </summary>
        private string TrimLeadingTab(DataObject dataObj)
        {
            string clipBdContent = dataObj.GetText();

            try
            {
                // With both separators given, "\r\n" is consumed as a single break and a lone "\n"
                // also splits. A trailing "\r" on a line is therefore never left behind.
                string[] lines = clipBdContent.Split(new[] { "\n", "\r\n" }, StringSplitOptions.None);
                string[] trimmedLines = new string[lines.Length];
                for (int i = 0; i < lines.Length; i++)
                {
                    // An empty line, such as one left after a final line break, makes Substring(0,
                    // 1) throw. The catch below then returns the untrimmed text, so one empty line
                    // disables trimming for the whole copy.
                    if (lines[i].Substring(0, 1) == "\t")
                    {
                        trimmedLines[i] = lines[i].Substring(1, lines[i].Length - 1);
                    }
                    else
                    {
                        return clipBdContent;
                    }
                }

                string output = "";
                for (int j = 0; j < trimmedLines.Length; j++)
                {
                    output = output + trimmedLines[j] + Environment.NewLine;
                }

                return output;
            }
            catch
            {
                return clipBdContent;
            }
        }

        /// <summary>
        /// Every action button is disabled first and then re-enabled from the current state, so the
        /// result depends only on that state. Requires navTv.SelectedNode to be a
        /// PDXComparerTreeNode, so the tree must never be left without a selection.
        /// </summary>
        private void EnableDisableToolStripButtons()
        {
            copyTSB.Enabled = false;
            expGrpTSB.Enabled = false;
            exportFileTSB.Enabled = false;
            findTSB.Enabled = false;
            viewFileTSB.Enabled = false;
            exportDataTSB.Enabled = false;
            openFileTSB.Enabled = true;

            // Data export is offered only when exactly one package is open.
            if (PDXComparerUIProcessor.CountOfOpenedFiles == 1)
            {
                exportDataTSB.Enabled = true;
            }

            var treeNode = navTv.SelectedNode;
            PDXComparerTreeNode comparerNode =
                (PDXComparerTreeNode)treeNode;

            // Nodes under "Top-Level Items" never allow data export, even with one package open.
            if (comparerNode.IsTopLevelNode == true)
            {
                exportDataTSB.Enabled = false;
            }

            var control = GetActiveControl();

            if (control is TreeView)
            {
                var comparerElement = comparerNode.TreeNodeElement;
                if (comparerElement == null)
                {
                    copyTSB.Enabled = true;
                }
                else if (comparerElement != null)
                {
                    copyTSB.Enabled = true;
                    findTSB.Enabled = true;
                    if (comparerElement.ContainsAttachments())
                    {
                        expGrpTSB.Enabled = true;
                    }
                }
            }
            else if (control is DataGridView)
            {
                // View and save file are enabled when the current row holds any attachment link
                // cell. The loop stops at the first one.
                DataGridView dgv = control as DataGridView;
                copyTSB.Enabled = true;
                DataGridViewRow row = dgv.CurrentRow;
                var countOfCells = row.Cells.Count;
                for (int i = 0; i < countOfCells; i++)
                {
                    var cell = row.Cells[i];
                    if (cell is PDXComparerDataGridViewLinkCell)
                    {
                        exportFileTSB.Enabled = true;
                        viewFileTSB.Enabled = true;
                        return;
                    }
                }
            }
        }

        private void backTSB_Click(object sender, EventArgs e)
        {
            var treeNode = m_breadCrumb.BackSelect();
            if (treeNode != null)
            {
                navTv.SelectedNode = treeNode;
            }
        }

        private void fwdTSB_Click(object sender, EventArgs e)
        {
            var treeNode = m_breadCrumb.ForwardSelect();
            if (treeNode != null)
            {
                navTv.SelectedNode = treeNode;
            }
        }

        private void findTSB_Click(object sender, EventArgs e)
        {
            EventHandler childHandler = GetChildMessage;
            // A new find window is created on each click. GetChildMessage reads the result from
            // the most recently created one.
            m_textFindForm = new TextFindForm(navTv.SelectedNode, childHandler);
            m_textFindForm.Show();
        }

        private void GetChildMessage(object sender, EventArgs e)
        {
            var treeNode = m_textFindForm.NodeFound;
            // Nothing found yet: the selection and the breadcrumb stay as they are.
            if (treeNode == null)
            {
                return;
            }
            // The found node is recorded in the breadcrumb before it is selected.
            var breadCrumbTreeNode = m_breadCrumb.AddSelect(treeNode);
            // we should only change the selection if it is different
            if (navTv.SelectedNode != breadCrumbTreeNode)
            {
                navTv.SelectedNode = breadCrumbTreeNode;
            }
        }

        private void copyTSB_Click(object sender, EventArgs e)
        {
            var control = GetActiveControl();
            if (control is TreeView)
            {
                // From the tree, only the selected node's text is copied.
                Clipboard.SetText(navTv.SelectedNode.Text);
            }
            else if (control is DataGridView)
            {
                DataGridView dgv = control as DataGridView;
                DataObject dataObj = dgv.GetClipboardContent();
                if (dataObj != null)
                {
                    Clipboard.SetText(TrimLeadingTab(dataObj));
                }
            }
        }

        private void viewFileTSB_Click(object sender, EventArgs e)
        {
            var control = GetActiveControl();
            if (control is DataGridView)
            {
                DataGridView dgv = (DataGridView)control;
                DataGridViewRow row = dgv.CurrentRow;
                var count = row.Cells.Count;
                PDXComparerDataGridViewLinkCell linkCell = null;
                for (int i = 0; i < count; i++)
                {
                    var dataGridViewCell = row.Cells[i];
                    var linkDataGridViewCell = dataGridViewCell as PDXComparerDataGridViewLinkCell;
                    if (linkDataGridViewCell != null)
                    {
                        linkCell = linkDataGridViewCell;
                        break;
                    }
                }

                if (linkCell != null)
                {
                    ViewFileAttachment(linkCell);
                }
            }
        }

        /// <summary>
        /// Opens the extracted attachment with the application the shell associates with it. If no
        /// local copy exists, a uri that parses as http, https or ftp is opened instead. Any other
        /// uri does nothing.
        /// </summary>
        private void ViewFileAttachment(PDXComparerDataGridViewLinkCell comparerCell)
        {
            if (comparerCell != null)
            {
                try
                {
                    Process fileAttachment = new Process();
                    string uri = comparerCell.UniversalResourceIdentifier;
                    string fileIdentifier = comparerCell.FileIdentifier;
                    string tempFolder = comparerCell.PDXPackageDirectory;
                    string fullLocalPath = GetFullPathToLocalAttachment(uri, fileIdentifier, tempFolder);
                    // GetFullPathToLocalAttachment returns an empty string when no extracted file
                    // is found.
                    if (fullLocalPath.Trim() != "")
                    {
                        fileAttachment.StartInfo.FileName =
                            fullLocalPath;
                        // open the file with the application associated with it
                        fileAttachment.StartInfo.UseShellExecute = true;
                        fileAttachment.StartInfo.ErrorDialog = true;
                        fileAttachment.StartInfo.RedirectStandardOutput = false;
                        fileAttachment.Start();
                    }
                    // not able to find a file with (fileIdentifier as a prefix), fileName, extracted fileName (from Uri)
                    else
                    {
                        try
                        {
                            // The Uri constructor throws for relative or malformed strings. The
                            // catch below turns that into no action.
                            Uri uriCheck = new Uri(uri);
                            if (uriCheck.Scheme == Uri.UriSchemeHttp ||
                                uriCheck.Scheme == Uri.UriSchemeHttps ||
                                uriCheck.Scheme == Uri.UriSchemeFtp)
                            {
                                fileAttachment.StartInfo.FileName = uri;
                                // open the link with the application associated with it
                                fileAttachment.StartInfo.UseShellExecute = true;
                                fileAttachment.StartInfo.ErrorDialog = true;
                                fileAttachment.StartInfo.RedirectStandardOutput = false;
                                fileAttachment.Start();
                            }
                        }
                        catch
                        {
                            // not a valid link - hence no action
                        }
                    }
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    // Only FileNotFoundException is caught here. Other exceptions from starting
                    // the process propagate to the caller.
                    m_log.Error(fileNotFoundException.Message);
                }
            }
        }

        private string GetFullPathToLocalAttachment(string uri, string fileId, string tempFolder)
        {
            var fileName = Path.GetFileName(uri);
            var path = tempFolder;
            // The folder is joined by plain concatenation, not Path.Combine, so tempFolder must
            // already end with a directory separator.
            var pathToLocalAttachment = path + fileName;
            // if we have a file in the PDX temp folder that is not prefixed with file identifier
            if (File.Exists(pathToLocalAttachment))
            {
                return pathToLocalAttachment;
            }
            // else
            var prefix = fileId + ".";
            var pathToLocalAttachment1 = path + prefix + fileName;
            // if we have a valid file in PDX temp folder that is prefixed with file identifier
            if (File.Exists(pathToLocalAttachment1))
            {
                return pathToLocalAttachment1;
            }
            // else
            var fullFileName = uri.Replace("file://", "");
            var shortFileName = Path.GetFileName(fullFileName);
            var pathToLocalAttachment2 = path + shortFileName;
            // if we have a valid file in PDX temp folder that was extracted (stripped of path)
            if (File.Exists(pathToLocalAttachment2))
            {
                return pathToLocalAttachment2;
            }

            return "";
        }

        private void exportFileTSB_Click(object sender, EventArgs e)
        {
            var control = GetActiveControl();
            if (control is DataGridView)
            {
                DataGridView dgv = (DataGridView)control;
                DataGridViewRow row = dgv.CurrentRow;
                var count = row.Cells.Count;
                PDXComparerDataGridViewLinkCell linkCell = null;
                for (int i = 0; i < count; i++)
                {
                    var dataGridViewCell = row.Cells[i];
                    var linkDataGridViewCell = dataGridViewCell as PDXComparerDataGridViewLinkCell;
                    if (linkDataGridViewCell != null)
                    {
                        linkCell = linkDataGridViewCell;
                        break;
                    }
                }

                if (linkCell != null)
                {
                    FileAttachmentSaveAs(linkCell);
                }
            }
        }

        /// <summary>
        /// Saves one attachment under a user-chosen name. Nothing happens when the extracted file
        /// cannot be found.
        /// </summary>
        private void FileAttachmentSaveAs(PDXComparerDataGridViewLinkCell linkCell)
        {
            string uri = linkCell.UniversalResourceIdentifier;
            string fileIdentifier = linkCell.FileIdentifier;
            string tempFolder = linkCell.PDXPackageDirectory;
            string fullLocalPath = GetFullPathToLocalAttachment(uri, fileIdentifier, tempFolder);
            if (!string.IsNullOrEmpty(fullLocalPath))
            {
                SaveFileDialog saveDialog = new SaveFileDialog();

                var extension = Path.GetExtension(fullLocalPath);
                if (string.IsNullOrEmpty(extension))
                {
                    saveDialog.Filter = "All Files (*.*)|*.*";
                }
                else
                {
                    saveDialog.Filter =
                        $"Current Type (*{extension})|*{extension}|All Files (*.*)|*.*";
                }
                // FilterIndex is one-based, so 1 selects the "Current Type" entry when an
                // extension exists.
                saveDialog.FilterIndex = 1;
                saveDialog.OverwritePrompt = true;
                if (Directory.Exists(Settings.Default.FileSaveFolder))
                {
                    saveDialog.InitialDirectory = Settings.Default.FileSaveFolder;
                }
                else
                {
                    var folderPath = Environment.GetFolderPath
                        (Environment.SpecialFolder.Personal);
                    saveDialog.InitialDirectory = folderPath;
                }

                var referenceName = linkCell.ReferenceName;
                // Without a reference name, the name is derived from the uri by removing the
                // identifier prefix. Example: uri "123.spec.pdf" with identifier "123" gives
                // "spec.pdf". Path.GetFileName then drops any folder part.
                if (referenceName.Length == 0)
                {
                    referenceName = uri.Replace(fileIdentifier + ".", "");
                }
                saveDialog.FileName = Path.GetFileName(referenceName);
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Overwrite is allowed because OverwritePrompt has already asked the user.
                        // The save folder is remembered only after a successful copy.
                        File.Copy(fullLocalPath, saveDialog.FileName, true);
                        Settings.Default.FileSaveFolder = Path.GetDirectoryName(saveDialog.FileName);
                        Settings.Default.Save();
                    }
                    catch
                    {
                        MessageBox.Show(string.Format(PDXComparerUIProcessor.GetUIText("FileDialog", "Error copying {0}"), Path.GetFileName(saveDialog.FileName)),
                            PDXComparerUIProcessor.GetUIText("FileDialog", "File Copy Error"), MessageBoxButtons.OK);
                    }
                }

                saveDialog.Dispose();
            }

        }

        private void expGrpTSB_Click(object sender, EventArgs e)
        {
            var control = GetActiveControl();
            if (control is TreeView)
            {
                TreeView navTv = (TreeView)control;
                TreeNode treeNode = navTv.SelectedNode;
                PDXComparerTreeNode pdxTreeNode =
                    (PDXComparerTreeNode)treeNode;
                PDXComparerUIElement element = pdxTreeNode.TreeNodeElement;
                FileAttachmentSaveAll(element);
            }
        }

        /// <summary>
        /// Saves every attachment under the element into one chosen folder and reports how many
        /// were copied. The chosen folder is remembered before copying starts.
        /// </summary>
        private void FileAttachmentSaveAll(PDXComparerUIElement element)
        {
            var startingFolder = System.Environment.GetFolderPath(
                Environment.SpecialFolder.Personal);
            if (Directory.Exists(Settings.Default.FileSaveFolder))
            {
                startingFolder = Settings.Default.FileSaveFolder;
            }

            FolderBrowserDialogEx f = new FolderBrowserDialogEx();
            f.Description = PDXComparerUIProcessor.GetUIText("FileDialog", "Choose folder");
            f.RootFolder = System.Environment.SpecialFolder.MyComputer;
            f.SelectedPath = startingFolder;
            f.ShowBothFilesAndFolders = false;
            f.ShowNewFolderButton = true;
            f.ShowEditBox = true;
            f.ShowFullPathInEditBox = false;
            if (f.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var targetFolderPath = f.SelectedPath;
                    Settings.Default.FileSaveFolder = targetFolderPath;
                    Settings.Default.Save();
                    int copies = ExportAllFilesUnderElement(element, targetFolderPath);
                    // The folder path and the element name are each shortened to 70 characters for
                    // the summary message.
                    int maxTargetFolderLength = 70;
                    var targetFolder = CompactPath(targetFolderPath,
                        maxTargetFolderLength);

                    var messageUi = PDXComparerUIProcessor.GetUIText("FileDialog", "FolderSaveStatus");
                    string folderSaveStatus =
                        string.Format(messageUi, copies, LimitLength(element.ElementDisplayName, maxTargetFolderLength), 
                            targetFolder);
                    var fileNameUi = PDXComparerUIProcessor.GetUIText("FileDialog", 
                        "Files Saved");
                       
                    MessageBox.Show(folderSaveStatus, fileNameUi, MessageBoxButtons.OK);
                }
                catch (Exception exception)
                {
                    // An exception that escapes the copy loop is shown instead of the summary.
                    Console.WriteLine("Error while extracting files in group.");
                    MessageBox.Show(exception.Message, PDXComparerUIProcessor.GetUIText("FileDialog", "File Copy Error"), MessageBoxButtons.OK);
                }
            }

            f.Dispose();
        }


        /// <summary>
        /// Counts attachments copied from the whole subtree. Attachment elements are copied, not
        /// searched further, and other elements are searched only when they have children.
        /// </summary>
        private int ExportAllFilesUnderElement(PDXComparerUIElement element,
            string targetFolderPath)
        {
            var copyCounter = 0;
            if (element.HasChildren)
            {
                var children = element.Children;
                for (int i = 0; i < children.Count; i++)
                {
                    if (children[i].ElementName == "Attachment")
                    {
                        copyCounter += CopyOneFile(children[i], targetFolderPath);
                    }
                    else if (children[i].HasChildren)
                    {
                        copyCounter += ExportAllFilesUnderElement(children[i], targetFolderPath);
                    }
                }
            }

            return copyCounter;
        }

        /// <summary>
        /// Copies one attachment once per opened package, using each package's own temp folder. The
        /// target name comes from the uri, so the same name in two packages triggers the replace
        /// prompt for the second copy.
        /// </summary>
        private int CopyOneFile(PDXComparerUIElement attachment,
            string targetFolderPath)
        {

            var copyCounter = 0;
            var count = PDXComparerUIProcessor.CountOfOpenedFiles;
            for (int i = 0; i < count; i++)
            {
                var uri = attachment.GetAttributeValueAt(UNIVERSAL_RESOURCE_IDENTIFIER, i);
                // An attachment missing from this package holds the "<null>" placeholder and no file.
                if (uri == NULL_ATTRIBUTE_VALUE)
                {
                    continue;
                }
                var fileIdentifier = attachment.GetAttributeValueAt("fileIdentifier", i);
                var tempFolder =
                    PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(i);
                var fullLocalPath = GetFullPathToLocalAttachment(uri, fileIdentifier, tempFolder);
                if (!string.IsNullOrEmpty(fullLocalPath))
                {
                    var fileName = Path.GetFileName(uri);
                    try
                    {
                        var targetUri = Path.Combine(targetFolderPath, fileName);
                        if (File.Exists(targetUri))
                        {
                            var messageUi = 
                                PDXComparerUIProcessor.GetUIText("FileDialog", "Replace {0}");
                            var message = string.Format(messageUi, fileName);
                            DialogResult result =
                                MessageBox.Show(message,
                                   PDXComparerUIProcessor.GetUIText("FileDialog", "Replace File"),
                                    MessageBoxButtons.YesNo,
                                        MessageBoxIcon.None,
                                        // the second button (No) is the default, so pressing Enter does not replace the file
                                        MessageBoxDefaultButton.Button2);
                            // Declining a replacement returns at once with the copies already made
                            // in this call. Remaining packages for this attachment are skipped.
                            if (result != DialogResult.Yes)
                            {
                                // take no further action
                                return copyCounter;
                            }
                        }
                        // Overwrite is true because an existing target was either absent or its
                        // replacement confirmed above.
                        File.Copy(fullLocalPath, targetUri, true);
                        copyCounter++;
                    }
                    catch
                    {
                        // A failed copy reports the file and continues with the next package. It
                        // is not counted.
                        MessageBox.Show(string.Format(PDXComparerUIProcessor.
                                                          GetUIText("FileDialog", "Error copying {0}"), fileName), 
                        PDXComparerUIProcessor.GetUIText("FileDialog", 
                            "File Copy Error"), MessageBoxButtons.OK);
                    }
                }
            }

            return copyCounter;
        }

        [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
        private static extern bool PathCompactPathEx(
            [Out] StringBuilder pszOut,
            string szPath,
            int cchMax,
            int dwFlags);

        /// <summary>
        /// PathCompactPathEx shortens a path to fit a character count by replacing part of it with
        /// an ellipsis. cchMax includes the terminating null, hence maxLength + 1. With maxLength
        /// 70, the result has at most 70 visible characters.
        /// </summary>
        public static string CompactPath(string longPathName, int maxLength)
        {
            StringBuilder sb = new StringBuilder(maxLength + 1);
            // The flags argument is passed as 0. The return value is not checked; if compaction
            // fails, the builder's current content is returned.
            PathCompactPathEx(sb, longPathName, maxLength + 1, 0);
            return sb.ToString();
        }

        private void helpTSB_Click(object sender, EventArgs e)
        {
            Process.Start(PDXPLORER_HELP_URL);          
        }
        
        /// <summary>
        /// Leaving the label replaces any normal status, including load results, with the next
        /// rotating message. Error text is left in place.
        /// </summary>
        private void mainTsStatusLbl_MouseLeave(object sender, EventArgs e)
        {
            if (m_normalStatusText)
            {
                SetStatusPromoText();
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Set promotional messages.
        /// </summary>
        private void SetStatusPromoText()
        {
            string[] promoTexts =
            {
                "Simple, flexible product lifecycle management software for growing companies",
                "Quickly find parts, documents and files using powerful free-form text search",
                "Review and approve design changes using custom workflow",
                "Easy revision control and viewing of your product design files",
                "Identify your approved source parts and include supplier datasheets",
                "Prevent unapproved changes to your product data",
                "Custom attributes and ODBC views support your CAD and MRP systems",
                "BOM editor simplifies markup and release, and shows complete BOM history",
                "Flexible full-function and low-cost read-only user accounts (subscription or perpetual)",
                "Export PDX design packages for your supply chain partners",
                "Faster, more secure and less expensive than off-site cloud-based alternatives",
                "Import your existing data (BOMs/suppliers/files) without expensive consultants",
                "Download a free, fully-functional evaluation at www.plm-trial.example",
            };
            // Messages rotate by modulo. With 13 messages, an index of 14 shows the second one.
            var liStatusText = "CalveVel® PLM: " + promoTexts[m_nextMessageIndex % promoTexts.Length];
            SetStatusNormalText(liStatusText);
            m_nextMessageIndex++;
        }

        private void mainTsStatusLbl_MouseHover(object sender, EventArgs e)
        {
            if (m_normalStatusText)
            {
                Cursor = Cursors.Hand;
                mainTsStatusLbl.IsLink = true;
            }
        }

        private void mainTsStatusLbl_Click(object sender, EventArgs e)
        {
            if (m_normalStatusText)
            {
                Process.Start(URL_CALVEVEL_STATUS_BAR);
            }
        }

        private void dgv_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indices come from header clicks, which have no cell.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            DataGridView dgv = (DataGridView) sender;
            DataGridViewCell cell = dgv[e.ColumnIndex, e.RowIndex];

            if (cell is PDXComparerDataGridViewLinkCell)
            {
                PDXComparerDataGridViewLinkCell linkCell =
                    (PDXComparerDataGridViewLinkCell) cell;
                ViewFileAttachment(linkCell);
            }
        }

        private static void SetAttributeNameDifferent(DataGridViewCell nameCell)
        {
            nameCell.Style.ForeColor =
                ElementDifferentiatorProvider.GetForeColorFor(
                    ElementDifferenceDepictor.DataGridViewAttributeNameValue);
            nameCell.Style.Font =
                ElementDifferentiatorProvider.GetFontFor(
                    ElementDifferenceDepictor.DataGridViewAttributeNameValue);
        }

        private static void SetDifferentDataGridViewRow(PDXComparerDataGridViewRow row)
        {
            row.HeaderCell.Style.ForeColor =
                ElementDifferentiatorProvider.GetForeColorFor(
                    ElementDifferenceDepictor.DataGridViewRowHeader);
            row.HeaderCell.Style.Font =
                ElementDifferentiatorProvider.GetFontFor(
                    ElementDifferenceDepictor.DataGridViewRowHeader);
        }
        
        private static void SetDifferentDataGridViewColumnHeader(DataGridViewColumn column)
        {
            column.HeaderCell.Style.ForeColor =
                ElementDifferentiatorProvider.GetForeColorFor(
                    ElementDifferenceDepictor.DataGridViewColumnHeader);
            column.HeaderCell.Style.Font =
                ElementDifferentiatorProvider.GetFontFor(
                    ElementDifferenceDepictor.DataGridViewColumnHeader);
        }

        /// <summary>
        /// Closing a package rebuilds the view from the packages that remain. With none left, the
        /// view returns to the placeholder tree and startup status.
        /// </summary>
        private void openedFilesWPFUC_OnCloseButtonClick(object sender, CloseOpenFileEventArgs args)
        {
            navTv.Nodes.Clear();
#if WPF
            elementHost1.Visible = false;
#endif
            DisableAllToolStripButtons();
            var removePdxPath = args.PackagePath;
            // get the temporary folder to be deleted to clear the associated files
            var folderPath =
                PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(removePdxPath);
            // The temp folder was looked up above, while the path still names an opened package,
            // and is deleted only after the package is closed.
            PDXComparerUIProcessor.ClosePDXPackage(removePdxPath);
            if (folderPath != null)
            {
                DeleteTempFolder(folderPath);
            }

            // clear the main panel
            mainPnl.Controls.Clear();
            var countOfOpenedFiles = PDXComparerUIProcessor.CountOfOpenedFiles;
            if (countOfOpenedFiles == 0)
            {
                LoadNoFileOpenedTreeView();
                elemDetailsLbl.Text = "PDX Element Details";
                SetStatusTextNoFilesOpened();
                // LoadNoFileOpenedTreeView has just added the placeholder node, so Nodes[0]
                // exists.
                ResetBreadCrumbs(navTv.Nodes[0]);
                EnableDisableToolStripButtons();
            }
            else
            {
                // The remaining packages are reloaded into a new master element, replacing the
                // previous comparison.
                m_masterElement = PDXComparerUIProcessor.LoadOpenedPDXPackages();
                BuildTreeView(m_masterElement);
                // set countOfNodes
                SetCountOfNodesStatusText(m_masterElement);

                //
                ResetBreadCrumbs(navTv.Nodes[0]);

                EnableDisableToolStripButtons();
            }

        }

        // Delete the temporary folder
        private void DeleteTempFolder(string folderPath)
        {
            // Deletes the folder and all its contents. Missing folders are skipped and deletion
            // errors are ignored, so closing continues even if a file is still in use.
            if (!string.IsNullOrEmpty(folderPath) && Directory.Exists(folderPath))
            {
                try
                {
                    // delete contents and folder
                    Directory.Delete(folderPath, true);
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }
       

        /// <summary>
        /// Saves window geometry and splitter position, then deletes the extraction folder of every
        /// package still open. Settings.Default.Save here also persists values set elsewhere
        /// without saving, such as ExportDataFilter.
        /// </summary>
        private void CalveVelViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.WindowLocation = Location;
                Settings.Default.WindowSize = Size;
            }
            else
            {
                // When maximized or minimized, Location and Size describe that state.
                // RestoreBounds holds the normal-state geometry that should be reopened.
                Settings.Default.WindowLocation = RestoreBounds.Location;
                Settings.Default.WindowSize = RestoreBounds.Size;
            }
            Settings.Default.MainSplitterDistance = mainSC.SplitterDistance;
            Settings.Default.Save();

            var openedPdxPackages = PDXComparerUIProcessor.GetOpenedPDXPackageFiles();
            foreach (PDXComparerPackageUI packageUi in openedPdxPackages)
            {
                var folderPath = packageUi.PDXPackageTemporaryFolder;
                DeleteTempFolder(folderPath);
            }
        }

        /// <summary>
        /// Restores the saved window position and size. Each coordinate falls back to 20 unless it
        /// lies within the containing screen.
        /// </summary>
        private void CalveVelViewer_Load(object sender, EventArgs e)
        {
            // Default - top left hand corner
            var x = 20;
            var y = 20;

            var screenNumber = this.IdentifyContainingScreen(Settings.Default.WindowLocation);
            var screen = Screen.AllScreens[screenNumber];
            // A saved X is kept only if at least half the minimum width would remain on that
            // screen. Example: for a screen starting at X 0 with width 1920 and a minimum width of
            // 800, saved X values from 0 to 1520 are kept. Y follows the same rule with heights.
            if (Settings.Default.WindowLocation.X >= screen.Bounds.X &&
                Settings.Default.WindowLocation.X <= (screen.Bounds.X + screen.Bounds.Width - MinimumSize.Width / 2))
            {
                x = Settings.Default.WindowLocation.X;
            }

            if (Settings.Default.WindowLocation.Y >= screen.Bounds.Y &&
                Settings.Default.WindowLocation.Y <= (screen.Bounds.Y + screen.Bounds.Height - MinimumSize.Height / 2))
            {
                y = Settings.Default.WindowLocation.Y;
            }

            Location = new Point(x, y);

            var width = MinimumSize.Width; // Default
            var height = MinimumSize.Height; // Default

            // A saved size smaller than MinimumSize falls back to MinimumSize, per dimension.
            if (Settings.Default.WindowSize.Width >= MinimumSize.Width)
            {
                width = Settings.Default.WindowSize.Width;
            }

            if (Settings.Default.WindowSize.Height >= MinimumSize.Height)
            {
                height = Settings.Default.WindowSize.Height;
            }

            Size = new Size(width, height);
            // The window always opens in the normal state. The closing handler stores restored
            // bounds, so a window closed while maximized reopens at its normal size.
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Returns the index of the last screen whose bounds contain the point. If none does, it
        /// returns 0, so a location saved on a screen that is no longer attached is checked against
        /// the first screen.
        /// </summary>
        public int IdentifyContainingScreen(Point pt)
        {
            var pickedScreenIndex = 0;
            // find the index of the screen that contains the point
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                if (Screen.AllScreens[i].Bounds.Contains(pt))
                {
                    pickedScreenIndex = i;
                }
            }

            return pickedScreenIndex;
        }
        /// <summary>
        /// Marks the status as normal text, which enables the link cursor, the click action and the
        /// rotating messages. DoEvents lets the label repaint while long synchronous work, such as
        /// building the tree, is still running.
        /// </summary>
        private void SetStatusNormalText(string status, string tip = "")
        {
            m_normalStatusText = true;
            mainTsStatusLbl.IsLink = false;
            mainTsStatusLbl.Text = status;
            mainTsStatusLbl.ToolTipText = tip;
            mainTsStatusLbl.BackColor = SystemColors.Control;
            mainTsStatusLbl.ForeColor = SystemColors.ControlText;
            Application.DoEvents();
        }

        /// <summary>
        /// Error text clears the normal-text flag, so hovering, clicking or leaving the label does
        /// not replace it until normal text is set again. It does not call DoEvents.
        /// </summary>
        private void SetStatusErrorText(string error, string tip = "")
        {
            m_normalStatusText = false;
            mainTsStatusLbl.IsLink = false;
            mainTsStatusLbl.Text = error;
            mainTsStatusLbl.ToolTipText = tip;
            mainTsStatusLbl.BackColor = Color.DarkRed;
            mainTsStatusLbl.ForeColor = Color.White;
        }

        private void navTv_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ActiveControl = navTv;
            EnableDisableToolStripButtons();
        }

        /// <summary>
        /// Writes a CSV report for the selected element. The button is enabled only with exactly
        /// one package open and an element node selected, which the casts and property reads below
        /// rely on.
        /// </summary>
        private void exportDataTSB_Click(object sender, EventArgs e)
        {
            // get the export report specification
            var esList =
                ExportSpecificationManager.GetListOfSupportedExportSpecifications();

            var filter = GetFilter(esList);
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = filter;
            var lastExpDataFilter = Settings.Default.ExportDataFilter;
            var idx = GetFilterIndex(esList, lastExpDataFilter);
            saveDialog.FilterIndex = idx;
            // The dialog's FilterIndex is one-based while esList is zero-based, hence idx - 1.
            saveDialog.FileName = esList[idx - 1].FileName;
            try
            {
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // get the spec id
                    idx = saveDialog.FilterIndex;
                    // The user may switch filters in the dialog, so the chosen spec is re-read
                    // from the returned FilterIndex.
                    var es = esList[idx - 1];
                    // The chosen spec name is saved in memory here. It reaches disk when the
                    // settings are next saved, at the latest on closing.
                    Settings.Default.ExportDataFilter = es.Name;
                    var specId = es.Id;
                    // get the element Ids
                    var masterStdInstElement = m_masterElement.PDXPackageElement.StandardInstanceElement;
                    PDXComparerTreeNode selectedNode = navTv.SelectedNode as PDXComparerTreeNode;
                    var selectedElement = selectedNode.TreeNodeElement;
                    var selectedStdInstElement = selectedElement.StandardInstanceElement;
                    ExportReportManager.GenerateReport(specId, masterStdInstElement, selectedStdInstElement, saveDialog.FileName);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "File Error");
            }
            finally
            {
                saveDialog.Dispose();
            }
        }

        /// <summary>
        /// Builds a save-dialog filter with one CSV entry per spec, in list order, so the filter
        /// index maps back to the list. Example: specs "A" and "B" give "A (*.csv)|*.csv|B
        /// (*.csv)|*.csv".
        /// </summary>
        private string GetFilter(List<ExportSpecification> esList)
        {
            StringBuilder sb = new StringBuilder();
            var countOfEs = esList.Count;
            for (int i = 0; i < countOfEs; i++)
            {
                ExportSpecification es = esList[i];
                if (i != 0)
                {
                    sb.Append("|");
                }

                sb.Append(es.Name);
                sb.Append(" (*.csv)");
                sb.Append("|");
                sb.Append("*.csv");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the one-based filter position of the spec whose name matches the saved one. It
        /// returns 1, the first spec, when nothing matches, including an empty saved name.
        /// </summary>
        private int GetFilterIndex(List<ExportSpecification> esList, string expDataFilter)
        {
            var countOfEs = esList.Count;
            for (int i = 0; i < countOfEs; i++)
            {
                var es = esList[i];
                var esName = es.Name;
                if (esName == expDataFilter)
                {
                    return i + 1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Disposes designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is set up here. Docked controls are laid out from the last one in the collection
        /// to the first, so elementHost1 takes the top, statusStrip1 the bottom, and mainSC fills
        /// the rest. Panel1 is fixed, so resizing the window resizes only the detail side.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalveVelViewer));
            this.statusStrip1 = new StatusStrip();
            this.mainTsStatusLbl = new ToolStripStatusLabel();
            this.mainSC = new SplitContainer();
            this.navTv = new TreeView();
            this.tsPanel = new Panel();
            this.mainTS = new ToolStrip();
            this.openFileTSB = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.backTSB = new ToolStripButton();
            this.fwdTSB = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.findTSB = new ToolStripButton();
            this.copyTSB = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.viewFileTSB = new ToolStripButton();
            this.exportFileTSB = new ToolStripButton();
            this.expGrpTSB = new ToolStripButton();
            this.exportDataTSB = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.helpTSB = new ToolStripButton();
            this.mainPnl = new Panel();
            this.elemDetailsLbl = new Label();
#if WPF
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.openedFilesWPFUC = new OpenedFilesWPFUserControl();
#endif
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSC)).BeginInit();
            this.mainSC.Panel1.SuspendLayout();
            this.mainSC.Panel2.SuspendLayout();
            this.mainSC.SuspendLayout();
            this.tsPanel.SuspendLayout();
            this.mainTS.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.mainTsStatusLbl});
            this.statusStrip1.Location = new Point(0, 420);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(784, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // mainTsStatusLbl
            // 
            this.mainTsStatusLbl.Name = "mainTsStatusLbl";
            this.mainTsStatusLbl.Size = new Size(125, 17);
            this.mainTsStatusLbl.Text = "No PDX package open";
            this.mainTsStatusLbl.Click += new EventHandler(this.mainTsStatusLbl_Click);
            this.mainTsStatusLbl.DoubleClick += new EventHandler(this.mainTsStatusLbl_Click);
            this.mainTsStatusLbl.MouseLeave += new EventHandler(this.mainTsStatusLbl_MouseLeave);
            this.mainTsStatusLbl.MouseHover += new EventHandler(this.mainTsStatusLbl_MouseHover);
            // 
            // mainSC
            // 
            this.mainSC.Dock = DockStyle.Fill;
            this.mainSC.FixedPanel = FixedPanel.Panel1;
            this.mainSC.Location = new Point(0, 4);
            this.mainSC.Name = "mainSC";
            // 
            // mainSC.Panel1
            // 
            this.mainSC.Panel1.Controls.Add(this.navTv);
            this.mainSC.Panel1.Controls.Add(this.tsPanel);
            this.mainSC.Panel1MinSize = 100;
            // 
            // mainSC.Panel2
            // 
            this.mainSC.Panel2.Controls.Add(this.mainPnl);
            this.mainSC.Panel2.Controls.Add(this.elemDetailsLbl);
            this.mainSC.Panel2MinSize = 200;
            this.mainSC.Size = new Size(784, 416);
            this.mainSC.SplitterDistance = 300;
            this.mainSC.TabIndex = 2;
            // 
            // navTv
            // 
            this.navTv.Dock = DockStyle.Fill;
            this.navTv.HideSelection = false;
            this.navTv.Location = new Point(0, 27);
            this.navTv.Name = "navTv";
            this.navTv.Size = new Size(300, 389);
            this.navTv.TabIndex = 1;
            this.navTv.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.navTv_NodeMouseClick);
            // 
            // tsPanel
            // 
            this.tsPanel.AutoSize = true;
            this.tsPanel.BorderStyle = BorderStyle.FixedSingle;
            this.tsPanel.Controls.Add(this.mainTS);
            this.tsPanel.Dock = DockStyle.Top;
            this.tsPanel.Location = new Point(0, 0);
            this.tsPanel.Name = "tsPanel";
            this.tsPanel.Size = new Size(300, 27);
            this.tsPanel.TabIndex = 0;
            // 
            // mainTS
            // 
            this.mainTS.Dock = DockStyle.Fill;
            this.mainTS.GripStyle = ToolStripGripStyle.Hidden;
            this.mainTS.Items.AddRange(new ToolStripItem[] {
            this.openFileTSB,
            this.toolStripSeparator1,
            this.backTSB,
            this.fwdTSB,
            this.toolStripSeparator2,
            this.findTSB,
            this.copyTSB,
            this.toolStripSeparator3,
            this.viewFileTSB,
            this.exportFileTSB,
            this.expGrpTSB,
            this.exportDataTSB,
            this.toolStripSeparator4,
            this.helpTSB});
            this.mainTS.Location = new Point(0, 0);
            this.mainTS.Name = "mainTS";
            this.mainTS.Size = new Size(298, 25);
            this.mainTS.TabIndex = 0;
            // 
            // openFileTSB
            // 
            this.openFileTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.openFileTSB.Image = ((Image)(resources.GetObject("openFileTSB.Image")));
            this.openFileTSB.ImageTransparentColor = Color.Magenta;
            this.openFileTSB.Name = "openFileTSB";
            this.openFileTSB.Size = new Size(23, 22);
            this.openFileTSB.Text = "toolStripButton1";
            this.openFileTSB.ToolTipText = "Open PDX...";
            this.openFileTSB.Click += new EventHandler(this.openFileTSB_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // backTSB
            // 
            this.backTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.backTSB.Enabled = false;
            this.backTSB.Image = ((Image)(resources.GetObject("backTSB.Image")));
            this.backTSB.ImageTransparentColor = Color.Magenta;
            this.backTSB.Name = "backTSB";
            this.backTSB.Size = new Size(23, 22);
            this.backTSB.Text = "toolStripButton1";
            this.backTSB.ToolTipText = "Back";
            this.backTSB.Click += new EventHandler(this.backTSB_Click);
            // 
            // fwdTSB
            // 
            this.fwdTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.fwdTSB.Enabled = false;
            this.fwdTSB.Image = ((Image)(resources.GetObject("fwdTSB.Image")));
            this.fwdTSB.ImageTransparentColor = Color.Magenta;
            this.fwdTSB.Name = "fwdTSB";
            this.fwdTSB.Size = new Size(23, 22);
            this.fwdTSB.Text = "toolStripButton1";
            this.fwdTSB.ToolTipText = "Forward";
            this.fwdTSB.Click += new EventHandler(this.fwdTSB_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // findTSB
            // 
            this.findTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.findTSB.Image = ((Image)(resources.GetObject("findTSB.Image")));
            this.findTSB.ImageTransparentColor = Color.Magenta;
            this.findTSB.Name = "findTSB";
            this.findTSB.Size = new Size(23, 22);
            this.findTSB.Text = "toolStripButton1";
            this.findTSB.ToolTipText = "Find...";
            this.findTSB.Click += new EventHandler(this.findTSB_Click);
            // 
            // copyTSB
            // 
            this.copyTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.copyTSB.Image = ((Image)(resources.GetObject("copyTSB.Image")));
            this.copyTSB.ImageTransparentColor = Color.Magenta;
            this.copyTSB.Name = "copyTSB";
            this.copyTSB.Size = new Size(23, 22);
            this.copyTSB.Text = "toolStripButton1";
            this.copyTSB.ToolTipText = "Copy";
            this.copyTSB.Click += new EventHandler(this.copyTSB_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // viewFileTSB
            // 
            this.viewFileTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.viewFileTSB.Image = ((Image)(resources.GetObject("viewFileTSB.Image")));
            this.viewFileTSB.ImageTransparentColor = Color.Magenta;
            this.viewFileTSB.Name = "viewFileTSB";
            this.viewFileTSB.Size = new Size(23, 22);
            this.viewFileTSB.Text = "toolStripButton1";
            this.viewFileTSB.ToolTipText = "View File...";
            this.viewFileTSB.Click += new EventHandler(this.viewFileTSB_Click);
            // 
            // exportFileTSB
            // 
            this.exportFileTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.exportFileTSB.Image = ((Image)(resources.GetObject("exportFileTSB.Image")));
            this.exportFileTSB.ImageTransparentColor = Color.Magenta;
            this.exportFileTSB.Name = "exportFileTSB";
            this.exportFileTSB.Size = new Size(23, 22);
            this.exportFileTSB.Text = "toolStripButton1";
            this.exportFileTSB.ToolTipText = "Export File As...";
            this.exportFileTSB.Click += new EventHandler(this.exportFileTSB_Click);
            // 
            // expGrpTSB
            // 
            this.expGrpTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.expGrpTSB.Image = ((Image)(resources.GetObject("expGrpTSB.Image")));
            this.expGrpTSB.ImageTransparentColor = Color.Magenta;
            this.expGrpTSB.Name = "expGrpTSB";
            this.expGrpTSB.Size = new Size(23, 22);
            this.expGrpTSB.Text = "toolStripButton1";
            this.expGrpTSB.ToolTipText = "Export Group Files...";
            this.expGrpTSB.Click += new EventHandler(this.expGrpTSB_Click);
            // 
            // exportDataTSB
            // 
            this.exportDataTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.exportDataTSB.Image = ((Image)(resources.GetObject("exportDataTSB.Image")));
            this.exportDataTSB.ImageTransparentColor = Color.Magenta;
            this.exportDataTSB.Name = "exportDataTSB";
            this.exportDataTSB.Size = new Size(23, 22);
            this.exportDataTSB.Text = "toolStripButton1";
            this.exportDataTSB.ToolTipText = "Export Data...";
            this.exportDataTSB.Click += new EventHandler(this.exportDataTSB_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // helpTSB
            // 
            this.helpTSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.helpTSB.Image = ((Image)(resources.GetObject("helpTSB.Image")));
            this.helpTSB.ImageTransparentColor = Color.Magenta;
            this.helpTSB.Name = "helpTSB";
            this.helpTSB.Size = new Size(23, 22);
            this.helpTSB.Text = "toolStripButton1";
            this.helpTSB.ToolTipText = "On-line help";
            this.helpTSB.Click += new EventHandler(this.helpTSB_Click);
            // 
            // mainPnl
            // 
            this.mainPnl.Dock = DockStyle.Fill;
            this.mainPnl.Location = new Point(0, 25);
            this.mainPnl.Name = "mainPnl";
            this.mainPnl.Size = new Size(480, 391);
            this.mainPnl.TabIndex = 1;
            // 
            // elemDetailsLbl
            // 
            this.elemDetailsLbl.AutoSize = true;
            this.elemDetailsLbl.BackColor = Color.Gray;
            this.elemDetailsLbl.Dock = DockStyle.Top;
            this.elemDetailsLbl.ForeColor = Color.White;
            this.elemDetailsLbl.Location = new Point(0, 0);
            this.elemDetailsLbl.Name = "elemDetailsLbl";
            this.elemDetailsLbl.Padding = new Padding(0, 6, 0, 6);
            this.elemDetailsLbl.Size = new Size(105, 25);
            this.elemDetailsLbl.TabIndex = 0;
            this.elemDetailsLbl.Text = "PDX Element Details";
#if WPF
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.Dock = DockStyle.Top;
            this.elementHost1.Location = new Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new Size(784, 4);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.openedFilesWPFUC;
#endif
            // 
            // CalveVelViewer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 442);
            this.Controls.Add(this.mainSC);
            this.Controls.Add(this.statusStrip1);
#if WPF
            this.Controls.Add(this.elementHost1);
#endif
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CalveVelViewer";
            this.Text = "PDXplorer Viewer";
            this.FormClosing += new FormClosingEventHandler(this.CalveVelViewer_FormClosing);
            this.Load += new EventHandler(this.CalveVelViewer_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.mainSC.Panel1.ResumeLayout(false);
            this.mainSC.Panel1.PerformLayout();
            this.mainSC.Panel2.ResumeLayout(false);
            this.mainSC.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSC)).EndInit();
            this.mainSC.ResumeLayout(false);
            this.tsPanel.ResumeLayout(false);
            this.tsPanel.PerformLayout();
            this.mainTS.ResumeLayout(false);
            this.mainTS.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
