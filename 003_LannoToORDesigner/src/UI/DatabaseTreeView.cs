using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// A tree of database objects with two roots, Tables and Views; checking a node checks its
    /// children.
    /// </summary>
    internal class DatabaseTreeView : TreeView
    {
        public DatabaseTreeView()
        {
            TablesNode = Nodes.Add("tableNode", "Tables");
            ViewsNode = Nodes.Add("viewNode", "Views");
        }

        public TreeNode TablesNode { get; private set; }

        public TreeNode ViewsNode { get; private set; }

        /// <summary>
        /// Adds a node for a table or a view under its root and returns it.
        /// </summary>
        public TreeNode CreateTableNode(string name, bool isView)
        {
            return (isView ? ViewsNode : TablesNode).Nodes.Add(name);
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            foreach (TreeNode node in e.Node.Nodes)
                node.Checked = e.Node.Checked;
        }
    }
}
