using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

namespace LannoTo.ORDesigner.Modeling.Diagrams
{
    /// <summary>
    /// This type is intended to define how CompartmentShape instances look.
    /// Typically used to incrementally draw instances of CompartmentShape, rather than
    /// a monolithic draw of all instances with the same appearance as soon as one changes.
    /// Thus, this can improve performance of painting.
    /// </summary>
    public class CompartmentShapeAreaField : AreaField
    {
        private AreaFieldCornerRadius defaultCornerRadius;
        private Color gradientEndingColor = Color.Empty;
        private static GraphicsPath borderPath;

        /// <summary>
        /// Defines and sets corner radius data members needed to build a CompartmentShape instance appearance.
        /// </summary>
        /// <param name="fieldName">Used as the name for the new AreaField instance.</param>
        public CompartmentShapeAreaField(string fieldName) : base(fieldName, 0f, 0f, 0f, 0f)
        {
            this.defaultCornerRadius.NorthWestCornerRadius = 0.0f;
            this.defaultCornerRadius.NorthEastCornerRadius = 0.0f;
            this.defaultCornerRadius.SouthWestCornerRadius = 0.0f;
            this.defaultCornerRadius.SouthEastCornerRadius = 0.0f;
        }

        /// <summary>
        /// This area field's bounds based on the bounds of its parent shape.
        /// </summary>
        /// <param name="parentShape">Used to get the shape's current size.</param>
        /// <returns>A RectangleD value based on the parent shape.</returns>
        public override RectangleD GetBounds(ShapeElement parentShape)
        {
            RectangleD bounds = base.GetBounds(parentShape);
            NodeShape nodeShape = parentShape as NodeShape;
            if (nodeShape != null && !nodeShape.IsExpanded)
            {
                // A collapsed shape's area is trimmed by 0.01 in height, so 0.50 becomes 0.49.
                // Expanded shapes keep the base height.
                bounds.Height -= 0.01;
            }
            return bounds;
        }

        /// <summary>
        /// Returns the corner radius for the area field in this shape.
        /// </summary>
        /// <param name="parentShape">The shape this field is contained in.</param>
        /// <returns>The AreaFieldCornerRadius of the corners.</returns>
        public override AreaFieldCornerRadius GetCornerRadius(ShapeElement parentShape)
        {
            AreaFieldCornerRadius corners = base.GetCornerRadius(parentShape);
            NodeShape nodeShape = parentShape as NodeShape;
            if (nodeShape != null && nodeShape.IsExpanded)
            {
                // When expanded, the bottom corners are squared off and only the top corners keep
                // the base radii. When collapsed, all four base radii are kept.
                corners.SouthWestCornerRadius = 0;
                corners.SouthEastCornerRadius = 0;
            }
            return corners;
        }

