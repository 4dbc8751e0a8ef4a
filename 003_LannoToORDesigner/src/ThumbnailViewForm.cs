/*
 * Draws a small overview of the diagram and scrolls the diagram view from it. The constructor
 * measures a world rectangle from the origin that covers every nested child shape and the visible
 * area, then fixes one scale that fits it into the client area. Painting and ScrollTo both use
 * that scale to map between world units and thumbnail pixels. Pressing the mouse, or dragging with
 * the left button, recentres the view on the pointer; releasing the mouse or losing activation
 * closes the form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// A small overview of the whole diagram, opened over the thumbnail button: the shapes and the
    /// visible part of the diagram. Dragging in it scrolls the view; releasing the mouse closes it.
    /// </summary>
    internal partial class ThumbnailViewForm : Form
    {
        private readonly DiagramClientView view;
        private RectangleD world;
        private double scale;

        public ThumbnailViewForm(Control button, DiagramClientView view)
        {
            InitializeComponent();
            this.view = view;
            // The lower right corner of the overview sits at the lower right corner of the button.
            Point corner = button.PointToScreen(new Point(button.Width, button.Height));
            Location = new Point(corner.X - Width, corner.Y - Height);
            // Starting at 1 by 1 keeps the scale finite when there is no diagram or it has no
            // shapes.
            world = new RectangleD(0, 0, 1, 1);
            if (view.Diagram != null)
            {
                foreach (ShapeElement shape in view.Diagram.NestedChildShapes)
                {
                    RectangleD box = shape.AbsoluteBoundingBox;
                    double right = Math.Max(world.Right, box.Right), bottom = Math.Max(world.Bottom, box.Bottom);
                    world = new RectangleD(0, 0, right, bottom);
                }
            }
            RectangleD visible = VisibleWorld;
            // Widens the world to take in the visible area, so the red frame fits inside the
            // thumbnail.
            world = new RectangleD(0, 0, Math.Max(world.Width, visible.Right), Math.Max(world.Height, visible.Bottom));
            // One scale serves both axes to keep proportions; a 20 by 10 world gives min(200/20,
            // 150/10) = 10 pixels per unit, leaving the lower part of the form empty.
            scale = Math.Min(ClientSize.Width / world.Width, ClientSize.Height / world.Height);
        }

        private RectangleD VisibleWorld
        {
            get
            {
                PointD topLeft = view.DeviceToWorld(Point.Empty);
                SizeD size = view.DeviceToWorld(view.ClientSize);
                return new RectangleD(topLeft, size);
            }
        }

        private Rectangle ToThumbnail(RectangleD r)
        {
            // Width and height are at least one pixel, so very small shapes still show.
            return new Rectangle((int)(r.X * scale), (int)(r.Y * scale), Math.Max(1, (int)(r.Width * scale)), Math.Max(1, (int)(r.Height * scale)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (view.Diagram != null)
            {
                // Link shapes are skipped, so only the boxes of node shapes are filled.
                foreach (ShapeElement shape in view.Diagram.NestedChildShapes.Where(o => !(o is BinaryLinkShape)))
                {
                    e.Graphics.FillRectangle(Brushes.LightSteelBlue, ToThumbnail(shape.AbsoluteBoundingBox));
                }
            }
            // Drawn after the shapes so the frame of the visible part stays on top of them.
            e.Graphics.DrawRectangle(Pens.Red, ToThumbnail(VisibleWorld));
        }

        /// <summary>
        /// Scrolls the view so that the visible part is centred on the point under the mouse.
        /// </summary>
        private void ScrollTo(Point point)
        {
            RectangleD visible = VisibleWorld;
            // At scale 10, a click at (100, 50) is world (10, 5); with a visible area of 4 by 2,
            // the new top-left becomes (8, 4).
            PointD topLeft = new PointD(point.X / scale - visible.Width / 2, point.Y / scale - visible.Height / 2);
            Point device = view.WorldToDevice(topLeft);
            // The device offset of that point from the current view is added to the current scroll
            // position, and a negative result is clamped to 0.
            view.HorizontalScrollPosition = Math.Max(0, device.X + view.HorizontalScrollPosition);
            view.VerticalScrollPosition = Math.Max(0, device.Y + view.VerticalScrollPosition);
            // Repaints so the red frame follows the new scroll position.
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ScrollTo(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                ScrollTo(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Clicking outside the form also closes it.
            Close();
        }
    }
}
