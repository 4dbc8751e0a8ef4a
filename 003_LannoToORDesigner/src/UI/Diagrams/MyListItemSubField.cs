/*
 * A list-row subfield that sets up the shared InPlaceTextEditor from the list field's draw
 * settings and normal font, then edits the row. After editing starts or ends, the shape is
 * invalidated so it redraws. The row's draw info starts from the field defaults, and the
 * containing shape can then adjust it.
 */
namespace LannoTo.ORDesigner.UI.Diagrams
{
    using LannoTo.ORDesigner.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System.Drawing;

    internal class MyListItemSubField : ListItemSubField
    {
        /// <summary>
        /// Uses column 0 with int.MaxValue rows per column, so all rows stay in a single column.
        /// </summary>
        public MyListItemSubField(int row)
            : this(row, 0, 0x7fffffff)
        {
        }

        public MyListItemSubField(int row, int column, int rowsPerColumn)
            : base(row, column, rowsPerColumn)
        {
            base.Row = row;
            base.Column = column;
            base.RowsPerColumn = rowsPerColumn;
        }

        private void ConfigureInPlaceEditor(ShapeElement parentShape, ShapeField parentField, DiagramClientView view)
        {
            // Since the editor is a shared singleton, these settings are reset before every edit:
            // single-line input, and Escape does not commit.
            InPlaceTextEditor.Instance.MultipleLineEditingEnabled = false;
            InPlaceTextEditor.Instance.CommitOnEscape = false;
            ListField listField = (ListField)parentField;
            // parentShape must implement IListFieldContainer and parentField must be a ListField,
            // because both are cast here.
            ItemDrawInfo itemDrawInfo = this.GetItemDrawInfo((IListFieldContainer)parentShape, listField);
            StringFormat stringFormat = itemDrawInfo.StringFormat;
            if (stringFormat != null)
            {
                // Word wrap is on unless the format carries the NoWrap flag.
                InPlaceTextEditor.Instance.WordWrap = (stringFormat.FormatFlags & StringFormatFlags.NoWrap) != StringFormatFlags.NoWrap;
                InPlaceTextEditor.Instance.HorizontalAlignment = stringFormat.Alignment;
            }
            // The font is disposed once its name, size, style and unit have been copied into the
            // editor.
            using (System.Drawing.Font font = parentShape.StyleSet.GetFont(listField.NormalFontId))
            {
                InPlaceTextEditor.Instance.SetFont(font.Name, font.Size, font.Style, font.Unit, view);
            }
        }
        public override void EditValue(ShapeElement parentShape, ShapeField parentField, DiagramClientView view)
        {
            this.ConfigureInPlaceEditor(parentShape, parentField, view);
            InPlaceTextEditor.Instance.EditValue(parentShape, parentField, this, view);
            // Invalidating the shape makes the edited row redraw.
            parentShape.Invalidate();
        }

        public override void EditValue(ShapeElement parentShape, ShapeField parentField, DiagramClientView view, PointD mousePosition)
        {
            this.ConfigureInPlaceEditor(parentShape, parentField, view);
            InPlaceTextEditor.Instance.EditValue(parentShape, parentField, this, view, mousePosition);
            parentShape.Invalidate();
        }

        protected override void OnEndEdit(DiagramItemEventArgs e)
        {
            base.OnEndEdit(e);
            if ((e.DiagramItem != null) && (e.DiagramItem.Shape != null))
            {
                // Redraws the edited row's shape once editing finishes, after the base class has
                // handled the end of the edit.
                e.DiagramItem.Shape.Invalidate();
            }
        }

        /// <summary>
        /// Starts with the list field's default format and indent, then lets the container change
        /// them for this subfield's row.
        /// </summary>
        private ItemDrawInfo GetItemDrawInfo(IListFieldContainer listFieldParent, ListField listField)
        {
            ItemDrawInfo info = new ItemDrawInfo();
            info.StringFormat = listField.DefaultStringFormat;
            info.Indent = listField.DefaultItemIndent;
            listFieldParent.GetItemDrawInfo(listField, base.Row, info);
            return info;
        }
    }
}
