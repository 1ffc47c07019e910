namespace PDXComparerUI
{
    /// <summary>
    /// where an element difference is shown in the comparer
    /// </summary>
    public enum ElementDifferenceDepictor
    {
        /// <summary>
        /// Explicit values keep each place's number fixed if members are added or reordered.
        /// </summary>
        TreeNode = 0,
        DataGridViewRowHeader = 1,
        DataGridViewColumnHeader = 2,
        DataGridViewAttributeNameValue = 3
    }

    /// <summary>
    /// what a comparer tab page holds
    /// </summary>
    public enum PDXComparerTabPageContentType
    {
        /// <summary>
        /// Explicit values keep the numbers fixed if members are added or reordered.
        /// </summary>
        Attribute = 0,
        ChildElement = 1
    }
}
