/*
 * A Windows Forms control that hosts a DSL DiagramClientView with its own horizontal and vertical
 * scroll bars and a filler panel in the corner between them. The bars and the view stay in step in
 * both directions. User scrolling on a bar sets the view's scroll position, and the view's
 * ScrollPositionChanged and ScrollRangeChanged events update the bars' values and ranges. Layout
 * is done by hand in OnSizeChanged. Many public members forward straight to the client view; the
 * control adds an optional watermark, a toolbox filter test, and a message handler that shows
 * non-critical exceptions as error messages.
 */
namespace LannoTo.ORDesigner.Modeling.Diagrams
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.ComponentModel.Design;
    using global::System.Drawing;
    using global::System.Drawing.Design;
    using global::System.Globalization;
    using global::System.Reflection;
    using global::System.Security.Permissions;
    using global::System.Windows.Forms;
    using global::System.Windows.Forms.Design;
    using global::Microsoft.VisualStudio.Modeling.Diagrams;
    using global::LannoTo.ORDesigner.Modeling.Shell;

    public class DiagramView : Control
    {
        /// <summary>
        /// The hosted view does all drawing and interaction; the other child controls only frame
        /// and scroll it.
        /// </summary>
        private readonly DiagramClientView diagramClientView = new DiagramClientView();
        private readonly HScrollBar hScrollBar = new HScrollBar();
        private readonly Panel scrollPanel = new Panel();
        /// <summary>
        /// Filled on the first successful lookup through Site by the Toolbox property.
        /// </summary>
        private IToolboxService toolbox;
        private readonly VScrollBar vScrollBar = new VScrollBar();
        /// <summary>
        /// Null while no watermark is shown; the HasWatermark setter creates and disposes it.
        /// </summary>
        private DiagramWatermark watermark;

        public DiagramView()
        {
            // Layout is suspended while the child controls are added; ResumeLayout(false) does not
            // force a layout pass, since sizes are set in OnSizeChanged.
            this.SuspendLayout();
            this.scrollPanel.BackColor = SystemColors.Control;
            this.Controls.AddRange(new Control[] { this.diagramClientView, this.vScrollBar, this.hScrollBar, this.scrollPanel });
            // One arrow click on a bar moves the view as far as one mouse-wheel step.
            hScrollBar.SmallChange = diagramClientView.ScrollUnitsPerMouseWheel;
            vScrollBar.SmallChange = diagramClientView.ScrollUnitsPerMouseWheel;
            hScrollBar.Scroll += new ScrollEventHandler(this.hScrollBar_Scroll);
            vScrollBar.Scroll += new ScrollEventHandler(this.vScrollBar_Scroll);
            // DiagramClientView returns the same field, so range and position changes made inside
            // the hosted view reach the bars.
            DiagramClientView.ScrollPositionChanged += new ScrollPositionChangedEventHandler(this.OnScrollPositionChanged);
            DiagramClientView.ScrollRangeChanged += new ScrollRangeChangedEventHandler(this.OnDiagramScrollRangeChanged);
            // Gives the bars their first ranges before any resize or range event has arrived.
            this.UpdateScrollBarRanges(diagramClientView);
            this.ResumeLayout(false);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return(new DiagramViewAccessibleObject(this));
        }
        /// <summary>
        /// Only user scrolling raises Scroll, so setting the bar's Value in OnScrollPositionChanged
        /// does not loop back here. The view is invalidated so it repaints at the new position.
        /// </summary>
        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            diagramClientView.HorizontalScrollPosition = e.NewValue;
            diagramClientView.Invalidate();
        }

        public void NudgeDown()
        {
            diagramClientView.NudgeDown();
        }

        public void NudgeLeft()
        {
            diagramClientView.NudgeLeft();
        }

        public void NudgeRight()
        {
            diagramClientView.NudgeRight();
        }

        public void NudgeUp()
        {
            diagramClientView.NudgeUp();
        }

        private void OnDiagramScrollRangeChanged(object sender, DiagramEventArgs e)
        {
            this.UpdateScrollBarRanges(e.DiagramClientView);
        }

        /// <summary>
        /// After the window handle is gone, the non-public Disassociate method of Diagram is
        /// invoked through reflection with this control as its argument, because it cannot be
        /// called directly from here. Nothing happens when no diagram is assigned.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            Diagram diagram = this.Diagram;
            if (diagram != null)
            {
                BindingFlags invokeAttr = BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic;
                typeof(Diagram).InvokeMember("Disassociate", invokeAttr, null, diagram, new object[] { this });
            }
        }

        /// <summary>
        /// A bar's Value must lie between its Minimum and Maximum or WinForms throws, so each
        /// position is capped at the bar's Maximum. A view position of 900 with a Maximum of 800
        /// sets the bar to 800; only the upper bound is applied.
        /// </summary>
        private void OnScrollPositionChanged(object sender, DiagramEventArgs e)
        {
            this.hScrollBar.Value = Math.Min(e.DiagramClientView.HorizontalScrollPosition, this.hScrollBar.Maximum);
            this.vScrollBar.Value = Math.Min(e.DiagramClientView.VerticalScrollPosition, this.vScrollBar.Maximum);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The layout rectangle is built from the origin, so every edge below is relative to
            // this control rather than to its position in its parent.
            Rectangle rectangle = new Rectangle(Point.Empty,base.Size);
            // With a 400 by 300 control and 17-pixel bars, the horizontal bar sits at top 283 and
            // is 383 wide, and the vertical bar sits at left 383 and is 283 high. The corner panel
            // fills the 17 by 17 square at (383, 283), and the client view takes the remaining 383
            // by 283.
            this.hScrollBar.Top = rectangle.Bottom - this.hScrollBar.Height;
            this.hScrollBar.Width = rectangle.Width - this.vScrollBar.Width;
            this.vScrollBar.Left = rectangle.Right - this.vScrollBar.Width;
            this.vScrollBar.Height = rectangle.Height - this.hScrollBar.Height;
            this.scrollPanel.Location = new Point(this.hScrollBar.Right, this.vScrollBar.Bottom);
            this.scrollPanel.Size = new Size(this.vScrollBar.Width, this.hScrollBar.Height);
            this.diagramClientView.Size = new Size(rectangle.Right - this.vScrollBar.Width, rectangle.Bottom - this.hScrollBar.Height);
            // The page size depends on the view's new size, so the ranges and large steps are
            // recomputed after the resize.
            this.UpdateScrollBarRanges(this.diagramClientView);
        }

        /// <summary>
        /// Runs after a new watermark has its text and font. The base version empties the
        /// watermark's Links collection, and an override can add its own links.
        /// </summary>
        protected virtual void OnWatermarkCreated()
        {
            this.watermark.Links.Clear();
        }

        public void ScrollDown()
        {
            this.diagramClientView.ScrollDown();
        }

        public void ScrollLeft()
        {
            this.diagramClientView.ScrollLeft();
        }

        public void ScrollRight()
        {
            this.diagramClientView.ScrollRight();
        }

        public void ScrollUp()
        {
            this.diagramClientView.ScrollUp();
        }

        /// <summary>
        /// True when the selected toolbox item has a filter attribute whose FilterString equals the
        /// given string exactly and whose FilterType is anything but Prevent. No toolbox, no
        /// selected item or no filter list gives false.
        /// </summary>
        public bool SelectedToolboxItemSupportsFilterString(string filter)
        {
            if (this.Toolbox != null)
            {
                ToolboxItem selectedToolboxItem = this.Toolbox.GetSelectedToolboxItem();
                if ((selectedToolboxItem != null) && (selectedToolboxItem.Filter != null))
                {
                    foreach (ToolboxItemFilterAttribute attribute in selectedToolboxItem.Filter)
                    {
                        if ((attribute.FilterString == filter) && (attribute.FilterType != ToolboxItemFilterType.Prevent))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// When no IUIService is found, the message is dropped and nothing is shown.
        /// </summary>
        private void ShowError(string message)
        {
            IUIService service = this.UIService;
            if (service != null)
            {
                service.ShowError(message);
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so the ranges come from whichever view
        /// is passed. LargeChange is the visible page size, so a click in a bar's track moves by
        /// one screen's width or height.
        /// </summary>
        private void UpdateScrollBarRanges(DiagramClientView diagramClientView)
        {
            Size scrollPageSize = diagramClientView.ScrollPageSize;
            this.hScrollBar.Minimum = diagramClientView.MinimumHorizontalScrollRange;
            this.hScrollBar.Maximum = diagramClientView.MaximumHorizontalScrollRange;
            this.hScrollBar.LargeChange = scrollPageSize.Width;
            this.vScrollBar.Minimum = diagramClientView.MinimumVerticalScrollRange;
            this.vScrollBar.Maximum = diagramClientView.MaximumVerticalScrollRange;
            this.vScrollBar.LargeChange = scrollPageSize.Height;
        }

        void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            diagramClientView.VerticalScrollPosition = e.NewValue;
            diagramClientView.Invalidate();
        }

        /// <summary>
        /// Any exception raised while a message is handled is caught so it does not escape the
        /// message loop. Exceptions that CriticalException.IsCriticalException flags are rethrown
        /// with their stack intact; all others are shown as an error message through ShowError.
        /// </summary>
        [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            try
            {
                base.WndProc(ref m);
            }
            catch (Exception exception)
            {
                if (LannoTo.ORDesigner.Modeling.CriticalException.IsCriticalException(exception))
                {
                    throw;
                }
                this.ShowError(exception.Message);
            }
        }

        public void ZoomAtViewCenter(float newZoomFactor)
        {
            diagramClientView.ZoomAtViewCenter(newZoomFactor);
        }

        public void ZoomIn()
        {
            diagramClientView.ZoomIn();
        }

        public void ZoomOut()
        {
            diagramClientView.ZoomOut();
        }

        public void ZoomToFit()
        {
            diagramClientView.ZoomToFit();
        }

        public MouseAction ActiveMouseAction
        {
            get
            {
                return diagramClientView.ActiveMouseAction;
            }
            set
            {
                diagramClientView.ActiveMouseAction = value;
            }
        }

        /// <summary>
        /// The control keeps no diagram of its own; reads and writes go to the hosted view.
        /// </summary>
        public Diagram Diagram
        {
            get
            {
                return diagramClientView.Diagram;
            }
            set
            {
                diagramClientView.Diagram = value;
            }
        }

        public DiagramClientView DiagramClientView
        {
            get
            {
                return this.diagramClientView;
            }
        }

        public bool HasWatermark
        {
            get
            {
                return (this.watermark != null);
            }
            set
            {
                // Acts only when the requested state differs from the current one. True with no
                // watermark creates one, and false with a watermark disposes it; true with a
                // watermark, or false without one, does nothing, so an existing watermark is not
                // rebuilt.
                if ((!value || (this.watermark == null)) && (value || (this.watermark != null)))
                {
                    if (this.watermark != null)
                    {
                        this.watermark.Dispose();
                        this.watermark = null;
                    }
                    if (value)
                    {
                        this.watermark = new DiagramWatermark(diagramClientView);
                        // Turning the watermark on reads the diagram's WatermarkText, so a Diagram
                        // must be assigned first.
                        this.watermark.Text = this.Diagram.WatermarkText;
                        this.watermark.Font = SystemFonts.IconTitleFont;
                        this.OnWatermarkCreated();
                    }
                }
            }
        }

        public SelectedShapesCollection Selection
        {
            get
            {
                return diagramClientView.Selection;
            }
        }

        /// <summary>
        /// The control's site is the hosted view's site, so services requested through this
        /// control, including the toolbox and the fallback IUIService, come from that site.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return this.diagramClientView.Site;
            }
            set
            {
                this.diagramClientView.Site = value;
            }
        }

        public IToolboxService Toolbox
        {
            get
            {
                // While Site is null nothing is cached and each call tries again; once a service
                // is found it is kept, even if Site changes later.
                if (((this.toolbox == null) && (this.Site != null)))
                {
                    this.toolbox = this.Site.GetService(typeof(IToolboxService)) as IToolboxService;
                }
                return this.toolbox;
            }
        }
        /// <summary>
        /// Prefers the IUIService of the assigned diagram and otherwise uses the control's own
        /// service lookup, which goes through the overridden Site.
        /// </summary>
        private IUIService UIService
        {
            get
            {
                if (DiagramClientView.Diagram != null)
                {
                    return DiagramClientView.Diagram.GetService(typeof(IUIService)) as IUIService;
                }
                return this.GetService(typeof(IUIService)) as IUIService;
            }
        }

        public DiagramWatermark Watermark
        {
            get
            {
                return this.watermark;
            }
        }

        public float ZoomFactor
        {
            get
            {
                return diagramClientView.ZoomFactor;
            }
        }
    }
}
