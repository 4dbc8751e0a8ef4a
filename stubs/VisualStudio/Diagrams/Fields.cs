// Stand-in for the DSL Tools shape fields and decorators (Microsoft.VisualStudio.Modeling.Diagrams ShapeField,
// TextField, ListField, sub-fields, AnchoringBehavior, Decorator). Fields keep their settings and report the
// bounds of their shape; painting, hit testing and in-place editing are inert.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public class AnchoringBehavior
    {
        public enum Edge
        {
            Left,
            Top,
            Right,
            Bottom
        }

        public bool HasLeftAnchor { get; private set; }
        public bool HasTopAnchor { get; private set; }
        public bool HasRightAnchor { get; private set; }
        public bool HasBottomAnchor { get; private set; }
        public int InvisibleCollapseFlags { get; set; }
        public double MinimumHeightInLines { get; set; }
        public double MinimumWidthInCharacters { get; set; }

        /// <summary>
        /// The edge and offset arguments are ignored here and only the flag is set. In DSL Tools
        /// they place the field against that edge of the shape.
        /// </summary>
        public void SetLeftAnchor(Edge edge, double offset) { HasLeftAnchor = true; }
        public void SetRightAnchor(Edge edge, double offset) { HasRightAnchor = true; }
        public void SetTopAnchor(ShapeField target, Edge edge, double offset) { HasTopAnchor = true; }
    }

    public abstract class ShapeField
    {
        private readonly AnchoringBehavior anchoringBehavior = new AnchoringBehavior();

        protected ShapeField(string fieldName)
        {
            Name = fieldName;
        }

        public string Name { get; private set; }
        public AnchoringBehavior AnchoringBehavior { get { return anchoringBehavior; } }
        public string DefaultAccessibleDescription { get; set; }
        public AccessibleStates DefaultAccessibleState { get; set; }
        public bool DefaultFocusable { get; set; }
        public bool DefaultSelectable { get; set; }
        public StyleSetResourceId DefaultFontId { get; set; }
        public StyleSetResourceId DefaultPenId { get; set; }

        /// <summary>A field covers its whole shape, in shape-relative coordinates.</summary>
        public virtual RectangleD GetBounds(ShapeElement parentShape)
        {
            // Anchors set through AnchoringBehavior are not consulted here. In DSL Tools they
            // narrow the field to a part of its shape.
            return new RectangleD(0, 0, parentShape.Size.Width, parentShape.Size.Height);
        }

        public virtual bool GetVisible(ShapeElement parentShape) { return true; }
        public virtual SizeD GetMinimumSize(ShapeElement parentShape) { return SizeD.Empty; }
        public virtual RectangleD GetInPlaceEditorBounds(ShapeElement parentShape) { return GetBounds(parentShape); }
        public virtual string GetAccessibleName(ShapeElement parentShape) { return Name; }
        public virtual string GetAccessibleDescription(ShapeElement parentShape) { return DefaultAccessibleDescription; }
        public virtual bool HasFocusedAppearance(ShapeElement parentShape, DiagramClientView view) { return false; }
        public virtual Pen GetPen(DiagramClientView view, ShapeElement parentShape, ref Color color) { return parentShape.StyleSet.GetPen(DefaultPenId); }
        public virtual Brush GetBackgroundBrush(DiagramClientView view, ShapeElement parentShape, ref Color color) { return new SolidBrush(color); }
        public virtual void DoPaint(DiagramPaintEventArgs e, ShapeElement parentShape) { }
        public virtual void DoHitTest(PointD point, ShapeElement parentShape, DiagramHitTestInfo diagramHitTestInfo) { }
        public virtual void EditValue(ShapeElement parentShape, DiagramClientView view) { }
        public virtual void OnMouseMove(DiagramMouseEventArgs e) { }
    }

    public class TextField : ShapeField
    {
        public TextField(string fieldName)
            : base(fieldName)
        {
        }

        public string DefaultText { get; set; }
        public bool DefaultAutoSize { get; set; }
    }

    public class ChevronButtonField : ShapeField
    {
        public ChevronButtonField(string fieldName)
            : base(fieldName)
        {
        }
    }

    public class ListField : ShapeField
    {
        public ListField(string fieldName)
            : this(fieldName, false, null, null)
        {
        }

        /// <summary>
        /// The moreText and watermarkText arguments are not stored in this stub, while DSL Tools
        /// keeps them for drawing the list.
        /// </summary>
        public ListField(string fieldName, bool snakedList, string moreText, string watermarkText)
            : base(fieldName)
        {
            SnakedList = snakedList;
            DefaultStringFormat = new StringFormat();
            WatermarkFormat = new StringFormat();
            NormalFontId = AlternateFontId = DiagramFonts.ShapeText;
            NormalTextBrushId = NormalBackgroundBrushId = DisabledTextBrushId = DiagramBrushes.ShapeBackground;
            SelectedTextBrushId = SelectedBackgroundBrushId = SelectedDisabledTextBrushId = DiagramBrushes.ShapeBackground;
            InactiveSelectedTextBrushId = InactiveSelectedBackgroundBrushId = InactiveSelectedDisabledTextBrushId = DiagramBrushes.ShapeBackground;
            FocusPenId = DiagramPens.FocusIndicator;
            FocusBackgroundPenId = DiagramPens.FocusIndicatorBackground;
        }

        public bool SnakedList { get; private set; }
        public bool JaggedSelectionRectangle { get; set; }
        public double DefaultItemIndent { get; set; }
        public StringFormat DefaultStringFormat { get; set; }
        public StringFormat WatermarkFormat { get; set; }
        public StyleSetResourceId NormalFontId { get; set; }
        public StyleSetResourceId AlternateFontId { get; set; }
        public StyleSetResourceId NormalTextBrushId { get; set; }
        public StyleSetResourceId NormalBackgroundBrushId { get; set; }
        public StyleSetResourceId DisabledTextBrushId { get; set; }
        public StyleSetResourceId SelectedTextBrushId { get; set; }
        public StyleSetResourceId SelectedBackgroundBrushId { get; set; }
        public StyleSetResourceId SelectedDisabledTextBrushId { get; set; }
        public StyleSetResourceId InactiveSelectedTextBrushId { get; set; }
        public StyleSetResourceId InactiveSelectedBackgroundBrushId { get; set; }
        public StyleSetResourceId InactiveSelectedDisabledTextBrushId { get; set; }
        public StyleSetResourceId FocusPenId { get; set; }
        public StyleSetResourceId FocusBackgroundPenId { get; set; }

        /// <summary>The number of items of the list shape holding this field.</summary>
        public virtual int GetItemCount(ShapeElement parentShape)
        {
            IListFieldContainer container = parentShape as IListFieldContainer;
            return container == null ? 0 : container.GetItemCount(this);
        }

        /// <summary>
        /// These are fixed values in inches. In DSL Tools, item and text heights come from the
        /// list's font in the style set.
        /// </summary>
        public virtual double GetItemHeight(ShapeElement parentShape) { return 0.16; }
        public virtual double GetItemTextHeight(ShapeElement parentShape) { return 0.14; }
        public virtual double GetPaddingAboveItemText(ShapeElement parentShape) { return 0.01; }
    }

    public interface IListFieldContainer
    {
        ListFieldSnakingInfo SnakingInfo { get; }
        int GetItemCount(ListField listField);
        void GetItemDrawInfo(ListField listField, int row, ItemDrawInfo itemDrawInfo);
    }

    public class ListFieldSnakingInfo
    {
        public float MaxItemWidth { get; set; }
        public int VisibleRows { get; set; }
        public int VisibleColumns { get; set; }
    }

    public class ItemDrawInfo
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public double ImageMargin { get; set; }
        public double Indent { get; set; }
        public bool AlternateFont { get; set; }
        public bool Disabled { get; set; }
        public StringFormat StringFormat { get; set; }

        public void Clear()
        {
            Text = null;
            Image = null;
            ImageMargin = Indent = 0;
            AlternateFont = Disabled = false;
            StringFormat = null;
        }
    }

    public abstract class ShapeSubField
    {
        public virtual void EditValue(ShapeElement parentShape, ShapeField parentField, DiagramClientView view) { }
        public virtual RectangleD GetInPlaceEditorBounds(ShapeElement parentShape, ShapeField parentField) { return parentField.GetBounds(parentShape); }
    }

    public class ListItemSubField : ShapeSubField
    {
        public ListItemSubField(int row)
        {
            Row = row;
        }

        public ListItemSubField(int row, int column, int rowsPerColumn)
        {
            Row = row;
            Column = column;
            RowsPerColumn = rowsPerColumn;
        }

        public int Row { get; set; }
        public int Column { get; set; }
        public int RowsPerColumn { get; set; }

        public virtual bool CanEditValue(ShapeElement parentShape, ShapeField parentField, DiagramClientView view) { return false; }
        public virtual void EditValue(ShapeElement parentShape, ShapeField parentField, DiagramClientView view, PointD mousePosition) { }
        protected virtual void OnEndEdit(DiagramItemEventArgs e) { }

        public override bool Equals(object obj)
        {
            ListItemSubField other = obj as ListItemSubField;
            return other != null && other.GetType() == GetType() && other.Row == Row && other.Column == Column;
        }

        public override int GetHashCode() { return Row ^ (Column << 16); }
    }

    public delegate ModelElement PresentationDomainNavigator(PresentationElement presentation);
    public delegate ICollection<PresentationElement> DomainPresentationNavigator(ModelElement element);

    public class AssociatedPropertyInfo
    {
        public AssociatedPropertyInfo(Guid propertyId)
        {
            PropertyId = propertyId;
        }

        public Guid PropertyId { get; private set; }
        public PresentationDomainNavigator PresentationDomainNavigator { get; set; }
        public DomainPresentationNavigator DomainPresentationNavigator { get; set; }
    }

    public abstract class Decorator
    {
        protected Decorator(ShapeField field)
        {
            Field = field;
        }

        public ShapeField Field { get; private set; }
        public AssociatedPropertyInfo AssociatedProperty { get; private set; }
        public virtual bool RequiresHost { get { return false; } }

        public void AssociateValueWith(Store store, AssociatedPropertyInfo info)
        {
            AssociatedProperty = info;
        }

        public virtual void ConfigureHostShape(ShapeElement hostShape) { }
        public void UpdateDecoratorHostShapes(ModelElement element, Guid domainClassId) { }
    }

    public enum ConnectorDecoratorPosition
    {
        SourceTop,
        SourceBottom,
        TargetTop,
        TargetBottom
    }

    public class ConnectorDecorator : Decorator
    {
        public ConnectorDecorator(ShapeField field, ConnectorDecoratorPosition position, PointD offset)
            : base(field)
        {
            // The offset argument is dropped. DSL Tools keeps it to place the decorator relative
            // to its position.
            Position = position;
        }

        public ConnectorDecoratorPosition Position { get; private set; }
    }

    /// <summary>
    /// This stub defines only three positions. The DSL Tools enum has more, including outer
    /// positions around the shape.
    /// </summary>
    public enum ShapeDecoratorPosition
    {
        InnerTopCenter,
        InnerTopLeft,
        Center
    }

    public class ShapeDecorator : Decorator
    {
        public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset)
            : base(field)
        {
            // The offset is dropped here as well, unlike DSL Tools, which uses it to shift the
            // decorator from its position.
            Position = position;
        }

        public ShapeDecoratorPosition Position { get; private set; }
    }
}
