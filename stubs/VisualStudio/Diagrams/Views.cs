// Stand-in for the DSL Tools diagram views and mouse actions (Microsoft.VisualStudio.Modeling.Diagrams
// DiagramView, DiagramClientView, MouseAction, ConnectAction, the diagram event arguments). A view holds its
// diagram and selection and converts between world (inches) and device (pixels) at its zoom factor; it paints
// and hit tests its shapes plainly (ClientViewPaint.cs); mouse actions are inert.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public class DiagramEventArgs : EventArgs
    {
        public DiagramEventArgs(DiagramClientView view)
        {
            DiagramClientView = view;
        }

        public DiagramClientView DiagramClientView { get; private set; }
    }

    public class DiagramItemEventArgs : DiagramEventArgs
    {
        public DiagramItemEventArgs(DiagramClientView view, DiagramItem item)
            : base(view)
        {
            DiagramItem = item;
        }

        public DiagramItem DiagramItem { get; private set; }
    }

    public class DiagramPointEventArgs : DiagramEventArgs
    {
        public DiagramPointEventArgs(DiagramClientView view, PointD mousePosition, DiagramItem hitItem)
            : base(view)
        {
            MousePosition = mousePosition;
            HitDiagramItem = hitItem;
        }

        public PointD MousePosition { get; private set; }
        public DiagramItem HitDiagramItem { get; private set; }
        public bool Handled { get; set; }
    }

    public class DiagramMouseEventArgs : DiagramPointEventArgs
    {
        public DiagramMouseEventArgs(DiagramClientView view, PointD mousePosition, DiagramItem hitItem, MouseButtons button)
            : base(view, mousePosition, hitItem)
        {
            Button = button;
        }

        public MouseButtons Button { get; private set; }
    }

    public class DiagramDragEventArgs : DiagramPointEventArgs
    {
        private readonly DragEventArgs dragEventArgs;

        public DiagramDragEventArgs(DragEventArgs e, bool isDropLocationUserSpecified, ElementGroupPrototype prototype, DiagramClientView view)
            : base(view, view != null ? view.DeviceToWorld(view.PointToClient(new Point(e.X, e.Y))) : PointD.Empty, null)
        {
            dragEventArgs = e;
            IsDropLocationUserSpecified = isDropLocationUserSpecified;
            Prototype = prototype;
        }

        public IDataObject Data { get { return dragEventArgs.Data; } }
        public bool IsDropLocationUserSpecified { get; private set; }
        public ElementGroupPrototype Prototype { get; private set; }

        public DragDropEffects Effect
        {
            get { return dragEventArgs.Effect; }
            set { dragEventArgs.Effect = value; }
        }
    }

    public class DiagramKeyEventArgs : DiagramEventArgs
    {
        private readonly KeyEventArgs keyEventArgs;

        public DiagramKeyEventArgs(DiagramClientView view, KeyEventArgs e, DiagramItem targetItem)
            : base(view)
        {
            keyEventArgs = e;
            TargetItem = targetItem;
        }

        public DiagramItem TargetItem { get; private set; }
        public Keys KeyCode { get { return keyEventArgs.KeyCode; } }
        public Keys KeyData { get { return keyEventArgs.KeyData; } }

        public bool Handled
        {
            get { return keyEventArgs.Handled; }
            set { keyEventArgs.Handled = value; }
        }
    }

    public class DiagramKeyPressEventArgs : DiagramEventArgs
    {
        public DiagramKeyPressEventArgs(DiagramClientView view, KeyPressEventArgs e)
            : base(view)
        {
            KeyChar = e.KeyChar;
        }

        public char KeyChar { get; private set; }
        public bool Handled { get; set; }
    }

    public class DiagramPaintEventArgs : EventArgs
    {
        public DiagramPaintEventArgs(Graphics graphics, DiagramClientView view)
        {
            Graphics = graphics;
            View = view;
        }

        public Graphics Graphics { get; private set; }
        public DiagramClientView View { get; private set; }

        public SizeD DeviceToWorld(Size size)
        {
            return View.DeviceToWorld(size);
        }
    }

    public delegate void DiagramKeyEventHandler(object sender, DiagramKeyEventArgs e);
    public delegate void ScrollPositionChangedEventHandler(object sender, DiagramEventArgs e);
    public delegate void ScrollRangeChangedEventHandler(object sender, DiagramEventArgs e);
    public delegate void EditValueEndedEventHandler(object sender, EventArgs e);

    public class DiagramHitTestInfo
    {
        public DiagramHitTestInfo(DiagramClientView view)
        {
            View = view;
        }

        public DiagramClientView View { get; private set; }
        public DiagramItem HitDiagramItem { get; set; }
    }

    public class PaintFeedbackArgs
    {
    }

    /// <summary>The drawing surface of a diagram: its diagram, selection, and world/device conversion at 96 dpi times the zoom factor.</summary>
    public partial class DiagramClientView : Control
    {
        private const double PixelsPerInch = 96;
        private readonly SelectedShapesCollection selection = new SelectedShapesCollection();
        private Diagram diagram;

        public event EventHandler<DiagramEventArgs> ZoomChanged;
        public event ScrollPositionChangedEventHandler ScrollPositionChanged;
        public event ScrollRangeChangedEventHandler ScrollRangeChanged;

        public Diagram Diagram
        {
            get { return diagram; }
            set
            {
                WatchStore(diagram, value);
                diagram = value;
                Invalidate();
            }
        }

        public SelectedShapesCollection Selection { get { return selection; } }
        public MouseAction ActiveMouseAction { get; set; }
        public int HorizontalScrollPosition { get; set; }
        public int VerticalScrollPosition { get; set; }
        /// <summary>
        /// All four ranges are fixed at zero here whatever the diagram's extent, while in DSL Tools
        /// they follow the diagram's size and zoom; only the two scroll positions shift the
        /// conversions below.
        /// </summary>
        public int MinimumHorizontalScrollRange { get { return 0; } }
        public int MaximumHorizontalScrollRange { get { return 0; } }
        public int MinimumVerticalScrollRange { get { return 0; } }
        public int MaximumVerticalScrollRange { get { return 0; } }
        public Size ScrollPageSize { get { return Size; } }
        public int ScrollUnitsPerMouseWheel { get { return 3; } }

        public PointD DeviceToWorld(Point point)
        {
            return new PointD((point.X + HorizontalScrollPosition) / (PixelsPerInch * zoomFactor), (point.Y + VerticalScrollPosition) / (PixelsPerInch * zoomFactor));
        }

        public SizeD DeviceToWorld(Size size)
        {
            return new SizeD(size.Width / (PixelsPerInch * zoomFactor), size.Height / (PixelsPerInch * zoomFactor));
        }

        public Point WorldToDevice(PointD point)
        {
            return new Point((int)Math.Round(point.X * PixelsPerInch * zoomFactor) - HorizontalScrollPosition, (int)Math.Round(point.Y * PixelsPerInch * zoomFactor) - VerticalScrollPosition);
        }

        public Size WorldToDevice(SizeD size)
        {
            return new Size((int)Math.Round(size.Width * PixelsPerInch * zoomFactor), (int)Math.Round(size.Height * PixelsPerInch * zoomFactor));
        }

        public Rectangle WorldToDevice(RectangleD rectangle)
        {
            return new Rectangle(WorldToDevice(rectangle.Location), WorldToDevice(rectangle.Size));
        }

        public DiagramClientView()
        {
            AllowDrop = true;
        }

        /// <summary>WinForms drags over and drops on the view go to the diagram.</summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (diagram != null)
                diagram.OnDragOver(new DiagramDragEventArgs(e, true, null, this));
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (diagram != null)
                diagram.OnDragDrop(new DiagramDragEventArgs(e, true, null, this));
        }

        /// <summary>
        /// The scroll and nudge commands do nothing in this stub, whereas in DSL Tools they scroll
        /// the view or move the selected shapes by a step.
        /// </summary>
        public void ScrollUp() { }
        public void ScrollDown() { }
        public void ScrollLeft() { }
        public void ScrollRight() { }
        public void NudgeUp() { }
        public void NudgeDown() { }
        public void NudgeLeft() { }
        public void NudgeRight() { }
    }

    /// <summary>The control that hosts a diagram's client view.</summary>
    public class DiagramView : Control
    {
        private readonly DiagramClientView diagramClientView = new DiagramClientView();

        /// <summary>The client view fills the view between its vertical and horizontal scroll bars, which scroll it.</summary>
        public DiagramView()
        {
            diagramClientView.Dock = DockStyle.Fill;
            Controls.Add(diagramClientView);
            VScrollBar vertical = new VScrollBar { Dock = DockStyle.Right };
            HScrollBar horizontal = new HScrollBar { Dock = DockStyle.Bottom };
            Controls.Add(vertical);
            Controls.Add(horizontal);
            diagramClientView.AttachScrollBars(horizontal, vertical);
        }

        public DiagramClientView DiagramClientView { get { return diagramClientView; } }
        public Diagram Diagram { get { return diagramClientView.Diagram; } }
        public SelectedShapesCollection Selection { get { return diagramClientView.Selection; } }
        public IToolboxService Toolbox { get; set; }

        /// <summary>True when the toolbox's selected item carries the given filter string.</summary>
        public bool SelectedToolboxItemSupportsFilterString(string filterString)
        {
            ToolboxItem item = Toolbox == null ? null : Toolbox.GetSelectedToolboxItem();
            if (item != null)
            {
                foreach (System.ComponentModel.ToolboxItemFilterAttribute filter in item.Filter)
                {
                    if (filter.FilterString == filterString)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class DiagramViewAccessibleObject : Control.ControlAccessibleObject
    {
        public DiagramViewAccessibleObject(Control owner)
            : base(owner)
        {
        }
    }

    /// <summary>The text and links shown on an empty diagram.</summary>
    public class DiagramWatermark : IDisposable
    {
        private readonly LinkLabel label = new LinkLabel();

        /// <summary>
        /// The view is ignored and the label is never added to any control, so the text and links
        /// are kept but never shown, unlike DSL Tools, which displays them over the empty diagram.
        /// </summary>
        public DiagramWatermark(DiagramClientView view)
        {
        }

        public event LinkLabelLinkClickedEventHandler LinkClicked
        {
            add { label.LinkClicked += value; }
            remove { label.LinkClicked -= value; }
        }

        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public Font Font
        {
            get { return label.Font; }
            set { label.Font = value; }
        }

        public LinkLabel.LinkCollection Links { get { return label.Links; } }

        public void Dispose()
        {
            label.Dispose();
        }
    }

    public abstract class MouseAction : IDisposable
    {
        protected MouseAction(Diagram diagram)
        {
            Diagram = diagram;
        }

        public Diagram Diagram { get; private set; }
        public event EventHandler<DiagramEventArgs> MouseActionDeactivated;

        public virtual Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
        {
            return currentCursor;
        }

        public void Dispose()
        {
            MouseActionDeactivated = null;
        }
    }

    public abstract class ConnectionType
    {
        public virtual bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement) { return true; }
        public virtual bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning) { return true; }
        public virtual string GetConnectTransactionName(ShapeElement sourceShape, ShapeElement targetShape) { return "Connect"; }
        public abstract void CreateConnection(ShapeElement sourceShape, ShapeElement targetShape, PaintFeedbackArgs paintFeedbackArgs);
    }

    /// <summary>Connects two shapes through the connection types of its subclass; mouse handling is inert.</summary>
    public class ConnectAction : MouseAction
    {
        /// <summary>
        /// allowDoubleClick is ignored and no mouse events are handled, so this action never starts
        /// a connection, unlike DSL Tools, where dragging from a source shape to a target shape
        /// creates one through the connection types.
        /// </summary>
        public ConnectAction(Diagram diagram, bool allowDoubleClick)
            : base(diagram)
        {
        }

        public ShapeElement MouseDownHitShape { get; set; }

        protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            return new ConnectionType[0];
        }
    }
}
