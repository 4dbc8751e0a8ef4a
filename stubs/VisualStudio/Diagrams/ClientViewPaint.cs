// Stand-in for the DSL Tools diagram client view's drawing, mouse and zoom (Microsoft.VisualStudio.Modeling.Diagrams
// DiagramClientView). Shapes are painted plainly at the bounds the store holds: an outline, the element's name,
// the items of list compartments and a line for each connector. A click selects the item under the mouse (Ctrl+click
// adds or removes it) after the shapes under it have had the mouse event; a double-click goes to those shapes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public partial class DiagramClientView
    {
        /// <summary>
        /// Each committed transaction in the watched store, each selection change, scroll or zoom
        /// invalidates the view, and every paint first resizes the scroll bars to the shapes'
        /// extent. Painting then draws the connectors first, so the node shapes are drawn over
        /// them. Mouse events go to the hit shape and then to its parents, and only an event that
        /// none of them handles changes the selection.
        /// </summary>
        private const float MinimumZoom = 0.1f;
        private const float MaximumZoom = 10f;
        private float zoomFactor = 1f;
        private Store watchedStore;
        private ScrollBar horizontalBar;
        private ScrollBar verticalBar;

        public float ZoomFactor { get { return zoomFactor; } }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
            selection.Changed += (sender, e) => Invalidate();
        }

        /// <summary>
        /// Follows the store of the diagram shown: after each change, deleted elements leave the selection (the
        /// diagram is selected when nothing is left) and the view is painted again.
        /// </summary>
        private void WatchStore(Diagram oldDiagram, Diagram newDiagram)
        {
            if (watchedStore != null && !watchedStore.Disposed)
            {
                watchedStore.TransactionManager.TransactionCommitted -= OnTransactionCommitted;
            }
            watchedStore = newDiagram == null ? null : newDiagram.Store;
            if (watchedStore != null)
            {
                watchedStore.TransactionManager.TransactionCommitted += OnTransactionCommitted;
            }
        }

        private void OnTransactionCommitted(object sender, TransactionCommitEventArgs e)
        {
            if (diagram != null && !diagram.IsDeleted)
            {
                selection.RemoveDeleted(new DiagramItem(diagram));
            }
            Invalidate();
        }

        /// <summary>The scroll bars set the scroll positions.</summary>
        internal void AttachScrollBars(ScrollBar horizontal, ScrollBar vertical)
        {
            horizontalBar = horizontal;
            verticalBar = vertical;
            horizontal.Scroll += (sender, e) => ScrollTo(e.NewValue, VerticalScrollPosition);
            vertical.Scroll += (sender, e) => ScrollTo(HorizontalScrollPosition, e.NewValue);
        }

        private void ScrollTo(int horizontal, int vertical)
        {
            HorizontalScrollPosition = Math.Max(0, horizontal);
            VerticalScrollPosition = Math.Max(0, vertical);
            ScrollPositionChangedEventHandler handler = ScrollPositionChanged;
            if (handler != null)
            {
                handler(this, new DiagramEventArgs(this));
            }
            Invalidate();
        }

        /// <summary>The scroll bars span the diagram's shapes and the part in view.</summary>
        private void UpdateScrollBars()
        {
            if (horizontalBar == null || diagram == null)
            {
                return;
            }
            SizeD extent = diagram.NestedChildShapes.Aggregate(new SizeD(0, 0), (size, s) => new SizeD(Math.Max(size.Width, s.AbsoluteBoundingBox.Right), Math.Max(size.Height, s.AbsoluteBoundingBox.Bottom)));
            Size device = WorldToDevice(extent);
            SetBar(horizontalBar, device.Width, HorizontalScrollPosition, Width);
            SetBar(verticalBar, device.Height, VerticalScrollPosition, Height);
        }

        private static void SetBar(ScrollBar bar, int extent, int position, int page)
        {
            bar.Minimum = 0;
            bar.Maximum = Math.Max(extent, position + page);
            bar.LargeChange = Math.Max(1, page);
            bar.SmallChange = Math.Max(1, page / 10);
            bar.Value = Math.Min(position, bar.Maximum);
        }

        /// <summary>Scrolls the shapes' top left corner into view when they are not all in view.</summary>
        public void EnsureVisible(ICollection<ShapeElement> shapes)
        {
            if (shapes == null || shapes.Count == 0)
            {
                return;
            }
            Rectangle bounds = shapes.Select(s => WorldToDevice(s.AbsoluteBoundingBox)).Aggregate(Rectangle.Union);
            if (!ClientRectangle.Contains(bounds))
            {
                ScrollTo(HorizontalScrollPosition + bounds.Left - Font.Height, VerticalScrollPosition + bounds.Top - Font.Height);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(HorizontalScrollPosition, VerticalScrollPosition - e.Delta / 120 * ScrollUnitsPerMouseWheel * Font.Height);
        }

        /// <summary>Zooms to the factor (10% to 1000%) with the world point at the view's centre.</summary>
        public void SetZoomFactor(float zoom, PointD center, bool addToHistory)
        {
            zoomFactor = Math.Max(MinimumZoom, Math.Min(MaximumZoom, zoom));
            Size size = WorldToDevice(new SizeD(center.X, center.Y));
            HorizontalScrollPosition = Math.Max(0, size.Width - Width / 2);
            VerticalScrollPosition = Math.Max(0, size.Height - Height / 2);
            EventHandler<DiagramEventArgs> handler = ZoomChanged;
            if (handler != null)
            {
                handler(this, new DiagramEventArgs(this));
            }
            Invalidate();
        }

        public void ZoomAtViewCenter(float zoom)
        {
            SetZoomFactor(zoom, DeviceToWorld(new Point(Width / 2, Height / 2)), true);
        }

        public void ZoomIn()
        {
            ZoomAtViewCenter(zoomFactor * 1.25f);
        }

        public void ZoomOut()
        {
            ZoomAtViewCenter(zoomFactor / 1.25f);
        }

        /// <summary>Zooms so that all the diagram's shapes fill the view, within a margin of a line's height.</summary>
        public void ZoomToFit()
        {
            if (diagram == null || diagram.NestedChildShapes.Count == 0 || Width <= 0 || Height <= 0)
            {
                return;
            }
            RectangleD[] shapes = diagram.NestedChildShapes.Select(s => s.AbsoluteBoundingBox).ToArray();
            double left = shapes.Min(r => r.Left);
            double top = shapes.Min(r => r.Top);
            RectangleD bounds = new RectangleD(left, top, shapes.Max(r => r.Right) - left, shapes.Max(r => r.Bottom) - top);
            float zoom = (float)Math.Min((Width - 2 * Font.Height) / (bounds.Width * PixelsPerInch), (Height - 2 * Font.Height) / (bounds.Height * PixelsPerInch));
            SetZoomFactor(zoom, bounds.Center, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (diagram == null || diagram.IsDeleted)
            {
                return;
            }
            UpdateScrollBars();
            using (Font font = new Font(Font.FontFamily, Font.Size * zoomFactor))
            using (Font bold = new Font(font, FontStyle.Bold))
            {
                foreach (BinaryLinkShape link in diagram.NestedChildShapes.OfType<BinaryLinkShape>())
                {
                    if (link.FromShape != null && link.ToShape != null)
                    {
                        e.Graphics.DrawLine(IsSelected(link) ? Pens.Blue : Pens.Gray, WorldToDevice(link.FromShape.AbsoluteBoundingBox.Center), WorldToDevice(link.ToShape.AbsoluteBoundingBox.Center));
                    }
                }
                // The view draws every shape itself here, so paint overrides on shape classes and
                // their decorators never run in this stub, while the real diagram client view has
                // each shape paint itself.
                foreach (NodeShape node in diagram.NestedChildShapes.OfType<NodeShape>())
                {
                    PaintShape(e.Graphics, node, font, bold);
                }
            }
        }

        /// <summary>The shape's outline and name, or a list compartment's title and items, then its nested shapes.</summary>
        private void PaintShape(Graphics graphics, ShapeElement shape, Font font, Font bold)
        {
            Rectangle bounds = WorldToDevice(shape.AbsoluteBoundingBox);
            graphics.FillRectangle(Brushes.White, bounds);
            ListCompartment list = shape as ListCompartment;
            if (list != null)
            {
                Rectangle header = WorldToDevice(new RectangleD(shape.AbsoluteBoundingBox.Location, list.HeaderBounds.Size));
                graphics.DrawLine(Pens.Gray, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
                graphics.DrawString(list.HeaderDisplayText, font, Brushes.Gray, header);
                double itemHeight = list.ListField == null ? 0 : list.ListField.GetItemHeight(list);
                for (int row = 0; list.IsExpanded && row < list.GetItemCount(list.ListField); row++)
                {
                    ItemDrawInfo info = new ItemDrawInfo();
                    list.GetItemDrawInfo(list.ListField, row, info);
                    Rectangle item = WorldToDevice(new RectangleD(shape.AbsoluteBoundingBox.X, shape.AbsoluteBoundingBox.Y + list.HeaderBounds.Height + row * itemHeight, shape.Size.Width, itemHeight));
                    bool selected = selection.Any(i => i.Shape == shape && i.SubField is ListItemSubField && ((ListItemSubField)i.SubField).Row == row);
                    if (selected)
                    {
                        graphics.FillRectangle(SystemBrushes.Highlight, item);
                    }
                    graphics.DrawString(info.Text, font, selected ? SystemBrushes.HighlightText : Brushes.Black, item);
                }
            }
            else if (!(shape is Compartment))
            {
                string name;
                DomainClassInfo.TryGetName(shape.ModelElement, out name);
                graphics.DrawString(name, bold, Brushes.Black, bounds);
            }
            foreach (NodeShape child in shape.NestedChildShapes.OfType<NodeShape>())
            {
                PaintShape(graphics, child, font, bold);
            }
            if (!(shape is Compartment))
            {
                using (Pen pen = new Pen(IsSelected(shape) ? Color.Blue : Color.Black, IsSelected(shape) ? 2 : 1))
                {
                    graphics.DrawRectangle(pen, bounds);
                }
            }
        }

        private bool IsSelected(ShapeElement shape)
        {
            return selection.Any(i => i.Shape == shape && i.SubField == null);
        }

        /// <summary>The item under the point: a list row, a shape, a connector, or the diagram.</summary>
        private DiagramItem HitItem(Point point)
        {
            if (diagram == null || diagram.IsDeleted)
            {
                return null;
            }
            DiagramHitTestInfo info = new DiagramHitTestInfo(this);
            diagram.DoHitTest(DeviceToWorld(point), info);
            return info.HitDiagramItem;
        }

        /// <summary>Hands the event to the hit shape, then to its parents until one handles it.</summary>
        private static void Bubble(DiagramPointEventArgs args, Action<ShapeElement> handler)
        {
            for (ShapeElement shape = args.HitDiagramItem.Shape; shape != null && !args.Handled; shape = shape.ParentShape)
            {
                handler(shape);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            DiagramItem item = HitItem(e.Location);
            if (item == null)
            {
                return;
            }
            DiagramMouseEventArgs args = new DiagramMouseEventArgs(this, DeviceToWorld(e.Location), item, e.Button);
            Bubble(args, s => s.OnMouseDown(args));
            if (args.Handled)
            {
                return;
            }
            DiagramItem selected = selection.FirstOrDefault(i => SameItem(i, item));
            if ((ModifierKeys & Keys.Control) != 0 && e.Button == MouseButtons.Left && !(item.Shape is Diagram))
            {
                if (selected != null)
                {
                    selection.Remove(selected);
                }
                else
                {
                    selection.Add(item);
                }
            }
            else if (e.Button == MouseButtons.Left || selected == null)
            {
                selection.Set(item);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            DiagramItem item = HitItem(e.Location);
            if (item != null)
            {
                DiagramMouseEventArgs args = new DiagramMouseEventArgs(this, DeviceToWorld(e.Location), item, e.Button);
                Bubble(args, s => s.OnMouseUp(args));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            DiagramItem item = HitItem(e.Location);
            if (item != null)
            {
                DiagramPointEventArgs args = new DiagramPointEventArgs(this, DeviceToWorld(e.Location), item);
                Bubble(args, s => s.OnDoubleClick(args));
            }
        }

        /// <summary>The same shape, and the same list row when either is a row.</summary>
        private static bool SameItem(DiagramItem a, DiagramItem b)
        {
            ListItemSubField rowA = a.SubField as ListItemSubField;
            ListItemSubField rowB = b.SubField as ListItemSubField;
            return a.Shape == b.Shape && (rowA == null ? rowB == null : rowB != null && rowA.Row == rowB.Row);
        }
    }
}
