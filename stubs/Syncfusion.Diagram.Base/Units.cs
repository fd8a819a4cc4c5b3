// Stand-in for the diagram base library's measuring helpers: measure units and their conversion, rectangle
// and point geometry, the property-name constants of change events and the handle sizes the web control
// lays its client handles out with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
    public enum MeasureUnits { Display, Document, Inch, Millimeter, Pixel, Point, Centimeter }

    /// <summary>Converts lengths between measure units; a pixel is 1/96 inch.</summary>
    public static class MeasureUnitsConverter
    {
        private static float PerInch(MeasureUnits unit)
        {
            switch (unit)
            {
                case MeasureUnits.Display: return 100f;
                case MeasureUnits.Document: return 300f;
                case MeasureUnits.Inch: return 1f;
                case MeasureUnits.Millimeter: return 25.4f;
                case MeasureUnits.Centimeter: return 2.54f;
                case MeasureUnits.Point: return 72f;
                default: return 96f;
            }
        }

        public static float Convert(float value, MeasureUnits from, MeasureUnits to)
        {
            return from == to ? value : value / PerInch(from) * PerInch(to);
        }

        public static SizeF Convert(SizeF value, MeasureUnits from, MeasureUnits to)
        {
            return new SizeF(Convert(value.Width, from, to), Convert(value.Height, from, to));
        }

        public static PointF Convert(PointF value, MeasureUnits from, MeasureUnits to)
        {
            return new PointF(Convert(value.X, from, to), Convert(value.Y, from, to));
        }

        public static RectangleF Convert(RectangleF value, MeasureUnits from, MeasureUnits to)
        {
            return new RectangleF(Convert(value.Location, from, to), Convert(value.Size, from, to));
        }

        public static float ToPixelX(float value, MeasureUnits from) { return Convert(value, from, MeasureUnits.Pixel); }
        public static float ToPixelY(float value, MeasureUnits from) { return Convert(value, from, MeasureUnits.Pixel); }
        public static SizeF ToPixels(SizeF value, MeasureUnits from) { return Convert(value, from, MeasureUnits.Pixel); }
        public static RectangleF ToPixels(RectangleF value, MeasureUnits from) { return Convert(value, from, MeasureUnits.Pixel); }
    }

    public static class Geometry
    {
        public static PointF CenterPoint(RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
        }

        public static System.Drawing.Rectangle ConvertRectangle(RectangleF rect)
        {
            return System.Drawing.Rectangle.Round(rect);
        }

        /// <summary>The bounds of a rectangle after the matrix has moved its corners.</summary>
        public static RectangleF AppendMatrix(RectangleF rect, Matrix matrix)
        {
            PointF[] pts = { rect.Location, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
            matrix.TransformPoints(pts);
            return Bounds(pts);
        }

        public static RectangleF Bounds(PointF[] pts)
        {
            if (pts == null || pts.Length == 0)
                return RectangleF.Empty;
            float l = pts[0].X, t = pts[0].Y, r = l, b = t;
            foreach (PointF p in pts)
            {
                l = Math.Min(l, p.X); t = Math.Min(t, p.Y);
                r = Math.Max(r, p.X); b = Math.Max(b, p.Y);
            }
            return RectangleF.FromLTRB(l, t, r, b);
        }

        public static float Distance(PointF a, PointF b)
        {
            float dx = a.X - b.X, dy = a.Y - b.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    /// <summary>Names of the properties that change events report.</summary>
    public static class DPN
    {
        public const string SizeToContent = "SizeToContent";
        public const string MinimumSize = "MinimumSize";
    }

    /// <summary>Sizes, in pixels, of the handles drawn around selected nodes.</summary>
    public static class CommonUsedValues
    {
        public const int RESIZE_HANDLE_SIZE = 7;
        public const int VERTEX_HANDLE_SIZE = 7;
        public const int DEF_CONTROL_POINT_SIZE = 7;
    }

    /// <summary>Horizontal and vertical scale of a node.</summary>
    [Serializable]
    public struct PageScale
    {
        public PageScale(float width, float height) { Width = width; Height = height; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}

namespace Syncfusion
{
    using System.Reflection;

    /// <summary>Name and handle of the diagram base library, for assembly-resolve handlers of deserialization.</summary>
    public static class DiagramBaseAssembly
    {
        public static readonly Assembly Assembly = typeof(DiagramBaseAssembly).Assembly;
        public static readonly string Name = Assembly.GetName().Name;

        public static Assembly AssemblyResolver(object sender, ResolveEventArgs e)
        {
            return e.Name != null && e.Name.StartsWith(Name) ? Assembly : null;
        }
    }
}
