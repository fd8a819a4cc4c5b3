// Stand-in for the diagram base library's links: ports on nodes, end points of connectors that attach to
// them, the line and connector nodes with their decorators, and the collections that hold ports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
    public enum ConnectionPointType { Incoming, Outgoing, IncomingOutgoing }
    public enum ConnectionPointSize { Small, Medium, Large }
    public enum PortVisualType { XPort, CirclePort, SquarePort, CustomPort }
    public enum DecoratorShape { None, Filled45Arrow, TriangleSolidFilled, ShortArrow, OpenFancyArrow, Circle, Diamond }
    public enum BridgeStyle { Arc, Square, Sides3, Sides4, Sides5, Sides6, Sides7, Sides8 }
    public enum CompassHeading { Any, North, South, East, West }

    /// <summary>A place on a node that end points of links attach to.</summary>
    [Serializable]
    public class ConnectionPoint
    {
        private readonly List<EndPoint> m_connections = new List<EndPoint>();

        public ConnectionPoint(Node container) : this(container, Position.Center) { }

        public ConnectionPoint(Node container, Position position)
        {
            Container = container;
            Position = position;
            ConnectionsLimit = int.MaxValue;
            ConnectionPointType = ConnectionPointType.IncomingOutgoing;
            FillStyle = new FillStyle(Color.White);
            LineStyle = new LineStyle();
            Size = 6;
        }

        public Node Container { get; internal set; }
        public IList<EndPoint> Connections { get { return m_connections; } }
        public Position Position { get; set; }
        /// <summary>Offset from the node's top left corner, in node coordinates, when Position is Custom.</summary>
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public ConnectionPointType ConnectionPointType { get; set; }
        public ConnectionPointSize ConnectionPointSize { get; set; }
        public int ConnectionsLimit { get; set; }
        public FillStyle FillStyle { get; set; }
        public LineStyle LineStyle { get; set; }
        public int Size { get; set; }
        public PortVisualType VisualType { get; set; }
        public bool Visible { get; set; } = true;

        /// <summary>The port's location in model coordinates.</summary>
        public virtual PointF GetPosition()
        {
            SizeF s = Container.Size;
            float x, y;
            switch (Position)
            {
                case Position.Custom: x = OffsetX; y = OffsetY; break;
                default:
                    int i = (int)Position;
                    x = s.Width * (i % 3) / 2f;
                    y = s.Height * (i / 3) / 2f;
                    break;
            }
            return Container.ConvertToModelCoordinates(new PointF(x, y));
        }

        /// <summary>A small square around the port, in model coordinates.</summary>
        public GraphicsPath GraphicsPath
        {
            get
            {
                PointF p = GetPosition();
                var path = new GraphicsPath();
                path.AddRectangle(new RectangleF(p.X - Size / 2f, p.Y - Size / 2f, Size, Size));
                return path;
            }
        }

        /// <summary>Attaches the end point, moving it off any other port; false when the port is full.</summary>
        public bool TryConnect(EndPoint endPoint)
        {
            if (endPoint == null || m_connections.Contains(endPoint))
                return endPoint != null;
            if (m_connections.Count >= ConnectionsLimit)
                return false;
            if (endPoint.Port != null)
                endPoint.Port.Disconnect(endPoint);
            m_connections.Add(endPoint);
            endPoint.Port = this;
            return true;
        }

        public void Disconnect(EndPoint endPoint)
        {
            if (endPoint != null && m_connections.Remove(endPoint))
            {
                endPoint.Location = GetPosition();
                endPoint.Port = null;
            }
        }

        public virtual void Draw(Graphics gfx)
        {
            if (!Visible)
                return;
            using (GraphicsPath path = GraphicsPath)
            using (Brush b = FillStyle.CreateBrush(gfx, path.GetBounds()))
            using (Pen pen = LineStyle.CreatePen())
            {
                gfx.FillPath(b, path);
                gfx.DrawPath(pen, path);
            }
        }
    }

    /// <summary>The port at a node's center.</summary>
    [Serializable]
    public class CentralPort : ConnectionPoint
    {
        public CentralPort(Node container) : base(container, Position.Center) { }

        /// <summary>Whether the central port is drawn with the node's other ports.</summary>
        public bool DrawCentralPort { get; set; }

        public override void Draw(Graphics gfx)
        {
            if (DrawCentralPort)
                base.Draw(gfx);
        }
    }

    [Serializable]
    public class PortCollection : CollectionBase
    {
        public ConnectionPoint this[int index] { get { return (ConnectionPoint)List[index]; } }
        public int Add(ConnectionPoint port) { return List.Add(port); }
        public void Remove(ConnectionPoint port) { List.Remove(port); }
        public bool Contains(ConnectionPoint port) { return List.Contains(port); }
    }

    /// <summary>One end of a link; it follows the port it is connected to.</summary>
    [Serializable]
    public class EndPoint
    {
        private PointF m_location;

        public EndPoint(Node container, bool isTail, PointF location)
        {
            Container = container;
            IsTail = isTail;
            m_location = location;
            AllowMoveX = AllowMoveY = true;
            MeasureUnit = MeasureUnits.Pixel;
        }

        public Node Container { get; internal set; }
        public bool IsTail { get; }
        public ConnectionPoint Port { get; internal set; }
        public bool AllowMoveX { get; set; }
        public bool AllowMoveY { get; set; }
        public MeasureUnits MeasureUnit { get; set; }

        /// <summary>Model location: the connected port's position, or where the end was left.</summary>
        public PointF Location
        {
            get { return Port != null ? Port.GetPosition() : m_location; }
            set { m_location = value; }
        }
    }

    public interface IEndPointContainer
    {
        EndPoint TailEndPoint { get; }
        EndPoint HeadEndPoint { get; }
    }

    /// <summary>An arrow or other mark drawn at an end of a line.</summary>
    [Serializable]
    public class Decorator
    {
        public Decorator() { Size = new SizeF(8, 8); FillStyle = new FillStyle(Color.Black); LineStyle = new LineStyle(); MeasureUnit = MeasureUnits.Pixel; }

        public DecoratorShape DecoratorShape { get; set; }
        public SizeF Size { get; set; }
        public FillStyle FillStyle { get; set; }
        public LineStyle LineStyle { get; set; }
        public MeasureUnits MeasureUnit { get; set; }

        /// <summary>Draws the mark at <paramref name="tip"/>, pointing away from <paramref name="from"/>.</summary>
        public void Draw(Graphics gfx, PointF from, PointF tip)
        {
            // Every shape but None is drawn as the same triangle here, unlike the diagram library,
            // which gives Circle, Diamond and each arrow kind its own outline.
            if (DecoratorShape == DecoratorShape.None)
                return;
            float len = Geometry.Distance(from, tip);
            if (len == 0)
                return;
            float ux = (tip.X - from.X) / len, uy = (tip.Y - from.Y) / len;
            float w = MeasureUnitsConverter.ToPixelX(Size.Width, MeasureUnit), h = MeasureUnitsConverter.ToPixelY(Size.Height, MeasureUnit) / 2f;
            var bx = new PointF(tip.X - ux * w, tip.Y - uy * w);
            PointF[] tri = { tip, new PointF(bx.X - uy * h, bx.Y + ux * h), new PointF(bx.X + uy * h, bx.Y - ux * h) };
            using (Brush b = FillStyle.CreateBrush(gfx, Geometry.Bounds(tri)))
                gfx.FillPolygon(b, tri);
            using (Pen pen = LineStyle.CreatePen())
                gfx.DrawPolygon(pen, tri);
        }
    }

    /// <summary>A path with end points and decorators whose first and last vertices follow the end points.</summary>
    [Serializable]
    public abstract class LineBase : PathNode, IEndPointContainer
    {
        private EndPoint m_tail;
        private EndPoint m_head;

        protected LineBase(PointF[] points) : base(points)
        {
            m_tail = new EndPoint(this, true, points[0]);
            m_head = new EndPoint(this, false, points[points.Length - 1]);
            HeadDecorator = new Decorator();
            TailDecorator = new Decorator();
            EditStyle.DefaultHandleEditMode = HandleEditMode.ResizingHandles;
        }

        protected LineBase(LineBase src) : base(src)
        {
            m_tail = new EndPoint(this, true, src.m_tail.Location);
            m_head = new EndPoint(this, false, src.m_head.Location);
            HeadDecorator = Copy(src.HeadDecorator);
            TailDecorator = Copy(src.TailDecorator);
        }

        public EndPoint TailEndPoint { get { return m_tail; } }
        public EndPoint HeadEndPoint { get { return m_head; } }
        public Decorator HeadDecorator { get; set; }
        public Decorator TailDecorator { get; set; }

        protected override List<PointF> Points
        {
            get
            {
                if (m_points.Count > 0)
                {
                    if (m_tail.Port != null) m_points[0] = m_tail.Location;
                    if (m_head.Port != null) m_points[m_points.Count - 1] = m_head.Location;
                }
                return m_points;
            }
        }

        public override PointF PinPoint
        {
            get { return base.PinPoint; }
            set
            {
                base.PinPoint = value;
                m_tail.Location = m_points[0];
                m_head.Location = m_points[m_points.Count - 1];
            }
        }

        protected override void DrawDecorations(Graphics gfx)
        {
            List<PointF> pts = Points;
            if (pts.Count < 2)
                return;
            HeadDecorator?.Draw(gfx, pts[pts.Count - 2], pts[pts.Count - 1]);
            TailDecorator?.Draw(gfx, pts[1], pts[0]);
        }
    }

    /// <summary>A plain line between two end points.</summary>
    [Serializable]
    public class Line : LineBase
    {
        public Line(PointF tail, PointF head) : base(new[] { tail, head }) { }

        /// <summary>A copy of a line, such as the connector template of a palette.</summary>
        public Line(Line src) : base(src) { }

        public override object Clone() { return new Line(this); }
    }

    [Serializable]
    public abstract class ConnectorBase : LineBase
    {
        protected ConnectorBase(PointF[] points) : base(points) { }
        protected ConnectorBase(ConnectorBase src) : base(src)
        {
            LineRoutingEnabled = src.LineRoutingEnabled;
            LineBridgingEnabled = src.LineBridgingEnabled;
            BridgeStyle = src.BridgeStyle;
            HeadingDistance = src.HeadingDistance;
            HeadingHead = src.HeadingHead;
            HeadingTail = src.HeadingTail;
        }

        /// <summary>
        /// Routing and bridging settings are only stored and copied in this stub, so no connector
        /// is routed round nodes or bridged where it crosses another, as the diagram library does.
        /// </summary>
        public bool LineRoutingEnabled { get; set; }
        public bool LineBridgingEnabled { get; set; }
        public BridgeStyle BridgeStyle { get; set; }
        public float HeadingDistance { get; set; }
        public CompassHeading HeadingHead { get; set; }
        public CompassHeading HeadingTail { get; set; }
    }

    [Serializable]
    public class LineConnector : ConnectorBase
    {
        public LineConnector(PointF tail, PointF head) : base(new[] { tail, head }) { }
        protected LineConnector(LineConnector src) : base(src) { }
        public override object Clone() { return new LineConnector(this); }
    }

    [Serializable]
    public class PolyLineConnector : ConnectorBase
    {
        public PolyLineConnector(PointF[] points) : base(points) { }
        protected PolyLineConnector(PolyLineConnector src) : base(src) { }
        public override object Clone() { return new PolyLineConnector(this); }
    }

    /// <summary>A connector drawn with horizontal and vertical segments only.</summary>
    [Serializable]
    public class OrthogonalConnector : ConnectorBase
    {
        public OrthogonalConnector(PointF tail, PointF head) : base(new[] { tail, head }) { }
        protected OrthogonalConnector(OrthogonalConnector src) : base(src) { MoveConnectedSegments = src.MoveConnectedSegments; }

        public bool MoveConnectedSegments { get; set; }

        protected override GraphicsPath CreatePath()
        {
            var path = new GraphicsPath();
            List<PointF> pts = Points;
            if (pts.Count < 2)
                return path;
            var route = new List<PointF> { pts[0] };
            for (int i = 1; i < pts.Count; i++)
            {
                PointF a = route[route.Count - 1], b = pts[i];
                if (a.X != b.X && a.Y != b.Y)
                    route.Add(new PointF(b.X, a.Y));
                route.Add(b);
            }
            path.AddLines(route.ToArray());
            return path;
        }

        public override object Clone() { return new OrthogonalConnector(this); }
    }
}