        /// <summary>
        /// Draws this area field in its assigned shape.
        /// </summary>
        /// <param name="e">The diagram paint event args.</param>
        /// <param name="parentShape">The shape this field is contained in.</param>
        public override void DoPaint(DiagramPaintEventArgs e, ShapeElement parentShape)
        {
            // A hidden field returns before any path is built, so it never clears the shared path.
            if (!this.GetVisible(parentShape))
                return;

            // With neither fill nor border, no path is built and nothing is drawn, not even the
            // focus outline.
            if (this.FillBackground || this.DrawBorder)
            {
                // Create the graphics path.
                GraphicsPath borderPath = this.GetBorderPath(parentShape);

                // Fill the background, if appropriate.
                if (this.FillBackground)
                {
                    Color originalStyleSetColor = Color.White;
                    Brush backgroundBrush = this.GetBackgroundBrush(e.View, parentShape, ref originalStyleSetColor);
                    bool usingLinearGradientBrush = false;
                    SolidBrush solidBackgroundBrush = backgroundBrush as SolidBrush;
                    // A gradient is used only when an ending colour is set, high contrast is off,
                    // and the style set returned a SolidBrush. Otherwise the brush is used as
                    // returned.
                    if (this.IsGradientBrushRequested && !parentShape.StyleSet.UseHighContrastColors && solidBackgroundBrush != null)
                    {
                        // Determine the new gradient brush.
                        RectangleF rectF = borderPath.GetBounds();
                        // LinearGradientBrush cannot be built from a zero-width or zero-height
                        // rectangle. An empty path keeps the solid brush instead.
                        if (rectF.Width > 0.0f && rectF.Height > 0.0f)
                        {
                            // The gradient rectangle is grown by half a pixel, so 0.30 becomes
                            // 0.305. The brush then covers the full height of the path being
                            // filled.
                            rectF.Height += 0.005f; //0.005in = 1/2 pixel 
                            LinearGradientBrush gradientBackgroundBrush = new LinearGradientBrush(rectF, solidBackgroundBrush.Color, this.GradientEndingColor, this.GetLinearGradientMode(parentShape));
                            backgroundBrush = gradientBackgroundBrush;
                            usingLinearGradientBrush = true;
                        }
                        // Else there's nothing to fill.
                    }
                    try
                    {
                        e.Graphics.FillPath(backgroundBrush, borderPath);
                    }
                    finally
                    {
                        // Only the gradient brush made here is disposed. The solid brush comes
                        // from the style set and must stay alive.
                        if (usingLinearGradientBrush)
                        {
                            backgroundBrush.Dispose();
                        }
                    }
                    // GetBackgroundBrush hands back the colour it replaced through the ref
                    // argument. Writing it back restores the shared style-set brush for other
                    // shapes.
                    if (solidBackgroundBrush != null)
                    {
                        solidBackgroundBrush.Color = originalStyleSetColor;
                    }
                }

                // Draw the border and focus indicators.
                if (this.DrawBorder)
                {
                    Color originalStyleSetColor = Color.White;
                    Pen pen = this.GetPen(e.View, parentShape, ref originalStyleSetColor);
                    DrawHelper.SafeDrawPath(e.Graphics, pen, borderPath);
                    // The pen belongs to the style set, so its colour is put back after drawing,
                    // as with the brush.
                    pen.Color = originalStyleSetColor; // Don't leave this exposed
                }
                if (this.HasFocusedAppearance(parentShape, e.View)) 
                {
                    Pen activeSelectionPen = parentShape.StyleSet.GetPen(DiagramPens.FocusIndicator);
                    Pen activeSelectionBackgroundPen = parentShape.StyleSet.GetPen(DiagramPens.FocusIndicatorBackground);
                    // The background focus pen is drawn first, so the focus pen shows on top along
                    // the same path.
                    DrawHelper.SafeDrawPath(e.Graphics, activeSelectionBackgroundPen, borderPath);
                    DrawHelper.SafeDrawPath(e.Graphics, activeSelectionPen, borderPath);
                }
            }
        }

        /// <summary>
        /// Gets the accesible description for this area field.
        /// </summary>
        /// <param name="parentShape">The shape this field is contained in.</param>
        /// <returns>If the DefaultAccessibleDescription is not null, a string value based on the default, 
        /// else a string value based on DesignSurfaceStrings.AreaFieldAccessibleDescription.</returns>
        public override string GetAccessibleDescription(ShapeElement parentShape)
        {
            // Only null falls back to the library string, so an empty description is returned as
            // is.
            if (this.DefaultAccessibleDescription != null)
            {
                return this.DefaultAccessibleDescription;
            }
            // The fallback text comes from the modeling library's resources and follows
            // resourceCulture when it is set.
            return DesignSurfaceStrings.AreaFieldAccessibleDescription;
        }

        /// <summary>
        /// Gets the accesible name for this area field.
        /// </summary>
        /// <param name="parentShape">The shape this field is contained in.</param>
        /// <returns>A string value based on DesignSurfaceStrings.AreaFieldAccessibleName.</returns>
        public override string GetAccessibleName(ShapeElement parentShape)
        {
            return DesignSurfaceStrings.AreaFieldAccessibleName;
        }

