/*
 * Starts the Windows Forms application and runs a CalveVelViewer form, built from the command-line
 * arguments, until that form closes.
 */
namespace PDXplorer
{
    using System;
    using System.Windows.Forms;
    using NLog;
    using SharpZipLibWrapper;

    static class Program
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This must run before any form is created, so it comes ahead of the Run call.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CalveVelViewer(args));
        }
    }
}
