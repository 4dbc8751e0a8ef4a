/*
 * Shows the attributes held in an AttributeBackendStorage as rows of a tree-grid branch, with one
 * extra row after them for adding a new attribute. A row below the store's Count is the attribute
 * with the same index, and the row at Count is the creator node, which the base class handles.
 * Renaming, adding and deleting go through the store, and DoBranchModification tells the tree
 * about inserted or removed rows so that row indexes keep matching store indexes. Expanding an
 * attribute row shows a ParameterBranch built from that attribute's parameter list, using this
 * branch's columns. After an attribute is added, AttributeAddedEventHandler is invoked if it is
 * set.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.VirtualTreeGrid;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Shell;

using Color = System.Drawing.Color;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using Keys = System.Windows.Forms.Keys;

namespace LannoTo.ORDesigner.UI
{
    // On a new attribute creation a callback should be executed
    // to manage procedure and function list highlights
    internal delegate void NewAttributeCreatedEvent();

    // Maintains a branch of attributes
    internal sealed class AttributeBranch : ClrAttributeDesignerBranch
    {
        /// <summary>
        /// The only source of attribute rows; row i of this branch reads and writes attribute i of
        /// this store.
        /// </summary>
        private readonly AttributeBackendStorage attributeBackendStorage;

        // Occurs when attribute creation event occured
        public NewAttributeCreatedEvent AttributeAddedEventHandler;

        public AttributeBranch(AttributeBackendStorage attributeBackendStorage, ColumnDescriptor[] columns)
            : base(columns)
        {
            // A null store is rejected here, so every later member can use the field without
            // checking it.
            if (attributeBackendStorage == null)
            {
                throw new ArgumentNullException("attributeBackendStorage");
            }

            this.attributeBackendStorage = attributeBackendStorage;
        }

        /// <summary>
        /// One creator node, so the tree shows Count + 1 rows; for example, 3 attributes give rows
        /// 0 to 2 plus the "add" row at index 3.
        /// </summary>
        public override int CreatorNodeCount
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return 1; }
        }

        public override int ElementCount
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return attributeBackendStorage.Count; }
        }

        protected override LabelEditResult CommitLabelEdit(int row, int column, string newText)
        {
            // Edits on the creator row, or on any column other than the first, are left to the
            // base class.
            if (row >= attributeBackendStorage.Count || column != 0 /* NameColumnIndex */)
            {
                return base.CommitLabelEdit(row, column, newText);
            }

            // An empty name, or one the validator rejects, cancels the edit and leaves the stored
            // name unchanged.
            if (newText.Length != 0 && DslValidationUtility.IsValidDotDelimitedName(newText))
            {
                attributeBackendStorage.UpdateAttributeName(row, newText);
                return LabelEditResult.AcceptEdit;
            }
            return LabelEditResult.CancelEdit;
        }

        protected override string GetCreatorNodeText(int index)
        {
            return BranchStrings.AddAttribute;
        }



        protected override VirtualTreeDisplayData GetDisplayData(int row, int column, VirtualTreeDisplayDataMasks requiredData)
        {
            VirtualTreeDisplayData displayData = base.GetDisplayData(row, column, requiredData);

            if (column == 0 /* NameColumnIndex */)
            {
                // Image index 0 is used on both paths, so attribute rows and the creator row show
                // the same icon.
                short image = 0 /* FieldImageIndex */;
                if (row < ElementCount)
                {
                    displayData.SelectedImage = displayData.Image = image;
                }
                else
                {
                    image = 0;
                    displayData.SelectedImage = displayData.Image = image;
                }
                displayData.ImageList = ClassViewImages.GetImageList(this);
            }
            else
            {
                // Columns other than the first show no image.
                displayData.Image = displayData.SelectedImage = -1;
            }

            return displayData;
        }

        public override object GetElement(int index)
        {
            // Returns the attribute's name string rather than a model element.
            return attributeBackendStorage.GetAttributeName(index);
        }

        // Adds attribute storage parameters' branch to the branch
        protected override IBranch GetExpandedBranch(int index)
        {
            // The creator row has no children.
            if (index >= ElementCount)
            {
                return null;
            }

            List<StagedParameter> attributeParameters = attributeBackendStorage.GetAttributeParameter(index);
            ParameterBranch parameter = null;

            // If the store gives no parameter list, the row expands to nothing.
            if (attributeParameters != null)
            {
                parameter = new ParameterBranch(attributeParameters, GetColumns());
            }
            return parameter;
        }

        public override int GetIndexForElement(ModelElement element)
        {
            // Returns 0 for any element, without looking at it.
            return 0;
        }

        protected override string GetText(int row, int column)
        {
            if (row >= attributeBackendStorage.Count)
            {
                return base.GetText(row, column);
            }

            // On attribute rows only a NameColumn shows text; every other column is blank.
            if (GetColumns()[column] as NameColumn != null)
            {
                return attributeBackendStorage.GetAttributeName(row);
            }

            return string.Empty;
        }

        // Cannot edit name property
        public override ClrAttributeDesignerValueSupportedStates GetValueSupported(int row, int column)
        {
            ClrAttributeDesignerValueSupportedStates flags = base.GetValueSupported(row, column);
            // In-place editing is removed only where the base class allows it, the row is an
            // attribute, and the column is a NamePropertyColumn.
            bool flag = ((flags & ClrAttributeDesignerValueSupportedStates.SupportsInPlaceEdit) != ClrAttributeDesignerValueSupportedStates.NotSupported) && (row < attributeBackendStorage.Count);
            if (flag && GetColumns()[column] as NamePropertyColumn != null)
            {
                flags &= ~ClrAttributeDesignerValueSupportedStates.SupportsInPlaceEdit;
            }
            return flags;
        }

        protected override bool IsExpandable(int index)
        {
            // Every row says it can be expanded, the creator row included; GetExpandedBranch then
            // returns null for that row.
            return true;
        }

        //Called when the creator node is committed

        protected override LabelEditResult OnCreatorNodeEditCommitted(int index, object value, int insertIndex)
        {
            string attributeName = value as string;
            if (attributeName == null)
            {
                // A value that is not a string throws an exception instead of cancelling the edit.
                throw new System.ArgumentException(BranchStrings.ArgumentNotString, "value");
            }
            if (attributeName.Length == 0 || !DslValidationUtility.IsValidDotDelimitedName(attributeName))
            {
                return LabelEditResult.CancelEdit;
            }
            // The store is updated first so that Count already includes the new attribute when the
            // insert is reported; with 2 attributes, Count becomes 3 and row 2 is inserted, which
            // assumes the store appends at the end.
            this.attributeBackendStorage.AddNewAttributeDefintion(attributeName);

            // Add a new attribute and update the storage
            this.DoBranchModification(BranchModificationEventArgs.InsertItems((IBranch)this, attributeBackendStorage.Count - 1, 1));
            // Invoked only after the tree has been told about the new row.
            if (AttributeAddedEventHandler != null)
            {
                AttributeAddedEventHandler();
            }

            return LabelEditResult.AcceptEdit;
        }

        //Called when a keystroke is processed

        protected override ProcessKeyResult ProcessKeyDown(int row, int column, KeyEventArgs e)
        {
            // Delete is handled here only outside a label edit; while editing text it goes to the
            // base class.
            if ((e.KeyCode != Keys.Delete) || this.InLabelEdit)
            {
                return base.ProcessKeyDown(row, column, e);
            }
            ProcessKeyResult handled = new ProcessKeyResult();
            // The tree is told about the removed row before the store drops it. Delete on the
            // creator row removes nothing but is still discarded below.
            if (row < attributeBackendStorage.Count)
            {
                // Update display data
                this.DoBranchModification(BranchModificationEventArgs.DeleteItems((IBranch)this, row, 1));
                // Update storage
                attributeBackendStorage.RemoveAttributeDefintion(row);
            }
            // Discard stops any further handling of the Delete key.
            handled.Action = KeyAction.Discard;
            return handled;
        }

        //Used mainly for in-place editing

        protected override ProcessKeyResult ProcessKeyPress(int row, int column, char key, Keys modifiers)
        {
            ProcessKeyResult result = base.ProcessKeyPress(row, column, key, modifiers);
            // Only keys the base class would process during a label edit are changed.
            if ((result.Action == KeyAction.Process) && this.InLabelEdit)
            {
                switch (key)
                {
                    // On opening a parenthesis
                    case '(':
                        // Typing '(' moves right into the name column of the expanded
                        // ParameterBranch.
                        result.Action = KeyAction.Handle;
                        result.Direction = NavigationDirection.Right;
                        result.ExpandBranch = true;
                        result.ColumnType = typeof(NameColumn);
                        result.BranchType = typeof(ParameterBranch);
                        result.Local = false;
                        return result;

                    // On finishing a line
                    case ';':
                        // Typing ';' moves to the name column of another branch of this same type.
                        result.ColumnType = typeof(NameColumn);
                        result.BranchType = this.GetType();
                        result.Action = KeyAction.Handle;
                        result.Local = false;
                        return result;
                }
            }
            return result;
        }
    }
}
