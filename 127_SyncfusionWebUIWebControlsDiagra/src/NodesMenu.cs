/*
 * Plain data carriers for the diagram control. NodesMenu pairs a node type with a context menu ID,
 * and ShortNodeData holds a node's name, its previous name and a new-node flag. NodeParams extends
 * ShortNodeData with a node's position, size, permissions, ports, text and link ends.
 * NodeAltTextAndUrl holds a serializable pair of alt text and URL. None of these classes validates
 * its input.
 */
using System;
namespace Syncfusion.Web.UI.WebControls.Diagram
{
    #region NodesMenu 
    /// <summary>
    /// Links a node Type with a context menu ID; both fields are public and stay writable after
    /// construction.
    /// </summary>
    public class NodesMenu
    {
        #region Variables
        public Type NodeType;
        public string ContextMenuId;
        #endregion
        #region Constructor
        public NodesMenu(Type nodeType, string contextMenuId)
        {
            this.NodeType = nodeType;
            this.ContextMenuId = contextMenuId;
        }
        #endregion

    }
    #endregion
    #region ShortNodeData
    public class ShortNodeData
    {
        #region Variables
		public string Name;
		public string OldName;
		public bool IsNodeNew;
		#endregion

		#region Constructors
	    /// <summary>
	    /// The parameterless form leaves Name and OldName null.
	    /// </summary>
	    public ShortNodeData() 
			: base() 
		{
			this.IsNodeNew = false;
		}
		
		public ShortNodeData(string sName, string sOldName, bool bIsNodeNew) 
		{
			this.Name = sName;
			this.OldName = sOldName;
			this.IsNodeNew = bIsNodeNew;
		}
		#endregion
    } 
    #endregion
    #region NodeParams
    /// <summary>
    /// Most geometry here, such as X, Y, Width, RotationAngle and the point lists, is held as
    /// strings rather than numbers, so any parsing or formatting happens in the code that fills or
    /// reads these fields.
    /// </summary>
    public class NodeParams:ShortNodeData
    {
        #region Variables
        public string FullName;
        public string X;
        public string Y;
        public string Width;
        public string Height;
        public string Alt;
        public string Url;
        public bool Selected;
        public bool IsLink;
        public bool IsPathNode;
        public bool IsTextNode;
        public bool IsControlNode;
        public bool ExcludeOptimizeContentWithOverlay;
        public int ZOrder;
        public bool Visible;
        public bool Render;
        public bool AllowSelect;
        public bool AllowMoveX;
        public bool AllowMoveY;
        public bool AllowRotate;
        public bool AllowChangeWidth;
        public bool AspectRatio;
        public bool AllowChangeHeight;
        public bool AllowVertexEdit;
        public string PinPointX;
        public string PinPointY;
        public string PinPointOffsetX;
        public string PinPointOffsetY;
        public string RotationAngle;
        public string EdgesEnteringCount;
        public string EdgesLeavingCount;
        public string OriginalWidth;
        public string OriginalHeight;
        public string BoundingRectangle;
        public string Labels;
        public string ControlPoints;
        public string PathPoints;
		public bool DrawPorts;
		public string Ports;		
		public bool EnableCentralPort;
		public string Text;
		public string TextStyle;
		public string ContextMenuId;
        public string DefaultHandleEditMode;
        public string TailEndPoint;
        public string HeadEndPoint;
        public string FromNodeName;
        public string ToNodeName;
        /// <summary>
        /// Gets or sets the tag of this instance
        /// </summary>
        public object Tag;
        #endregion
        #region Constructors
        /// <summary>
        /// Sets only IsNodeNew; every other field keeps its default of null, false or 0 until the
        /// caller fills it.
        /// </summary>
        public NodeParams()
            : base()
        {
            this.IsNodeNew = false;
        } 
        #endregion
            
    }

    #endregion
    /// <summary>
	/// This is a public class
	/// </summary>
	[Serializable]
	public class NodeAltTextAndUrl
	{
		private string m_sAlt;
		private string m_sUrl;

		public string Alt
		{
			get
			{
				return m_sAlt;
			}
			set
			{
				// The setter assigns only when the value differs, which gives the same result as a
				// plain assignment.
				if(m_sAlt != value)
				{
					m_sAlt = value;				
				}
			}
		}

		public string Url
		{
			get
			{
				return m_sUrl;
			}
			set
			{
				if(m_sUrl != value)
				{
					m_sUrl = value;				
				}
			}
		}

		/// <summary>
		/// Parameterless constructor element
		/// </summary>
		public NodeAltTextAndUrl() 
		{
			// Starts both values as empty strings, whereas the two-argument constructor stores its
			// arguments as given, null included.
			m_sAlt = string.Empty;
			m_sUrl = string.Empty;			
		}

		public NodeAltTextAndUrl(string sAlt, string sUrl) 
		{
			m_sAlt = sAlt;
			m_sUrl = sUrl;
		}

		
	}
}
