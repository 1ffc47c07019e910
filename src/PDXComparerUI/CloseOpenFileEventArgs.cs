/*
 * Holds one settable string property, PackagePath, and nothing else.
 */
namespace PDXComparerUI
{
    public class CloseOpenFileEventArgs
    {
        public string PackagePath { get; set; }
    }
}
