// Stand-in for the diagram base library's saved forms: the diagram document (model and view settings),
// the symbol palette (a model of ready-made nodes with their icons), the binder that maps older saved
// type names to the current ones, and the layout managers that place nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram
{
    [Serializable]
    public class DiagramDocument
    {
        public DiagramDocument(Model model, View view)
        {
            Model = model;
            ViewInfo = view != null ? view.ViewInfo : new ViewInfo();
        }

        public Model Model { get; private set; }
        public ViewInfo ViewInfo { get; private set; }
    }

    /// <summary>A named set of nodes offered for dropping onto diagrams, with an icon per node.</summary>
    [Serializable]
    public class SymbolPalette : Model
    {
        [NonSerialized] private ImageList m_largeImages;
        [NonSerialized] private ImageList m_smallImages;

        public SymbolPalette() { Name = "Palette"; }
        public SymbolPalette(string name) { Name = name; }

        /// <summary>32 by 32 icons of the nodes, in node order.</summary>
        public ImageList LargeImageList
        {
            get
            {
                if (m_largeImages == null)
                    m_largeImages = CreateIcons(32);
                return m_largeImages;
            }
        }

        public ImageList SmallImageList
        {
            get { return m_smallImages ?? (m_smallImages = CreateIcons(16)); }
        }

        public void RecreateIcons()
        {
            m_largeImages = CreateIcons(32);
            m_smallImages = CreateIcons(16);
        }

        public void UpdateIcons() { RecreateIcons(); }

        private ImageList CreateIcons(int size)
        {
            var list = new ImageList { ImageSize = new Size(size, size), ColorDepth = ColorDepth.Depth32Bit };
            foreach (Node node in Nodes)
                list.Images.Add(DrawIcon(node, size));
            return list;
        }

        /// <summary>The node drawn to fit a square of <paramref name="size"/> pixels.</summary>
        public static Bitmap DrawIcon(Node node, int size)
        {
            var bmp = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                RectangleF b = HandlesHitTesting.GetRefreshRectangle(node);
                float scale = Math.Min(size / Math.Max(1f, b.Width), size / Math.Max(1f, b.Height));
                g.ScaleTransform(scale, scale);
                g.TranslateTransform(-b.X, -b.Y);
                node.Draw(g);
            }
            return bmp;
        }
    }

    /// <summary>Resolves saved type names, whatever assembly version they name, to the loaded diagram types.</summary>
    public class OldToNewDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type t = typeof(Model).Assembly.GetType(typeName);
            if (t != null)
                return t;
            string simple = assemblyName == null ? null : assemblyName.Split(',')[0].Trim();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                if (simple == null || asm.GetName().Name == simple)
                {
                    t = asm.GetType(typeName);
                    if (t != null)
                        return t;
                }
            return Type.GetType(typeName + (assemblyName != null ? ", " + assemblyName : string.Empty));
        }
    }

    /// <summary>Places the model's nodes; UpdateLayout moves them and raises LayoutUpdated.</summary>
    public class LayoutManager
    {
        public LayoutManager() { HorizontalSpacing = 40; VerticalSpacing = 40; }

        public Model Model { get; set; }
        public float HorizontalSpacing { get; set; }
        public float VerticalSpacing { get; set; }
        public event EventHandler LayoutUpdated;

        /// <summary>Nodes that are not links.</summary>
        protected List<Node> Shapes()
        {
            var list = new List<Node>();
            if (Model != null)
                foreach (Node n in Model.Nodes)
                    if (!(n is IEndPointContainer))
                        list.Add(n);
            return list;
        }

        /// <summary>Levels of nodes following links from nodes nothing enters.</summary>
        protected List<List<Node>> Levels()
        {
            List<Node> shapes = Shapes();
            var level = new Dictionary<Node, int>();
            var queue = new Queue<Node>();
            foreach (Node n in shapes)
                if (n.EdgesEntering.Count == 0) { level[n] = 0; queue.Enqueue(n); }
            while (queue.Count > 0)
            {
                Node n = queue.Dequeue();
                foreach (Node link in n.EdgesLeaving)
                {
                    ConnectionPoint port = ((IEndPointContainer)link).HeadEndPoint.Port;
                    Node child = port?.Container;
                    if (child != null && shapes.Contains(child) && !level.ContainsKey(child))
                    {
                        level[child] = level[n] + 1;
                        queue.Enqueue(child);
                    }
                }
            }
            var result = new List<List<Node>>();
            foreach (Node n in shapes)
            {
                int l;
                if (!level.TryGetValue(n, out l))
                    l = 0;
                while (result.Count <= l)
                    result.Add(new List<Node>());
                result[l].Add(n);
            }
            return result;
        }

        protected void Place(Node n, float left, float top)
        {
            RectangleF b = n.BoundingRectangle;
            n.Translate(left - b.Left, top - b.Top);
        }

        public virtual bool UpdateLayout(object contextInfo)
        {
            if (Model == null)
                return false;
            float top = VerticalSpacing;
            foreach (List<Node> row in Levels())
            {
                float left = HorizontalSpacing, height = 0;
                foreach (Node n in row)
                {
                    Place(n, left, top);
                    left += n.BoundingRectangle.Width + HorizontalSpacing;
                    height = Math.Max(height, n.BoundingRectangle.Height);
                }
                top += height + VerticalSpacing;
            }
            OnLayoutUpdated();
            return true;
        }

        protected void OnLayoutUpdated() { LayoutUpdated?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Places the nodes in rows of a table.</summary>
    public class TableLayoutManager : LayoutManager
    {
        public int MaxColumns { get; set; } = 4;

        public override bool UpdateLayout(object contextInfo)
        {
            if (Model == null)
                return false;
            List<Node> shapes = Shapes();
            float top = VerticalSpacing;
            for (int i = 0; i < shapes.Count; i += MaxColumns)
            {
                float left = HorizontalSpacing, height = 0;
                for (int j = i; j < Math.Min(shapes.Count, i + MaxColumns); j++)
                {
                    Place(shapes[j], left, top);
                    left += shapes[j].BoundingRectangle.Width + HorizontalSpacing;
                    height = Math.Max(height, shapes[j].BoundingRectangle.Height);
                }
                top += height + VerticalSpacing;
            }
            OnLayoutUpdated();
            return true;
        }
    }

    /// <summary>Places linked nodes level by level, parents above children.</summary>
    public class DirectedTreeLayoutManager : LayoutManager { }

    /// <summary>
    /// Only the base layout runs here, one row per link level. The library's hierarchic layout uses
    /// its own placement algorithm.
    /// </summary>
    public class HierarchicLayoutManager : LayoutManager { }

    /// <summary>Places the nodes of each level on a circle around the first level.</summary>
    public class RadialTreeLayoutManager : LayoutManager
    {
        public override bool UpdateLayout(object contextInfo)
        {
            if (Model == null)
                return false;
            List<List<Node>> levels = Levels();
            float radius = 0, cx = 0, cy = 0;
            foreach (List<Node> level in levels)
                radius += Math.Max(HorizontalSpacing, VerticalSpacing) + 40;
            cx = cy = radius + HorizontalSpacing;
            for (int l = 0; l < levels.Count; l++)
            {
                float r = l * (Math.Max(HorizontalSpacing, VerticalSpacing) + 40);
                for (int i = 0; i < levels[l].Count; i++)
                {
                    double a = 2 * Math.PI * i / levels[l].Count;
                    Node n = levels[l][i];
                    RectangleF b = n.BoundingRectangle;
                    Place(n, cx + (float)(r * Math.Cos(a)) - b.Width / 2f, cy + (float)(r * Math.Sin(a)) - b.Height / 2f);
                }
            }
            OnLayoutUpdated();
            return true;
        }
    }

    /// <summary>
    /// This stub places nodes on the radial rings it inherits. The library's symmetric layout is a
    /// spring-based placement with its own spring settings.
    /// </summary>
    public class SymmetricLayoutManager : RadialTreeLayoutManager { }
}
