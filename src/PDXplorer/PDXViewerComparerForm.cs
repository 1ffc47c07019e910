using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using PDXComparerUI;
using System.Collections;
using PDXcommon;
using System.Diagnostics;
using System.Runtime.InteropServices;
using PDXplorer.Properties;
#if WPF
using PDXplorer.WPFUserControls;
#endif
using NLog;

namespace PDXplorer
{
    public class PDXViewerComparerForm : Form
    {
        private const string URL_CALVEVEL = "http://www.plm-vendor.example/";
        private const string CLICK_SOURCE = "?s=pdxvwr3";
        private const string PDXPLORER_URL = "http://www.plm-viewer.example/";
        private const string PDXPLORER_HELP_URL = PDXPLORER_URL + "user-guide.htm" + CLICK_SOURCE;
        private const string URL_CALVEVEL_STATUS_BAR = URL_CALVEVEL + CLICK_SOURCE;

        private static readonly NLog.Logger m_log = NLog.LogManager.GetCurrentClassLogger();

        private static int m_countOfNodes = 0;

        private TextFindForm m_textFindForm;
        private Breadcrumb m_breadCrumb = new Breadcrumb();

        const int wndwTop   = 20;
        const int wndwLeft  = 20;

        bool          normalStatusText;
        int           nextMessage     = 0;

        public PDXViewerComparerForm(string[] args)
        {
            try 
            {
                InitializeComponent();

#if WPF
                openedFilesWPFUserControl1.OnCloseButtonClick += new OpenedFilesWPFUserControl.CloseOpenFileEventHandler(openedFilesWPFUserControl1_OnCloseButtonClick);
#endif

                PDXComparerUIProcessor.LoadNavigationTreeViewImageList(treeViewNavigation);
                LoadNoFileOpenedTreeView();

                SetStatusTextNoFilesOpened();
            }
            catch (Exception ex)
            {
                m_log.Fatal("Error while initializing PDXViewerComparerForm" + ex.StackTrace);
            }
        }

        private void SetSplitterDistance()
        {
            if (Settings.Default.MainSplitterDistance < splitContainer.Panel1MinSize)
            {
                splitContainer.SplitterDistance = splitContainer.Panel1MinSize;
            }
            else
            {
                splitContainer.SplitterDistance = Settings.Default.MainSplitterDistance;
            }
        }


        private void LoadNoFileOpenedTreeView()
        {
            treeViewNavigation.Nodes.Clear();
            PDXComparerTreeNode pdxPackageNode = new PDXComparerTreeNode(PDXComparerUIProcessor.GetUIText("NavTree", "Click folder above"));
            treeViewNavigation.Nodes.Add(pdxPackageNode);
            pdxPackageNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, "ArrowNW", 0);
            pdxPackageNode.SelectedImageIndex = treeViewNavigation.Nodes[0].ImageIndex;
            treeViewNavigation.SelectedNode = pdxPackageNode;
            this.ActiveControl = treeViewNavigation;
        }

        private void SetStatusTextNoFilesOpened()
        {
            string version = String.Format("{0} {1} ©{2}", Application.ProductName, Application.ProductVersion, Application.CompanyName);
            SetStatusNormalText(version);
        }

        void openedFilesWPFUserControl1_OnCloseButtonClick(object sender, CloseOpenFileEventArgs args)
        {
            string packagePath = args.PackagePath;
            string tempFolder = PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(packagePath);
            PDXComparerUIProcessor.ClosePDXPackage(packagePath);
            if (tempFolder != null)
            {
                DeleteTempFolder(tempFolder);
            }
            this.Height -= wndwTop; 
            ClearTableLayoutPanel2();
            int openedFileCount = PDXComparerUIProcessor.CountOfOpenedFiles;
            if (openedFileCount == 0)
            {
                LoadNoFileOpenedTreeView();
                labelElementDetails.Text = "PDX Element Details";
                SetStatusTextNoFilesOpened();
            }
            else
            {
                PDXComparerUIMasterElement masterElement = PDXComparerUIProcessor.LoadOpenedPDXPackages();
                BuildTreeView(masterElement);
                SetCountOfNodesStatusText(masterElement);
            }
        }

