// Stand-in for Syncfusion.Drawing.BrushInfo: the fill of a cell (a solid color or a gradient between colors).
using System;
using System.Drawing;

namespace Syncfusion.Drawing
{
    public enum BrushStyle { Solid, Gradient, Pattern, None }

    public enum GradientStyle { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }

    [Serializable]
    public sealed class BrushInfo
    {
        public BrushInfo() : this(Color.Empty) { }

        public BrushInfo(Color color)
        {
            Style = BrushStyle.Solid;
            BackColor = color;
            ForeColor = color;
        }

        public BrushInfo(GradientStyle gradientStyle, Color foreColor, Color backColor)
        {
            Style = BrushStyle.Gradient;
            GradientStyle = gradientStyle;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public BrushInfo(BrushStyle style, Color foreColor, Color backColor)
        {
            Style = style;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public BrushStyle Style { get; }
        public GradientStyle GradientStyle { get; }
        public Color[] GradientColors => new[] { BackColor, ForeColor };
        public Color BackColor { get; }
        public Color ForeColor { get; }
        public bool IsEmpty => BackColor.IsEmpty && ForeColor.IsEmpty;

        public override string ToString() => Style + "," + BackColor.ToArgb() + "," + ForeColor.ToArgb();
    }
}

namespace Syncfusion.Drawing
{
    /// <summary>Fills a rectangle with a BrushInfo: solid, or a linear gradient between its colors.</summary>
    public static class BrushPaint
    {
        public static void FillRectangle(Graphics g, Rectangle rect, BrushInfo brush)
        {
            if (brush == null || rect.Width <= 0 || rect.Height <= 0)
                return;
            if (brush.Style == BrushStyle.Gradient && brush.GradientStyle != GradientStyle.None)
            {
                float angle = brush.GradientStyle == GradientStyle.Horizontal ? 0f : brush.GradientStyle == GradientStyle.Vertical ? 90f
                    : brush.GradientStyle == GradientStyle.ForwardDiagonal ? 45f : 135f;
                using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, brush.BackColor, brush.ForeColor, angle))
                    g.FillRectangle(b, rect);
            }
            else
            {
                // This stub paints the Pattern and None styles as a solid BackColor fill.
                // Syncfusion's BrushPaint instead draws a Pattern brush as a pattern in the fore
                // and back colors.
                using (var b = new SolidBrush(brush.BackColor))
                    g.FillRectangle(b, rect);
            }
        }
    }
}
