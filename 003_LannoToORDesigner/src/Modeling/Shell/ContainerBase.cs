/*
 * A Windows Forms container control that draws a one-pixel border and holds a hidden, centred
 * watermark label. Exceptions raised while it processes window messages go to
 * CriticalException.ThrowOrShow, and they are rethrown only when that call returns true.
 * Subclasses can switch the border off by overriding HasBorder, and they reach or replace the
 * label through Watermark.
 */
namespace LannoTo.ORDesigner.Modeling.Shell {
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Security.Permissions;

    public class ContainerBase : ContainerControl {
        /// <summary>
        /// The width of the border, in pixels, that the watermark is inset from on each side.
        /// </summary>
        protected const int WatermarkBorderOffset = 1;
        private readonly IServiceProvider serviceProvider;
        private Label watermark;

        public ContainerBase(IServiceProvider serviceProvider) {
            this.serviceProvider = serviceProvider;

            Left = 0;
            Top = 0;
            Width = 200;
            Height = 200;

            watermark = new Label();
            watermark.Location = new Point(3, 0 + WatermarkBorderOffset + 1);
            // At the default 200x200 size this gives a 194x194 label at (3, 2), because 200 - 1*2
            // - 4 = 194. The anchors on all four sides keep that inset as the control is resized.
            watermark.Size = new Size(Width - WatermarkBorderOffset * 2 - 4, Height - WatermarkBorderOffset * 2 - 4);
            watermark.Text = String.Empty;
            watermark.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            watermark.TextAlign = ContentAlignment.MiddleCenter;
            watermark.ForeColor = SystemColors.ControlDarkDark;
            // The label stays hidden with empty text until a subclass sets both through Watermark.
            watermark.Visible = false;

            Controls.Add(watermark);
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (HasBorder) {
                // The border is drawn before base.OnPaint, so Paint event handlers draw on top of
                // it.
                e.Graphics.DrawRectangle(SystemPens.ControlDark, BorderRectangle);
            }

            base.OnPaint(e);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m) {
            try {
                base.WndProc(ref m);
            }
            catch (Exception ex) {
                // When ThrowOrShow returns false the exception is swallowed, and message
                // processing goes on. When it returns true, the bare throw rethrows the exception
                // with its original stack trace.
                if (CriticalException.ThrowOrShow(this.serviceProvider, ex)) {
                    throw;
                }
            }
        }

        /// <summary>
        /// Width and height are each reduced by one because DrawRectangle draws the right and
        /// bottom edges at x+width and y+height. A 200x200 control therefore gets edges from (0,0)
        /// to (199,199), which stay inside the client area.
        /// </summary>
        protected Rectangle BorderRectangle {
            [DebuggerStepThrough]
            get { return new Rectangle(0, 0, Width - 1, Height - 1); }
        }

        protected virtual bool HasBorder {
            [DebuggerStepThrough]
            get { return true; }
        }

        protected Label Watermark {
            [DebuggerStepThrough]
            get { return watermark; }
            [DebuggerStepThrough]
            set { watermark = value; }
        }
    }
}