        private void btnPDXPackageOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            if (Directory.Exists(Settings.Default.FileOpenFolder))
            {
                fileDialog.InitialDirectory = Settings.Default.FileOpenFolder;
            }
            else
            {
                fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            fileDialog.Filter = "PDX Files (*.pdx)|*.pdx|All Files (*.*)|*.*";
            fileDialog.Title = PDXComparerUIProcessor.GetUIText("FileDialog", "Open PDX");
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                Settings.Default.FileOpenFolder = Path.GetDirectoryName(fileDialog.FileName);
                Settings.Default.Save();
                fileDialog.Dispose();
                AddPackagesToCompare(fileDialog.FileName);
            }
            else
            {
                fileDialog.Dispose();
                return;
            }
        }

        private void AddPackagesToCompare(string fileName)
        {
            try
            {
                treeViewNavigation.AfterSelect -= new TreeViewEventHandler(treeViewNavigation_AfterSelect);

                SetStatusNormalText(PDXComparerUIProcessor.GetUIText("StatusBar", "Opening PDX"));

                PDXComparerUIMasterElement masterElement = PDXComparerUIProcessor.AddPDXPackage(fileName);

                BuildTreeView(masterElement);

                ResetBreadCrumbs();

#if WPF
                openedFilesWPFUserControl1.SetItemsSource(PDXComparerUIProcessor.GetOpenedPDXPackageFiles());
#endif

                this.Height += wndwTop;

                btnTextFind.Enabled = true;

                SetCountOfNodesStatusText(masterElement);

                treeViewNavigation.SelectedNode = treeViewNavigation.Nodes[0]; 

                treeViewNavigation.Select();

                treeViewNavigation.Focus();
            }
            catch (Exception ex)
            {
                m_log.Error(ex.Message);
                SetStatusErrorText(ex.Message);
                // The handler is attached again, once, whether or not BuildTreeView got to it.
                treeViewNavigation.AfterSelect -= new TreeViewEventHandler(treeViewNavigation_AfterSelect);
                treeViewNavigation.AfterSelect += new TreeViewEventHandler(treeViewNavigation_AfterSelect);
            }
        }

        private void BuildTreeView(PDXComparerUIMasterElement masterElement)
        {
            treeViewNavigation.Nodes.Clear();
            m_countOfNodes = 0;

            // Build PDX package nodes
            PDXComparerUIElement packageElement = masterElement.PDXPackageElement;
            BuildPDXPackageNodes(packageElement);

            // Build loaded top levels items
            BuildTopLevelNodes(masterElement);

            // Expand all nodes by default
            int rootNodeCount = treeViewNavigation.Nodes.Count;
            for (int i = 0; i < rootNodeCount; i++)
            {
                treeViewNavigation.Nodes[i].Expand();
            }
            // Removing first keeps the handler attached once, whichever caller rebuilt the tree.
            treeViewNavigation.AfterSelect -= new TreeViewEventHandler(treeViewNavigation_AfterSelect);
            treeViewNavigation.AfterSelect += new TreeViewEventHandler(treeViewNavigation_AfterSelect);
            treeViewNavigation.SelectedNode = treeViewNavigation.Nodes[0];
            treeViewNavigation.Focus();
        }

        private void BuildPDXPackageNodes(PDXComparerUIElement packageElement)
        {
            PDXComparerTreeNode rootNode = AddPDXPackageRootNode(packageElement);

            // Set status bar text
            SetTreeLoadProgressBar(packageElement);

            int numChildren = packageElement.CountOfChildren;
            for (int i = 0; i < numChildren; i++)
            {
                PDXComparerUIElement childElement = packageElement.GetChildElementAt(i);
                AddPDXPackageChildNodes(rootNode, childElement);
            }
        }

        private PDXComparerTreeNode AddPDXPackageRootNode(PDXComparerUIElement packageElement)
        {
            PDXComparerTreeNode rootNode = new PDXComparerTreeNode(packageElement.ElementName);
            rootNode.TreeNodeElement = packageElement;
            packageElement.TreeNode = rootNode;
            treeViewNavigation.Nodes.Add(rootNode);
            rootNode.Tag = 0;
            rootNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, packageElement.ElementName, 0);
            rootNode.SelectedImageIndex = rootNode.ImageIndex;
            return rootNode;
        }

        private void SetTreeLoadProgressBar(PDXComparerUIElement packageElement)
        {
            string progressText = PDXComparerUIProcessor.GetUIText("StatusBar", "Progress {0} {1}");
            SetStatusNormalText(String.Format(progressText, ++m_countOfNodes, packageElement.ElementName));
        }

        private void AddPDXPackageChildNodes(PDXComparerTreeNode rootNode, PDXComparerUIElement childElement)
        {
            PDXComparerTreeNode childNode = new PDXComparerTreeNode(childElement.ElementDisplayName);
            rootNode.Nodes.Add(childNode);

            SetTreeLoadProgressBar(childElement);

            childNode.TreeNodeElement = childElement;
            childElement.TreeNode = childNode;

            if (childElement.IsTopLevelElement)
            {
                childNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, childElement.ElementName + "_isTopLevel", rootNode.ImageIndex);
            }
            else
            {
                childNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, childElement.ElementName, rootNode.ImageIndex);
            }
            childNode.SelectedImageIndex = childNode.ImageIndex;

            bool isAnyAttributeValueDifferent = childElement.IsAnyAttributeValueDifferent();
            if (isAnyAttributeValueDifferent)
            {
                SetDifferentTreeNode(childNode);
            }

            int numChildren = childElement.CountOfChildren;            
            for (int i = 0; i < numChildren; i++)
            {
                PDXComparerUIElement grandChildElement = childElement.GetChildElementAt(i);
                AddPDXPackageChildNodes(childNode, grandChildElement);
            }
        }

        private void BuildTopLevelNodes(PDXComparerUIMasterElement masterElement)
        {
            PDXComparerTreeNode rootNode = new PDXComparerTreeNode(PDXComparerUIProcessor.GetUIText("NavTree", "Top-Level Items"));
            treeViewNavigation.Nodes.Add(rootNode); 
            treeViewNavigation.Nodes[1].ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, "Item_isTopLevel", 0);
            treeViewNavigation.Nodes[1].SelectedImageIndex = treeViewNavigation.Nodes[1].ImageIndex;

            for (int i = 0; i < masterElement.CountOfTopLevelElements; i++)
            {
                PDXComparerTreeNode childNode = new PDXComparerTreeNode(masterElement.GetTopLevelElementAt(i).ElementDisplayName);
                if (masterElement.GetTopLevelElementAt(i).IsAnyAttributeValueDifferent())
                {
                    SetDifferentTreeNode(childNode);
                }
                childNode.TreeNodeElement = masterElement.GetTopLevelElementAt(i);
                treeViewNavigation.Nodes[1].Nodes.Add(childNode);
                treeViewNavigation.Nodes[1].Nodes[i].ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, "Items", 0);
                treeViewNavigation.Nodes[1].Nodes[i].SelectedImageIndex = treeViewNavigation.Nodes[1].Nodes[i].ImageIndex;
                PopulateTopItemNodes(masterElement.GetTopLevelElementAt(i), treeViewNavigation.Nodes[1].Nodes[i]);
            }
        }


        private void PopulateTopItemNodes(PDXComparerUIElement pdxComparerUIElement, TreeNode bomNode)
        {
            List<PDXComparerUIElement> billOfMaterialElements = pdxComparerUIElement.GetChildElementsByName("BillOfMaterial");
            int numberOfBOMs = billOfMaterialElements.Count;
            for (int j = 0; j < numberOfBOMs; j++)
            {
                PDXComparerUIElement bomElement = billOfMaterialElements[j];
                List<PDXComparerUIElement> bomItemElements = bomElement.GetChildElementsByName("BillOfMaterialItem");
                int numberOfBOMItems = bomItemElements.Count;
                for (int k = 0; k < numberOfBOMItems; k++)
                {
                    PDXComparerUIElement bomItemElement = bomItemElements[k];
                    PDXComparerTreeNode bomItemNode = new PDXComparerTreeNode(bomItemElement.ElementDisplayName);
                    if (bomItemElement.IsAnyAttributeValueDifferent())
                    {
                        SetDifferentTreeNode(bomItemNode);
                    }
                    bomItemNode.TreeNodeElement = bomItemElement;
                    bomNode.Nodes.Add(bomItemNode);
                    bomItemNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, bomElement.ElementName, bomNode.ImageIndex);
                    bomItemNode.SelectedImageIndex = bomItemNode.ImageIndex;
                    string uniqueIdentifier = bomItemElement.GetNonMissingAttributeValue("billOfMaterialItemUniqueIdentifier");
                    PDXComparerUIElement itemElement = PDXComparerUIProcessor.GetItemElementByItemUniqueItdentifer("itemUniqueIdentifier", uniqueIdentifier);
                    if (itemElement != null)
                    {
                        PopulateTopItemNodes(itemElement, bomItemNode);
                    }
                }
            }
        }

        private void AddPDXPackageTopLevelChildNodes(PDXComparerTreeNode rootNode, PDXComparerUIElement childElement)
        {
            PDXComparerTreeNode childNode = new PDXComparerTreeNode(childElement.ElementDisplayName);
            rootNode.Nodes.Add(childNode);
            childNode.TreeNodeElement = childElement;
            if (childElement.IsAnyAttributeValueDifferent())
            {
                SetDifferentTreeNode(childNode);
            }
            childNode.ImageIndex = PDXComparerUIProcessor.GetImageIndex(treeViewNavigation, childElement.ElementName, treeViewNavigation.Nodes[1].ImageIndex); 
            childNode.SelectedImageIndex = childNode.ImageIndex;
        }

        private void SetDifferentTreeNode(PDXComparerTreeNode childNode)
        {
            childNode.ForeColor = ElementDifferentiatorProvider.GetForeColorFor(ElementDifferenceDepictor.TreeNode);
            childNode.NodeFont = ElementDifferentiatorProvider.GetFontFor(ElementDifferenceDepictor.TreeNode);
        }

        private void ResetBreadCrumbs()
        {
            m_breadCrumb.Clear();
            m_breadCrumb.Add(treeViewNavigation.Nodes[0]);
            SetBreadcrumbUI();
        }

        private void SetCountOfNodesStatusText(PDXComparerUIMasterElement masterElement)
        {
            string x_str = masterElement.CountOfTopLevelElements == 1 ? "Item" : "Items";
            string statusText = PDXComparerUIProcessor.GetUIText("StatusBar", "Result {0} {1} {2} {3}");
            SetStatusNormalText(String.Format(statusText, masterElement.CountOfElements(), masterElement.CountOfTopLevelElements, x_str, PDXComparerUIProcessor.GetPDXGenerator()));
        }

        private void treeViewNavigation_AfterSelect(Object sender, TreeViewEventArgs e)
        {
            try
            {
                TreeNode selectedNode = e.Node;
                PDXComparerTreeNode treeNode = (PDXComparerTreeNode)selectedNode;
                PDXComparerUIElement comparerUIElement = treeNode.TreeNodeElement;

                if (comparerUIElement == null)
                {
                    return;
                }

                m_breadCrumb.Add(selectedNode);
                SetBreadcrumbUI();

                labelElementDetails.Text = comparerUIElement.ElementDisplayName;

                ClearTableLayoutPanel2();

                Control control = AddContentToTableLayoutPanel2(comparerUIElement);
                this.tableLayoutPanel2.Controls.Add(control, 0, 1);

                this.ActiveControl = treeViewNavigation;

                SetToolBarMenuItems();
            }
            catch (Exception ex)
            {
                SetStatusErrorText(ex.Message);
            }
        }

        private void SetToolBarMenuItems()
        {
            Control control = GetActiveCotrol();
            if (control is TreeView)
            {
                btnTextFind.Enabled = true;
                btnTextCopy.Enabled = true;
                btnFileExportGrp.Enabled = false;
                TreeView treeView = (TreeView)control;
                TreeNode selectedNode = treeView.SelectedNode;
                PDXComparerTreeNode treeNode = (PDXComparerTreeNode)selectedNode;
                PDXComparerUIElement comparerUIElement = treeNode.TreeNodeElement;
                if (comparerUIElement.ContainsAttachments())
                {
                    btnFileExportGrp.Enabled = true;
                }
            }
            else if (control is DataGridView)
            {
                btnTextFind.Enabled = false;
                btnFileView.Enabled = false;
                btnFileExport.Enabled = false;
                btnFileExportGrp.Enabled = false;
                DataGridView dataGridView = (DataGridView)control;
                DataGridViewCell currentCell = dataGridView.CurrentCell;
                if (currentCell is PDXComparerDataGridViewLinkCell)
                {
                    btnFileView.Enabled = true;
                    btnFileExport.Enabled = true;
                }
            }
        }


        private Control AddContentToTableLayoutPanel2(PDXComparerUIElement comparerUIElement)
        {
            int numberOfPages = comparerUIElement.GetNumberOfPages();
            if (numberOfPages == 1)
            {
                return AddNonTabPanelContentToTableLayoutPanel2(comparerUIElement);
            }            
            if (numberOfPages > 1)
            {
                return AddTabPanelContentToTableLayoutPanel2(comparerUIElement);
            }
            throw new ApplicationException("Unknown content type generated");
        }

        private Control AddTabPanelContentToTableLayoutPanel2(PDXComparerUIElement comparerUIElement)
        {
            return AddChildElementTabControl(comparerUIElement);
        }

        private Control AddNonTabPanelContentToTableLayoutPanel2(PDXComparerUIElement comparerUIElement)
        {
            if (comparerUIElement.HasAttributes)
            {
                return AddAttributesDataGrid(comparerUIElement);
            }
            if (comparerUIElement.HasChildren)
            {
                return AddChildElementSplitContainer(comparerUIElement);
            }
            throw new ApplicationException(String.Format("{0} does not have attributes or children", comparerUIElement.ElementName));
        }

        private TabControl AddChildElementTabControl(PDXComparerUIElement comparerUIElement)
        {
            TabControl tabControl = new TabControl();
            tabControl.ShowToolTips = true;
            tabControl.Dock = DockStyle.Fill;

            if (comparerUIElement.HasAttributes)
            {
                PDXComparerTabPage attributesTabPage = AddAttributesTabPage(comparerUIElement);
                DataGridView dataGridView = AddAttributesDataGrid(comparerUIElement);
                attributesTabPage.Controls.Add(dataGridView);

                tabControl.TabPages.Add(attributesTabPage);                
            }
            if (comparerUIElement.HasChildren)
            {
                List<PDXComparerUIElement> children = comparerUIElement.Children;
                foreach (PDXComparerUIElement child in children)
                {
                    PDXComparerTabPage childPage = AddChildElementTabPage(child);
                    int childNumberOfPages = child.GetNumberOfPages();
                    if (childNumberOfPages == 1)
                    {
                        if (child.HasAttributes)
                        {
                            DataGridView dataGridView = AddAttributesDataGrid(child);
                            childPage.Controls.Add(dataGridView);
                        }
                        if (child.HasChildren)
                        {
                            SplitContainer splitContainer = AddChildElementSplitContainer(child);
                            childPage.Controls.Add(splitContainer);
                        }
                    }
                    if (childNumberOfPages > 1)
                    {
                        TabControl childTabControl = AddChildElementTabControl(child);
                        childPage.Controls.Add(childTabControl);
                    }
                    tabControl.TabPages.Add(childPage);
                }
            }
            return tabControl;
        }

        private PDXComparerTabPage AddChildElementTabPage(PDXComparerUIElement child)
        {
            PDXComparerTabPage childTabpage = new PDXComparerTabPage();            
            childTabpage.PDXComparerTabPageElement = child;

            childTabpage.Text = child.ElementDisplayName;
            childTabpage.ToolTipText = child.ElementName;
            Application.DoEvents();
            return childTabpage;
        }

        private void ClearTableLayoutPanel2()
        {
            for (int i = 0; i < tableLayoutPanel2.ColumnCount; i++)
            {
                Control control = this.tableLayoutPanel2.GetControlFromPosition(i, 1); // cols: x, rows y
                this.tableLayoutPanel2.Controls.Remove(control);
            }
        }
        private SplitContainer AddChildElementSplitContainer(PDXComparerUIElement uiElement)
        {
            // SplitContainer: to split left from right pane, and top from bottom pane
            SplitContainer splitContainer = new SplitContainer();
            splitContainer.Name = uiElement.ElementName + "SplitContainer";
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Orientation = Orientation.Horizontal;
            DataGridView summaryGridView = AddChildElementsSummaryGridView(splitContainer, uiElement);
            splitContainer.Panel1.Controls.Add(summaryGridView);

            return splitContainer;
        }

        private DataGridView AddChildElementsSummaryGridView(SplitContainer splitContainer, PDXComparerUIElement comparerUIElement)
        {
            DataGridView summaryGridView = new DataGridView();
            summaryGridView.Size = new Size(460, 357);
            summaryGridView.CellClick += new DataGridViewCellEventHandler(attributesGridView_CellClick);
            summaryGridView.CellDoubleClick += new DataGridViewCellEventHandler(summaryGridView_CellDoubleClick);
            summaryGridView.Dock = DockStyle.Fill;
            summaryGridView.AllowUserToAddRows = false;
            summaryGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            summaryGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            summaryGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            summaryGridView.EnableHeadersVisualStyles = false;
            BuildSumaryGridView(splitContainer, summaryGridView, comparerUIElement);
            summaryGridView.SelectionChanged += new EventHandler(SummaryGridView_SelectionChanged);  
            return summaryGridView;
        }

        void summaryGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (rowIndex < 0)
            {
                return;
            }
            DataGridView gridView = sender as DataGridView;
            DataGridViewRow gridViewRow = gridView.Rows[rowIndex];
            PDXComparerDataGridViewRow row = gridViewRow as PDXComparerDataGridViewRow;
            PDXComparerUIElement gridViewRowElement = row.GridViewRowElement;
            if (gridViewRowElement != null)
            {
                TreeNode childNode = gridViewRowElement.TreeNode;
                this.treeViewNavigation.SelectedNode = childNode;
            }
        }

        private void SummaryGridView_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView gridView = sender as DataGridView;
            DataGridViewSelectedRowCollection selectedRowCollection = gridView.SelectedRows;
            if (selectedRowCollection.Count == 0)
            {
                return;
            }
            DataGridViewRow gridViewRow = selectedRowCollection[0];
            PDXComparerDataGridViewRow row = (PDXComparerDataGridViewRow)gridViewRow;
            PDXComparerUIElement gridViewRowElement = row.GridViewRowElement;
            DataGridView attributesGridView = AddAttributesDataGrid(gridViewRowElement);

            SplitContainer splitContainer = row.ContainingSplitContainer;
            splitContainer.Panel2.Controls.Clear();
            splitContainer.Panel2.Controls.Add(attributesGridView);
        }

        private void BuildSumaryGridView(SplitContainer splitContainer, DataGridView summaryGridView, PDXComparerUIElement comparerUIElement)
        {
            string elementName = comparerUIElement.ElementName;
            string[] summaryAttributes = PDXComparerUIProcessor.GetSummaryAttributesOfElement(elementName);
            bool firstChildFound = false;
            int numChildren = comparerUIElement.CountOfChildren;
            List<PDXComparerUIAttribute> columnAttributes = null;
            for (int i = 0; i < numChildren; i++)
            {
                PDXComparerUIElement childElement = comparerUIElement.GetChildElementAt(i);
                if (!firstChildFound)
                {
                    columnAttributes = childElement.GetAttributesByAttributeName(summaryAttributes);
                    List<DataGridViewColumn> columns = AddSummaryDataGridViewColumns(summaryGridView, columnAttributes);
                    summaryGridView.Columns.AddRange(columns.ToArray());
                    firstChildFound = true;
                    break;
                }
            }
            List<PDXComparerDataGridViewRow> comparerDataGridViewRows = AddSummaryDataGridViewRows(summaryGridView, splitContainer, comparerUIElement, columnAttributes);
            summaryGridView.Rows.AddRange(comparerDataGridViewRows.ToArray());
        }

        private List<PDXComparerDataGridViewRow> AddSummaryDataGridViewRows(DataGridView summaryGridView, SplitContainer splitContainer, PDXComparerUIElement comparerUIElement, List<PDXComparerUIAttribute> summaryAttributes)
        {
            List<PDXComparerDataGridViewRow> comparerDataGridViewRows = new List<PDXComparerDataGridViewRow>();

            int openedFileCount = PDXComparerUIProcessor.CountOfOpenedFiles;
            bool firstCellAddedFlag = true;
            int numChildren = comparerUIElement.CountOfChildren;
            for (int i = 0; i < numChildren; i++)
            {
                PDXComparerUIElement comparerChildElement = comparerUIElement.GetChildElementAt(i);
                bool isAnyNonBaseAttributeValueDifferent = comparerChildElement.ElementAttributesDifferent();
                for (int index = 0; index < openedFileCount; index++)
                {
                    PDXComparerDataGridViewRow comparerDataGridViewRow = new PDXComparerDataGridViewRow();
                    comparerDataGridViewRow.GridViewRowElement = comparerChildElement;
                    comparerDataGridViewRow.ContainingSplitContainer = splitContainer;
                    comparerDataGridViewRows.Add(comparerDataGridViewRow);

                    if (isAnyNonBaseAttributeValueDifferent)
                    {
                        SetDifferentDataGridViewRow(summaryGridView, comparerDataGridViewRow);
                    }
                    comparerDataGridViewRow.HeaderCell.Value = PDXComparerUIProcessor.GetFileNameAt(index);
                    bool attachmentAdded = SetValuesToDataGridViewRow(comparerChildElement, comparerDataGridViewRow, summaryAttributes, index);
                    if (firstCellAddedFlag)
                    {
                        if (attachmentAdded)
                        {
                            summaryGridView.CellContentClick += new DataGridViewCellEventHandler(attributesGridView_CellContentClick);
                            firstCellAddedFlag = false;
                        }
                    }
                }
            }
            return comparerDataGridViewRows;
        }

        private static void SetDifferentDataGridViewRow(DataGridView summaryGridView, PDXComparerDataGridViewRow row)
        {
            row.HeaderCell.Style.ForeColor = ElementDifferentiatorProvider.GetForeColorFor(ElementDifferenceDepictor.DataGridViewRowHeader);
            row.HeaderCell.Style.Font = ElementDifferentiatorProvider.GetFontFor(ElementDifferenceDepictor.DataGridViewRowHeader);
        }

        private bool SetValuesToDataGridViewRow(PDXComparerUIElement comparerChildElement, PDXComparerDataGridViewRow row, List<PDXComparerUIAttribute> summaryAttributes, int openedFileIndex)
        {
            bool valueOfAttachmentAdded = false;
            int count = summaryAttributes.Count;
            for (int i = 0; i < count; i++)
            {
                PDXComparerUIAttribute attribute = summaryAttributes[i];
                string attributeName = attribute.AttributeName;
                string attributeValue = comparerChildElement.GetValueOfAttributeAt(attributeName, openedFileIndex);

                DataGridViewCell cell = null;
                if (attributeName == "universalResourceIdentifier" && attributeValue != "<null>")
                {
                    cell = AddAttributesDataGridViewLinkCell(comparerChildElement, openedFileIndex, attributeValue);
                    valueOfAttachmentAdded = true;
                }
                else
                {
                    cell = new DataGridViewTextBoxCell();
                }

                cell.Value = attributeValue;
                row.Cells.Add(cell);
            }
            return valueOfAttachmentAdded;
        }

        private List<DataGridViewColumn> AddSummaryDataGridViewColumns(DataGridView summaryGridView, List<PDXComparerUIAttribute> attributes)
        {
            List<DataGridViewColumn> dataGridViewColumns = new List<DataGridViewColumn>();
            for (int i = 0; i < attributes.Count; i++)
            {
                PDXComparerUIAttribute attribute = attributes[i];
                DataGridViewColumn column = new DataGridViewTextBoxColumn();
                column.HeaderText = attribute.AttributeDisplayName;
                column.ToolTipText = attribute.AttributeName;

                if (attribute.IsAnyAttributeValueDifferent())
                {
                    SetDifferentDataGridViewColumnHeader(summaryGridView, column);
                }

                dataGridViewColumns.Add(column);
            }
            return dataGridViewColumns;
        }

        private static void SetDifferentDataGridViewColumnHeader(DataGridView summaryGridView, DataGridViewColumn column)
        {
            column.HeaderCell.Style.ForeColor = ElementDifferentiatorProvider.GetForeColorFor(ElementDifferenceDepictor.DataGridViewColumnHeader);
            column.HeaderCell.Style.Font = ElementDifferentiatorProvider.GetFontFor(ElementDifferenceDepictor.DataGridViewColumnHeader);
        }

        private TabPage AddChildElementTabPage(PDXComparerUIElement comparerElement, PDXComparerUIElement uiElement)
        {
            TabPage childTabpage = new TabPage();            
            childTabpage.Text = PDXComparerUIProcessor.GetUIText("Grid", uiElement.ElementName);
            return childTabpage;
        }

        private PDXComparerTabPage AddAttributesTabPage(PDXComparerUIElement comparerUIElement)
        {
            PDXComparerTabPage attributesTabpage = new PDXComparerTabPage();
            attributesTabpage.Text = "General";
            attributesTabpage.ToolTipText = "General attributes";
            Application.DoEvents();
            attributesTabpage.ContentType = PDXComparerTabPageContentType.Attribute;
            attributesTabpage.PDXComparerTabPageElement = comparerUIElement; 
            return attributesTabpage;
        }
      
        private DataGridView AddAttributesDataGrid(PDXComparerUIElement comparerUIElement)
        {
            DataGridView attributesGridView = new DataGridView();
            attributesGridView.AllowUserToAddRows = false;
            attributesGridView.CellClick += new DataGridViewCellEventHandler(attributesGridView_CellClick);
            attributesGridView.CellDoubleClick += new DataGridViewCellEventHandler(attributesGridView_CellDoubleClick);

            attributesGridView.Dock = DockStyle.Fill;

            AddAttributeNameColumn(attributesGridView);
            AddAttributeValueColumns(attributesGridView, comparerUIElement);

            AddAttributeRows(attributesGridView, comparerUIElement);
           
            return attributesGridView;
        }

        void attributesGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (rowIndex < 0)
            {
                return;
            }
            DataGridView gridView = sender as DataGridView;
            DataGridViewRow gridViewRow = gridView.Rows[rowIndex];
            PDXComparerDataGridViewRow row = gridViewRow as PDXComparerDataGridViewRow;
            PDXComparerUIElement gridViewRowElement = row.GridViewRowElement;
            PDXComparerTreeNode parentNode = gridViewRowElement.TreeNode;
            treeViewNavigation.SelectedNode = parentNode;
        }

        private void attributesGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            this.ActiveControl = sender as DataGridView;

            SetToolBarMenuItems();
        }

        private void AddAttributeRows(DataGridView attributesGridView, PDXComparerUIElement comparerUIElement)
        {          
            int countOfAttributes = comparerUIElement.CountOfAttributes;
            for (int countOfAttributeRows = 0; countOfAttributeRows < countOfAttributes; countOfAttributeRows++)
            {
                PDXComparerDataGridViewRow row = new PDXComparerDataGridViewRow();
                row.GridViewRowElement = comparerUIElement;
                PDXComparerUIAttribute attribute = comparerUIElement.GetAttributeAt(countOfAttributeRows);
                bool isAnyAttributeValueDifferent = attribute.IsAnyAttributeValueDifferent();
                string attribName = attribute.AttributeName;
                string attribDisplayName = attribute.AttributeDisplayName;
                DataGridViewCell nameCell = new DataGridViewTextBoxCell();
                nameCell.ToolTipText = attribute.AttributeName;
                if (attribute.IsAnyAttributeValueDifferent() && !PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))  
                {
                    SetAttributeNameDifferent(attributesGridView, nameCell);
                }               
                if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute)) 
                {
                    nameCell.Style.ForeColor = Color.DarkGray;
                }
              
                nameCell.Value = attribDisplayName;
                row.Cells.Add(nameCell);

                int countOfAttributeValues = comparerUIElement.GetCountOfValues();
                for (int countOfAttributeValueCells = 0; countOfAttributeValueCells < countOfAttributeValues; countOfAttributeValueCells++)
                {
                    string attributeValue = comparerUIElement.GetAttributeValueAt(attribName, countOfAttributeValueCells);
               
                    DataGridViewCell valueCell = null;
                    if (attribName == "universalResourceIdentifier" && attributeValue != "<null>")
                    {
                        valueCell = AddAttributesDataGridViewLinkCell(comparerUIElement,countOfAttributeValueCells, attributeValue);
                        // One handler per grid, however many link cells it holds.
                        attributesGridView.CellContentClick -= new DataGridViewCellEventHandler(attributesGridView_CellContentClick);
                        attributesGridView.CellContentClick += new DataGridViewCellEventHandler(attributesGridView_CellContentClick);
                    }
                    else
                    {
                        valueCell = new DataGridViewTextBoxCell();
                        if (PDXComparerUIProcessor.UninterestingAttribute(attribute.StandardDTDAttribute))
                        {
                            valueCell.Style.ForeColor = Color.DarkGray;
                        }
                    }                  
                    valueCell.Value = attributeValue;
                    row.Cells.Add(valueCell);
                }
                attributesGridView.Rows.Add(row);
            }
        }

        private static void SetAttributeNameDifferent(DataGridView attributesGridView, DataGridViewCell nameCell)
        {
            nameCell.Style.ForeColor = ElementDifferentiatorProvider.GetForeColorFor(ElementDifferenceDepictor.DataGridViewAttributeNameValue);
            nameCell.Style.Font = ElementDifferentiatorProvider.GetFontFor(ElementDifferenceDepictor.DataGridViewAttributeNameValue);
        }

        private DataGridViewCell AddAttributesDataGridViewLinkCell(PDXComparerUIElement comparerUIElement, int valueNo, string attributeValue)
        {
            PDXComparerDataGridViewLinkCell linkCell = new PDXComparerDataGridViewLinkCell();
            linkCell.UniversalResourceIdentifier = attributeValue;
            linkCell.FileIdentifier = comparerUIElement.GetAttributeValueAt("fileIdentifier", valueNo);
            linkCell.PDXPackageDirectory = PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(valueNo);
            linkCell.ReferenceName = comparerUIElement.GetAttributeValueAt("referenceName", valueNo);
            return linkCell;
        }

        void attributesGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView) sender;
            DataGridViewCell cell = dataGridView[e.ColumnIndex, e.RowIndex];
            if (cell.GetType() == typeof(PDXComparerDataGridViewLinkCell))
            {
                PDXComparerDataGridViewLinkCell linkCell = (PDXComparerDataGridViewLinkCell)cell;                            
                ViewFileAttachment(linkCell);
            }
        }

        private void ViewFileAttachment(PDXComparerDataGridViewLinkCell comparerCell)
        {
            if (comparerCell != null)
            {
                try
                {
                    Process viewerProcess = new Process();
                    string uri = comparerCell.UniversalResourceIdentifier;
                    string fileId = comparerCell.FileIdentifier;
                    string tempFolder = comparerCell.PDXPackageDirectory;                                
                    string localFileName = GetFullPathToLocalAttachment(uri, fileId, tempFolder);
                    if (localFileName.Trim() != "")
                    {
                        viewerProcess.StartInfo.FileName = localFileName;
                        viewerProcess.StartInfo.UseShellExecute = true;
                        viewerProcess.StartInfo.ErrorDialog = true;
                        viewerProcess.StartInfo.RedirectStandardOutput = false;
                        viewerProcess.Start();
                    }
                    else
                    {
                        try
                        {
                            Uri parsedUri = new Uri(uri);
                            if (parsedUri.Scheme == Uri.UriSchemeHttp || parsedUri.Scheme == Uri.UriSchemeHttps || parsedUri.Scheme == Uri.UriSchemeFtp)
                            {
                                viewerProcess.StartInfo.FileName = parsedUri.AbsoluteUri;
                                viewerProcess.StartInfo.UseShellExecute = true;
                                viewerProcess.StartInfo.ErrorDialog = true;
                                viewerProcess.StartInfo.RedirectStandardOutput = false;
                                viewerProcess.Start();
                                return;
                            }
                        }
                        catch { ; }
                    }
                }
                catch (FileNotFoundException fnfe)
                {
                    m_log.Error(fnfe.Message);
                }
            }
        }

        private string GetFullPathToLocalAttachment(string uri, string fileId, string tempFolder)
        {
            string attachedFileName = Path.GetFileName(uri);
            string targetLocalFileName = tempFolder;
            if (File.Exists(targetLocalFileName + attachedFileName))
            {
                return targetLocalFileName + attachedFileName;            
            }

            else
            {
                string fileIdPrefixName = targetLocalFileName + fileId + "." + attachedFileName;
                if (File.Exists(fileIdPrefixName))
                {
                    return fileIdPrefixName;                    
                }
                else
                {
                    string uriFileName = targetLocalFileName +  Path.GetFileName(uri.Replace("file://", ""));
                    if (File.Exists(uriFileName))
                    {
                        return uriFileName;                        
                    } 
                    return "";
                }
            }
        }

        private void AddAttributeValueColumns(DataGridView attributesGridView, PDXComparerUIElement comparerUIElement)
        {
            int countOfValues = comparerUIElement.GetCountOfValues();
            for (int i = 0; i < countOfValues; i++)
            {
                DataGridViewColumn valueColumn = new DataGridViewTextBoxColumn();
                valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                valueColumn.HeaderText = PDXComparerUIProcessor.GetFileNameAt(i);
                attributesGridView.Columns.Add(valueColumn);
            }          
        }

        private static void AddAttributeNameColumn(DataGridView attributesGridView)
        {
            DataGridViewColumn nameColumn = new DataGridViewTextBoxColumn();
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            nameColumn.HeaderText = PDXComparerUIProcessor.GetUIText("Grid", "Name");
            nameColumn.DefaultCellStyle.BackColor = Color.FromArgb(229, 229, 229);
            attributesGridView.Columns.Add(nameColumn);
        }

        private void btnTextFind_Click(object sender, EventArgs e)
        {
            EventHandler eventHandler = new EventHandler(GetChildMessage);
            m_textFindForm = new TextFindForm(treeViewNavigation.SelectedNode, eventHandler);
            m_textFindForm.Show();
        }

        private void GetChildMessage(object sender, EventArgs e)
        {           
            // Nothing found yet: the selection and the breadcrumb stay as they are.
            if (m_textFindForm.NodeFound == null)
            {
                return;
            }
            TreeNode nodeFound = m_breadCrumb.AddSelect(m_textFindForm.NodeFound);

            if(treeViewNavigation.SelectedNode != nodeFound)
            {
                treeViewNavigation.SelectedNode = nodeFound;
            }
            SetBreadcrumbUI();
        }

        private void SetBreadcrumbUI()
        {
            btnForward.Enabled = m_breadCrumb.EnableForward;
            btnBack.Enabled = m_breadCrumb.EnableBack;

            // Avoid display when not properly initialized
            btnBack.Visible = false;
            if (m_breadCrumb.PreviousNode == null)
            {
                btnBack.ToolTipText = "";
            }
            else
            {
                btnBack.ToolTipText = LimitLength(m_breadCrumb.PreviousNode.Text, 100);
            }
            btnBack.Visible = true;

            btnForward.Visible = false;
            if (m_breadCrumb.NextNode == null)
            {
                btnForward.ToolTipText = "";
            }
            else
            {
                btnForward.ToolTipText = LimitLength(m_breadCrumb.NextNode.Text, 100);
            }
            btnForward.Visible = true;
        }

        private string LimitLength(string fullText, int maxLength)
        {
            if (fullText.Length > maxLength)
            {
                return fullText.Substring(0, maxLength - 3).Trim() + " …";
            }
            else
            {
                return fullText;
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            TreeNode backNode = m_breadCrumb.BackSelect();
            if(backNode != null)
            {
                treeViewNavigation.SelectedNode = backNode;
            }
            SetBreadcrumbUI();
        }

        private void btnForward_Click(object sender, EventArgs e)
        {
            TreeNode forwardNode = m_breadCrumb.ForwardSelect(); 
            if (forwardNode != null)
            {
                treeViewNavigation.SelectedNode = forwardNode;
            }
            SetBreadcrumbUI();
        }


        private void btnTextCopy_Click(object sender, EventArgs e)
        {
            Control control = GetActiveCotrol();
            if (control is TreeView)
            {
                TreeView treeView = (TreeView)control;
                TreeNode selectedNode = treeView.SelectedNode;
                string text = selectedNode.Text;
                Clipboard.SetText(text);
            }
            else if (control is DataGridView)
            {
                DataGridView dataGridView = (DataGridView)control;
                DataObject content = dataGridView.GetClipboardContent();
                Clipboard.SetText(content.GetText());
            }
        }

        private Control GetActiveCotrol()
        {                        
            Control control = null;

            Control activeControl = this.ActiveControl;
            if (activeControl is SplitContainer)
            {
                SplitContainer mainSplitContainer = (SplitContainer)activeControl;
                control = mainSplitContainer.ActiveControl;
                if (control is SplitContainer)
                {
                    SplitContainer subSplitContainer = (SplitContainer)control;
                    control = subSplitContainer.ActiveControl;
                }
            }
            else
            {
                // Mono reports the focused control itself rather than its SplitContainer.
                control = activeControl;
            }
            return control;
        }

        private void btnFileView_Click(object sender, EventArgs e)
        {
            Control control = GetActiveCotrol();
            if (control is DataGridView)
            {
                DataGridView dataGridView = (DataGridView)control;
                DataGridViewCell currentCell = dataGridView.CurrentCell;
                PDXComparerDataGridViewLinkCell comparerCell = currentCell as PDXComparerDataGridViewLinkCell;
                if (comparerCell != null)
                {
                    ViewFileAttachment(comparerCell);
                }
            }
        }

        private void btnFileExport_Click(object sender, EventArgs e)
        {
            Control control = GetActiveCotrol();
            if (control is DataGridView)
            {
                DataGridView dataGridView = (DataGridView)control;
                DataGridViewCell currentCell = dataGridView.CurrentCell;
                PDXComparerDataGridViewLinkCell comparerCell = currentCell as PDXComparerDataGridViewLinkCell;
                if (comparerCell != null)
                {
                    FileAttachmentSaveAs(comparerCell);
                }
            }
        }


        private void FileAttachmentSaveAs(PDXComparerDataGridViewLinkCell linkCell)
        {
            string uri = linkCell.UniversalResourceIdentifier;
            string fileId = linkCell.FileIdentifier;
            string tempFolder = linkCell.PDXPackageDirectory;

            string sourceLocalFileName = GetFullPathToLocalAttachment(uri, fileId, tempFolder);

            if (!String.IsNullOrEmpty(sourceLocalFileName))
            {
                SaveFileDialog savefileDialog1 = new SaveFileDialog();
                string extension = Path.GetExtension (sourceLocalFileName);
                if (String.IsNullOrEmpty(extension))
                {
                    savefileDialog1.Filter = "All Files (*.*)|*.*";                    
                }
                else
                {
                    savefileDialog1.Filter = "Current Type (*" + extension + ")|*" + extension + "|All Files (*.*)|*.*"; 
                }

                savefileDialog1.FilterIndex = 1;
                savefileDialog1.OverwritePrompt = true;
                if (Directory.Exists(Settings.Default.FileSaveFolder))
                {
                    savefileDialog1.InitialDirectory = Settings.Default.FileSaveFolder;
                }
                else
                {
                    savefileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                string referenceName = linkCell.ReferenceName;

                if (referenceName.Length == 0)
                {
                    referenceName = uri.Replace(fileId + ".", "");
                }

                savefileDialog1.FileName = Path.GetFileName(referenceName);

                if (savefileDialog1.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        File.Copy(sourceLocalFileName, savefileDialog1.FileName, true);
                        Settings.Default.FileSaveFolder = Path.GetDirectoryName(savefileDialog1.FileName);
                        Settings.Default.Save();
                    }
                    catch
                    {
                        var ags = String.Format(PDXComparerUIProcessor.GetUIText("FileDialog", "Error copying {0}"), Path.GetFileName(savefileDialog1.FileName));
                        MessageBox.Show(ags, PDXComparerUIProcessor.GetUIText("FileDialog", "File Copy Error"), MessageBoxButtons.OK);
                    }
                }
                savefileDialog1.Dispose();
            }
        }    
        
        private void btnFileExportGrp_Click(object sender, EventArgs e)
        {
            Control control = GetActiveCotrol();
            if (control is TreeView)
            {
                TreeView treeView = (TreeView)control;
                TreeNode selectedNode = treeView.SelectedNode;
                PDXComparerTreeNode treeNode = (PDXComparerTreeNode)selectedNode;
                PDXComparerUIElement comparerUIElement = treeNode.TreeNodeElement;
                FileAttachmentSaveAll(comparerUIElement);
            }
        }

        private void FileAttachmentSaveAll(PDXComparerUIElement element)
        {
            string selectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (Directory.Exists(Settings.Default.FileSaveFolder))
            {
                selectedPath = Settings.Default.FileSaveFolder;
            }   

            FolderBrowserDialogEx folderDlg = new FolderBrowserDialogEx();
            folderDlg.Description = PDXComparerUIProcessor.GetUIText("FileDialog", "Choose folder");
            folderDlg.RootFolder = Environment.SpecialFolder.MyComputer;
            // Preselect subDIrectory path
            folderDlg.SelectedPath = selectedPath;
            folderDlg.ShowBothFilesAndFolders = false;  // new feature for FolderBrowserDialogEx
            folderDlg.ShowNewFolderButton = true;
            folderDlg.ShowEditBox = true;
            folderDlg.ShowFullPathInEditBox = false;
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {  
                try
                {
                    string targetFolderPath = folderDlg.SelectedPath;
                    Settings.Default.FileSaveFolder = targetFolderPath;
                    Settings.Default.Save();

                    int fileCount = ExportAllFilesUnderElement(element, targetFolderPath);

                    int max = 70;     // default

                    string statusText = String.Format(PDXComparerUIProcessor.GetUIText("FileDialog", "FolderSaveStatus"), fileCount,
                                                      LimitLength(element.ElementDisplayName, max), CompactPath(targetFolderPath, max));

                    MessageBox.Show(statusText, PDXComparerUIProcessor.GetUIText("FileDialog", "Files Saved"),MessageBoxButtons.OK); 
                    
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error while extracting files in group.");
                    MessageBox.Show(ex.Message, PDXComparerUIProcessor.GetUIText("FileDialog", "File Copy Error"), MessageBoxButtons.OK);
                } 
            }
            folderDlg.Dispose();
        }

        private int ExportAllFilesUnderElement(PDXComparerUIElement element, string targetFolderPath)
        {
            int savedFileCount = 0;
            if (element.HasChildren)
            {
                List<PDXComparerUIElement> children = element.Children;
                for (int i = 0; i < children.Count; i++)
                {
                    if (children[i].ElementName == "Attachment")
                    {
                        savedFileCount += CopyOneFile(children[i], targetFolderPath);
                    }
                    else if (children[i].HasChildren)
                    {
                        savedFileCount += ExportAllFilesUnderElement(children[i], targetFolderPath);
                    }
                }
            }
            return savedFileCount;
        }

        private int CopyOneFile(PDXComparerUIElement attachment, string targetFolderPath)
        {
            int fileCount = 0;
            int openedFileCount = PDXComparerUIProcessor.CountOfOpenedFiles;

            for (int index = 0; index < openedFileCount; index++)
            {
                string uri = attachment.GetAttributeValueAt("universalResourceIdentifier", index);
                // An attachment missing from this package holds the "<null>" placeholder and no file.
                if (uri == "<null>")
                {
                    continue;
                }
                string fileId = attachment.GetAttributeValueAt("fileIdentifier", index);
                string tempFolder = PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(index);
                string sourceLocalFileName = GetFullPathToLocalAttachment(uri, fileId, tempFolder);
                
                if (!String.IsNullOrEmpty(sourceLocalFileName))
                {
                    string attachedFileName = Path.GetFileName(uri);
                    try
                    {
                        string targetFileName = Path.Combine(targetFolderPath, attachedFileName);

                        // DOES NOT consider file attachement referencing the same file                            
                        if (File.Exists(targetFileName))
                        {
                            string confirmation = String.Format(PDXComparerUIProcessor.GetUIText("FileDialog", "Replace {0}"), attachedFileName);
                            var decision = MessageBox.Show(confirmation, PDXComparerUIProcessor.GetUIText("FileDialog", "Replace File"), MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button2);
                            if (decision != DialogResult.Yes)
                            {
                                return fileCount;
                            }
                        }
                        File.Copy(sourceLocalFileName, targetFileName, true);
                        fileCount++;
                    }
                    catch
                    {
                        var ags = String.Format(PDXComparerUIProcessor.GetUIText("FileDialog", "Error copying {0}"), attachedFileName);
                        MessageBox.Show(ags, PDXComparerUIProcessor.GetUIText("FileDialog", "File Copy Error"), MessageBoxButtons.OK); 
                    }
                }                    
            }
            return fileCount;
        }

        [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
        private static extern bool PathCompactPathEx([Out] StringBuilder pszOut, string szPath, int cchMax, int dwFlags);

        public static string CompactPath(string longPathName, int maxLength)
        {
            StringBuilder sb = new StringBuilder(maxLength + 1);
            PathCompactPathEx(sb, longPathName, maxLength + 1, 0);
            return sb.ToString();
        }  

        private void btnHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(PDXPLORER_HELP_URL);
        }

        private void toolStripStatusLabel_MouseLeave(object sender, EventArgs e)
        {
            if (normalStatusText) 
            {                
                SetStatusPromoText();
            }
            this.Cursor = Cursors.Default;    
        }

        private void SetStatusErrorText(string error, string tip = "")
        {
            normalStatusText = false;

            toolStripStatusLabel.IsLink = false;   
            toolStripStatusLabel.Text = error;
            toolStripStatusLabel.ToolTipText = tip;
            toolStripStatusLabel.BackColor = Color.DarkRed;     // let the visibility of text win
            toolStripStatusLabel.ForeColor = Color.White;
            Application.DoEvents();
        }

        private void SetStatusNormalText(string status, string tip = "")
        {
            normalStatusText = true;
            toolStripStatusLabel.IsLink = false;
            toolStripStatusLabel.Text = status;
            toolStripStatusLabel.ToolTipText = tip;      
            toolStripStatusLabel.BackColor = SystemColors.Control;
            toolStripStatusLabel.ForeColor = SystemColors.ControlText;
            Application.DoEvents();
        }

        private void SetStatusPromoText()
        {
            string[] messages = { "Simple, flexible product lifecycle management software for growing companies",                                  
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
                                  "Download a free, fully-functional evaluation at www.plm-trial.example" };

            SetStatusNormalText("CalveVel® PLM: " + messages[nextMessage % messages.Length]);
            nextMessage++;
        }

        private void toolStripStatusLabel_Click(object sender, EventArgs e)
        {
            if (normalStatusText)                                                           // hover is the on/off flag
            {
                System.Diagnostics.Process.Start(URL_CALVEVEL_STATUS_BAR);
            }
        } 

        private void toolStripStatusLabel_MouseHover(object sender, EventArgs e)
        {
            if (normalStatusText)                                                           // hover is the on/off flag
            {
                this.Cursor = Cursors.Hand;
                toolStripStatusLabel.IsLink = true;      // must come after b/c setting this property resets the cursor
            }
        }

        private void PDXViewerComparerForm_Load(object sender, EventArgs e)
        {
        }

        private void PDXViewerComparerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // so future window appears where it was last closed
            if (this.WindowState == FormWindowState.Normal)
            {
                Settings.Default.WindowLocation = Location;

                // Copy window size to app settings
                Settings.Default.WindowSize = Size;
            }
            else
            {
                // Save the RestoreBounds if the form is minimized or maximized!
                Rectangle rect = RestoreBounds;

                Settings.Default.WindowLocation = rect.Location;

                Settings.Default.WindowSize = rect.Size;
            }


            Settings.Default.MainSplitterDistance = splitContainer.SplitterDistance;

            Settings.Default.Save();

            IEnumerable<PDXComparerPackageUI> packageFiles = PDXComparerUIProcessor.GetOpenedPDXPackageFiles();
            foreach (PDXComparerPackageUI packageInfo in packageFiles)
            {
                string tempFolder = packageInfo.PDXPackageTemporaryFolder;
                DeleteTempFolder(tempFolder);
            }
        }

        private void DeleteTempFolder(string folderPath)
        {
            if(!String.IsNullOrEmpty(folderPath) && Directory.Exists(folderPath))
            {
                try
                {
                    Directory.Delete(folderPath, true);
                }
                catch (Exception e1)
                {
                    Debug.WriteLine("Error while deleting temporary files" + e1.Message);
                }
            }
        }

        public int IdentifyContainingScreen(Point pt)
        {
            int screenNumberContainingPoint = 0;
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                if (Screen.AllScreens[i].Bounds.Contains(pt))
                {
                    screenNumberContainingPoint = i;
                }
            }
            return screenNumberContainingPoint;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDXViewerComparerForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
