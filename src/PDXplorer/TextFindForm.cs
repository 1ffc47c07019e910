/*
 * Runs a case-insensitive text search over a subtree for a Find dialog. Each Find Next click
 * searches again from the starting node, depth-first, skipping nodes already reported, so repeated
 * clicks step through the matches in tree order. The latest hit is exposed through NodeFound.
 * Changing the text or the Look in choice clears the found list so the next click starts over. The
 * Look in choice is loaded from and saved to application settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using PDXComparerUI;
using NLog;

namespace PDXplorer
{
  public partial class TextFindForm : Form
  {
    public TextFindForm(TreeNode selectedTreeNode, EventHandler nextEventHandler)
    {
      InitializeComponent();
      InitializeDialogText();
      // Attached after the designer's btnFindNext_Click handler, so the caller's handler runs once
      // the search is done and can read NodeFound.
      btnFindNext.Click += nextEventHandler;

      this.lblElementName.Text = selectedTreeNode.Text;
      m_rootNode = selectedTreeNode;

      // Reset from last time
      m_searchElements = Properties.Settings.Default.SearchElements;
      m_searchAttributes = Properties.Settings.Default.SearchAttributes;

      // Each change fires radioButton_CheckedChanged, which recomputes both flags from the buttons
      // and resets the search. If both saved flags are false, no button becomes checked and
      // nothing is searched.
      this.optElement.Checked = m_searchElements && !m_searchAttributes;
      this.optAttribute.Checked = !m_searchElements && m_searchAttributes;
      this.optBoth.Checked = m_searchElements && m_searchAttributes;
    }

    private void InitializeDialogText()
    {
      this.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Find");
      this.lblStarting.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Starting at");
      this.lblFindText.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Find this");
      this.grpLookIn.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Look in");
      this.optBoth.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Elements and attributes");
      this.optElement.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Element names");
      this.optAttribute.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Attribute values");
      this.lblStatus.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Not found");
      this.btnFindNext.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Find Next");
      this.btnFindCancel.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Close");
    }

    private void btnFindNext_Click(object sender, EventArgs e)
    {
      SearchingStatus(true);

      try
      {
        string searchFor = this.txtFind.Text;
        // On a miss the found list is cleared, so the next click starts again from the first
        // match.
        if (FindText(m_rootNode, searchFor, m_searchElements, m_searchAttributes))
          this.lblStatus.Text = String.Format(PDXComparerUIProcessor.GetUIText("FindDialog", "Found {0}"), m_foundNodeList.Count);
        else
          ResetSearch();
      }
      catch (Exception ex)
      {
        if (m_log.IsErrorEnabled)
        {
          m_log.Error(String.Format("Error when searching for text {0}", ex.ToString()));
        }
        SearchingStatus(false);
        // Status is restored first so the dialog is not left in Stop mode when the exception
        // propagates.
        throw;
      }

      SearchingStatus(false);
    }

    private void SearchingStatus(bool status)
    {
      // Disable text box when searching
      m_searching = status;
      if (m_searching)
        this.btnFindCancel.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Stop");
      else
        this.btnFindCancel.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Close");

      // Keeps the search text fixed while a search runs.
      this.txtFind.Enabled = !m_searching;
    }

    /// <summary>
    /// Pre-order walk: checks the node itself, then its children in order, and stops at the first
    /// new match. Every visited node must be a PDXComparerTreeNode or the cast throws.
    /// </summary>
    private bool FindText(TreeNode node, string searchFor, bool lookInElementName, bool lookInAttributeValue)
    {
      // Once m_searching is false, this and every pending recursive call return false.
      if (m_searching)
      {
        PDXComparerTreeNode pdxCNode = (PDXComparerTreeNode)node;
        PDXComparerUIElement element = pdxCNode.TreeNodeElement;

        // When the name matches a node that was already reported, the attribute branch still runs,
        // but it rejects that node for the same reason.
        if (lookInElementName && element != null && (NextTextFound(element.ElementDisplayName, searchFor, m_foundNodeList, node)))
        {
          m_foundNode = node;
          m_foundNodeList.Add(m_foundNode);
          return true;
        }
        else if (lookInAttributeValue && (element != null))
        { 
          List<PDXComparerUIAttribute> attributes = element.Attributes;
          for(int i=0; i<attributes.Count; i++)
          {
            var attribute = attributes[i];
            int nrOfValues = attribute.CountOfValues;
            var values = attribute.AttributeValues.ToList();  // List<PDXComparerUIAttributeValue>

            for (int j = 0; j < nrOfValues; j++)
            {
              var value = values[j];
              if (NextTextFound(value.AttributeValue, searchFor, m_foundNodeList, node))
              {
                m_foundNode = node;
                m_foundNodeList.Add(m_foundNode);
                return true;
              }
            }
          }
        }

        // Searching down nodes
        if (node.Nodes.Count > 0)
        {
          for (int i=0; i<node.Nodes.Count; i++)
          {
            if (FindText(node.Nodes[i], searchFor, lookInElementName, lookInAttributeValue))
              return true;
          }
        }
      }

      return false;
    }

    private void ResetSearch()
    {
      // Find Next is usable only when there is text to look for.
      this.btnFindNext.Enabled = this.txtFind.Text.Length > 0;
      this.lblStatus.Text = PDXComparerUIProcessor.GetUIText("FindDialog", "Not found");
      m_foundNodeList.Clear();
    }

    private bool NextTextFound(string searchThis, string searchFor, List<TreeNode> foundNodeList, TreeNode node)
    {
      // Compares lowercased copies, e.g. "Engine" and "GIN" both become "engine" and "gin", so it
      // matches. An empty search string matches every value.
      if (searchThis.ToLower().Contains(searchFor.ToLower()))
      {
        // Was node searched earlier?
        for (int i = 0; i < foundNodeList.Count; i++)
        {
          // Reference comparison against nodes already reported in this search.
          if (node == foundNodeList[i])
            return false;
        }

        return true;
      }
      else
        return false;
    }

    private static readonly NLog.Logger m_log = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Nodes reported since the last reset, in the order found. Its count is shown as the status.
    /// </summary>
    private List<TreeNode> m_foundNodeList = new List<TreeNode>();
    private bool m_searching = false;
    private TreeNode m_rootNode = null;
    private TreeNode m_foundNode = null;

    private bool m_searchElements;    // Search element names
    private bool m_searchAttributes;  // Search attribute values

    public TreeNode NodeFound
    {
      // Keeps the last hit even after a reset, until another match replaces it.
      get { return m_foundNode; }
    }

    private void btnFindCancel_Click(object sender, EventArgs e)
    {
      // While a search runs the button acts as Stop and leaves the dialog open.
      if (m_searching)
      {
        SearchingStatus(false);
        return;
      }

      // Save result for next time usage
      Properties.Settings.Default.SearchElements = m_searchElements;
      Properties.Settings.Default.SearchAttributes = m_searchAttributes;
      Properties.Settings.Default.Save();

      Close();
    }

    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      // Both selects both flags. The handler fires for the button being unchecked too, and each
      // call reads the current state of all three.
      this.m_searchAttributes = this.optAttribute.Checked || this.optBoth.Checked;
      this.m_searchElements = this.optElement.Checked || this.optBoth.Checked;

      ResetSearch();
    }

    private void txtFind_TextChanged(object sender, EventArgs e)
    {
      // New text invalidates the earlier matches, so the search starts over.
      ResetSearch();
    }
  }
}
