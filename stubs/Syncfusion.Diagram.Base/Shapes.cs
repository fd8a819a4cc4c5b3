// Stand-in for the diagram base library's content nodes: text, rich text, bitmaps, groups and hosted
// controls, and the text labels that path nodes and groups carry.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
    /// <summary>A text placed on a node.</summary>
    [Serializable]
    public class Label
    {
        public Label() : this(string.Empty) { }
        public Label(string text)
        {
            Text = text;
            FontStyle = new FontStyle();
            FontColorStyle = new ColorStyle(Color.Black);
            BackgroundStyle = new ColorStyle(Color.Transparent);
            Position = Position.Center;
            HorizontalAlignment = VerticalAlignment = StringAlignment.Center;
            MeasureUnit = MeasureUnits.Pixel;
            UpdatePosition = true;
            Name = string.Empty;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public bool AdjustRotateAngle { get; set; }
        public ColorStyle BackgroundStyle { get; set; }
        public FontStyle FontStyle { get; set; }
        public ColorStyle FontColorStyle { get; set; }
        public SizeF Size { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public Position Position { get; set; }
        public bool ReadOnly { get; set; }
        public bool SizeToNode { get; set; }
        public bool UpdatePosition { get; set; }
        public StringAlignment HorizontalAlignment { get; set; }
        public StringAlignment VerticalAlignment { get; set; }
        public MeasureUnits MeasureUnit { get; set; }
        public TextCases TextCase { get; set; }
        public bool Visible { get; set; } = true;
        public bool WrapText { get; set; } = true;
        public bool NoClip { get; set; }
        public bool LineLimit { get; set; }
        public bool FitBlackBox { get; set; }
        public bool MeasureTrailingSpaces { get; set; }
        public bool DirectionVertical { get; set; }
        public bool DirectionRightToLeft { get; set; }

        public Label Clone()
        {
            var l = (Label)MemberwiseClone();
            l.FontStyle = (FontStyle)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(FontStyle, null);
            return l;
        }

        /// <summary>Draws the text at its position on the node bounds (model coordinates).</summary>
        public void Draw(Graphics gfx, RectangleF nodeBounds)
        {
            if (string.IsNullOrEmpty(Text) || !Visible)
                return;
            RectangleF area = nodeBounds;
            // Only Custom moves or sizes the text area in this stub. Every other Position draws
            // over the whole node bounds, unlike the library, which places the label at the named
            // spot on the node.
            if (Position == Position.Custom)
                area = new RectangleF(nodeBounds.X + OffsetX, nodeBounds.Y + OffsetY, Size.Width > 0 ? Size.Width : nodeBounds.Width, Size.Height > 0 ? Size.Height : nodeBounds.Height);
            TextPainter.Draw(gfx, TextPainter.ApplyCase(Text, TextCase), FontStyle, FontColorStyle.Color, BackgroundStyle.Color, area, HorizontalAlignment, VerticalAlignment, WrapText);
        }
    }

    [Serializable]
    public class LabelCollection : CollectionBase
    {
        public Label this[int index] { get { return (Label)List[index]; } }
        public int Add(Label label) { return List.Add(label); }
        public void Remove(Label label) { List.Remove(label); }
    }

    internal static class TextPainter
    {
        public static string ApplyCase(string text, TextCases textCase)
        {
            switch (textCase)
            {
                case TextCases.Upper: return text.ToUpperInvariant();
                case TextCases.Lower: return text.ToLowerInvariant();
                case TextCases.Title: return System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
                default: return text;
            }
        }

        public static void Draw(Graphics gfx, string text, FontStyle fontStyle, Color color, Color back, RectangleF area, StringAlignment h, StringAlignment v, bool wrap)
        {
            if (back.A > 0)
                using (var b = new SolidBrush(back))
                    gfx.FillRectangle(b, area);
            using (Font font = fontStyle.CreateFont())
            using (var brush = new SolidBrush(color))
            using (var format = new StringFormat { Alignment = h, LineAlignment = v })
            {
                if (!wrap)
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                gfx.DrawString(text, font, brush, area, format);
            }
        }
    }

    [Serializable]
    public class TextNode : Node
    {
        public TextNode(string text) : this(text, new RectangleF(0, 0, 100, 30)) { }

        public TextNode(string text, RectangleF bounds)
        {
            Text = text;
            Size = bounds.Size;
            PinPoint = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
            FontStyle = new FontStyle();
            FontColorStyle = new ColorStyle(Color.Black);
            BackgroundStyle = new ColorStyle(Color.Transparent);
            HorizontalAlignment = StringAlignment.Near;
            VerticalAlignment = StringAlignment.Near;
            WrapText = true;
            LineStyle.LineWidth = 0;
            EditStyle.DefaultHandleEditMode = HandleEditMode.ResizingHandles;
        }

        protected TextNode(TextNode src) : base(src)
        {
            Text = src.Text;
            FontStyle = Copy(src.FontStyle);
            FontColorStyle = Copy(src.FontColorStyle);
            BackgroundStyle = Copy(src.BackgroundStyle);
            HorizontalAlignment = src.HorizontalAlignment;
            VerticalAlignment = src.VerticalAlignment;
            WrapText = src.WrapText;
            TextCase = src.TextCase;
            ReadOnly = src.ReadOnly;
        }

        public string Text { get; set; }
        public FontStyle FontStyle { get; set; }
        public ColorStyle FontColorStyle { get; set; }
        public ColorStyle BackgroundStyle { get; set; }
        public bool DirectionRightToLeft { get; set; }
        public bool DirectionVertical { get; set; }
        public bool FitBlackBox { get; set; }
        public StringAlignment HorizontalAlignment { get; set; }
        public StringAlignment VerticalAlignment { get; set; }
        public bool LineLimit { get; set; }
        public bool MeasureTrailingSpaces { get; set; }
        public bool NoClip { get; set; }
        public bool ReadOnly { get; set; }
        public TextCases TextCase { get; set; }
        public bool WrapText { get; set; }

        protected override void DrawShape(Graphics gfx, RectangleF bounds)
        {
            TextPainter.Draw(gfx, TextPainter.ApplyCase(Text ?? string.Empty, TextCase), FontStyle, FontColorStyle.Color, BackgroundStyle.Color, bounds, HorizontalAlignment, VerticalAlignment, WrapText);
            base.DrawShape(gfx, bounds);
        }

        public override object Clone() { return new TextNode(this); }
    }

    /// <summary>A text node whose text is rich text; it draws the plain text.</summary>
    [Serializable]
    public class RichTextNode : Node
    {
        public RichTextNode(string text, RectangleF bounds)
        {
            Text = text;
            Size = bounds.Size;
            PinPoint = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
            BackgroundColor = Color.Transparent;
            LineStyle.LineWidth = 0;
            EditStyle.DefaultHandleEditMode = HandleEditMode.ResizingHandles;
        }

        protected RichTextNode(RichTextNode src) : base(src)
        {
            Text = src.Text; BackgroundColor = src.BackgroundColor; ReadOnly = src.ReadOnly; TextCase = src.TextCase; UseBitmap = src.UseBitmap;
        }

        public string Text { get; set; }
        /// <summary>The text in rich text form.</summary>
        public string RichText { get { return @"{\rtf1 " + (Text ?? string.Empty).Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}") + "}"; } }
        public Color BackgroundColor { get; set; }
        public bool ReadOnly { get; set; }
        public TextCases TextCase { get; set; }
        public bool UseBitmap { get; set; }

        protected override void DrawShape(Graphics gfx, RectangleF bounds)
        {
            TextPainter.Draw(gfx, TextPainter.ApplyCase(Text ?? string.Empty, TextCase), new FontStyle(), Color.Black, BackgroundColor, bounds, StringAlignment.Near, StringAlignment.Near, true);
            base.DrawShape(gfx, bounds);
        }

        public override object Clone() { return new RichTextNode(this); }
    }

    /// <summary>A node that shows an image.</summary>
    [Serializable]
    public class BitmapNode : Node
    {
        private Image m_image;

        public BitmapNode(Image image) : this(image, new RectangleF(PointF.Empty, image != null ? (SizeF)image.Size : new SizeF(32, 32))) { }

        public BitmapNode(Image image, RectangleF bounds)
        {
            m_image = image;
            Size = bounds.Size;
            PinPoint = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
            LineStyle.LineWidth = 0;
            EditStyle.DefaultHandleEditMode = HandleEditMode.ResizingHandles;
        }

        /// <summary>A copy of a bitmap node, such as a palette symbol.</summary>
        public BitmapNode(BitmapNode src) : base(src)
        {
            m_image = src.m_image == null ? null : (Image)src.m_image.Clone();
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        protected override void DrawShape(Graphics gfx, RectangleF bounds)
        {
            if (m_image != null)
                gfx.DrawImage(m_image, bounds);
            base.DrawShape(gfx, bounds);
        }

        public override object Clone() { return new BitmapNode(this); }
    }

    /// <summary>A node made of child nodes; its bounds enclose them.</summary>
    [Serializable]
    public class Group : Node, ICompositeNode, IZOrderHost
    {
        private readonly NodeCollection m_children = new NodeCollection();
        private readonly LabelCollection m_labels = new LabelCollection();

        public Group() { EditStyle.DefaultHandleEditMode = HandleEditMode.ResizingHandles; }

        public Group(NodeCollection nodes) : this()
        {
            foreach (Node n in nodes)
                AppendChild(n);
        }

        public LabelCollection Labels { get { return m_labels; } }
        public NodeCollection Nodes { get { return m_children; } }
        NodeCollection IZOrderHost.ChildNodes { get { return m_children; } }
        public int ChildCount { get { return m_children.Count; } }
        public Node GetChild(int index) { return m_children[index]; }

        public int AppendChild(Node child)
        {
            child.Parent = this;
            return m_children.Add(child);
        }

        public void RemoveChild(Node child)
        {
            m_children.Remove(child);
            child.Parent = null;
        }

        /// <summary>
        /// This does nothing in this stub, because BoundingRectangle is rebuilt from the children
        /// on every read. The library recalculates the group's bounds from its children here.
        /// </summary>
        public void UpdateCompositeBounds() { }

        public override RectangleF BoundingRectangle
        {
            get
            {
                RectangleF r = RectangleF.Empty;
                foreach (Node n in m_children)
                    r = r.IsEmpty ? n.BoundingRectangle : RectangleF.Union(r, n.BoundingRectangle);
                return r;
            }
        }

        public override PointF PinPoint
        {
            get { return Geometry.CenterPoint(BoundingRectangle); }
            set
            {
                PointF old = PinPoint;
                foreach (Node n in m_children)
                    n.Translate(value.X - old.X, value.Y - old.Y);
            }
        }

        public override SizeF Size
        {
            get { return BoundingRectangle.Size; }
            set { }
        }

        public override void Rotate(float degrees)
        {
            foreach (Node n in m_children)
                n.Rotate(degrees);
        }

        public override void Draw(Graphics gfx)
        {
            if (!Visible)
                return;
            foreach (Node n in m_children)
                n.Draw(gfx);
            RectangleF bounds = BoundingRectangle;
            foreach (Label label in m_labels)
                label.Draw(gfx, bounds);
        }

        public override object Clone()
        {
            var g = new Group();
            g.Name = Name;
            g.Tag = Tag;
            foreach (Node n in m_children)
                g.AppendChild((Node)n.Clone());
            foreach (Label l in m_labels)
                g.m_labels.Add(l.Clone());
            return g;
        }
    }

    /// <summary>A node that hosts a Windows Forms control; here it keeps the control's state and draws its frame.</summary>
    [Serializable]
    public class ControlNode : Node
    {
        public ControlNode() { LineStyle.LineColor = Color.DarkGray; }
        public bool HasSerializedData { get; private set; }
        public bool ExcludeOptimizeContentWithOverlay { get; set; }
        public void SerializeNode() { HasSerializedData = true; }
        public void DeSerializeNode() { HasSerializedData = false; }
    }
}
