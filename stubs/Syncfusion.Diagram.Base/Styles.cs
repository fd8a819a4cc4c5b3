// Stand-in for the diagram base library's appearance settings: line, fill, shadow, font, edit and
// rendering styles of nodes and documents, with the pens and brushes they draw with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
    public enum FillStyleType { Color, LinearGradient, PathGradient, Hatch, Texture }

    public enum PathGradientBrushStyle { Rectangle, Ellipse, RectangleCenter, EllipseTop }

    public enum HandleEditMode { ResizingHandles, VertexHandles, None }

    public enum TextCases { AsIs, Upper, Lower, Title }

    public enum Position { TopLeft, TopCenter, TopRight, CenterLeft, Center, CenterRight, BottomLeft, BottomCenter, BottomRight, Custom }

    [Serializable]
    public class LineStyle
    {
        public LineStyle() { LineColor = Color.Black; LineWidth = 1f; MeasureUnit = MeasureUnits.Pixel; MiterLimit = 10f; }

        public Color LineColor { get; set; }
        public float LineWidth { get; set; }
        public DashCap DashCap { get; set; }
        public float DashOffset { get; set; }
        public float[] DashPattern { get; set; }
        public DashStyle DashStyle { get; set; }
        public LineCap EndCap { get; set; }
        public LineJoin LineJoin { get; set; }
        public MeasureUnits MeasureUnit { get; set; }
        public float MiterLimit { get; set; }

        public Pen CreatePen()
        {
            var pen = new Pen(LineColor, MeasureUnitsConverter.ToPixelX(LineWidth, MeasureUnit));
            pen.DashStyle = DashStyle;
            pen.DashCap = DashCap;
            pen.DashOffset = DashOffset;
            if (DashStyle == DashStyle.Custom && DashPattern != null && DashPattern.Length > 0)
                pen.DashPattern = DashPattern;
            pen.EndCap = EndCap;
            pen.LineJoin = LineJoin;
            pen.MiterLimit = MiterLimit;
            return pen;
        }
    }

    [Serializable]
    public class FillStyle
    {
        public FillStyle() : this(Color.White) { }
        public FillStyle(Color color)
        {
            Color = color; ForeColor = Color.Black; ColorAlphaFactor = 255; ForeColorAlphaFactor = 255;
            TextureWrapMode = WrapMode.Tile;
        }

        public Color Color { get; set; }
        public Color ForeColor { get; set; }
        public int ColorAlphaFactor { get; set; }
        public int ForeColorAlphaFactor { get; set; }
        public FillStyleType Type { get; set; }
        public float GradientAngle { get; set; }
        public float GradientCenter { get; set; }
        public HatchStyle HatchBrushStyle { get; set; }
        public PathGradientBrushStyle PathBrushStyle { get; set; }
        private Image m_texture;
        public Image Texture { get { return m_texture; } set { m_texture = value; } }
        public WrapMode TextureWrapMode { get; set; }

        private static Color WithAlpha(Color c, int alpha) { return Color.FromArgb(Math.Max(0, Math.Min(255, alpha)) * c.A / 255, c); }

        public Brush CreateBrush(Graphics gfx, RectangleF bounds)
        {
            Color back = WithAlpha(Color, ColorAlphaFactor), fore = WithAlpha(ForeColor, ForeColorAlphaFactor);
            // PathGradient falls through to a plain fill of Color in this stub, and GradientCenter
            // and PathBrushStyle are ignored. The library paints a path gradient for that type.
            switch (Type)
            {
                case FillStyleType.LinearGradient:
                    if (bounds.Width > 0 && bounds.Height > 0)
                        return new LinearGradientBrush(bounds, back, fore, GradientAngle);
                    break;
                case FillStyleType.Hatch:
                    return new HatchBrush(HatchBrushStyle, fore, back);
                case FillStyleType.Texture:
                    if (Texture != null)
                        return new TextureBrush(Texture, TextureWrapMode);
                    break;
            }
            return new SolidBrush(back);
        }
    }

    [Serializable]
    public class ShadowStyle
    {
        public ShadowStyle() { Color = Color.Gray; ForeColor = Color.Gray; ColorAlphaFactor = 255; ForeColorAlphaFactor = 255; OffsetX = 3; OffsetY = 3; MeasureUnit = MeasureUnits.Pixel; }

        public Color Color { get; set; }
        public Color ForeColor { get; set; }
        public int ColorAlphaFactor { get; set; }
        public int ForeColorAlphaFactor { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public bool Visible { get; set; }
        public MeasureUnits MeasureUnit { get; set; }

        public Brush CreateBrush(Graphics gfx, RectangleF bounds)
        {
            return new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, ColorAlphaFactor)), ForeColor));
        }
    }

    [Serializable]
    public class EditStyle
    {
        public EditStyle()
        {
            AllowChangeHeight = AllowChangeWidth = AllowDelete = AllowMoveX = AllowMoveY = AllowRotate = AllowSelect = AllowVertexEdit = Enabled = true;
        }

        public bool AllowChangeHeight { get; set; }
        public bool AllowChangeWidth { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowMoveX { get; set; }
        public bool AllowMoveY { get; set; }
        public bool AllowRotate { get; set; }
        public bool AllowSelect { get; set; }
        public bool AllowVertexEdit { get; set; }
        public bool AspectRatio { get; set; }
        public HandleEditMode DefaultHandleEditMode { get; set; }
        public bool Enabled { get; set; }
        public bool HidePinPoint { get; set; }
        public bool HideRotationHandle { get; set; }
    }

    /// <summary>A single color setting, such as a text background or a font color.</summary>
    [Serializable]
    public class ColorStyle
    {
        public ColorStyle() : this(Color.Transparent) { }
        public ColorStyle(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    [Serializable]
    public class FontStyle
    {
        public FontStyle() { Family = "Arial"; Size = 8f; Unit = GraphicsUnit.Point; }

        public string Family { get; set; }
        public float Size { get; set; }
        public float PointSize { get { return Unit == GraphicsUnit.Point ? Size : Size * 72f / 96f; } set { Size = Unit == GraphicsUnit.Point ? value : value * 96f / 72f; } }
        public GraphicsUnit Unit { get; set; }
        public System.Drawing.FontStyle Style { get; set; }
        public bool Bold { get { return Has(System.Drawing.FontStyle.Bold); } set { Set(System.Drawing.FontStyle.Bold, value); } }
        public bool Italic { get { return Has(System.Drawing.FontStyle.Italic); } set { Set(System.Drawing.FontStyle.Italic, value); } }
        public bool Strikeout { get { return Has(System.Drawing.FontStyle.Strikeout); } set { Set(System.Drawing.FontStyle.Strikeout, value); } }
        public bool Underline { get { return Has(System.Drawing.FontStyle.Underline); } set { Set(System.Drawing.FontStyle.Underline, value); } }

        private bool Has(System.Drawing.FontStyle s) { return (Style & s) == s; }
        private void Set(System.Drawing.FontStyle s, bool on) { Style = on ? Style | s : Style & ~s; }

        public Font CreateFont() { return new Font(Family, Size, Style, Unit); }
    }

    [Serializable]
    public class RenderingStyle
    {
        public RenderingStyle() { SmoothingMode = SmoothingMode.AntiAlias; }
        public SmoothingMode SmoothingMode { get; set; }
    }
}
