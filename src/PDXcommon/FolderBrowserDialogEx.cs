/*
 * Wraps one FolderBrowserDialog in a CommonDialog, so callers get the usual ShowDialog and Reset
 * flow. Description, RootFolder, SelectedPath and ShowNewFolderButton read and write the wrapped
 * dialog directly, and disposing this object disposes it.
 */
using System;
using System.Windows.Forms;

namespace PDXcommon
{
    /// <summary>
    /// Folder picker on top of WinForms' FolderBrowserDialog. The dialog always shows folders only
    /// with an edit-less tree, so ShowBothFilesAndFolders, ShowEditBox and ShowFullPathInEditBox
    /// are kept for the callers but change nothing.
    /// </summary>
    public class FolderBrowserDialogEx : CommonDialog
    {
        /// <summary>
        /// Owned by this wrapper: it is created with it, and Dispose(true) disposes it.
        /// </summary>
        private readonly FolderBrowserDialog m_folderBrowserDialog = new FolderBrowserDialog();

        public string Description
        {
            get { return m_folderBrowserDialog.Description; }
            set { m_folderBrowserDialog.Description = value; }
        }

        public Environment.SpecialFolder RootFolder
        {
            get { return m_folderBrowserDialog.RootFolder; }
            set { m_folderBrowserDialog.RootFolder = value; }
        }

        public string SelectedPath
        {
            get { return m_folderBrowserDialog.SelectedPath; }
            set { m_folderBrowserDialog.SelectedPath = value; }
        }

        public bool ShowNewFolderButton
        {
            get { return m_folderBrowserDialog.ShowNewFolderButton; }
            set { m_folderBrowserDialog.ShowNewFolderButton = value; }
        }

        public bool ShowBothFilesAndFolders { get; set; }

        public bool ShowEditBox { get; set; }

        public bool ShowFullPathInEditBox { get; set; }

        public override void Reset()
        {
            // Only the wrapped dialog is reset; the three auto-properties below it keep whatever
            // values callers set.
            m_folderBrowserDialog.Reset();
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            // CommonDialog.ShowDialog calls this with the owner's handle. Only DialogResult.OK
            // maps to true, so Cancel or closing the dialog returns false.
            return m_folderBrowserDialog.ShowDialog(NativeWindow.FromHandle(hwndOwner)) == DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_folderBrowserDialog.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
