using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.VirtualTreeGrid;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The grid of the attribute editor: attribute rows with their parameters below them. Keys go to the
    /// branch of the current row first.
    /// </summary>
    internal class ClrAttributeDesignerTreeControl : VirtualTreeControl
    {
        private readonly IClrAttributeDesignerColumnHost host;

        public ClrAttributeDesignerTreeControl(IClrAttributeDesignerColumnHost host)
        {
            this.host = host;
        }

        /// <summary>Shows the staged attributes in a name column and a named-property column.</summary>
        public void PopulateTree(AttributeBackendStorage backendStorage)
        {
            ColumnDescriptor[] columns = new ColumnDescriptor[] { new NameColumn(), new NamePropertyColumn() };
            foreach (ColumnDescriptor column in columns)
            {
                column.Host = host;
            }
            MultiColumnTree.Root = new AttributeBranch(backendStorage, columns);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            int branchRow, level;
            IClrAttributeDesignerBranch branch = CurrentBranch(out branchRow, out level);
            if (branch != null && branch.ProcessKeyDown(branchRow, 0, e).Action == KeyAction.Discard)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        private IClrAttributeDesignerBranch CurrentBranch(out int branchRow, out int level)
        {
            branchRow = level = 0;
            if (MultiColumnTree == null || CurrentIndex < 0 || CurrentIndex >= MultiColumnTree.VisibleItemCount)
            {
                return null;
            }
            return MultiColumnTree.LocateRow(CurrentIndex, out branchRow, out level) as IClrAttributeDesignerBranch;
        }
    }

    /// <summary>The in-place editor of a grid cell.</summary>
    internal class ClrAttributeDesignerInPlaceEdit : TextBox
    {
    }
}
