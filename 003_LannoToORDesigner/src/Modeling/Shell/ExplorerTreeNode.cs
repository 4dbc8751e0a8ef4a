namespace LannoTo.ORDesigner.Modeling.Shell
{
    using System.Windows.Forms;

    /// <summary>
    /// Default tree-node
    /// </summary>
    /// <remarks>The framework uses VirtualTreeControl for the model explorer and supports non-Treenode-based
    /// tree-nodes.</remarks>
    public abstract class ExplorerTreeNode : TreeNode
    {
        /// <summary>
        /// protected constructor for ExplorerTreeNode.
        /// </summary>
        protected ExplorerTreeNode() { }

        /// <summary>
        /// ProvideNodeText.
        /// </summary>
        /// <returns> A string for the node text.</returns>
        protected abstract string ProvideNodeText();

        /// <summary>
        /// When set to true, the NodeTracker implementation will ensure that this node is not removed
        /// from the tree when the backing store is deletedit will merely get an empty GUID as target.
        /// </summary>
        public bool KeepNode { get; set; }

        /// <summary>
        /// Update node label based on the state
        /// </summary>
        public void UpdateNodeText()
        {
            // The node's label changes only when this is called; it does not follow changes to the
            // underlying state on its own.
            this.Text = this.ProvideNodeText();
        }
    }
}
