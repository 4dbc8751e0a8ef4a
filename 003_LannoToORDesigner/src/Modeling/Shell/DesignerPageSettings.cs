/*
 * Adds fit-to-page counts for both directions, each starting at 1, to the standard printing page
 * settings. Margins are kept as MarginsD, and each assignment is copied into the base Margins.
 * PrintableBounds then derives the area inside those margins from the page bounds.
 */
using System.Diagnostics;
using System.Drawing.Printing;

namespace LannoTo.ORDesigner.Modeling.Shell
{
	internal sealed class DesignerPageSettings: PageSettings
	{
		private int horizontalPagesFitTo;
		private int verticalPagesFitTo;
		private MarginsD marginsInDouble;

		internal DesignerPageSettings(): base()
		{
			this.horizontalPagesFitTo = 1;
			this.verticalPagesFitTo = 1;
			// Setting the margins through the property also sets the base Margins.
			this.MarginsD = LannoTo.ORDesigner.Modeling.Shell.MarginsD.Default;
		}

		internal DesignerPageSettings(global::System.Drawing.Printing.PrinterSettings printerSettings) : base(printerSettings)
		{
			this.horizontalPagesFitTo = 1;
			this.verticalPagesFitTo = 1;
			this.MarginsD = MarginsD.Default;
		}

		internal int HorizontalPagesFitTo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.horizontalPagesFitTo;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.horizontalPagesFitTo = value;
			}
		}

		internal MarginsD MarginsD
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.marginsInDouble;
			}
			set
			{
				this.marginsInDouble = value;
				// Assigning null clears the base margins as well. Setting base.Margins directly
				// does not update marginsInDouble, so the two stay in step only through this
				// setter.
				base.Margins = (value != null) ? value.ToMargins() : (global::System.Drawing.Printing.Margins)null;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal global::System.Drawing.Rectangle PrintableBounds
		{
			get
			{
				global::System.Drawing.Rectangle bounds = base.Bounds;
				global::System.Drawing.Printing.Margins margins = base.Margins;
				// Bounds of 0,0,850,1100 with margins of 100 on every side give a rectangle of
				// 100,100,650,900.
				return new global::System.Drawing.Rectangle(bounds.Left + margins.Left, bounds.Top + margins.Top, (bounds.Width - margins.Left) - margins.Right, (bounds.Height - margins.Top) - margins.Bottom);
			}
		}

		internal int VerticalPagesFitTo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.verticalPagesFitTo;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.verticalPagesFitTo = value;
			}
		}
	}
}
