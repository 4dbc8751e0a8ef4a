using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.VirtualTreeGrid;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// What the grid does with a key a branch has seen: process it as usual, discard it, or handle it by
    /// moving the editor in a direction, optionally expanding the row and landing in a column of a branch type.
    /// </summary>
    internal struct ProcessKeyResult
    {
        public ProcessKeyResult(KeyAction action)
            : this()
        {
            Action = action;
        }

        public KeyAction Action { get; set; }
        public NavigationDirection Direction { get; set; }
        public bool ExpandBranch { get; set; }
        public Type ColumnType { get; set; }
        public Type BranchType { get; set; }
        public bool Local { get; set; }
    }

    /// <summary>
    /// A branch of the attribute grid: ElementCount rows of elements followed by CreatorNodeCount rows that
    /// create a new element when their label is edited. The columns read and write the elements' values.
    /// </summary>
    internal abstract class ClrAttributeDesignerBranch : IBranch, IClrAttributeDesignerBranch
    {
        private readonly ColumnDescriptor[] columns;

        protected ClrAttributeDesignerBranch(ColumnDescriptor[] columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }
            this.columns = columns;
        }

        public event BranchModificationEventHandler OnBranchModification;

        public abstract int CreatorNodeCount { get; }

        public abstract int ElementCount { get; }

        public bool ReadOnly { get; set; }

        public int VisibleItemCount
        {
            get { return ElementCount + CreatorNodeCount; }
        }

        protected bool InLabelEdit
        {
            get { return columns.Length != 0 && columns[0].Host != null && columns[0].Host.InLabelEdit; }
        }

        public abstract object GetElement(int index);

        public abstract int GetIndexForElement(ModelElement element);

        protected abstract string GetCreatorNodeText(int index);

        protected abstract LabelEditResult OnCreatorNodeEditCommitted(int index, object value, int insertIndex);

        protected ColumnDescriptor[] GetColumns()
        {
            return columns;
        }

        protected void DoBranchModification(BranchModificationEventArgs args)
        {
            if (OnBranchModification != null)
            {
                OnBranchModification(this, args);
            }
        }

        /// <summary>
        /// An element row edits the column's value; a creator row hands the text on to create an element.
        /// </summary>
        protected virtual LabelEditResult CommitLabelEdit(int row, int column, string newText)
        {
            if (row >= ElementCount)
            {
                return OnCreatorNodeEditCommitted(row - ElementCount, newText, ElementCount);
            }
            columns[column].SetValue(GetElement(row), newText);
            return LabelEditResult.AcceptEdit;
        }

        protected virtual VirtualTreeDisplayData GetDisplayData(int row, int column, VirtualTreeDisplayDataMasks requiredData)
        {
            VirtualTreeDisplayData displayData = new VirtualTreeDisplayData();
            displayData.Image = displayData.SelectedImage = -1;
            displayData.GrayText = row >= ElementCount;
            return displayData;
        }

        protected virtual IBranch GetExpandedBranch(int index)
        {
            return null;
        }

        /// <summary>An element row shows the column's value; a creator row shows its text in the first column.</summary>
        protected virtual string GetText(int row, int column)
        {
            if (row >= ElementCount)
            {
                return column == 0 ? GetCreatorNodeText(row - ElementCount) : string.Empty;
            }
            object value = columns[column].GetValue(GetElement(row));
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>A read-only branch only shows its values; a creator row is edited in its first column only.</summary>
        public virtual ClrAttributeDesignerValueSupportedStates GetValueSupported(int row, int column)
        {
            if (ReadOnly)
            {
                return ClrAttributeDesignerValueSupportedStates.DisplayReadOnly;
            }
            if (row >= ElementCount)
            {
                return column == 0 ? ClrAttributeDesignerValueSupportedStates.Supported : ClrAttributeDesignerValueSupportedStates.SupportsKeyboardNavigation;
            }
            return columns[column].GetValueSupported(GetElement(row));
        }

        protected virtual bool IsExpandable(int index)
        {
            return false;
        }

        protected virtual ProcessKeyResult ProcessKeyDown(int row, int column, KeyEventArgs e)
        {
            return new ProcessKeyResult(columns[column].AllowKeyDownProcessing(e) ? KeyAction.Process : KeyAction.Discard);
        }

        protected virtual ProcessKeyResult ProcessKeyPress(int row, int column, char key, Keys modifiers)
        {
            return new ProcessKeyResult(columns[column].AllowKeyPressProcessing(key, modifiers) ? KeyAction.Process : KeyAction.Discard);
        }

        public virtual void EndInsert(int row)
        {
        }

        public virtual CommandID GetDefaultAction(int index)
        {
            return null;
        }

        public virtual void InsertCreatorNode(int index, int creatorNodeIndex)
        {
        }

        ProcessKeyResult IClrAttributeDesignerBranch.ProcessKeyDown(int row, int column, KeyEventArgs e)
        {
            return ProcessKeyDown(row, column, e);
        }

        ProcessKeyResult IClrAttributeDesignerBranch.ProcessKeyPress(int row, int column, char key, Keys modifiers)
        {
            return ProcessKeyPress(row, column, key, modifiers);
        }

        string IBranch.GetText(int row, int column)
        {
            return GetText(row, column);
        }

        VirtualTreeDisplayData IBranch.GetDisplayData(int row, int column, VirtualTreeDisplayDataMasks requiredData)
        {
            return GetDisplayData(row, column, requiredData);
        }

        bool IBranch.IsExpandable(int row, int column)
        {
            return column == 0 && IsExpandable(row);
        }

        IBranch IBranch.GetExpandedBranch(int row)
        {
            return GetExpandedBranch(row);
        }

        LabelEditResult IBranch.CommitLabelEdit(int row, int column, string newText)
        {
            return (GetValueSupported(row, column) & ClrAttributeDesignerValueSupportedStates.SupportsInPlaceEdit) == 0
                ? LabelEditResult.CancelEdit : CommitLabelEdit(row, column, newText);
        }
    }
}
