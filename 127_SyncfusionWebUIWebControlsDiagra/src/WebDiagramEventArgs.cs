using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Net;
using Syncfusion.Windows.Forms.Diagram;
using EndPoint = Syncfusion.Windows.Forms.Diagram.EndPoint;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Event Args for Web Diagram Control
    /// </summary>
    public class DiagramEventArgs : EventArgs
    {
        #region Fields
        /// <summary>
        /// Protected so derived event args can read the control; the base constructor already sets
        /// it, so reassigning it in subclasses changes nothing.
        /// </summary>
        protected DiagramWebControl m_oDiagramWeb = null;
        /// <summary>
        /// A value of -1 means "not supplied", but every constructor overwrites these defaults.
        /// </summary>
        private int m_nScrollLeft = -1;
        private int m_nScrollTop = -1;
        private int m_nMouseXInModel = -1;
        private int m_nMouseYInModel = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the web diagram</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="nMouseXInModel">XCoodinate of j mouse</param>
        /// <param name="nMouseYInModel">YCoodinate of the mouse</param>
        public DiagramEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int nMouseXInModel, int nMouseYInModel)
        {
            m_oDiagramWeb = oDiagramWeb;
            m_nScrollLeft = nScrollLeft;
            m_nScrollTop = nScrollTop;
            m_nMouseXInModel = nMouseXInModel;
            m_nMouseYInModel = nMouseYInModel;
        }
        #endregion

        #region Properties
        public DiagramWebControl DiagramWebControl
        {
            get { return m_oDiagramWeb; }
        }

        public int ScrollLeft
        {
            get { return m_nScrollLeft; }
        }

        public int ScrollTop
        {
            get { return m_nScrollTop; }
        }

        public int MouseXInModel
        {
            get { return m_nMouseXInModel; }
        }

        public int MouseYInModel
        {
            get { return m_nMouseYInModel; }
        }
        #endregion
    }

    /// <summary>
    /// For commands with a file name specified (open/save), return the arguments
    /// </summary>
    public class DocumentEventArgs : DiagramEventArgs
    {
        #region Fields
        private string m_sFileName = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the web diagram</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram.</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="sFileName">Model filename</param>
        public DocumentEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, string sFileName)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_sFileName = sFileName;
        }
        #endregion

        #region Properties
        public string FileName
        {
            get { return m_sFileName; }
        }
        #endregion
    }

    /// <summary>
    /// For some commands, return the arguments
    /// </summary>
    public class KeybEventArgs : DiagramEventArgs
    {
        #region Fields
        private bool m_bAltKey = false;
        private bool m_bCtrlKey = false;
        private bool m_bShiftKey = false;
        /// <summary>
        /// Stays -1 when no character key is involved; callers pass -1 for pure mouse events.
        /// </summary>
        private int m_nKeycode = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="KeybEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the web diagram</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeycode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        public KeybEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeycode)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_oDiagramWeb = oDiagramWeb;
            m_bAltKey = bAltKey;
            m_bCtrlKey = bCtrlKey;
            m_bShiftKey = bShiftKey;
            m_nKeycode = nKeycode;
        }
        #endregion

        #region Properties
        public bool AltKey
        {
            get { return m_bAltKey; }
        }

        public bool CtrlKey
        {
            get { return m_bCtrlKey; }
        }

        public bool ShiftKey
        {
            get { return m_bShiftKey; }
        }

        public int KeyCode
        {
            get { return m_nKeycode; }
        }
        #endregion
    }

    /// <summary>
    /// For some commands, return the arguments
    /// </summary>
    public class NodeEventArgs : KeybEventArgs
    {
        #region Fields

        private string m_sNodeName = string.Empty;
        private string m_sNodeFullName = string.Empty;

        private float m_nOffsetX = 0.0F;
        private float m_nOffsetY = 0.0F;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the web diagram</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram</param>
        /// <param name="nScrollTop">ScrollTop of the diagram.</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeyCode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        /// <param name="sNodeName">Name of the Node</param>
        /// <param name="sNodeFullName">Full name of the node</param>
        /// <param name="nOffsetX">offset width</param>
        /// <param name="nOffsetY">offset width</param>
        public NodeEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, float nOffsetX, float nOffsetY)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode)
        {
            // Node names arrive encoded from the browser and are decoded once here, so NodeName
            // and NodeFullName always hold decoded text.
            m_sNodeName = NodeCoding.Decode(sNodeName);
            m_sNodeFullName = NodeCoding.Decode(sNodeFullName);
            m_nOffsetX = nOffsetX;
            m_nOffsetY = nOffsetY;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the node.
        /// </summary>
        /// <value>The node.</value>
        public Node Node
        {
            // An empty full name means a top-level node looked up by its plain name; otherwise the
            // full name walks nested children from the model root.
            get
            {
                if (NodeFullName == string.Empty)
                    return m_oDiagramWeb.Model.Nodes[NodeName];
                return DiagramWebControl.Model.GetChildByFullName(DiagramWebControl.Model, NodeFullName);
            }
        }

        /// <summary>
        /// Gets the node under mouse.
        /// </summary>
        /// <value>The node under mouse.</value>
        public Node NodeUnderMouse
        {
            // A hit test at the model-space mouse point takes priority; the named node is only the
            // fallback when nothing lies under the cursor.
            get
            {
                Node node = null;
                // The two flags are passed to GetAllNodesAtPoint as given; the first node in the
                // returned collection is used.
                NodeCollection nodeCollAtPoints = HitTestingHelper.GetAllNodesAtPoint(this.DiagramWebControl.Model,
                                                                                     new PointF(this.MouseXInModel, this.MouseYInModel),
                                                                                     false, true);
                if (nodeCollAtPoints != null && nodeCollAtPoints.Count > 0)
                    node = nodeCollAtPoints.First;
                else
                    node = Node;

                return node;
            }
        }

        public string NodeName
        {
            get { return m_sNodeName; }
        }

        public string NodeFullName
        {
            get { return m_sNodeFullName; }
        }
        public float OffsetX
        {
            get { return m_nOffsetX; }
        }

        public float OffsetY
        {
            get { return m_nOffsetY; }
        }

        #endregion
    }

    /// <summary>
    /// For the NodeDrop event, return the arguments
    /// </summary>
    public class NodeDropEventArgs : NodeEventArgs
    {
        public NodeDropEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, float nOffsetX, float nOffsetY)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, nOffsetX, nOffsetY)
        {
        }
    }
    /// <summary>
    /// For the ChangeText event, return the arguments
    /// </summary>
    public class NodeChangeTextEventArgs : NodeEventArgs
    {
        #region Fields

        private string m_sNewText = string.Empty;
        private string m_sOldText = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeChangeTextEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="sNodeName">Name of the node</param>
        /// <param name="sNodeFullName">Full name of the Node</param>
        /// <param name="sNewText">New text value of the node</param>
        public NodeChangeTextEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, string sNodeName, string sNodeFullName, string sNewText)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, 0, 0, false, false, false, -1, sNodeName, sNodeFullName, 0, 0)
        {
            // The old text is read from the model during construction, before any handler applies
            // the new text, so it reflects the value before the change.
            TextNode tnode = this.Node as TextNode;
            if (tnode != null)
                m_sOldText = NodeCoding.Decode(tnode.Text);
            else
            {
                // Any node that is not a TextNode is treated as a RichTextNode; for a node of
                // neither type rtbnode is null and this throws.
                RichTextNode rtbnode = this.Node as RichTextNode;
                m_sOldText = NodeCoding.Decode(rtbnode.Text);
            }
            m_sNewText = NodeCoding.Decode(sNewText);
        }
        #endregion

        #region Properties

        public string NewText
        {
            get { return m_sNewText; }
        }

        public string OldText
        {
            get { return m_sOldText; }
        }
        #endregion
    }
    /// <summary>
    /// For the ResizeNode event, return the arguments
    /// </summary>
    public class NodeResizeEventArgs : NodeEventArgs
    {
        #region Fields
        protected int m_nNewWidth = -1;
        protected int m_nNewHeight = -1;
        /// <summary>
        /// BottomRight is only the field default; the constructor always overwrites it.
        /// </summary>
        protected ResizeCorner m_nResizeCorner = ResizeCorner.BottomRight;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeResizeEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeyCode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        /// <param name="sNodeName">Name of the Node</param>
        /// <param name="sNodeFullName">Full name of the node</param>
        /// <param name="nOffsetX">offset width</param>
        /// <param name="nOffsetY">offset width</param>
        /// <param name="nNewWidth">Width value of the node</param>
        /// <param name="nNewHeight">Height value of the node</param>
        /// <param name="nResizeCorner">Corner of the node where the resize starts</param>
        public NodeResizeEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, float nOffsetX, float nOffsetY, int nNewWidth, int nNewHeight, ResizeCorner nResizeCorner)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, nOffsetX, nOffsetY)
        {
            m_nNewWidth = nNewWidth;
            m_nNewHeight = nNewHeight;
            m_nResizeCorner = nResizeCorner;
        }

        #endregion
        #region Properties

        public ResizeCorner ResizeCorner
        {
            get { return m_nResizeCorner; }
        }
        public int NewWidth
        {
            get { return m_nNewWidth; }
        }

        public int NewHeight
        {
            get { return m_nNewHeight; }
        }
        #endregion
    }

    /// <summary>
    /// For the ToolDrop event, return the arguments
    /// </summary>
    public class ToolEventArgs : NodeEventArgs
    {

        #region Fields
        protected int m_nWidth = -1;
        protected int m_nHeight = -1;
        protected bool m_nIsConnector = false;
        protected bool m_bIsTailEndPoint = false;
        protected bool m_bIsHeadEndPoint = false;
        protected string m_sToolName = string.Empty;
        /// <summary>
        /// This hides NodeEventArgs.m_sNodeName; it holds the decoded name, and
        /// all model lookups in this class use it.
        /// </summary>
        protected string m_sNodeName = string.Empty;
        protected string m_sParentNodeName = string.Empty;
        protected string m_sChildNodeName = string.Empty;

        protected int m_nTailPortId = -1;
        protected int m_nHeadPortId = -1;

        #endregion

        #region Constructor

        public ToolEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, string sToolName, bool sTailEnd, bool sHeadEnd, string sTailNodeName, string sHeadNodeName, int sTailPortId, int sHeadPortId, int nWidth, int nHeight)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, nWidth, nHeight)
        {
            m_nWidth = nWidth;
            m_nHeight = nHeight;

            // The tail end attaches to the "parent" node and the head end to the "child" node;
            // both names are decoded like the node name.
            m_sParentNodeName = NodeCoding.Decode(sTailNodeName);
            m_nTailPortId = sTailPortId;

            m_sChildNodeName = NodeCoding.Decode(sHeadNodeName);
            m_nHeadPortId = sHeadPortId;
            m_bIsTailEndPoint = sTailEnd;
            m_bIsHeadEndPoint = sHeadEnd;
            m_sNodeName = NodeCoding.Decode(sNodeName);

            m_sToolName = sToolName;

            // The decoded node name is used for this lookup; the connector flag is
            // fixed at construction and does not follow later model changes.
            if (this.DiagramWebControl.Model.Nodes[m_sNodeName] is ConnectorBase ||
                this.DiagramWebControl.Model.Nodes[m_sNodeName] is BezierCurve ||
                this.DiagramWebControl.Model.Nodes[m_sNodeName] is SplineNode)
                m_nIsConnector = true;
            else
                m_nIsConnector = false;
        }
        #endregion

        #region Properties

        public string ToolName
        {
            get { return m_sToolName; }
        }

        public int NodeWidth
        {
            get { return m_nWidth; }
        }

        public int NodeHeight
        {
            get { return m_nHeight; }
        }

        public ConnectionPoint TailPort
        {
            get
            {
                ConnectionPoint cpTail = null;
                // Both a node name and a port id other than -1 are needed; otherwise the port is
                // null, not an error.
                if (m_sParentNodeName != string.Empty && m_nTailPortId != -1)
                    cpTail = (ConnectionPoint)(DiagramWebControl.Model.Nodes[m_sParentNodeName].Ports[m_nTailPortId]);
                return cpTail;
            }
        }

        public ConnectionPoint HeadPort
        {
            get
            {
                ConnectionPoint cpHead = null;
                if (m_sChildNodeName != string.Empty && m_nHeadPortId != -1)
                    cpHead = (ConnectionPoint)(DiagramWebControl.Model.Nodes[m_sChildNodeName].Ports[m_nHeadPortId]);
                return cpHead;
            }
        }

        public Node PortParentNode
        {
            get { return DiagramWebControl.Model.GetChildByName(m_sParentNodeName); }
        }

        public Node PortChildNode
        {
            get { return DiagramWebControl.Model.GetChildByName(m_sChildNodeName); }
        }

        public bool IsConnectorNode
        {
            get { return m_nIsConnector; }
        }

        public virtual IEndPointContainer EndPointContainer
        {
            get
            {
                // Returns null when the named node is missing or has no end points.
                if (this.DiagramWebControl.Model.Nodes[m_sNodeName] != null &&
                    this.DiagramWebControl.Model.Nodes[m_sNodeName] is IEndPointContainer)
                    return this.DiagramWebControl.Model.Nodes[m_sNodeName] as IEndPointContainer;
                return null;
            }
        }

        public bool IsTailEndPoint
        {
            get { return m_bIsTailEndPoint; }
        }

        public bool IsHeadEndPoint
        {
            get { return m_bIsHeadEndPoint; }
        }

        public EndPoint TailEndPoint
        {
            get
            {
                EndPoint endPoint = null;
                // When IsTailEndPoint is set but the node is not an IEndPointContainer,
                // EndPointContainer is null and this throws.
                if (IsTailEndPoint)
                    endPoint = EndPointContainer.TailEndPoint;
                return endPoint;
            }
        }

        public EndPoint HeadEndPoint
        {
            get
            {
                EndPoint endPoint = null;
                if (IsHeadEndPoint)
                    endPoint = EndPointContainer.HeadEndPoint;
                return endPoint;
            }
        }
        #endregion
    }

    /// <summary>
    /// For the UpdateStatus event, return the arguments
    /// </summary>
    public class NodeUpdateEventArgs : NodeEventArgs
    {
        #region Fields
        protected string m_sUserArguments;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeUpdateEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeyCode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        /// <param name="sNodeName">Name of the Node</param>
        /// <param name="sNodeFullName">Full name of the node</param>
        /// <param name="nOffsetX">offset width</param>
        /// <param name="nOffsetY">offset width</param>
        /// <param name="sUserArguments">Additional User Arguments for Path Edit, Bezier Edit, Curved Arrow Editor, Ellipse, Line, Path, Rectangle Editor, Spline Node</param>
        public NodeUpdateEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, int nOffsetX, int nOffsetY, string sUserArguments)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, nOffsetX, nOffsetY)
        {
            m_sUserArguments = sUserArguments;
        }
        #endregion

        #region Properties
        public string UserArguments
        {
            get { return m_sUserArguments; }
        }
        #endregion

    }

    /// <summary>
    /// For the NodeClick event, return the arguments
    /// </summary>
    public class NodeClickEventArgs : NodeEventArgs
    {
        #region Fields
        
        protected bool m_bIsTailEndPoint = false;
        protected bool m_bIsHeadEndPoint = false;
        protected bool m_bIsControlPoint = false;
        protected bool m_bIsPathPoint = false;

        protected int m_nControlPointId = -1;
        protected int m_nPathPointId = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeClickEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeyCode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        /// <param name="sNodeName">Name of the Node</param>
        /// <param name="sNodeFullName">Full name of the node</param>
        /// <param name="isTailEndPoint">True if it is tail point of the lines</param>
        /// <param name="isHeadEndPoint">True if it is head point of the lines</param>
        /// <param name="isControlPoint">True if it is control point of the curvelines</param>
        /// <param name="isPathPoint">True if it is path point of curvelines</param>
        /// <param name="nControlPointId">Control Point Id</param>
        /// <param name="nPathPointId">Path Point Id</param>
        public NodeClickEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, bool isTailEndPoint, bool isHeadEndPoint, bool isControlPoint, bool isPathPoint, int nControlPointId, int nPathPointId)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, 0, 0)
        {
            m_bIsTailEndPoint = isTailEndPoint;
            m_bIsHeadEndPoint = isHeadEndPoint;
            m_bIsControlPoint = isControlPoint;
            m_bIsPathPoint = isPathPoint;
            // The ids are only kept when their flag is set; otherwise they stay -1 whatever the
            // caller passed.
            if (isControlPoint) m_nControlPointId = nControlPointId;
            if (m_bIsPathPoint) m_nPathPointId = nPathPointId;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Null when the clicked node has no end points; EndPoint below depends on this being
        /// non-null.
        /// </summary>
        public virtual IEndPointContainer EndPointContainer
        {
            get { return this.Node as IEndPointContainer; }
        }

        public virtual PathNode PathNode
        {
            get { return this.Node as PathNode; }
        }

        public bool IsTailEndPoint
        {
            get { return m_bIsTailEndPoint; }
        }

        public bool IsHeadEndPoint
        {
            get { return m_bIsHeadEndPoint; }
        }

        public bool IsControlPoint
        {
            get { return m_bIsControlPoint; }
        }

        public bool IsPathPoint
        {
            get { return m_bIsPathPoint; }
        }

        public int ControlPointId
        {
            get { return m_nControlPointId; }
        }

        public int PathPointId
        {
            get { return m_nPathPointId; }
        }

        public ControlPoint ControlPoint
        {
            get
            {
                ControlPoint cp = null;

                if (IsControlPoint)
                {
                    PathNode pathNode = this.Node as PathNode;
                    if (pathNode != null)
                        cp = pathNode.GetControlPointByID(ControlPointId);
                }
                return cp;
            }
        }

        public PointF PathPoint
        {
            get
            {
                // PointF.Empty, that is (0, 0), is returned when no path point was clicked or the
                // node is not a PathNode.
                PointF pathPoint = PointF.Empty;
                if (IsPathPoint)
                {
                    PathNode pathNode = this.Node as PathNode;
                    if (pathNode != null)
                        pathPoint = pathNode.GetPoint(PathPointId);
                }
                return pathPoint;
            }
            // The setter ignores IsPathPoint and writes to PathPointId even when it is -1; the
            // final true is passed on to SetPoint unchanged.
            set
            {
                PathNode pathNode = this.Node as PathNode;
                if (pathNode != null)
                    pathNode.SetPoint(PathPointId, value, true);
            }
        }

        public EndPoint EndPoint
        {
            get
            {
                EndPoint endPoint = null;
                // When both flags are set the tail end point wins.
                if (IsTailEndPoint || IsHeadEndPoint)
                {
                    if (IsTailEndPoint)
                        endPoint = EndPointContainer.TailEndPoint;
                    else
                        endPoint = EndPointContainer.HeadEndPoint;
                }
                return endPoint;
            }
        }
        #endregion
    }

    /// <summary>
    /// For the VertexDrop event, return the arguments
    /// </summary>
    public class VertexDropArgs : NodeClickEventArgs
    {

        #region Fields
        protected string m_sParentNodeName = string.Empty;
        protected int m_nPortId = -1;
        #endregion

        #region Constructors

        public VertexDropArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName, bool isTailEndPoint, bool isHeadEndPoint, bool isControlPoint, bool isPathPoint, int nControlPointId, int nPathPointId, string sParentNodeName, int nPortId)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, isTailEndPoint, isHeadEndPoint, isControlPoint, isPathPoint, nControlPointId, nPathPointId)
        {
            // The parent name is decoded, so Port and PortParentNode look the node up by its
            // decoded name.
            m_sParentNodeName = NodeCoding.Decode(sParentNodeName);
            m_nPortId = nPortId;
        }
        #endregion

        #region Properties
        public ConnectionPoint Port
        {
            get
            {
                ConnectionPoint cp = null;
                if (m_sParentNodeName != string.Empty && m_nPortId != -1)
                    cp = (ConnectionPoint)(DiagramWebControl.Model.Nodes[m_sParentNodeName].Ports[m_nPortId]);
                return cp;
            }
        }

        public Node PortParentNode
        {
            get { return DiagramWebControl.Model.GetChildByName(m_sParentNodeName); }
        }
        #endregion
    }

    /// <summary>
    /// For the NodeDoubleClick event, return the arguments
    /// </summary>
    public class NodeDoubleClickEventArgs : NodeEventArgs
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeDoubleClickEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeyCode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        /// <param name="sNodeName">Name of the Node</param>
        /// <param name="sNodeFullName">Full name of the node</param>
        public NodeDoubleClickEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, string sNodeName, string sNodeFullName)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, 0, 0)
        {
        }
        #endregion
    }

    /// <summary>
    /// For the CanvaClick event, return the arguments
    /// </summary>
    public class CanvaClickEventArgs : DiagramEventArgs
    {

        #region Fields
        private int m_nPosX;
        private int m_nPosY;

        /// <summary>
        /// Declared separately from KeybEventArgs because this class derives from DiagramEventArgs
        /// and carries no key code.
        /// </summary>
        protected bool m_bAltKey = false;
        protected bool m_bCtrlKey = false;
        protected bool m_bShiftKey = false;
        #endregion

        #region Constructor

        /// <summary>
        /// PosX and PosY are stored apart from the model-space mouse coordinates held by the base
        /// and may differ from them.
        /// </summary>
        public CanvaClickEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nPosX, int nPosY)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_oDiagramWeb = oDiagramWeb;
            m_nPosX = nPosX;
            m_nPosY = nPosY;
            m_bAltKey = bAltKey;
            m_bCtrlKey = bCtrlKey;
            m_bShiftKey = bShiftKey;
        }

        #endregion
        #region Properties
        public int PosX
        {
            get { return m_nPosX; }
        }

        public int PosY
        {
            get { return m_nPosY; }
        }

        public bool AltKey
        {
            get { return m_bAltKey; }
        }

        public bool CtrlKey
        {
            get { return m_bCtrlKey; }
        }

        public bool ShiftKey
        {
            get { return m_bShiftKey; }
        }
        #endregion
    }

    /// <summary>
    /// For the Zoom command, return the arguments
    /// </summary>
    public class DiagramZoomEventArgs : DiagramEventArgs
    {

        #region Fields
        /// <summary>
        /// The default of 1 means no scaling, but the constructor always replaces it.
        /// </summary>
        private float m_fZoom = 1F;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramZoomEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="fZoom">Zoomvalue to be set</param>
        public DiagramZoomEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, float fZoom)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_fZoom = fZoom;
        }
        #endregion

        #region Properties
        public float Zoom
        {
            get { return m_fZoom; }
        }
        #endregion
    }

    /// <summary>
    /// For the Rotate commands, return the arguments
    /// </summary>
    public class ItemsRotateEventArgs : DiagramEventArgs
    {

        #region Fields
        private float m_fDegrees;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsRotateEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="fDegrees">Degrees to be rotated</param>
        public ItemsRotateEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, float fDegrees)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_fDegrees = fDegrees;
        }
        #endregion
        #region Properties
        public float Degrees
        {
            get { return m_fDegrees; }
        }
        #endregion
    }

    /// <summary>
    /// For the ItemsFlip commands, return the arguments
    /// </summary>
    public class ItemsFlipEventArgs : DiagramEventArgs
    {
        #region Fields
        private ItemsFlipDirection m_nFlip;
        #endregion

        #region Constructor
         /// <summary>
        /// Initializes a new instance of the <see cref="ItemsFlipEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nFlip">Flip Value to be flipped</param>
        public ItemsFlipEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsFlipDirection nFlip)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_nFlip = nFlip;
        }
        #endregion

        #region Properties

        public ItemsFlipDirection Flip
        {
            get { return m_nFlip; }
        }
        #endregion

    }

    /// <summary>
    /// For the ItemsGroup commands, return the arguments
    /// </summary>
    public class ItemsGroupEventArgs : DiagramEventArgs
    {
        #region Fields
        private ItemsGroupType m_nGroupType;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsGroupEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nGroupType">Group Type of the group control</param>
        public ItemsGroupEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsGroupType nGroupType)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_nGroupType = nGroupType;
        }

        #endregion

        #region Properties
        public ItemsGroupType GroupType
        {
            get { return m_nGroupType; }
        }
        #endregion

    }

    /// <summary>
    /// For the ItemsChangeZPosition commands, return the arguments
    /// </summary>
    public class ItemsChangeZPositionEventArgs : DiagramEventArgs
    {
        #region Fields
        private ItemsZPositionType m_nZPositionType;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsChangeZPositionEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nZPositionType">Position Type of the </param>
        public ItemsChangeZPositionEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsZPositionType nZPositionType)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_nZPositionType = nZPositionType;
        }

        #endregion
        #region Properties

        public ItemsZPositionType ZPositionType
        {
            get { return m_nZPositionType; }
        }
        #endregion

    }

    /// <summary>
    /// For the ItemsAlign commands, return the arguments
    /// </summary> 
    public class ItemsAlignEventArgs : DiagramEventArgs
    {
        #region Fields
        private ItemsAlginType m_nAlginType;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsAlignEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nAlginType">Alingn Type of the Node</param>
        public ItemsAlignEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsAlginType nAlginType)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_nAlginType = nAlginType;
        }
        #endregion
        #region Properties

        public ItemsAlginType AlginType
        {
            get { return m_nAlginType; }
        }
        #endregion

    }

    /// <summary>
    /// For the ItemsSpace commands, return the arguments
    /// </summary>
    public class ItemsSpaceEventArgs : DiagramEventArgs
    {
        #region Fields
        private ItemsSpaceType m_nSpaceType;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsSpaceEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nSpaceType">Space Type of the</param>
        public ItemsSpaceEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsSpaceType nSpaceType)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_nSpaceType = nSpaceType;
        }
        #endregion
        #region Properties

        public ItemsSpaceType SpaceType
        {
            get { return m_nSpaceType; }
        }

        #endregion

    }

    /// <summary>
    /// For the AdjustSizes commands, return the arguments
    /// </summary>
    public class ItemsSizeEventArgs : DiagramEventArgs
    {
        #region Fields
        private ItemsSizeType m_nSizeType;
        #endregion

        #region Constructor
         /// <summary>
        /// Initializes a new instance of the <see cref="ItemsSizeEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nSizeType">Size Type of the node</param>
        public ItemsSizeEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsSizeType nSizeType)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_nSizeType = nSizeType;
        }
        #endregion

        #region Properties

        public ItemsSizeType SizeType
        {
            get { return m_nSizeType; }
        }

        #endregion

    }

    /// <summary>
    /// For the ItemsDelete command, return the arguments
    /// </summary>
    public class ItemsDeleteEventArgs : DiagramEventArgs
    {
         /// <summary>
        /// Initializes a new instance of the <see cref="ItemsDeleteEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        public ItemsDeleteEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
        }
    }

    /// <summary>
    /// For the Select command, return the arguments
    /// </summary>
    public class ItemsSelectEventArgs : KeybEventArgs
    {
        #region Fields
        private ItemsSelectType m_nItemsSelectType;
        private int m_nSelectionLeft;
        private int m_nSelectionTop;
        private int m_nSelectionWidth;
        private int m_nSelectionHeight;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsSelectEventArgs"/> class.
        /// </summary>
        /// <param name="oDiagramWeb">Instance of the diagramwebcontrol</param>
        /// <param name="nScrollLeft">ScrollLeft of the diagram.</param>
        /// <param name="nScrollTop">ScrollTop of the diagram</param>
        /// <param name="mouseXInModel">XCoodinate of j mouse</param>
        /// <param name="mouseYInModel">YCoodinate of the mouse</param>
        /// <param name="nItemsSelectType">Select Type of Items</param>
        /// <param name="bAltKey">true if alt key is pressed</param>
        /// <param name="bCtrlKey">true if ctrl key is pressed </param>
        /// <param name="bShiftKey">true if shift key is pressed</param>
        /// <param name="nKeyCode">char code of the key if it is not special key (alt, ctrl etc.)</param>
        /// <param name="nSelectionLeft">X Coordinate of the select region</param>
        /// <param name="nSelectionTop">Y Coordinate of the select region</param>
        /// <param name="nSelectionWidth">Width of the rectangular select region</param>
        /// <param name="nSelectionHeight">Height of the rectangular select region</param>
        public ItemsSelectEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, ItemsSelectType nItemsSelectType, bool bAltKey, bool bCtrlKey, bool bShiftKey, int nKeyCode, int nSelectionLeft, int nSelectionTop, int nSelectionWidth, int nSelectionHeight)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode)
        {
            m_nItemsSelectType = nItemsSelectType;
            m_nSelectionLeft = nSelectionLeft;
            m_nSelectionTop = nSelectionTop;
            m_nSelectionWidth = nSelectionWidth;
            m_nSelectionHeight = nSelectionHeight;

        }
        #endregion

        #region Properties

        public ItemsSelectType ItemsSelectType
        {
            get { return m_nItemsSelectType; }
        }

        public int SelectionLeft
        {
            get { return m_nSelectionLeft; }
        }

        public int SelectionTop
        {
            get { return m_nSelectionTop; }
        }

        public int SelectionWidth
        {
            get { return m_nSelectionWidth; }
        }

        public int SelectionHeight
        {
            get { return m_nSelectionHeight; }
        }
        #endregion

    }

    /// <summary>
    /// For the palette, return the arguments
    /// </summary>
    public class PaletteEventArgs : DiagramEventArgs
    {
        #region Fields
        private int m_nItemNumber = 0;
        private int m_nPosX = 0;
        private int m_nPosY = 0;
        private string m_sPalettePath = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// The palette path, item number and position are stored as given; no check ties them to an
        /// existing palette entry.
        /// </summary>
        public PaletteEventArgs(DiagramWebControl oDiagramWeb, int nScrollLeft, int nScrollTop, int mouseXInModel, int mouseYInModel, string sPalettePath, int nItemNumber, int nPosX, int nPosY)
            : base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
        {
            m_sPalettePath = sPalettePath;
            m_nItemNumber = nItemNumber;
            m_nPosX = nPosX;
            m_nPosY = nPosY;
        }
        #endregion

        #region Properties
        public string PalettePath
        {
            get { return m_sPalettePath; }
        }

        public int ItemNumber
        {
            get { return m_nItemNumber; }
        }

        public int PosX
        {
            get { return m_nPosX; }
        }

        public int PosY
        {
            get { return m_nPosY; }
        }
        #endregion


    }

}
