namespace PDXplorer
{
    using System;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// The entry point of the viewer and comparer window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PDXViewerComparerForm(args));
        }
    }
}
