// Stand-in for the diagram base library's document model: the node collection in drawing order, layers,
// document size and styles, the event sink that reports changes, and the history, link and bridge
// managers that callers bracket their edits with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Diagram
{
    /// <summary>Nodes in drawing order, reachable by index or by name.</summary>
    [Serializable]
    public class NodeCollection : IEnumerable, ICollection, ICloneable
    {
        protected ArrayList m_items = new ArrayList();

        public int Count { get { return m_items.Count; } }
        public Node this[int index] { get { return (Node)m_items[index]; } }

        /// <summary>The node with this name, or null.</summary>
        public Node this[string name]
        {
            get
            {
                foreach (Node n in m_items)
                    if (n.Name == name)
                        return n;
                return null;
            }
        }

        public Node First { get { return m_items.Count > 0 ? (Node)m_items[0] : null; } }
        public Node Last { get { return m_items.Count > 0 ? (Node)m_items[m_items.Count - 1] : null; } }

        public virtual int Add(Node node) { return m_items.Add(node); }

        public void AddRange(IEnumerable nodes)
        {
            foreach (Node n in new ArrayList(nodes as ICollection ?? ToList(nodes)))
                Add(n);
        }

        private static ArrayList ToList(IEnumerable e) { var l = new ArrayList(); foreach (object o in e) l.Add(o); return l; }

        public virtual void Insert(int index, Node node) { m_items.Insert(Math.Max(0, Math.Min(index, m_items.Count)), node); }
        public virtual void Remove(Node node) { m_items.Remove(node); }

        public void Remove(NodeCollection nodes)
        {
            foreach (Node n in new ArrayList(nodes.m_items))
                Remove(n);
        }

        public virtual void Clear() { m_items.Clear(); }
        public bool Contains(Node node) { return m_items.Contains(node); }
        public int IndexOf(Node node) { return m_items.IndexOf(node); }

        internal void Move(Node node, int index)
        {
            m_items.Remove(node);
            m_items.Insert(Math.Max(0, Math.Min(index, m_items.Count)), node);
        }

        /// <summary>A collection of copies of the nodes.</summary>
        public virtual object Clone()
        {
            var copy = new NodeCollection();
            foreach (Node n in m_items)
                copy.m_items.Add(n.Clone());
            return copy;
        }

        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
        public void CopyTo(Array array, int index) { m_items.CopyTo(array, index); }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return m_items.SyncRoot; } }
    }

    [Serializable]
    public class Layer
    {
        public Layer() { Name = string.Empty; Enabled = Visible = true; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
    }

    [Serializable]
    public class LayerCollection : CollectionBase
    {
        public Layer this[int index] { get { return (Layer)List[index]; } }
        public int Add(Layer layer) { return List.Add(layer); }
        public void Remove(Layer layer) { List.Remove(layer); }
    }

    /// <summary>Width and height of the document in the model's measure unit.</summary>
    [Serializable]
    public class PageSize
    {
        public PageSize(float width, float height) { Width = width; Height = height; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public MeasureUnits Unit { get; private set; }

        public void SetSize(float width, float height, MeasureUnits unit) { Width = width; Height = height; Unit = unit; }
        public SizeF GetSize(MeasureUnits unit) { return MeasureUnitsConverter.Convert(new SizeF(Width, Height), Unit, unit); }
    }

    /// <summary>The diagram document: nodes, layers, document size and background.</summary>
    [Serializable]
    public class Model : ICompositeNode, IZOrderHost, IDisposable
    {
        private readonly NodeCollection m_nodes = new NodeCollection();
        private readonly Dictionary<string, int> m_nameCounters = new Dictionary<string, int>();
        private int m_updateDepth;

        public Model()
        {
            Name = "Model";
            MeasurementUnits = MeasureUnits.Pixel;
            DocumentSize = new PageSize(800, 600);
            BackgroundStyle = new FillStyle(Color.White);
            LineStyle = new LineStyle { LineWidth = 0 };
            ShadowStyle = new ShadowStyle();
            RenderingStyle = new RenderingStyle();
            Layers = new LayerCollection();
            EventSink = new EventSink();
            HistoryManager = new HistoryManager();
            LinkManager = new LinkManager();
            BridgeManager = new BridgeManager();
            MinimumSize = SizeF.Empty;
        }

        public string Name { get; set; }
        ICompositeNode INode.Parent { get { return null; } }
        public NodeCollection Nodes { get { return m_nodes; } }
        NodeCollection IZOrderHost.ChildNodes { get { return m_nodes; } }
        public int ChildCount { get { return m_nodes.Count; } }
        public Node GetChild(int index) { return m_nodes[index]; }
        public LayerCollection Layers { get; private set; }
        public PageSize DocumentSize { get; private set; }
        public MeasureUnits MeasurementUnits { get; set; }
        public FillStyle BackgroundStyle { get; private set; }
        public LineStyle LineStyle { get; private set; }
        public ShadowStyle ShadowStyle { get; private set; }
        public RenderingStyle RenderingStyle { get; private set; }
        public EventSink EventSink { get; private set; }
        public HistoryManager HistoryManager { get; private set; }
        public LinkManager LinkManager { get; private set; }
        public BridgeManager BridgeManager { get; private set; }
        public bool Modified { get; set; }
        public bool BoundaryConstraintsEnabled { get; set; }
        public bool LineBridgingEnabled { get; set; }

        private bool m_sizeToContent;
        public bool SizeToContent
        {
            get { return m_sizeToContent; }
            set { m_sizeToContent = value; EventSink.RaisePropertyChanged(this, DPN.SizeToContent); }
        }

        private SizeF m_minimumSize;
        public SizeF MinimumSize
        {
            get { return m_minimumSize; }
            set { m_minimumSize = value; EventSink?.RaisePropertyChanged(this, DPN.MinimumSize); }
        }

        public void BeginUpdate() { m_updateDepth++; }
        public void EndUpdate() { if (m_updateDepth > 0) m_updateDepth--; }

        /// <summary>Adds the node on top, giving it a name unique in the model.</summary>
        public virtual int AppendChild(Node child)
        {
            if (child == null)
                throw new ArgumentNullException("child");
            child.Name = UniqueName(child);
            child.Parent = this;
            int index = m_nodes.Add(child);
            Changed(CollectionExChangeType.ItemAdded, child);
            return index;
        }

        public void AppendChildren(NodeCollection children, out int count)
        {
            count = 0;
            foreach (Node n in children)
            {
                AppendChild(n);
                count++;
            }
        }

        public virtual void InsertChild(Node child, int index)
        {
            child.Name = UniqueName(child);
            child.Parent = this;
            m_nodes.Insert(index, child);
            Changed(CollectionExChangeType.ItemAdded, child);
        }

        /// <summary>Removes the node and detaches the links connected to it.</summary>
        public virtual void RemoveChild(Node child)
        {
            if (child == null || !m_nodes.Contains(child))
                return;
            m_nodes.Remove(child);
            child.Parent = null;
            foreach (ConnectionPoint port in new ArrayList(child.Ports))
                foreach (EndPoint ep in new List<EndPoint>(port.Connections))
                    port.Disconnect(ep);
            if (child is IEndPointContainer link)
            {
                link.TailEndPoint.Port?.Disconnect(link.TailEndPoint);
                link.HeadEndPoint.Port?.Disconnect(link.HeadEndPoint);
            }
            Changed(CollectionExChangeType.ItemRemoved, child);
        }

        public void RemoveRange(NodeCollection nodes)
        {
            foreach (Node n in new ArrayList(nodes as ICollection))
                RemoveChild(n);
        }

        public void SendToBack(Node node)
        {
            if (m_nodes.Contains(node))
                m_nodes.Move(node, 0);
        }

        public void BringToFront(Node node)
        {
            if (m_nodes.Contains(node))
                m_nodes.Move(node, m_nodes.Count);
        }

        /// <summary>The node with this name at the top level of the model, or null.</summary>
        public Node GetChildByName(string name)
        {
            return m_nodes[name];
        }

        /// <summary>Finds a node by its dotted full name below <paramref name="parent"/>.</summary>
        public Node GetChildByFullName(ICompositeNode parent, string fullName)
        {
            if (parent == null || fullName == null)
                return null;
            for (int i = 0; i < parent.ChildCount; i++)
            {
                Node n = parent.GetChild(i);
                if (n.FullName == fullName)
                    return n;
                if (n is ICompositeNode c && fullName.StartsWith(n.FullName + "."))
                    return GetChildByFullName(c, fullName);
            }
            return null;
        }

        /// <summary>The bounds of the document in the model's measure unit.</summary>
        public RectangleF GetBoundingRect()
        {
            return new RectangleF(PointF.Empty, DocumentSize.GetSize(MeasurementUnits));
        }

        /// <summary>Renames nodes so that no two nodes in the model share a name.</summary>
        public void RegenerateUniqueNames()
        {
            var seen = new HashSet<string>();
            foreach (Node n in m_nodes)
            {
                if (string.IsNullOrEmpty(n.Name) || !seen.Add(n.Name))
                {
                    n.Name = NextName(string.IsNullOrEmpty(n.Name) ? n.GetType().Name : n.Name, seen);
                    seen.Add(n.Name);
                }
            }
        }

        /// <summary>Walks the nodes once each; bitmaps need no preparation here.</summary>
        public void CheckUseBitmap(ICompositeNode parent, Hashtable visited)
        {
            for (int i = 0; i < parent.ChildCount; i++)
            {
                Node n = parent.GetChild(i);
                if (visited.ContainsKey(n))
                    continue;
                visited[n] = true;
                if (n is ICompositeNode c)
                    CheckUseBitmap(c, visited);
            }
        }

        private string UniqueName(Node child)
        {
            var names = new HashSet<string>();
            foreach (Node n in m_nodes)
                if (n != child)
                    names.Add(n.Name);
            string name = child.Name;
            if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                return name;
            return NextName(string.IsNullOrEmpty(name) ? child.GetType().Name : name, names);
        }

        private string NextName(string baseName, HashSet<string> taken)
        {
            int n;
            m_nameCounters.TryGetValue(baseName, out n);
            string candidate;
            do
            {
                n++;
                candidate = baseName + n;
            } while (taken.Contains(candidate));
            m_nameCounters[baseName] = n;
            return candidate;
        }

        private void Changed(CollectionExChangeType type, Node node)
        {
            Modified = true;
            EventSink.RaiseNodeCollectionChanged(new CollectionExEventArgs(this, type, new[] { node }));
        }

        public void Dispose()
        {
        }
    }
}
