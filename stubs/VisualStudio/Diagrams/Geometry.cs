// Stand-in for the DSL Tools diagram geometry (Microsoft.VisualStudio.Modeling.Diagrams PointD/SizeD/RectangleD
// and the GraphObject layout enums): world coordinates in inches, carried as real values.
using System;
using System.Drawing;
using System.Globalization;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public struct PointD
    {
        public static readonly PointD Empty = new PointD();

        public PointD(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public bool IsEmpty { get { return X == 0 && Y == 0; } }

        public static bool operator ==(PointD a, PointD b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(PointD a, PointD b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is PointD && (PointD)obj == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", X, Y); }
    }

    public struct SizeD
    {
        public static readonly SizeD Empty = new SizeD();

        public SizeD(double width, double height)
            : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }

        public static bool operator ==(SizeD a, SizeD b) { return a.Width == b.Width && a.Height == b.Height; }
        public static bool operator !=(SizeD a, SizeD b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is SizeD && (SizeD)obj == this; }
        public override int GetHashCode() { return Width.GetHashCode() ^ Height.GetHashCode(); }
    }

    public struct RectangleD
    {
        public static readonly RectangleD Empty = new RectangleD();

        public RectangleD(double x, double y, double width, double height)
            : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public RectangleD(PointD location, SizeD size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }
        public PointD Center { get { return new PointD(X + Width / 2, Y + Height / 2); } }

        public PointD Location
        {
            get { return new PointD(X, Y); }
            set { X = value.X; Y = value.Y; }
        }

        public SizeD Size
        {
            get { return new SizeD(Width, Height); }
            set { Width = value.Width; Height = value.Height; }
        }

        public bool Contains(PointD point)
        {
            return point.X >= X && point.X <= Right && point.Y >= Y && point.Y <= Bottom;
        }

        public bool IntersectsWith(RectangleD other)
        {
            return other.X < Right && X < other.Right && other.Y < Bottom && Y < other.Bottom;
        }

        public void Offset(PointD offset)
        {
            X += offset.X;
            Y += offset.Y;
        }

        public static RectangleF ToRectangleF(RectangleD rectangle)
        {
            return new RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height);
        }

        public static bool operator ==(RectangleD a, RectangleD b) { return a.Location == b.Location && a.Size == b.Size; }
        public static bool operator !=(RectangleD a, RectangleD b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is RectangleD && (RectangleD)obj == this; }
        public override int GetHashCode() { return Location.GetHashCode() ^ Size.GetHashCode(); }

        /// <summary>The form used in .diagram files: "x, y, width, height".</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", X, Y, Width, Height);
        }

        public static RectangleD Parse(string text)
        {
            string[] parts = text.Split(',');
            if (parts.Length != 4)
            {
                throw new FormatException(text);
            }
            double[] v = new double[4];
            for (int i = 0; i < 4; i++)
            {
                v[i] = double.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return new RectangleD(v[0], v[1], v[2], v[3]);
        }
    }
}

namespace Microsoft.VisualStudio.Modeling.Diagrams.GraphObject
{
    public enum PlacementValueStyle
    {
        VerticalBetweenPins,
        HorizontalBetweenPins,
        Rows,
        Columns,
        Hierarchical
    }

    /// <summary>
    /// This stub defines fewer routing styles than DSL Tools, which also has others such as
    /// center-to-center routing.
    /// </summary>
    public enum VGRoutingStyle
    {
        VGRouteNone,
        VGRouteStraight,
        VGRouteRightAngle,
        VGRouteOrgChartNS,
        VGRouteTreeNS
    }

    [Flags]
    public enum VGNodeFixedStates
    {
        FixedPlacement = 0,
        PermeablePlace = 1,
        PermeableRoute = 2,
        Permeable = 3,
        PlaceUnrestricted = 4
    }

    public static class VGConstants
    {
        public const double FuzzDistance = 0.000001;

        public static bool FuzzZero(double value, double fuzz)
        {
            return Math.Abs(value) < fuzz;
        }
    }
}
