// Stand-in for Visual Studio's virtual tree grid (Microsoft.VisualStudio.VirtualTreeGrid): branches supply rows
// on demand, a tree flattens the expanded branches into visible rows, and a Windows Forms control shows them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.VirtualTreeGrid
{
    public enum LabelEditResult
    {
        AcceptEdit,
        CancelEdit
    }

    [Flags]
    public enum VirtualTreeLabelEditActivationStyles
    {
        Explicit = 0,
        ImmediateMouse = 1,
        Delayed = 2,
        ImmediateSelection = 4
    }

    [Flags]
    public enum VirtualTreeDisplayDataMasks
    {
        None = 0,
        Image = 1,
        SelectedImage = 2,
        StateImage = 4,
        Color = 8
    }

    public struct VirtualTreeDisplayData
    {
        public short Image;
        public short SelectedImage;
        public short StateImageIndex;
        public Color ForeColor;
        public Color BackColor;
        public bool Bold;
        public bool GrayText;
        public ImageList ImageList;
    }

    public enum TreeNavigation
    {
        None,
        Up,
        Down,
        Parent,
        FirstChild,
        WholeTreeForward,
        WholeTreeBackward
    }

    public struct VirtualTreeCoordinate
    {
        public VirtualTreeCoordinate(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row;
        public int Column;

        public bool IsValid
        {
            get { return Row >= 0; }
        }
    }

    public enum BranchModificationAction
    {
        InsertItems,
        DeleteItems
    }

    public class BranchModificationEventArgs : EventArgs
    {
        private BranchModificationEventArgs(BranchModificationAction action, IBranch branch, int index, int count)
        {
            Action = action;
            Branch = branch;
            Index = index;
            Count = count;
        }

        public BranchModificationAction Action { get; private set; }
        public IBranch Branch { get; private set; }
        public int Index { get; private set; }
        public int Count { get; private set; }

        public static BranchModificationEventArgs InsertItems(IBranch branch, int afterIndex, int count)
        {
            return new BranchModificationEventArgs(BranchModificationAction.InsertItems, branch, afterIndex, count);
        }

        public static BranchModificationEventArgs DeleteItems(IBranch branch, int index, int count)
        {
            return new BranchModificationEventArgs(BranchModificationAction.DeleteItems, branch, index, count);
        }
    }

    public delegate void BranchModificationEventHandler(object sender, BranchModificationEventArgs e);

    /// <summary>A list of rows of one level; a row may expand into a child branch.</summary>
    public interface IBranch
    {
        int VisibleItemCount { get; }
        string GetText(int row, int column);
        VirtualTreeDisplayData GetDisplayData(int row, int column, VirtualTreeDisplayDataMasks requiredData);
        bool IsExpandable(int row, int column);
        IBranch GetExpandedBranch(int row);
        LabelEditResult CommitLabelEdit(int row, int column, string newText);
        event BranchModificationEventHandler OnBranchModification;
    }

    public interface ITree
    {
        IBranch Root { get; set; }
        int VisibleItemCount { get; }
        bool IsExpandable(int row, int column);
        bool IsExpanded(int row, int column);
        void ToggleExpansion(int row, int column);
        VirtualTreeCoordinate GetNavigationTarget(TreeNavigation direction, int row, int column);
        event EventHandler ItemCountChanged;
    }

    public interface IMultiColumnTree : ITree
    {
        int ColumnCount { get; }
        /// <summary>The branch, its row and the depth that show at a visible row.</summary>
        IBranch LocateRow(int row, out int branchRow, out int level);
    }

    public class MultiColumnTree : IMultiColumnTree
    {
        private sealed class Node
        {
            public IBranch Branch;
            public readonly SortedDictionary<int, Node> Expanded = new SortedDictionary<int, Node>();

            public int Count
            {
                get
                {
                    int count = Branch.VisibleItemCount;
                    foreach (Node child in Expanded.Values)
                        count += child.Count;
                    return count;
                }
            }
        }

        private Node root;

        public MultiColumnTree(int columns)
        {
            ColumnCount = columns;
        }

        public event EventHandler ItemCountChanged;

        public int ColumnCount { get; private set; }

        public IBranch Root
        {
            get { return root == null ? null : root.Branch; }
            set
            {
                root = value == null ? null : Watch(new Node { Branch = value });
                Changed();
            }
        }

        public int VisibleItemCount
        {
            get { return root == null ? 0 : root.Count; }
        }

        public IBranch LocateRow(int row, out int branchRow, out int level)
        {
            Node owner;
            return Locate(row, out owner, out branchRow, out level).Branch;
        }

        public bool IsExpandable(int row, int column)
        {
            int branchRow, level;
            return LocateRow(row, out branchRow, out level).IsExpandable(branchRow, column);
        }

        public bool IsExpanded(int row, int column)
        {
            Node owner;
            int branchRow, level;
            owner = Locate(row, out owner, out branchRow, out level);
            return owner.Expanded.ContainsKey(branchRow);
        }

        public void ToggleExpansion(int row, int column)
        {
            Node owner;
            int branchRow, level;
            owner = Locate(row, out owner, out branchRow, out level);
            if (owner.Expanded.ContainsKey(branchRow))
                owner.Expanded.Remove(branchRow);
            else if (owner.Branch.IsExpandable(branchRow, column))
                owner.Expanded[branchRow] = Watch(new Node { Branch = owner.Branch.GetExpandedBranch(branchRow) });
            Changed();
        }

        public VirtualTreeCoordinate GetNavigationTarget(TreeNavigation direction, int row, int column)
        {
            int target;
            switch (direction)
            {
                case TreeNavigation.Up:
                case TreeNavigation.WholeTreeBackward:
                    target = row - 1;
                    break;
                case TreeNavigation.Down:
                case TreeNavigation.WholeTreeForward:
                case TreeNavigation.FirstChild:
                    target = row + 1;
                    break;
                default:
                    target = -1;
                    break;
            }
            return new VirtualTreeCoordinate(target >= 0 && target < VisibleItemCount ? target : -1, column);
        }

        private Node Locate(int row, out Node owner, out int branchRow, out int level)
        {
            if (row < 0 || row >= VisibleItemCount)
                throw new ArgumentOutOfRangeException("row");
            owner = root;
            level = 0;
            while (true)
            {
                int skipped = 0;
                Node into = null;
                branchRow = row;
                foreach (KeyValuePair<int, Node> expanded in owner.Expanded)
                {
                    int start = expanded.Key + skipped + 1;
                    if (row < start)
                        break;
                    int count = expanded.Value.Count;
                    if (row < start + count)
                    {
                        into = expanded.Value;
                        row -= start;
                        break;
                    }
                    skipped += count;
                }
                if (into == null)
                {
                    branchRow = row - skipped;
                    return owner;
                }
                owner = into;
                level++;
            }
        }

        /// <summary>Keeps the expanded rows in step with items a branch inserts or deletes.</summary>
        private Node Watch(Node node)
        {
            node.Branch.OnBranchModification += delegate(object sender, BranchModificationEventArgs e)
            {
                var moved = new SortedDictionary<int, Node>();
                foreach (KeyValuePair<int, Node> expanded in node.Expanded)
                {
                    int row = expanded.Key;
                    if (e.Action == BranchModificationAction.InsertItems && row > e.Index)
                        row += e.Count;
                    else if (e.Action == BranchModificationAction.DeleteItems && row >= e.Index)
                        row = row < e.Index + e.Count ? -1 : row - e.Count;
                    if (row >= 0)
                        moved[row] = expanded.Value;
                }
                node.Expanded.Clear();
                foreach (KeyValuePair<int, Node> expanded in moved)
                    node.Expanded[expanded.Key] = expanded.Value;
                Changed();
            };
            return node;
        }

        private void Changed()
        {
            if (ItemCountChanged != null)
                ItemCountChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows a tree's visible rows as an indented grid; a double click or Enter toggles a row.</summary>
    public class VirtualTreeControl : Control
    {
        private const int Indent = 16;
        private IMultiColumnTree tree;
        private int currentIndex = -1;
        private TextBox editor;
        private int editRow;
        private int editColumn;

        public VirtualTreeControl()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable, true);
        }

        public VirtualTreeLabelEditActivationStyles LabelEditSupport { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public ImageList ImageList { get; set; }
        public bool HasHorizontalGridLines { get; set; }
        public bool HasVerticalGridLines { get; set; }
        public bool ShowToolTips { get; set; }
        public bool IsDragSource { get; set; }
        public bool MultiColumnHighlight { get; set; }
        public bool StandardCheckBoxes { get; set; }

        public ITree Tree
        {
            get { return tree; }
        }

        public IMultiColumnTree MultiColumnTree
        {
            get { return tree; }
            set
            {
                tree = value;
                if (tree != null)
                    tree.ItemCountChanged += delegate { Invalidate(); };
                Invalidate();
            }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                currentIndex = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (tree == null)
                return;
            int height = Font.Height + 4;
            int width = ClientSize.Width / Math.Max(1, tree.ColumnCount);
            for (int row = 0; row < tree.VisibleItemCount && row * height < ClientSize.Height; row++)
            {
                int branchRow, level;
                IBranch branch = tree.LocateRow(row, out branchRow, out level);
                if (row == currentIndex)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, row * height, ClientSize.Width, height);
                for (int column = 0; column < tree.ColumnCount; column++)
                {
                    int x = column * width + (column == 0 ? level * Indent : 0);
                    string text = branch.GetText(branchRow, column);
                    if (column == 0 && branch.IsExpandable(branchRow, 0))
                        text = (tree.IsExpanded(row, 0) ? "- " : "+ ") + text;
                    TextRenderer.DrawText(e.Graphics, text, Font, new Rectangle(x, row * height, width, height),
                        row == currentIndex ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int row = e.Y / (Font.Height + 4);
            if (tree == null || row >= tree.VisibleItemCount)
                return;
            bool again = row == currentIndex;
            CurrentIndex = row;
            if (again && (LabelEditSupport & VirtualTreeLabelEditActivationStyles.ImmediateMouse) != 0)
                BeginLabelEdit(row, Math.Min(tree.ColumnCount - 1, e.X / (ClientSize.Width / Math.Max(1, tree.ColumnCount))));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.F2 && tree != null && currentIndex >= 0 && currentIndex < tree.VisibleItemCount)
                BeginLabelEdit(currentIndex, 0);
        }

        public bool InLabelEdit
        {
            get { return editor != null; }
        }

        /// <summary>Edits a cell's text in a text box over it; Enter commits it to the row's branch, Escape cancels.</summary>
        public void BeginLabelEdit(int row, int column)
        {
            EndLabelEdit(true);
            int branchRow, level;
            IBranch branch = tree.LocateRow(row, out branchRow, out level);
            int height = Font.Height + 4;
            int width = ClientSize.Width / Math.Max(1, tree.ColumnCount);
            editRow = row;
            editColumn = column;
            editor = new TextBox { Text = branch.GetText(branchRow, column), Bounds = new Rectangle(column * width, row * height, width, height) };
            editor.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs e)
            {
                e.IsInputKey = e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape;
            };
            editor.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    EndLabelEdit(e.KeyCode == Keys.Escape);
                    e.Handled = true;
                }
            };
            Controls.Add(editor);
            editor.Focus();
        }

        public void EndLabelEdit(bool cancel)
        {
            TextBox ended = editor;
            if (ended == null)
                return;
            editor = null;
            string text = ended.Text;
            Controls.Remove(ended);
            ended.Dispose();
            if (!cancel && editRow < tree.VisibleItemCount)
            {
                int branchRow, level;
                tree.LocateRow(editRow, out branchRow, out level).CommitLabelEdit(branchRow, editColumn, text);
            }
            Focus();
            Invalidate();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (tree != null && currentIndex >= 0 && currentIndex < tree.VisibleItemCount)
                tree.ToggleExpansion(currentIndex, 0);
        }
    }
}