		/// <summary>
		/// Returns a border path based on the provided parent shape's bounds and corner radii.
		/// </summary>
		/// <param name="parentShape">A ShapeElement value to get the bounds and corner radii from.</param>
		/// <returns>A GraphicsPath value based on the provided parentShape.</returns>
		private GraphicsPath GetBorderPath(ShapeElement parentShape)
		{
			RectangleF rectangle = RectangleD.ToRectangleF(this.GetBounds(parentShape));
			GraphicsPath gp = BorderPath;
			AreaFieldCornerRadius corners = this.GetCornerRadius(parentShape);
			// Radii within FuzzDistance of zero count as zero. If all four do, a plain rectangle
			// is added instead of arcs and lines.
			if (VGConstants.FuzzZero(corners.NorthWestCornerRadius, VGConstants.FuzzDistance) &&
				VGConstants.FuzzZero(corners.NorthEastCornerRadius, VGConstants.FuzzDistance) &&
				VGConstants.FuzzZero(corners.SouthWestCornerRadius, VGConstants.FuzzDistance) &&
				VGConstants.FuzzZero(corners.SouthEastCornerRadius, VGConstants.FuzzDistance))
			{
				gp.AddRectangle(rectangle);
			}
			else
			{
				// AddArc takes the bounding box of a full ellipse, so each corner box is twice its
				// radius. A radius of 0.1 gives a 0.2 by 0.2 box.
				float NWDiameter = corners.NorthWestCornerRadius * 2;
				float NEDiameter = corners.NorthEastCornerRadius * 2;
				float SWDiameter = corners.SouthWestCornerRadius * 2;
				float SEDiameter = corners.SouthEastCornerRadius * 2;

				// N.B. The gp.StartFigure() is critical for proper painting!
				gp.StartFigure();

				// Top Left Corner
				if (NWDiameter > 0F)
				{
					// A 90-degree sweep from 180 degrees runs from the left edge up to the top
					// edge. Each corner continues clockwise from the previous segment.
					gp.AddArc(rectangle.Left, rectangle.Top, NWDiameter, NWDiameter, 180F, 90F);
				}

				// Top line
				gp.AddLine(rectangle.Left + corners.NorthWestCornerRadius, rectangle.Top, rectangle.Right - corners.NorthEastCornerRadius, rectangle.Top);

				// Top Right Corner
				if (NEDiameter > 0F)
				{
					gp.AddArc(rectangle.Right - NEDiameter, rectangle.Top, NEDiameter, NEDiameter, 270F, 90F);
				}

				// Right Line
				gp.AddLine(rectangle.Right, rectangle.Top + corners.NorthEastCornerRadius, rectangle.Right, rectangle.Bottom - corners.SouthEastCornerRadius);

				// Bottom Right Corner
				if (SEDiameter > 0F)
				{
					gp.AddArc(rectangle.Right - SEDiameter, rectangle.Bottom - SEDiameter, SEDiameter, SEDiameter, 0F, 90F);
				}

				// Bottom Line
				gp.AddLine(rectangle.Right - corners.SouthEastCornerRadius, rectangle.Bottom, rectangle.Left + corners.SouthWestCornerRadius, rectangle.Bottom);

				// Bottom Left Corner
				if (SWDiameter > 0F)
				{
					gp.AddArc(rectangle.Left, rectangle.Bottom - SWDiameter, SWDiameter, SWDiameter, 90F, 90F);
				}

				// Left Line
				gp.AddLine(rectangle.Left, rectangle.Top + corners.NorthWestCornerRadius, rectangle.Left, rectangle.Bottom - corners.SouthWestCornerRadius);

				// Close Figure
				gp.CloseFigure();
			}
			return gp;
		}

        /// <summary>
        /// Gets the cached border path for this area field.
        /// </summary>
        /// <returns>A cached GraphicsPath.</returns>
		private static GraphicsPath BorderPath
        {
            get
            {
                if (borderPath == null)
                {
                    borderPath = new GraphicsPath();
                }
                // The one static path is shared by every instance and cleared on each read, so a
                // path from GetBorderPath is valid only until the next call. Use it at once and
                // never keep it.
                borderPath.Reset();
                return borderPath;
            }
        }

        /// <summary>
        /// Returns true if GradientEndingColor is not equal to Color.Empty.
        /// </summary>
        private bool IsGradientBrushRequested
        {
            get
            {
                return this.GradientEndingColor != System.Drawing.Color.Empty;
            }
        }
    }
}
