/*
 * Runs a find dialog that walks a tree of nodes, depth first from the node it was opened on,
 * looking for typed text inside element display names or attribute values, ignoring case. Each
 * node's Tag holds an index into the element list passed in by the caller. Every Find Next rescans
 * from the start node and skips nodes already in the found list, so repeated clicks step through
 * successive matches. When no match is left, the list is cleared and the next click starts over.
 * The look-in choice is stored in application settings when the dialog closes.
 */
namespace PDXplorer
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using PDXplorer.IPCStandard;

    public class FindForm : Form
    {
        /// <summary>
        /// Create the form.
        /// </summary>
        public FindForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create the form.
        /// </summary>
        public FindForm(TreeNode selectedNode, List<IPC257xStandardInstanceElement> pdxElements, System.EventHandler findDelegate)
        {
            InitializeComponent();
            InitializeDialogText();
            // InitializeComponent has already wired btnFindNext_Click, so this handler runs after
            // the search and can read the new NodeFound.
            btnFindNext.Click += findDelegate;

            elementList = pdxElements;

            // The list and dlgText must exist before ResetSearch runs, because it clears the list
            // and reads dlgText.
            foundNodeList = new List<TreeNode>();
            rootNode = selectedNode;
            this.lblElementName.Text = rootNode.Text;
            ResetSearch();
            SearchingStatus(false);
            searchElements = Properties.Settings.Default.SearchElements;
            searchAttributes = Properties.Settings.Default.SearchAttributes;
            // If the settings have neither flag set, no option is checked and a search matches
            // nothing until the user picks one.
            optElement.Checked = searchElements && !searchAttributes;
            optAttribute.Checked = !searchElements && searchAttributes;
            optBoth.Checked = (searchElements && searchAttributes);
            // The handlers are attached only after the initial Checked values are set, so setting
            // them here does not run radioButton_CheckedChanged.
            this.optBoth.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.optElement.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.optAttribute.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
        }

        private void InitializeDialogText()
        {
            dlgText = new UITextLookup();
            this.Text = dlgText.GetUIText("FindDialog", "Find");
            lblStarting.Text = dlgText.GetUIText("FindDialog", "Starting at");
            lblFindText.Text = dlgText.GetUIText("FindDialog", "Find this");
            grpLookIn.Text = dlgText.GetUIText("FindDialog", "Look in");
            optBoth.Text = dlgText.GetUIText("FindDialog", "Elements and attributes");
            optElement.Text = dlgText.GetUIText("FindDialog", "Element names");
            optAttribute.Text = dlgText.GetUIText("FindDialog", "Attribute values");
            lblStatus.Text = dlgText.GetUIText("FindDialog", "Not found");
            btnFindNext.Text = dlgText.GetUIText("FindDialog", "Find Next");
            btnFindCancel.Text = dlgText.GetUIText("FindDialog", "Close");
        }

        /// <summary>
        /// ResetSearch does not clear this field, so after a pass reaches the end it still returns
        /// the previous match.
        /// </summary>
        public TreeNode NodeFound
        {
            get { return foundNode; }
        }

        private void radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // optBoth sets both flags. A radio change also fires for the option being unchecked,
            // but each call reads the current group state, so the result is the same.
            searchAttributes = optAttribute.Checked || optBoth.Checked;
            searchElements = optElement.Checked || optBoth.Checked;

            // A new scope discards the found list, so the next Find Next returns the first match
            // again.
            ResetSearch();
        }

        private void txtFind_TextChanged(object sender, System.EventArgs e)
        {
            ResetSearch();
        }

        private void btnFindCancel_Click(object sender, System.EventArgs e)
        {
            // While a search runs this button reads Stop. Clearing searching makes FindText return
            // false at its next check, which follows its DoEvents call.
            if (searching)
            {
                SearchingStatus(false);
            }
            else
            {
                Properties.Settings.Default.SearchElements = searchElements;
                Properties.Settings.Default.SearchAttributes = searchAttributes;
                Properties.Settings.Default.Save();

                Close();
            }
        }

        private void btnFindNext_Click(object sender, System.EventArgs e)
        {
            SearchingStatus(true);
            try
            {
                // Retrieve the text we're looking for
                string lookFor = txtFind.Text;

                // Example with root A matching and child B matching: the first click finds A (list
                // [A]), the second skips A and finds B ("Found 2"), and the third finds nothing
                // and resets.
                if (FindText(rootNode, lookFor, searchElements, searchAttributes))
                {
                    lblStatus.Text = string.Format(dlgText.GetUIText("FindDialog", "Found {0}"), foundNodeList.Count);
                }
                else
                {
                    ResetSearch(); // reset the search after reaching the end of the tree
                }
            }
            catch
            {
                // The controls are restored before the error goes on to the caller.
                SearchingStatus(false);
                throw;
            }

            SearchingStatus(false);
        }

        private void ResetSearch()
        {
            // An empty string is contained in every string, so keeping the button off for empty
            // text stops every node from matching.
            btnFindNext.Enabled = txtFind.Text.Length > 0;
            lblStatus.Text = dlgText.GetUIText("FindDialog", "Not found");
            foundNodeList.Clear();
        }

        private void SearchingStatus(bool status)
        {
            searching = status;
            if (searching) btnFindCancel.Text = dlgText.GetUIText("FindDialog", "Stop");
            else btnFindCancel.Text = dlgText.GetUIText("FindDialog", "Close");
            // The text box is locked so that TextChanged cannot clear the found list during the
            // recursion.
            txtFind.Enabled = !searching;
            // Find Next is off while a search runs, so Enter or a click cannot start another.
            btnFindNext.Enabled = !searching && txtFind.Text.Length > 0;
        }

        // Look for text in any element name or attribute value
        private bool FindText(TreeNode node, string searchFor, bool lookInElementName, bool lookInAttributeValue)
        {
            // This runs once per visited node, which lets a Stop click reach btnFindCancel_Click
            // while the search is still inside this call.
            Application.DoEvents(); // to allow search to be canceled
            // Check the element of this node to see if it is what you want
            // and if so, remember the node and return true
            if (searching == true)
            {
                // Retrieve the info node for the element of this tree node
                IPC257xStandardInstanceElement element = elementList[(int)node.Tag];
                // A node already in foundNodeList fails every test here, so the walk goes on into
                // its children. That is how a later click gets past earlier matches.
                if (lookInElementName && NextTextFound(element.ElementDisplayName, searchFor, foundNodeList, node))
                {
                    foundNode = node;
                    foundNodeList.Add(foundNode);
                    return true;
                }

                if (lookInAttributeValue)
                {
                    IPC257xStandardInstanceAttributes attributes = element.IPC257xStandardInstanceAttributes;
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        if (NextTextFound(element.GetAttributeValue(attributes[i].AttributeName), searchFor, foundNodeList, node))
                        {
                            foundNode = node;
                            foundNodeList.Add(foundNode);
                            return true;
                        }
                    }
                }

                // If not, and the node has children, recursively call
                // the function
                if (node.Nodes.Count > 0)
                {
                    // Children are tried in order, and the first hit ends the whole walk, so
                    // matches come out in pre-order.
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        if (FindText(node.Nodes[i], searchFor, lookInElementName, lookInAttributeValue)) 
                            return true; // If the text was found, report that up to the calling level
                    }
                }
            }
            return false;
        }

        private bool NextTextFound(string searchThis, string searchFor, List<TreeNode> foundNodeList, TreeNode node)
        {
            // Both sides are lowered, so "Pin" matches "PINLIST". The duplicate check is a linear
            // scan that runs only after the text matches.
            if (searchThis.ToLower().Contains(searchFor.ToLower()))
            {
                // check if the node is already in foundNodeList
                for (int i = 0; i < foundNodeList.Count; i++)
                {
                    if (node == foundNodeList[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The fixed English texts set here are replaced by InitializeDialogText when the main
        /// constructor is used.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtFind = new System.Windows.Forms.TextBox();
            this.lblFindText = new System.Windows.Forms.Label();
            this.btnFindCancel = new System.Windows.Forms.Button();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.grpLookIn = new System.Windows.Forms.GroupBox();
            this.optBoth = new System.Windows.Forms.RadioButton();
            this.optAttribute = new System.Windows.Forms.RadioButton();
            this.optElement = new System.Windows.Forms.RadioButton();
            this.lblStarting = new System.Windows.Forms.Label();
            this.lblElementName = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.grpLookIn.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFind
            // 
            this.txtFind.Location = new System.Drawing.Point(12, 85);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(270, 20);
            this.txtFind.TabIndex = 0;
            this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
            // 
            // lblFindText
            // 
            this.lblFindText.AutoSize = true;
            this.lblFindText.Location = new System.Drawing.Point(12, 69);
            this.lblFindText.Name = "lblFindText";
            this.lblFindText.Size = new System.Drawing.Size(49, 13);
            this.lblFindText.TabIndex = 5;
            this.lblFindText.Text = "Find this:";
            // 
            // btnFindCancel
            // 
            this.btnFindCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnFindCancel.Location = new System.Drawing.Point(207, 217);
            this.btnFindCancel.Name = "btnFindCancel";
            this.btnFindCancel.Size = new System.Drawing.Size(75, 23);
            this.btnFindCancel.TabIndex = 4;
            this.btnFindCancel.Text = "Close";
            this.btnFindCancel.UseVisualStyleBackColor = true;
            this.btnFindCancel.Click += new System.EventHandler(this.btnFindCancel_Click);
            // 
            // btnFindNext
            // 
            this.btnFindNext.Enabled = false;
            this.btnFindNext.Location = new System.Drawing.Point(126, 217);
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Size = new System.Drawing.Size(75, 23);
            this.btnFindNext.TabIndex = 3;
            this.btnFindNext.Text = "Find Next";
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // grpLookIn
            // 
            this.grpLookIn.Controls.Add(this.optAttribute);
            this.grpLookIn.Controls.Add(this.optElement);
            this.grpLookIn.Controls.Add(this.optBoth);
            this.grpLookIn.Location = new System.Drawing.Point(12, 111);
            this.grpLookIn.Name = "grpLookIn";
            this.grpLookIn.Size = new System.Drawing.Size(270, 100);
            this.grpLookIn.TabIndex = 6;
            this.grpLookIn.TabStop = false;
            this.grpLookIn.Text = "Look in";
            // 
            // optBoth
            // 
            this.optBoth.AutoSize = true;
            this.optBoth.Location = new System.Drawing.Point(7, 20);
            this.optBoth.Name = "optBoth";
            this.optBoth.Size = new System.Drawing.Size(217, 17);
            this.optBoth.TabIndex = 0;
            this.optBoth.TabStop = true;
            this.optBoth.Text = "Both element names and attribute values";
            this.optBoth.UseVisualStyleBackColor = true;
            // 
            // optAttribute
            // 
            this.optAttribute.AutoSize = true;
            this.optAttribute.Location = new System.Drawing.Point(7, 68);
            this.optAttribute.Name = "optAttribute";
            this.optAttribute.Size = new System.Drawing.Size(121, 17);
            this.optAttribute.TabIndex = 2;
            this.optAttribute.TabStop = true;
            this.optAttribute.Text = "Only attribute values";
            this.optAttribute.UseVisualStyleBackColor = true;
            // 
            // optElement
            // 
            this.optElement.AutoSize = true;
            this.optElement.Location = new System.Drawing.Point(7, 44);
            this.optElement.Name = "optElement";
            this.optElement.Size = new System.Drawing.Size(200, 17);
            this.optElement.TabIndex = 1;
            this.optElement.TabStop = true;
            this.optElement.Text = "Only element names as shown in tree";
            this.optElement.UseVisualStyleBackColor = true;
            // 
            // lblStarting
            // 
            this.lblStarting.AutoSize = true;
            this.lblStarting.Location = new System.Drawing.Point(12, 13);
            this.lblStarting.Name = "lblStarting";
            this.lblStarting.Size = new System.Drawing.Size(103, 13);
            this.lblStarting.TabIndex = 7;
            this.lblStarting.Text = "Starting at this point:";
            // 
            // lblElementName
            // 
            this.lblElementName.AutoSize = true;
            this.lblElementName.Location = new System.Drawing.Point(12, 26);
            this.lblElementName.MaximumSize = new System.Drawing.Size(270, 36);
            this.lblElementName.Name = "lblElementName";
            this.lblElementName.Size = new System.Drawing.Size(45, 13);
            this.lblElementName.TabIndex = 8;
            this.lblElementName.Text = "Element";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 222);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(54, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Not found";
            // 
            // FindForm
            // 
            this.AcceptButton = this.btnFindNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnFindCancel;
            this.ClientSize = new System.Drawing.Size(294, 252);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblElementName);
            this.Controls.Add(this.lblStarting);
            this.Controls.Add(this.grpLookIn);
            this.Controls.Add(this.btnFindNext);
            this.Controls.Add(this.btnFindCancel);
            this.Controls.Add(this.lblFindText);
            this.Controls.Add(this.txtFind);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FindForm";
            this.ShowIcon = false;
            this.Text = "Find";
            this.TopMost = true;
            this.grpLookIn.ResumeLayout(false);
            this.grpLookIn.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtFind;
        private System.Windows.Forms.Label lblFindText;
        private System.Windows.Forms.Button btnFindCancel;
        private System.Windows.Forms.Button btnFindNext;
        private TreeNode rootNode;
        private TreeNode foundNode;
        /// <summary>
        /// Indexed by the int stored in each TreeNode.Tag.
        /// </summary>
        private List<IPC257xStandardInstanceElement> elementList;
        /// <summary>
        /// Holds the nodes already reported in the current pass; ResetSearch empties it.
        /// </summary>
        private List<TreeNode> foundNodeList;
        private bool searchElements;
        private bool searchAttributes;
        /// <summary>
        /// True only while Find Next is running; FindText stops early once it becomes false.
        /// </summary>
        private bool searching;
        private UITextLookup dlgText;
        private System.Windows.Forms.GroupBox grpLookIn;
        private System.Windows.Forms.RadioButton optAttribute;
        private System.Windows.Forms.RadioButton optElement;
        private System.Windows.Forms.RadioButton optBoth;
        private System.Windows.Forms.Label lblStarting;
        private System.Windows.Forms.Label lblElementName;
        private System.Windows.Forms.Label lblStatus;
    }
}
