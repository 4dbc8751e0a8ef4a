// Stand-in for the DSL Tools diagram styles (Microsoft.VisualStudio.Modeling.Diagrams StyleSet, pens, brushes,
// fonts, geometries, link decorators and drawing helpers). No renderer is rebuilt: settings are kept, drawing is inert.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public class StyleSetResourceId
    {
        public StyleSetResourceId(string prefix, string name)
        {
            Prefix = prefix;
            Name = name;
        }

        public string Prefix { get; private set; }
        public string Name { get; private set; }
    }

    public class PenSettings
    {
        public Color Color { get; set; }
        public float Width { get; set; }
        public DashStyle DashStyle { get; set; }
    }

    public class BrushSettings
    {
        public Color Color { get; set; }
    }

    public class FontSettings
    {
        public FontStyle Style { get; set; }
        public float Size { get; set; }
    }

    /// <summary>Pens, brushes and fonts of a shape class; every lookup answers a plain default.</summary>
    public class StyleSet
    {
        public bool UseHighContrastColors { get { return false; } }
        /// <summary>
        /// Pen, brush and font settings given here are dropped, so later lookups never see them,
        /// unlike DSL Tools, where an override replaces the resource under that id for the shape
        /// class.
        /// </summary>
        public void OverridePen(StyleSetResourceId id, PenSettings settings) { }
        public void OverrideBrush(StyleSetResourceId id, BrushSettings settings) { }
        public void AddFont(StyleSetResourceId id, StyleSetResourceId baseId, FontSettings settings) { }
        /// <summary>
        /// Each call gives a new black pen, black brush or 8-point sans-serif font whatever the id,
        /// while DSL Tools returns the resource registered or overridden under that id.
        /// </summary>
        public Pen GetPen(StyleSetResourceId id) { return new Pen(Color.Black); }
        public Brush GetBrush(StyleSetResourceId id) { return new SolidBrush(Color.Black); }
        public Font GetFont(StyleSetResourceId id) { return new Font(FontFamily.GenericSansSerif, 8f); }
    }

    public static class DiagramPens
    {
        public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId(string.Empty, "ShapeOutline");
        public static readonly StyleSetResourceId ConnectionLine = new StyleSetResourceId(string.Empty, "ConnectionLine");
        public static readonly StyleSetResourceId FocusIndicator = new StyleSetResourceId(string.Empty, "FocusIndicator");
        public static readonly StyleSetResourceId FocusIndicatorBackground = new StyleSetResourceId(string.Empty, "FocusIndicatorBackground");
    }

    public static class DiagramBrushes
    {
        public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId(string.Empty, "ShapeBackground");
    }

    public static class DiagramFonts
    {
        public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId(string.Empty, "ShapeText");
    }

    public struct AreaFieldCornerRadius
    {
        public float NorthWestCornerRadius { get; set; }
        public float NorthEastCornerRadius { get; set; }
        public float SouthWestCornerRadius { get; set; }
        public float SouthEastCornerRadius { get; set; }
    }

    public abstract class ShapeGeometry
    {
    }

    public static class ShapeGeometries
    {
        private sealed class Geometry : ShapeGeometry
        {
        }

        public static readonly ShapeGeometry RoundedRectangle = new Geometry();
    }

    public abstract class LinkDecorator
    {
        private sealed class Decorator : LinkDecorator
        {
        }

        public static readonly LinkDecorator DecoratorEmptyDiamond = new Decorator();
        public static readonly LinkDecorator DecoratorFilledArrow = new Decorator();
        public static readonly LinkDecorator DecoratorHollowArrow = new Decorator();
    }

    public static class ImageHelper
    {
        public static Image GetImage(object resource)
        {
            return resource as Image;
        }

        public static SizeF GetImageSize(Image image)
        {
            return image == null ? SizeF.Empty : new SizeF(image.Width / 96f, image.Height / 96f);
        }
    }

    public static class DrawHelper
    {
        /// <summary>
        /// Both draw nothing in this stub, unlike DSL Tools, which draws the path or rectangle with
        /// the pen.
        /// </summary>
        public static void SafeDrawPath(Graphics g, Pen pen, GraphicsPath path) { }
        public static void SafeDrawRectangle(Graphics g, Pen pen, float x, float y, float width, float height) { }
    }

    public static class DiagramRenderTextHelper
    {
        public static SizeF Measure(Graphics g, string text, Font font)
        {
            return g.MeasureString(text, font);
        }

        public static SizeF Measure(Graphics g, string text, Font font, PointF origin, StringFormat format)
        {
            return g.MeasureString(text, font, origin, format);
        }

        /// <summary>
        /// Nothing is drawn here, while DSL Tools renders the text into the bounds.
        /// </summary>
        public static void Render(DiagramPaintEventArgs e, string text, Font font, Brush brush, RectangleF bounds, StringFormat format) { }
    }
}
