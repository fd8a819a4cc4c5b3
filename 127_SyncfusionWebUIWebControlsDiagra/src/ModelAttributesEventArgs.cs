using System;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI.WebControls.Tools.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// This class includes data for RenameModel event.
	/// </summary>
	public class RenameModelEventArgs : DiagramEventArgs
	{
		/// <summary>
		/// The new name of Diagram
		/// </summary>
		protected string m_sNewNameModel = String.Empty;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="sNewNameModel">new Model name</param>
		public RenameModelEventArgs
		(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel,
			string sNewNameModel
		) 
			: base( oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel )
		{
			// Unlike RenameNodeEventArgs, this name is stored without NodeCoding.Decode.
			m_sNewNameModel = sNewNameModel;
		}

		/// <summary>
		/// Get the new name of the model
		/// </summary>
		public string NewNameModel
		{
			get { return m_sNewNameModel; }
		}

	}

	/// <summary>
	/// This class includes data for RenameNode event.
	/// </summary>
	public class RenameNodeEventArgs : NodeEventArgs
	{
		/// <summary>
		/// The new name of Node
		/// </summary>
		protected string m_sNewNodeName = String.Empty;

		/// <summary>
		/// The previous name of Node
		/// </summary>
		protected string m_sOldNodeName = String.Empty;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="bAltKey">true, if Alt key down</param>
		/// <param name="bCtrlKey">true, if Ctrl key down</param>
		/// <param name="bShiftKey">true, if Shift key down</param>
		/// <param name="nKeyCode">key code of the key</param>
		/// <param name="sNodeName">Node name</param>
		/// <param name="sNodeFullName">string with Node full name, that includes the names of the group nodes</param>
		/// <param name="nOffsetX">x-coordinate of the left upper corner of the Node</param>
		/// <param name="nOffsetY">y-coordinate of the left upper corner of the Node</param>
		/// <param name="sNewNodeName">new Node name</param>
		public RenameNodeEventArgs
		(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel,
			bool bAltKey, 
			bool bCtrlKey, 
			bool bShiftKey, 
			int nKeyCode,
			string sNodeName, 
			string sNodeFullName, 
			int nOffsetX, 
			int nOffsetY,
			string sNewNodeName
		) 
			: base
			( 
				oDiagramWeb,
				nScrollLeft, 
				nScrollTop, 
				mouseXInModel, 
				mouseYInModel,
				bAltKey, 
				bCtrlKey, 
				bShiftKey, 
				nKeyCode, 
				sNodeName, 
				sNodeFullName, 
				nOffsetX, 
				nOffsetY
			)
		{
			// The incoming name is decoded with NodeCoding.Decode so that handlers see the plain
			// text.
			this.m_sNewNodeName = NodeCoding.Decode(sNewNodeName);
			// The old name is read from the node the base class resolved. This runs before any
			// handler renames the node, so it keeps the name as it was before the rename. It
			// throws if the base leaves Node null or the node has a null Name.
			this.m_sOldNodeName = this.Node.Name.Clone().ToString();
		}

		/// <summary>
		/// Get the new name of the Node
		/// </summary>
		public string NewNodeName
		{
			get { return m_sNewNodeName; }
		}

		/// <summary>
		/// Get the old name of the Node
		/// </summary>
		public string OldNodeName
		{
			get { return m_sOldNodeName; }
		}
	}

	/// <summary>
	/// This class includes data for handling the event that 
	/// changes the visible state of a Node.
	/// </summary>
	public class SetNodeVisibleEventArgs : NodeEventArgs
	{
		/// <summary>
		/// Visible or not
		/// </summary>
		protected bool m_bNodeVisible;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="bAltKey">true, if Alt key down</param>
		/// <param name="bCtrlKey">true, if Ctrl key down</param>
		/// <param name="bShiftKey">true, if Shift key down</param>
		/// <param name="nKeyCode">key code of the key</param>
		/// <param name="sNodeName">Node name</param>
		/// <param name="sNodeFullName">string with Node full name, that includes the names of the group nodes</param>
		/// <param name="nOffsetX">x-coordinate of the left upper corner of the Node</param>
		/// <param name="nOffsetY">y-coordinate of the left upper corner of the Node</param>
		/// <param name="bNodeVisible">new visible state</param>
		public SetNodeVisibleEventArgs
		(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel,
			bool bAltKey, 
			bool bCtrlKey, 
			bool bShiftKey, 
			int nKeyCode,
			string sNodeName, 
			string sNodeFullName, 
			int nOffsetX, 
			int nOffsetY, 
			bool bNodeVisible
		) 
			: base(	oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, nOffsetX, nOffsetY )
		{
			// This is the requested visible state, which may differ from the node's current state
			// when the event is raised.
			m_bNodeVisible = bNodeVisible;
		}

		/// <summary>
		/// Returns the node visible state.
		/// </summary>
		public bool NodeVisible
		{
			get
			{
				return m_bNodeVisible;
			}
		}
	}

	/// <summary>
	/// This class includes data for handling the UpdateNode event.
	/// </summary>
	public class UpdateNodeEventArgs : NodeEventArgs
	{
		/// <summary>
		/// Get Node args
		/// </summary>
		protected string m_node;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="bAltKey">true, if Alt key down</param>
		/// <param name="bCtrlKey">true, if Ctrl key down</param>
		/// <param name="bShiftKey">true, if Shift key down</param>
		/// <param name="nKeyCode">key code of the key</param>
		/// <param name="sNodeName">Node name</param>
		/// <param name="sNodeFullName">string with Node full name, that includes the names of the group nodes</param>
		/// <param name="nOffsetX">x-coordinate of the left upper corner of the Node</param>
		/// <param name="nOffsetY">y-coordinate of the left upper corner of the Node</param>
		/// <param name="val">node args</param>
		public UpdateNodeEventArgs
		(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel,
			bool bAltKey, 
			bool bCtrlKey, 
			bool bShiftKey, 
			int nKeyCode,
			string sNodeName, 
			string sNodeFullName, 
			int nOffsetX, 
			int nOffsetY, 
			string val
		) 
			: base(	oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel, bAltKey, bCtrlKey, bShiftKey, nKeyCode, sNodeName, sNodeFullName, nOffsetX, nOffsetY )
		{
			// This string is stored as received, with no parsing or decoding; handlers must
			// interpret its format themselves.
			m_node = val; 
		}

		/// <summary>
		/// Get node args
		/// </summary>
		public string NodeArgs
		{
			get
			{
				return m_node;
			}
		}
	}

	/// <summary>
	/// This class includes data for handling the event 
	/// that sets the selection handler.
	/// </summary>
	public class SetSelectionHandlerEventArgs : DiagramEventArgs
	{
		/// <summary>
		/// The selection handler
		/// </summary>
		protected string m_Sel;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="val">selection handler</param>
		public SetSelectionHandlerEventArgs(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft,
			int nScrollTop,
			int mouseXInModel,
			int mouseYInModel,
			string val
		)
			: base(oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel)
		{
			// This handler string is passed through as received, with no checks.
			m_Sel = val;
		}

		/// <summary>
		/// Returns the selection handler.
		/// </summary>
		public string Handler
		{
			get
			{
				return m_Sel;
			}
		}
	}

	/// <summary>
	/// This class includes data for DeleteNode event.
	/// </summary>
	public class DeleteNodeEventArgs : NodeEventArgs
	{
		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="bAltKey">true, if Alt key down</param>
		/// <param name="bCtrlKey">true, if Ctrl key down</param>
		/// <param name="bShiftKey">true, if Shift key down</param>
		/// <param name="nKeyCode">key code of the key</param>
		/// <param name="sNodeName">Node name</param>
		/// <param name="sNodeFullName">string with Node full name, that includes the names of the group nodes</param>
		/// <param name="nOffsetX">x-coordinate of the left upper corner of the Node</param>
		/// <param name="nOffsetY">y-coordinate of the left upper corner of the Node</param>
		public DeleteNodeEventArgs
			(
				DiagramWebControl oDiagramWeb,
				int nScrollLeft, 
				int nScrollTop, 
				int mouseXInModel, 
				int mouseYInModel,
				bool bAltKey, 
				bool bCtrlKey, 
				bool bShiftKey, 
				int nKeyCode,
				string sNodeName, 
				string sNodeFullName, 
				int nOffsetX, 
				int nOffsetY
			) 
			: base
			( 
				oDiagramWeb,
				nScrollLeft, 
				nScrollTop, 
				mouseXInModel, 
				mouseYInModel,
				bAltKey, 
				bCtrlKey, 
				bShiftKey, 
				nKeyCode, 
				sNodeName, 
				sNodeFullName, 
				nOffsetX, 
				nOffsetY
			) 
		{
		}
	}
}
