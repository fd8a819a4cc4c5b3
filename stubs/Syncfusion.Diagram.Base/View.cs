// Stand-in for the diagram base library's view side: the view (magnification, origin, selection, grid,
// handle drawing), hit testing, the controller's z-order and grouping commands, and the service
// reference link between a view and the control that hosts it.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Syncfusion.Windows.Forms.Diagram
{
    public interface IServiceReferenceProvider
    {
        object ProvideServiceReference(RuntimeTypeHandle typeHandle);
    }

    /// <summary>The selected nodes of a view.</summary>
    [Serializable]
    public class SelectionList : NodeCollection
    {
        public View Owner { get; set; }

        /// <summary>The selected nodes, for keeping the selection across requests.</summary>
        public ArrayList Members
        {
            get { return m_items; }
            set { m_items = value ?? new ArrayList(); }
        }

        public override int Add(Node node)
        {
            if (node == null || Contains(node))
                return IndexOf(node);
            return base.Add(node);
        }
    }

    [Serializable]
    public class Grid
    {
        public Grid() { HorizontalSpacing = VerticalSpacing = 10; MeasureUnit = MeasureUnits.Pixel; Color = Color.LightGray; }

        public bool Visible { get; set; }
        public float HorizontalSpacing { get; set; }
        public float VerticalSpacing { get; set; }
        public MeasureUnits MeasureUnit { get; set; }
        public bool SnapToGrid { get; set; }
        public Color Color { get; set; }

        public void Draw(Graphics gfx, RectangleF bounds)
        {
            using (new PageScaleScope(gfx))
            {
                float dx = MeasureUnitsConverter.ToPixelX(HorizontalSpacing, MeasureUnit), dy = MeasureUnitsConverter.ToPixelY(VerticalSpacing, MeasureUnit);
                if (dx <= 0 || dy <= 0)
                    return;
                using (var pen = new Pen(Color))
                {
                    for (float x = bounds.Left; x <= bounds.Right; x += dx)
                        gfx.DrawLine(pen, x, bounds.Top, x, bounds.Bottom);
                    for (float y = bounds.Top; y <= bounds.Bottom; y += dy)
                        gfx.DrawLine(pen, bounds.Left, y, bounds.Right, y);
                }
            }
        }
    }

    /// <summary>Draws selection, vertex and end point handles.</summary>
    [Serializable]
    public class HandleRenderer
    {
        public HandleRenderer() { HandleColor = Color.White; HandleDisabledColor = Color.Gray; HandleOutlineColor = Color.Black; }

        public Color HandleColor { get; set; }
        public Color HandleDisabledColor { get; set; }
        public Color HandleOutlineColor { get; set; }

        public static void DrawVertexHandle(Graphics gfx, Brush brush, Pen pen, PointF center)
        {
            using (new PageScaleScope(gfx))
            {
                float s = CommonUsedValues.VERTEX_HANDLE_SIZE;
                var r = new RectangleF(center.X - s / 2f, center.Y - s / 2f, s, s);
                gfx.FillRectangle(brush, r);
                gfx.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
        }

        public virtual void OnDrawVertexHandleShape(Graphics gfx, Brush brush, Pen pen, PointF center)
        {
            DrawVertexHandle(gfx, brush, pen, center);
        }

        private void Handle(Graphics gfx, PointF center, int size)
        {
            using (var brush = new SolidBrush(HandleColor))
            using (var pen = new Pen(HandleOutlineColor))
            {
                var r = new RectangleF(center.X - size / 2f, center.Y - size / 2f, size, size);
                gfx.FillRectangle(brush, r);
                gfx.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
        }

        public virtual void DrawVertexHandles(Graphics gfx, PathNode node)
        {
            using (new PageScaleScope(gfx))
            {
                if (node == null)
                    return;
                using (var brush = new SolidBrush(HandleColor))
                using (var pen = new Pen(HandleOutlineColor))
                    foreach (PointF p in node.GetPoints(false))
                        OnDrawVertexHandleShape(gfx, brush, pen, p);
            }
        }

        public virtual void DrawEndPoints(Graphics gfx, Node node)
        {
            if (node is IEndPointContainer c)
            {
                DrawEndPoint(gfx, c.TailEndPoint, c.TailEndPoint.Location);
                DrawEndPoint(gfx, c.HeadEndPoint, c.HeadEndPoint.Location);
            }
        }

        public virtual void DrawEndPoint(Graphics gfx, EndPoint endPoint, PointF center)
        {
            using (new PageScaleScope(gfx))
            {
                Handle(gfx, center, CommonUsedValues.RESIZE_HANDLE_SIZE);
            }
        }

        public virtual void OutlineBoundingRectangle(Graphics gfx, RectangleF bounds, Matrix matrix)
        {
            using (new PageScaleScope(gfx))
            {
                using (var pen = new Pen(HandleOutlineColor) { DashStyle = DashStyle.Dot })
                    gfx.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }

        public virtual void DrawSelectionHandles(Graphics gfx, Node node, RectangleF bounds, Matrix matrix, bool enabled)
        {
            using (new PageScaleScope(gfx))
            {
                for (int i = 0; i < 9; i++)
                    if (i != 4)
                        Handle(gfx, new PointF(bounds.X + bounds.Width * (i % 3) / 2f, bounds.Y + bounds.Height * (i / 3) / 2f), CommonUsedValues.RESIZE_HANDLE_SIZE);
            }
        }
    }

    /// <summary>Settings of a view saved with a document.</summary>
    [Serializable]
    public class ViewInfo
    {
        public float Magnification { get; set; } = 100f;
        public PointF Origin { get; set; }
        public Grid Grid { get; set; } = new Grid();
    }

    /// <summary>Shows a model at a magnification, with a selection.</summary>
    [Serializable]
    public class View : IDisposable
    {
        private Model m_model;
        private float m_magnification = 100f;
        private readonly SelectionList m_selection = new SelectionList();
        [NonSerialized] private IServiceReferenceProvider m_provider;

        public View()
        {
            m_selection.Owner = this;
            Grid = new Grid();
            HandleRenderer = new HandleRenderer();
            HandleSize = CommonUsedValues.RESIZE_HANDLE_SIZE;
        }

        public Model Model { get { return m_model; } set { m_model = value; } }
        public SelectionList SelectionList { get { return m_selection; } }
        public PointF Origin { get; set; }
        public Size Size { get; set; }
        public Grid Grid { get; set; }
        public HandleRenderer HandleRenderer { get; set; }
        public HandleRenderer CustomHandleRenderer { get; set; }
        public int HandleSize { get; set; }

        public float Magnification
        {
            get { return m_magnification; }
            set
            {
                float old = m_magnification;
                m_magnification = value;
                if (old != value && m_provider?.ProvideServiceReference(typeof(ViewerEventSink).TypeHandle) is ViewerEventSink sink)
                    sink.RaiseMagnificationChanged(new ViewMagnificationEventArgs(old, value));
            }
        }

        public ViewInfo ViewInfo
        {
            get { return new ViewInfo { Magnification = Magnification, Origin = Origin, Grid = Grid }; }
        }

        public void SetViewInfo(ViewInfo info)
        {
            if (info == null)
                return;
            m_magnification = info.Magnification;
            Origin = info.Origin;
            if (info.Grid != null)
                Grid = info.Grid;
        }

        /// <summary>Links the view to the control that hosts it (null to unlink).</summary>
        public void UpdateServiceReferences(IServiceReferenceProvider provider)
        {
            m_provider = provider;
        }

        /// <summary>Draws the document background and the nodes at 100%.</summary>
        public void ExportDiagramToGraphics(Graphics gfx)
        {
            if (m_model == null)
                return;
            RectangleF doc = m_model.GetBoundingRect();
            using (Brush b = m_model.BackgroundStyle.CreateBrush(gfx, doc))
                gfx.FillRectangle(b, doc);
            foreach (Node n in m_model.Nodes)
                n.Draw(gfx);
        }

        /// <summary>An image of the diagram: the whole document, or only the nodes' bounds when clipped.</summary>
        public Image ExportDiagramAsImage(bool clipModelBounds)
        {
            if (m_model == null)
                return null;
            RectangleF area = MeasureUnitsConverter.ToPixels(m_model.GetBoundingRect(), m_model.MeasurementUnits);
            if (clipModelBounds && m_model.Nodes.Count > 0)
                area = RenderingHelper.GetBoundingRectangle(m_model.Nodes, MeasureUnits.Pixel, false);
            var bmp = new Bitmap(Math.Max(1, (int)Math.Ceiling(area.Width)), Math.Max(1, (int)Math.Ceiling(area.Height)), PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = m_model.RenderingStyle.SmoothingMode;
                g.TranslateTransform(-area.X, -area.Y);
                ExportDiagramToGraphics(g);
            }
            return bmp;
        }

        public void Dispose()
        {
            m_provider = null;
        }
    }

    public static class HandlesHitTesting
    {
        /// <summary>The area a node paints: its bounds widened by its line and shadow.</summary>
        public static RectangleF GetRefreshRectangle(Node node)
        {
            RectangleF r = node.BoundingRectangle;
            float pad = (float)Math.Ceiling(MeasureUnitsConverter.ToPixelX(node.LineStyle.LineWidth, node.LineStyle.MeasureUnit) / 2f);
            r.Inflate(pad, pad);
            if (node.ShadowStyle.Visible)
            {
                r.Width += Math.Max(0, MeasureUnitsConverter.ToPixelX(node.ShadowStyle.OffsetX, node.ShadowStyle.MeasureUnit));
                r.Height += Math.Max(0, MeasureUnitsConverter.ToPixelY(node.ShadowStyle.OffsetY, node.ShadowStyle.MeasureUnit));
            }
            return r;
        }

        public static NodeCollection GetNodesIntersecting(NodeCollection nodes, RectangleF rect)
        {
            var result = new NodeCollection();
            foreach (Node n in nodes)
                if (n.BoundingRectangle.IntersectsWith(rect) || rect.Contains(n.BoundingRectangle))
                    result.Add(n);
            return result;
        }

        public static NodeCollection GetNodesContainedBy(NodeCollection nodes, RectangleF rect)
        {
            var result = new NodeCollection();
            foreach (Node n in nodes)
                if (rect.Contains(n.BoundingRectangle))
                    result.Add(n);
            return result;
        }

        /// <summary>Sets <paramref name="index"/> to the vertex within a handle's size of the point, if any.</summary>
        public static void GetVertexHandleAtPoint(PathNode node, PointF pt, ref int index)
        {
            PointF[] pts = node.GetPoints(false);
            for (int i = 0; i < pts.Length; i++)
                if (Geometry.Distance(pts[i], pt) <= CommonUsedValues.VERTEX_HANDLE_SIZE)
                {
                    index = i;
                    return;
                }
        }

        public static PointF GetPortPosition(ConnectionPoint port)
        {
            return port.GetPosition();
        }
    }

    public static class HitTestingHelper
    {
        /// <summary>
        /// The top-level nodes whose bounds contain the point, topmost first; links are tested against
        /// their segments. With <paramref name="visibleOnly"/> hidden nodes are left out.
        /// </summary>
        public static NodeCollection GetAllNodesAtPoint(Model model, PointF point, bool includeGroupChildren, bool visibleOnly)
        {
            var result = new NodeCollection();
            for (int i = model.Nodes.Count - 1; i >= 0; i--)
            {
                Node n = model.Nodes[i];
                if (visibleOnly && !n.Visible)
                    continue;
                // Nodes that are not open paths are hit by their bounding rectangle in this stub.
                // The library tests the point against the node's drawn shape, so points inside an
                // ellipse's bounds but outside the ellipse hit here and not there.
                bool hit = n is PathNode p && !(n is FilledPath) ? p.ContainsPoint(point) : n.BoundingRectangle.Contains(point);
                if (!hit)
                    continue;
                if (includeGroupChildren && n is Group g)
                    foreach (Node child in g.Nodes)
                        if (child.BoundingRectangle.Contains(point))
                            result.Add(child);
                result.Add(n);
            }
            return result;
        }
    }

    public static class RenderingHelper
    {
        /// <summary>The union of the nodes' bounds, in the given unit.</summary>
        public static RectangleF GetBoundingRectangle(NodeCollection nodes, MeasureUnits unit, bool relativeToParent)
        {
            RectangleF r = RectangleF.Empty;
            foreach (Node n in nodes)
            {
                RectangleF b = n.GetBoundingRectangle(unit, relativeToParent);
                r = r.IsEmpty ? b : RectangleF.Union(r, b);
            }
            return r;
        }
    }

    /// <summary>Commands on the view's selection; the hosting control fills m_document and m_view.</summary>
    public class Controller
    {
#pragma warning disable CS0649 // set by reflection
        private Model m_document;
        private View m_view;
#pragma warning restore CS0649

        public Model Model { get { return m_document; } }
        public View View { get { return m_view; } }

        private Node[] Selected()
        {
            var list = new ArrayList();
            if (m_view != null)
                foreach (Node n in m_view.SelectionList)
                    if (m_document.Nodes.Contains(n))
                        list.Add(n);
            return (Node[])list.ToArray(typeof(Node));
        }

        /// <summary>Replaces the selected top-level nodes by one group holding them.</summary>
        public void Group()
        {
            Node[] nodes = Selected();
            if (nodes.Length < 2)
                return;
            var group = new Group();
            foreach (Node n in nodes)
            {
                m_document.Nodes.Remove(n);
                group.AppendChild(n);
            }
            m_document.AppendChild(group);
            m_view.SelectionList.Clear();
            m_view.SelectionList.Add(group);
        }

        /// <summary>Puts the children of the selected groups back at the top level.</summary>
        public void UnGroup()
        {
            foreach (Node n in Selected())
            {
                if (!(n is Group g))
                    continue;
                m_document.RemoveChild(g);
                m_view.SelectionList.Remove(g);
                foreach (Node child in new ArrayList(g.Nodes))
                {
                    g.RemoveChild(child);
                    m_document.AppendChild(child);
                    m_view.SelectionList.Add(child);
                }
            }
        }

        public void BringToFront() { foreach (Node n in Selected()) m_document.BringToFront(n); }
        public void SendToBack() { Node[] s = Selected(); for (int i = s.Length - 1; i >= 0; i--) m_document.SendToBack(s[i]); }
        public void BringForward() { foreach (Node n in Selected()) n.ZOrder = n.ZOrder + 1; }
        public void SendBackward() { foreach (Node n in Selected()) n.ZOrder = Math.Max(0, n.ZOrder - 1); }
    }
}
