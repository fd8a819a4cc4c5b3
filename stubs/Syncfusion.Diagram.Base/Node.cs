// Stand-in for the diagram base library's node: a named shape with a pin point, size, rotation, styles,
// ports and a tag, that draws itself into model coordinates (pixels of the document at 100%).
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
    public interface INode
    {
        string Name { get; set; }
        ICompositeNode Parent { get; }
    }

    public interface ICompositeNode : INode
    {
        int ChildCount { get; }
        Node GetChild(int index);
    }

    public interface IUnitIndependent
    {
        RectangleF GetBoundingRectangle(MeasureUnits unit, bool relativeToParent);
        SizeF GetSize(MeasureUnits unit);
    }

    [Serializable]
    public abstract class Node : INode, IUnitIndependent, ICloneable
    {
        private string m_name = string.Empty;
        private PointF m_pinPoint;
        private SizeF m_size;
        private SizeF? m_pinPointOffset;
        private PortCollection m_ports;
        private CentralPort m_centralPort;
        private bool m_enableCentralPort;
        private object m_tag;

        protected Node()
        {
            Visible = true;
            MeasurementUnit = MeasureUnits.Pixel;
            LineStyle = new LineStyle();
            ShadowStyle = new ShadowStyle();
            EditStyle = new EditStyle();
            NodeScale = new PageScale(1, 1);
        }

        protected Node(Node src) : this()
        {
            m_name = src.m_name;
            m_pinPoint = src.m_pinPoint;
            m_size = src.m_size;
            m_pinPointOffset = src.m_pinPointOffset;
            m_tag = src.m_tag is ICloneable c ? c.Clone() : src.m_tag;
            Visible = src.Visible;
            RotationAngle = src.RotationAngle;
            FlipX = src.FlipX;
            FlipY = src.FlipY;
            DrawPorts = src.DrawPorts;
            PrintPorts = src.PrintPorts;
            MeasurementUnit = src.MeasurementUnit;
            LineHitTestPadding = src.LineHitTestPadding;
            TreatAsObstacle = src.TreatAsObstacle;
            NodeScale = src.NodeScale;
            LineStyle = Copy(src.LineStyle);
            ShadowStyle = Copy(src.ShadowStyle);
            EditStyle = Copy(src.EditStyle);
            EnableCentralPort = src.EnableCentralPort;
        }

        /// <summary>A member-wise copy of a style object.</summary>
        protected static T Copy<T>(T style) where T : class
        {
            return style == null ? null : (T)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(style, null);
        }

        public virtual string Name { get { return m_name; } set { m_name = value ?? string.Empty; } }

        /// <summary>The names of the enclosing groups and this node, joined by dots.</summary>
        public string FullName
        {
            get { return Parent is Node p ? p.FullName + "." + Name : Name; }
        }

        public ICompositeNode Parent { get; internal set; }
        public object Tag { get { return m_tag; } set { m_tag = value; } }
        public bool Visible { get; set; }
        public bool DrawPorts { get; set; }
        public bool PrintPorts { get; set; }
        public MeasureUnits MeasurementUnit { get; set; }
        public float LineHitTestPadding { get; set; }
        public bool TreatAsObstacle { get; set; }
        public PageScale NodeScale { get; set; }
        public float RotationAngle { get; set; }
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }
        public LineStyle LineStyle { get; set; }
        public ShadowStyle ShadowStyle { get; set; }
        public EditStyle EditStyle { get; set; }

        /// <summary>The node's place in its parent's drawing order; setting it moves the node there.</summary>
        public int ZOrder
        {
            get { return Parent is IZOrderHost h ? h.ChildNodes.IndexOf(this) : 0; }
            set
            {
                if (Parent is IZOrderHost h && h.ChildNodes.Contains(this))
                    h.ChildNodes.Move(this, value);
            }
        }

        /// <summary>Location of the pin point in model coordinates.</summary>
        public virtual PointF PinPoint
        {
            get { return m_pinPoint; }
            set { m_pinPoint = value; }
        }

        /// <summary>Offset of the pin point from the node's top left corner; half the size unless set.</summary>
        public virtual SizeF PinPointOffset
        {
            get { return m_pinPointOffset ?? new SizeF(Size.Width / 2f, Size.Height / 2f); }
            set { m_pinPointOffset = value; }
        }

        public virtual SizeF Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public PortCollection Ports
        {
            get { return m_ports ?? (m_ports = new PortCollection()); }
        }

        public bool EnableCentralPort
        {
            get { return m_enableCentralPort; }
            set
            {
                m_enableCentralPort = value;
                if (value && !Ports.Contains(CentralPort))
                    Ports.Add(CentralPort);
                else if (!value && m_centralPort != null)
                    Ports.Remove(m_centralPort);
            }
        }

        public CentralPort CentralPort
        {
            get { return m_centralPort ?? (m_centralPort = new CentralPort(this)); }
        }

        /// <summary>Links whose head is connected to one of this node's ports.</summary>
        public NodeCollection EdgesEntering { get { return Edges(false); } }

        /// <summary>Links whose tail is connected to one of this node's ports.</summary>
        public NodeCollection EdgesLeaving { get { return Edges(true); } }

        private NodeCollection Edges(bool tail)
        {
            var result = new NodeCollection();
            var ports = new ArrayList(Ports);
            if (m_centralPort != null && !ports.Contains(m_centralPort))
                ports.Add(m_centralPort);
            foreach (ConnectionPoint port in ports)
                foreach (EndPoint ep in port.Connections)
                    if (ep.IsTail == tail && ep.Container != null && !result.Contains(ep.Container))
                        result.Add(ep.Container);
            return result;
        }

        /// <summary>Moves node coordinates (0,0)-(Size) onto the model: placement, rotation about the pin point.</summary>
        public virtual Matrix GetTransformations()
        {
            var m = new Matrix();
            m.RotateAt(RotationAngle, PinPoint);
            m.Translate(PinPoint.X - PinPointOffset.Width, PinPoint.Y - PinPointOffset.Height);
            return m;
        }

        public void AppendFlipTransforms(Matrix matrix)
        {
            if (!FlipX && !FlipY)
                return;
            SizeF s = Size;
            matrix.Translate(s.Width / 2f, s.Height / 2f);
            matrix.Scale(FlipX ? -1 : 1, FlipY ? -1 : 1);
            matrix.Translate(-s.Width / 2f, -s.Height / 2f);
        }

        public virtual PointF ConvertToModelCoordinates(PointF pt)
        {
            PointF[] pts = { pt };
            using (Matrix m = GetTransformations())
                m.TransformPoints(pts);
            return pts[0];
        }

        public virtual PointF ConvertToNodeCoordinates(PointF pt)
        {
            PointF[] pts = { pt };
            using (Matrix m = GetTransformations())
            {
                m.Invert();
                m.TransformPoints(pts);
            }
            return pts[0];
        }

        /// <summary>Bounds of the node in model coordinates.</summary>
        public virtual RectangleF BoundingRectangle
        {
            get
            {
                using (Matrix m = GetTransformations())
                    return Geometry.AppendMatrix(new RectangleF(PointF.Empty, Size), m);
            }
        }

        public RectangleF GetBoundingRectangle(MeasureUnits unit, bool relativeToParent)
        {
            return MeasureUnitsConverter.Convert(BoundingRectangle, MeasurementUnit, unit);
        }

        public SizeF GetSize(MeasureUnits unit)
        {
            return MeasureUnitsConverter.Convert(Size, MeasurementUnit, unit);
        }

        public void SetSize(SizeF size, MeasureUnits unit)
        {
            Size = MeasureUnitsConverter.Convert(size, unit, MeasurementUnit);
        }

        public virtual void Translate(float dx, float dy)
        {
            PinPoint = new PointF(PinPoint.X + dx, PinPoint.Y + dy);
        }

        public virtual void Rotate(float degrees)
        {
            RotationAngle = (RotationAngle + degrees) % 360f;
        }

        /// <summary>Recomputes cached bounds after a change of labels; bounds here are computed on each read.</summary>
        public void UpdateRefreshRect()
        {
        }

        public virtual object Clone()
        {
            return MemberwiseCloneNode();
        }

        /// <summary>A copy with its own styles and ports and no parent or connections.</summary>
        protected Node MemberwiseCloneNode()
        {
            var copy = (Node)MemberwiseClone();
            copy.Parent = null;
            copy.LineStyle = Copy(LineStyle);
            copy.ShadowStyle = Copy(ShadowStyle);
            copy.EditStyle = Copy(EditStyle);
            copy.m_ports = null;
            copy.m_centralPort = null;
            copy.m_enableCentralPort = false;
            copy.EnableCentralPort = m_enableCentralPort;
            if (m_tag is ICloneable c)
                copy.m_tag = c.Clone();
            return copy;
        }

        /// <summary>Draws the node, its shadow and, when asked, its ports.</summary>
        public virtual void Draw(Graphics gfx)
        {
            if (!Visible)
                return;
            using (new PageScaleScope(gfx))
                DrawTransformed(gfx);
        }

        private void DrawTransformed(Graphics gfx)
        {
            GraphicsState state = gfx.Save();
            try
            {
                using (Matrix m = GetTransformations())
                {
                    AppendFlipTransforms(m);
                    gfx.MultiplyTransform(m);
                }
                var bounds = new RectangleF(PointF.Empty, Size);
                if (ShadowStyle.Visible)
                {
                    GraphicsState s2 = gfx.Save();
                    gfx.TranslateTransform(MeasureUnitsConverter.ToPixelX(ShadowStyle.OffsetX, ShadowStyle.MeasureUnit), MeasureUnitsConverter.ToPixelY(ShadowStyle.OffsetY, ShadowStyle.MeasureUnit));
                    using (Brush b = ShadowStyle.CreateBrush(gfx, bounds))
                        gfx.FillRectangle(b, bounds);
                    gfx.Restore(s2);
                }
                DrawShape(gfx, bounds);
            }
            finally
            {
                gfx.Restore(state);
            }
            if (DrawPorts)
                foreach (ConnectionPoint port in Ports)
                    port.Draw(gfx);
        }

        /// <summary>Draws the shape in node coordinates inside <paramref name="bounds"/>.</summary>
        protected virtual void DrawShape(Graphics gfx, RectangleF bounds)
        {
            if (LineStyle.LineWidth > 0)
                using (Pen pen = LineStyle.CreatePen())
                    gfx.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        public override string ToString()
        {
            return GetType().Name + " " + Name;
        }
    }

    /// <summary>
    /// Moves the page scale of a graphics into its world transform while a node draws, so paths, images
    /// and text all scale alike (libgdiplus ignores the page scale for paths); restores both on dispose.
    /// </summary>
    internal sealed class PageScaleScope : IDisposable
    {
        private readonly Graphics m_gfx;
        private readonly GraphicsState m_state;

        public PageScaleScope(Graphics gfx)
        {
            m_gfx = gfx;
            m_state = gfx.Save();
            float scale = gfx.PageScale;
            if (scale != 1f)
            {
                gfx.PageScale = 1f;
                gfx.ScaleTransform(scale, scale, MatrixOrder.Append);
            }
        }

        public void Dispose()
        {
            m_gfx.Restore(m_state);
        }
    }

    /// <summary>A parent whose children are kept in drawing order.</summary>
    internal interface IZOrderHost
    {
        NodeCollection ChildNodes { get; }
    }
}
