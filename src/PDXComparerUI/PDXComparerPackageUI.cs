/*
 * Holds the state of one opened package: its absolute path, a temporary folder, the parsed
 * instance element, its comparer tree, a processing instruction and the top-level match mode.
 */
using System.IO;
using System.Xml;
using PDXplorer.IPCStandard;

namespace PDXComparerUI
{
    public class PDXComparerPackageUI
    {
        public string AbsolutePDXPackagePath { get; set; }

        public string PDXPackageFileName
        {
            get
            {
                // Example: a path ending in board.pdx yields board.
                var fileInfo = new FileInfo(AbsolutePDXPackagePath);
                return Path.GetFileNameWithoutExtension(fileInfo.Name);
            }
        }

        public string PDXPackageTemporaryFolder { get; set; }

        public IPC257xStandardInstanceElement PackageElement { get; set; }

        public PDXComparerUIElement ComparerUiElement { get; set; }

        public XmlProcessingInstruction ProcessingInstruction { get; set; }

        public bool TopLevelItemMatchMode { get; set; }
    }
}
