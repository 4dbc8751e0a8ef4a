/*
 * Paints a rectangular or rounded-corner area inside a diagram shape, optionally filled and
 * outlined. DoPaint asks GetBorderPath for the outline. GetBorderPath takes the field's bounds
 * from GetBounds and its corner radii from GetCornerRadius. DoPaint then fills the outline with
 * the style set's background brush, or with a linear gradient when GradientEndingColor is set. It
 * strokes the outline with the field's pen and draws the focus indicator over it. The outline goes
 * into one static GraphicsPath that every AreaField shares and that is emptied on each access, so
 * a path must be used before the next GetBorderPath call replaces it.
 */
namespace LannoTo.ORDesigner.Modeling.Diagrams
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;


    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;


    public class AreaField : ShapeField
    {
        #region constructors

        /// <summary>
        /// Zero radius on every corner, so GetBorderPath takes its plain rectangle branch.
        /// </summary>
        public AreaField(string fieldName)
            : this(fieldName, 0.0f, 0.0f, 0.0f, 0.0f)
        {
        }

        /// <summary>
        /// The same radius on all four corners; for example 5 gives each corner an arc 10 units
        /// across.
        /// </summary>
        public AreaField(string fieldName, float cornerRadius)
            : this(fieldName, cornerRadius, cornerRadius, cornerRadius, cornerRadius)
        {
        }

        /// <summary>
        /// Arguments run north-west, north-east, south-west, south-east, which is not the clockwise
        /// order in which GetBorderPath draws the corners.
        /// </summary>
        public AreaField(string fieldName, float northWestCornerRadius, float northEastCornerRadius, float southWestCornerRadius, float southEastCornerRadius)
            : base(fieldName)
        {
            this.defaultCornerRadius.NorthWestCornerRadius = northWestCornerRadius;
            this.defaultCornerRadius.NorthEastCornerRadius = northEastCornerRadius;
            this.defaultCornerRadius.SouthWestCornerRadius = southWestCornerRadius;
            this.defaultCornerRadius.SouthEastCornerRadius = southEastCornerRadius;
        }
        #endregion

        #region fields
        private AreaFieldCornerRadius defaultCornerRadius;
        private double defaultHeight;
        private double defaultWidth;
        private bool drawBorder;
        private bool fillBackground;
        /// <summary>
        /// Color.Empty means no gradient; see IsGradientBrushRequested.
        /// </summary>
        private Color gradientEndingColor = Color.Empty;
        private LinearGradientMode linearGradientMode;
        /// <summary>
        /// Static, so one path object serves every AreaField; BorderPath creates it on first use
        /// and resets it on every access.
        /// </summary>
        private static GraphicsPath borderPath;
        #endregion

        #region overridden methods
        public override void DoPaint( DiagramPaintEventArgs e, ShapeElement parentShape )
        {
            if (!this.GetVisible( parentShape ))
            {
                return;
            }

            // With neither flag set nothing is drawn, and the focus indicator below is skipped
            // too, since it sits inside this block.
            if (FillBackground || DrawBorder)
            {
                GraphicsPath borderPath = GetBorderPath( parentShape );
                if (FillBackground)
                {
                    Color backgroundColor = Color.White;
                    // The color that comes back through the ref parameter is written onto the
                    // solid brush again after filling.
                    Brush backgroundBrush = GetBackgroundBrush( e.View, parentShape, ref backgroundColor );

                    // Only a gradient brush built here is disposed; the brush from
                    // GetBackgroundBrush is left alone.
                    bool lgBrushCreated = false;
                    SolidBrush solidBrush = backgroundBrush as SolidBrush;
                    // A gradient needs a solid brush for its start color and is not used under
                    // high-contrast colors, where the plain style brush is kept.
                    if (IsGradientBrushRequested && !parentShape.StyleSet.UseHighContrastColors && solidBrush != null)
                    {
                        RectangleF borderBounds = borderPath.GetBounds();
                        // LinearGradientBrush throws for a rectangle with zero width or height, so
                        // an empty outline falls back to the solid fill.
                        if ((borderBounds.Width > 0) && (borderBounds.Height > 0))
                        {
                            // Looks like there is a know issue with linear gradients
                            // that is decribed at http://support.microsoft.com/?id=324841
                            // Workaround is to increase the size of the gradient by 0.005
                            borderBounds.Height += 0.005f;
                            // Blends from the style brush's color to GradientEndingColor in the
                            // direction returned by GetLinearGradientMode.
                            LinearGradientBrush lgBrush = new LinearGradientBrush(borderBounds, solidBrush.Color, GradientEndingColor, GetLinearGradientMode(parentShape));
                            backgroundBrush = lgBrush;
                            lgBrushCreated = true;
                        }
                    }

                    try
                    {
                        e.Graphics.FillPath( backgroundBrush, borderPath );
                    }
                    finally
                    {
                        if (lgBrushCreated)
                        {
                            backgroundBrush.Dispose();
                        }
                    }
                    if (solidBrush != null)
                    {
                        solidBrush.Color = backgroundColor;
                    }
                }
                if (DrawBorder)
                {
                    Color penColor = Color.White;
                    // As with the background, the color returned through the ref parameter is put
                    // back on the pen once the path is stroked.
                    Pen borderPen = GetPen( e.View, parentShape, ref penColor );
                    DrawHelper.SafeDrawPath(  e.Graphics, borderPen, borderPath );
                    borderPen.Color = penColor;
                }
                if (HasFocusedAppearance( parentShape, e.View ))
                {
                    // The background pen is drawn first and the focus pen over it, both along the
                    // same outline.
                    Pen focusPen = parentShape.StyleSet.GetPen( DiagramPens.FocusIndicator );
                    Pen focusBackgroundPen = parentShape.StyleSet.GetPen( DiagramPens.FocusIndicatorBackground );
                    DrawHelper.SafeDrawPath( e.Graphics, focusBackgroundPen, borderPath );
                    DrawHelper.SafeDrawPath( e.Graphics, focusPen, borderPath );
                }
            }
        }

        /// <summary>
        /// A non-null DefaultAccessibleDescription takes precedence over the resource text.
        /// </summary>
        public override string GetAccessibleDescription( ShapeElement parentShape )
        {
            if( this.DefaultAccessibleDescription != null )
                return this.DefaultAccessibleDescription;
            return DesignSurfaceStrings.AreaFieldAccessibleDescription;
        }

        public override string GetAccessibleName( ShapeElement parentShape )
        {
            return DesignSurfaceStrings.AreaFieldAccessibleName;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Builds the outline in the shared path from BorderPath, which is reset first, so the path
        /// from any earlier call is emptied. If all four radii are within FuzzDistance of zero, the
        /// bounds go in as one rectangle. Otherwise the figure runs clockwise from the upper-left
        /// arc. Each arc's box is twice its radius across, and each edge is shortened by the radii
        /// at its ends.
        /// </summary>
        private GraphicsPath GetBorderPath(ShapeElement parentShape)
        {
            Microsoft.VisualStudio.Modeling.Diagrams.RectangleD borderBounds = GetBounds(parentShape);
            RectangleF diagramBounds = Microsoft.VisualStudio.Modeling.Diagrams.RectangleD.ToRectangleF(borderBounds);

			GraphicsPath returnPath = BorderPath;
			AreaFieldCornerRadius cornerRadius = GetCornerRadius( parentShape );

			// nothing is rounded
			if (VGConstants.FuzzZero(cornerRadius.NorthWestCornerRadius, VGConstants.FuzzDistance) &&
				VGConstants.FuzzZero(cornerRadius.NorthEastCornerRadius, VGConstants.FuzzDistance) &&
				VGConstants.FuzzZero(cornerRadius.SouthWestCornerRadius, VGConstants.FuzzDistance) &&
				VGConstants.FuzzZero(cornerRadius.SouthEastCornerRadius, VGConstants.FuzzDistance))
			{
				returnPath.AddRectangle( diagramBounds );
				return returnPath;
			}

			// Some or all corners are rounded.
			float northWestArcDiameter = cornerRadius.NorthWestCornerRadius * 2.0f;
			float northEastArcDiameter = cornerRadius.NorthEastCornerRadius * 2.0f;
			float southWestArcDiameter = cornerRadius.SouthWestCornerRadius * 2.0f;
			float southEastArcDiameter = cornerRadius.SouthEastCornerRadius * 2.0f;

			returnPath.StartFigure();
			// A radius of zero or less adds no arc, so that corner stays square.
			if (northWestArcDiameter > 0) // Upper-left arc
				returnPath.AddArc(diagramBounds.Left, diagramBounds.Top, northWestArcDiameter, northWestArcDiameter, 180.0F, 90.0F);
			// For bounds at (0,0), 100 wide and 50 high, with a north-west radius of 10, the arc
			// above fills the 20 by 20 box at the corner, sweeping from 180 to 270 degrees. This
			// top edge then runs from x 10 to x 100 minus the north-east radius.
			returnPath.AddLine(diagramBounds.Left + cornerRadius.NorthWestCornerRadius, diagramBounds.Top, diagramBounds.Right - cornerRadius.NorthEastCornerRadius, diagramBounds.Top);
			if (northEastArcDiameter > 0) // Upper-right arc
				returnPath.AddArc(diagramBounds.Right - northEastArcDiameter, diagramBounds.Top, northEastArcDiameter, northEastArcDiameter, 270.0F, 90.0F);
			returnPath.AddLine(diagramBounds.Right, diagramBounds.Top + cornerRadius.NorthEastCornerRadius, diagramBounds.Right, diagramBounds.Bottom - cornerRadius.SouthEastCornerRadius);
			if (southEastArcDiameter > 0) // Lower-right arc
				returnPath.AddArc(diagramBounds.Right - southEastArcDiameter, diagramBounds.Bottom - southEastArcDiameter, southEastArcDiameter, southEastArcDiameter, 0.0F, 90.0F);
			returnPath.AddLine(diagramBounds.Right - cornerRadius.SouthEastCornerRadius, diagramBounds.Bottom, diagramBounds.Left + cornerRadius.SouthWestCornerRadius, diagramBounds.Bottom);
			if (southWestArcDiameter > 0) // Lower-left arc
				returnPath.AddArc(diagramBounds.Left, diagramBounds.Bottom - southWestArcDiameter, southWestArcDiameter, southWestArcDiameter, 90.0F, 90.0F);
			returnPath.AddLine(diagramBounds.Left, diagramBounds.Top + cornerRadius.NorthWestCornerRadius, diagramBounds.Left, diagramBounds.Bottom - cornerRadius.SouthWestCornerRadius);
			returnPath.CloseFigure();

			return returnPath;
        }

        /// <summary>
        /// Creates the static path on first use and resets it on every get, so each caller starts
        /// from an empty path.
        /// </summary>
        private static GraphicsPath BorderPath
        {
            get
            {
				if (borderPath == null)
					borderPath = new GraphicsPath();
				borderPath.Reset();
				return borderPath;
            }
        }

        #endregion

        #region properties
        public AreaFieldCornerRadius DefaultCornerRadius
        {
            get
            {
                return this.defaultCornerRadius;
            }
            set
            {
                this.defaultCornerRadius = value;
            }
        }

        public double DefaultHeight
        {
            get
            {
                return defaultHeight;
            }
            set
            {
                defaultHeight = value;
            }
        }

        public LinearGradientMode DefaultLinearGradientMode
        {
            get
            {
                return linearGradientMode;
            }
            set
            {
                linearGradientMode = value;
            }
        }

        public double DefaultWidth
        {
            get
            {
                return this.defaultWidth;
            }
            set
            {
                this.defaultWidth = value;
            }
        }

        public bool DrawBorder
        {
            get
            {
                return this.drawBorder;
            }
            set
            {
                this.drawBorder = value;
            }
        }

        public bool FillBackground
        {
            get
            {
                return this.fillBackground;
            }
            set
            {
                this.fillBackground = value;
            }
        }

        public Color GradientEndingColor
        {
            get
            {
                return this.gradientEndingColor;
            }
            set
            {
                this.gradientEndingColor = value;
            }
        }

        /// <summary>
        /// Setting GradientEndingColor to any color other than Color.Empty turns on the gradient
        /// fill; the default is Empty, which gives a solid fill.
        /// </summary>
        private bool IsGradientBrushRequested
        {
            get
            {
                return this.GradientEndingColor != Color.Empty;
            }
        }


        #endregion

        #region virtual methods
        /// <summary>
        /// Returns the bounds of the field. Without a bottom or right anchor,
        /// the default height or width is used.
        /// </summary>
        public override RectangleD GetBounds(ShapeElement parentShape)
        {
            // With no anchors and both defaults left at 0, the bounds have zero size, so DoPaint's
            // gradient branch is skipped.
            RectangleD bounds = base.GetBounds(parentShape);
            if (!AnchoringBehavior.HasBottomAnchor)
            {
                bounds.Height = defaultHeight;
            }
            if (!AnchoringBehavior.HasRightAnchor)
            {
                bounds.Width = defaultWidth;
            }
            return bounds;
        }

		/// <summary>
		/// The base version ignores parentShape and returns the field's default radii; an override
		/// can vary them per shape.
		/// </summary>
		public virtual AreaFieldCornerRadius GetCornerRadius( ShapeElement parentShape )
		{
			return defaultCornerRadius;
		}

        public virtual LinearGradientMode GetLinearGradientMode(ShapeElement parentShape)
        {
            // A NodeShape parent's BackgroundGradientMode wins, so DefaultLinearGradientMode only
            // applies under other parent types.
            NodeShape nodeShape = parentShape as NodeShape;
            if (nodeShape != null)
            {
                return nodeShape.BackgroundGradientMode;
            }
            return this.linearGradientMode;
        }
        #endregion
    }
}
