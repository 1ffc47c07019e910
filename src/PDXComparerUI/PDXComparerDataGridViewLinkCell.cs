using System.Windows.Forms;

namespace PDXComparerUI
{
    /// <summary>
    /// Link cell that carries what is needed to locate a resource file of a package.
    /// </summary>
    public class PDXComparerDataGridViewLinkCell : DataGridViewLinkCell
    {
        /// <summary>
        /// Universal Resource Identifier of the resource file
        /// </summary>
        /// <value>The URI.</value>
        public string UniversalResourceIdentifier { get; set; }

        /// <summary>
        /// Name of the file
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileIdentifier { get; set; }


        /// <summary>
        /// Folder of the package the file belongs to, combined with the file identifier to find the
        /// resource.
        /// </summary>
        public string PDXPackageDirectory { get; set; }

        /// <summary>
        /// Reference name as per the pdx instance standard
        /// </summary>
        /// <value>The name of the reference.</value>
        public string ReferenceName { get; set; }
    }
}
