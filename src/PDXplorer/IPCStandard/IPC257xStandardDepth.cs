using NLog;
using PDXComparerUI;

namespace PDXplorer.IPCStandard
{
    /// <summary>
    /// How much element data will be loaded into PDXplorer
    /// </summary>
    public enum IPC257xStandardDepth
    {
        /// <summary>
        /// Loading only identifying elements is meant to be the default depth.
        /// </summary>
        IDElementsOnly, //Should be default
        All
    }
}