#if WPF
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.openedFilesWPFUserControl1 = new PDXplorer.WPFUserControls.OpenedFilesWPFUserControl();
#endif
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.treeViewNavigation = new System.Windows.Forms.TreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnFileOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.btnForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTextFind = new System.Windows.Forms.ToolStripButton();
            this.btnTextCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFileView = new System.Windows.Forms.ToolStripButton();
            this.btnFileExport = new System.Windows.Forms.ToolStripButton();
            this.btnFileExportGrp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelElementDetails = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
#if WPF
            this.tableLayoutPanel1.Controls.Add(this.elementHost1, 0, 0);
#endif
            this.tableLayoutPanel1.Controls.Add(this.splitContainer, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.statusStrip1, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(784, 442);
            this.tableLayoutPanel1.TabIndex = 0;
#if WPF
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(3, 3);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(778, 1);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.openedFilesWPFUserControl1;
#endif
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(3, 10);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeViewNavigation);
            this.splitContainer.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.tableLayoutPanel2);
            this.splitContainer.Size = new System.Drawing.Size(778, 407);
            this.splitContainer.SplitterDistance = 259;
            this.splitContainer.TabIndex = 1;
            // 
            // treeViewNavigation
            // 
            this.treeViewNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewNavigation.HideSelection = false;
            this.treeViewNavigation.Location = new System.Drawing.Point(0, 25);
            this.treeViewNavigation.Name = "treeViewNavigation";
            this.treeViewNavigation.Size = new System.Drawing.Size(259, 382);
            this.treeViewNavigation.TabIndex = 1;
            this.treeViewNavigation.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewNavigation_AfterSelect);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFileOpen,
            this.toolStripSeparator1,
            this.btnBack,
            this.btnForward,
            this.toolStripSeparator2,
            this.btnTextFind,
            this.btnTextCopy,
            this.toolStripSeparator3,
            this.btnFileView,
            this.btnFileExport,
            this.btnFileExportGrp,
            this.toolStripSeparator4,
            this.btnHelp});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(259, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnFileOpen
            // 
            this.btnFileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnFileOpen.Image")));
            this.btnFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileOpen.Name = "btnFileOpen";
            this.btnFileOpen.Size = new System.Drawing.Size(23, 22);
            this.btnFileOpen.Text = "Open/Add";
            this.btnFileOpen.Click += new System.EventHandler(this.btnPDXPackageOpen_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnBack
            // 
            this.btnBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBack.Enabled = false;
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(23, 22);
            this.btnBack.Text = "Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnForward
            // 
            this.btnForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnForward.Enabled = false;
            this.btnForward.Image = ((System.Drawing.Image)(resources.GetObject("btnForward.Image")));
            this.btnForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(23, 22);
            this.btnForward.Text = "Forward";
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnTextFind
            // 
            this.btnTextFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTextFind.Enabled = false;
            this.btnTextFind.Image = ((System.Drawing.Image)(resources.GetObject("btnTextFind.Image")));
            this.btnTextFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTextFind.Name = "btnTextFind";
            this.btnTextFind.Size = new System.Drawing.Size(23, 22);
            this.btnTextFind.Text = "Find...";
            this.btnTextFind.Click += new System.EventHandler(this.btnTextFind_Click);
            // 
            // btnTextCopy
            // 
            this.btnTextCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTextCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnTextCopy.Image")));
            this.btnTextCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTextCopy.Name = "btnTextCopy";
            this.btnTextCopy.Size = new System.Drawing.Size(23, 22);
            this.btnTextCopy.Text = "Copy";
            this.btnTextCopy.Click += new System.EventHandler(this.btnTextCopy_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnFileView
            // 
            this.btnFileView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFileView.Enabled = false;
            this.btnFileView.Image = ((System.Drawing.Image)(resources.GetObject("btnFileView.Image")));
            this.btnFileView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileView.Name = "btnFileView";
            this.btnFileView.Size = new System.Drawing.Size(23, 22);
            this.btnFileView.Text = "View File";
            this.btnFileView.ToolTipText = "View File";
            this.btnFileView.Click += new System.EventHandler(this.btnFileView_Click);
            // 
            // btnFileExport
            // 
            this.btnFileExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFileExport.Enabled = false;
            this.btnFileExport.Image = ((System.Drawing.Image)(resources.GetObject("btnFileExport.Image")));
            this.btnFileExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileExport.Name = "btnFileExport";
            this.btnFileExport.Size = new System.Drawing.Size(23, 22);
            this.btnFileExport.Text = "Export";
            this.btnFileExport.Click += new System.EventHandler(this.btnFileExport_Click);
            // 
            // btnFileExportGrp
            // 
            this.btnFileExportGrp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFileExportGrp.Enabled = false;
            this.btnFileExportGrp.Image = ((System.Drawing.Image)(resources.GetObject("btnFileExportGrp.Image")));
            this.btnFileExportGrp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileExportGrp.Name = "btnFileExportGrp";
            this.btnFileExportGrp.Size = new System.Drawing.Size(23, 22);
            this.btnFileExportGrp.Text = "Export Group";
            this.btnFileExportGrp.Click += new System.EventHandler(this.btnFileExportGrp_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(23, 22);
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.labelElementDetails, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(515, 407);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // labelElementDetails
            // 
            this.labelElementDetails.AutoSize = true;
            this.labelElementDetails.BackColor = System.Drawing.Color.Gray;
            this.labelElementDetails.ForeColor = System.Drawing.Color.White;
            this.labelElementDetails.Location = new System.Drawing.Point(4, 6);
            this.labelElementDetails.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.labelElementDetails.Name = "labelElementDetails";
            this.labelElementDetails.Size = new System.Drawing.Size(105, 13);
            this.labelElementDetails.TabIndex = 0;
            this.labelElementDetails.Text = "PDX Element Details";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 420);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(112, 17);
            this.toolStripStatusLabel.Text = "No PDX package open";
            this.toolStripStatusLabel.Click += new System.EventHandler(this.toolStripStatusLabel_Click);
            this.toolStripStatusLabel.DoubleClick += new System.EventHandler(this.toolStripStatusLabel_Click);
            this.toolStripStatusLabel.MouseLeave += new System.EventHandler(this.toolStripStatusLabel_MouseLeave);
            this.toolStripStatusLabel.MouseHover += new System.EventHandler(this.toolStripStatusLabel_MouseHover);
            // 
            // PDXViewerComparerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(784, 442);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PDXViewerComparerForm";
            this.Text = "PDXplorer Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PDXViewerComparerForm_FormClosing);
            this.Load += new System.EventHandler(this.PDXViewerComparerForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
#if WPF
        private System.Windows.Forms.Integration.ElementHost elementHost1;
#endif
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView treeViewNavigation;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelElementDetails;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
#if WPF
        private PDXplorer.WPFUserControls.OpenedFilesWPFUserControl openedFilesWPFUserControl1;
#endif
        private System.Windows.Forms.ToolStripButton btnFileExport;
        private System.Windows.Forms.ToolStripButton btnFileExportGrp;
        private System.Windows.Forms.ToolStripButton btnFileOpen;
        private System.Windows.Forms.ToolStripButton btnFileView;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private System.Windows.Forms.ToolStripButton btnTextCopy;
        private System.Windows.Forms.ToolStripButton btnTextFind;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnBack;
        private System.Windows.Forms.ToolStripButton btnForward;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    }
}
