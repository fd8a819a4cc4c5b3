using System;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI.WebControls.Tools.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// This class includes extended data for NodeDropFromPalette event.
	/// </summary>
	public class NodeDropFromPaletteEventArgs : DiagramEventArgs
	{
		/// <summary>
		/// These fields default to zero and an empty ID, but the constructor always sets them.
		/// </summary>
		private Int32 m_nPaletteID = 0;
		private Int32 m_nNodeID = 0;
		private Int32 m_nPosX = 0;
		private Int32 m_nPosY = 0;
		private string m_sGroupBarID = String.Empty;
		private Node m_nNode = null;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="sGroupBarID">the ID of the PalleteBar control</param>
		/// <param name="nPaletteID">the Palette identifier</param>
		/// <param name="nNodeID">the Node identifier</param>
		/// <param name="nPosX">the new Node horizontal position in the diagram</param>
		/// <param name="nPosY">the new Node vertical position in the diagram</param>
		public NodeDropFromPaletteEventArgs
			(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel, 			
			string sGroupBarID, 
			int nPaletteID,
			int nNodeID,
			int nPosX, 
			int nPosY
			)
			: base( oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel )
		{
			// The group bar ID is stored before the clone, because the Palette property reads
			// GroupBarID and PaletteID to find the palette.
			m_sGroupBarID = sGroupBarID;
			m_nPaletteID = nPaletteID;
			m_nNodeID = nNodeID;
			m_nPosX = nPosX;
			m_nPosY = nPosY;
			// The node is cloned at construction, so handlers get their own copy and changing it
			// leaves the palette's node untouched. This needs the group bar to be found and both
			// PaletteID and NodeID to be valid indexes, otherwise building the event throws.
			m_nNode = (Node) this.Palette.Nodes[m_nNodeID].Clone();
		}

		/// <summary>
		/// Get the ID of the PalleteBar control
		/// </summary>
		public string GroupBarID
		{
			get { return m_sGroupBarID; }
		}


		/// <summary>
		/// Get the Palette identifier
		/// </summary>
		public Int32 PaletteID
		{
			get { return m_nPaletteID; }
		}


		/// <summary>
		/// Get the Node identifier
		/// </summary>
		public Int32 NodeID
		{
			get { return m_nNodeID; }
		}


		/// <summary>
		/// Get the new horizontal Node position of the Node in the diagram
		/// </summary>
		public Int32 PosX
		{
			get { return m_nPosX; }
		}

		/// <summary>
		/// Get the new vertical Node position of the Node in the diagram
		/// </summary>
		public Int32 PosY
		{
			get { return m_nPosY; }
		}

		/// <summary>
		/// Get the instance of PaletteGroupBar related to this event argument
		/// </summary>
		public PaletteGroupBar PaletteGroupBar
		{
			// This looks the control up again by ID on every read. The cast throws if the found
			// control is not a PaletteGroupBar.
			get { return (PaletteGroupBar)CoreUtilities.FindControl( this.DiagramWebControl, GroupBarID ); }
		}

		/// <summary>
		/// Get the instance of SymbolPalette related to this event argument
		/// </summary>
		public SymbolPalette Palette
		{
			get 
			{
				// PaletteID is used as an index into the group bar's palette collection, so it
				// must be in range.
				PaletteItem item = this.PaletteGroupBar.Palettes[PaletteID];
				return item.Palette;
			}
		}

		/// <summary>
		/// Get the instance of Node related to this event argument
		/// </summary>
		public Node Node
		{
			get { return m_nNode; }
		}
	}


	/// <summary>
	/// This class includes data for CreateLink event.
	/// </summary>
	public class CreateLinkEventArgs : DiagramEventArgs
	{
		/// <summary>
		/// This holds the link type exactly as it was passed in; nothing here checks it.
		/// </summary>
		private LinkType m_ltLinkType;

		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="ltLinkType">the type of the created Link</param>
		public CreateLinkEventArgs
			(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel,
			LinkType ltLinkType
			)
			: base( oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel )
		{
			m_ltLinkType = ltLinkType;
		}

		/// <summary>
		/// Returns the type of the created Link.
		/// </summary>
		public LinkType LinkType
		{
			get { return m_ltLinkType; }
		}
	}

	/// <summary>
	/// This class contains data for handling event 
	/// generated by a clipboard operation.
	/// </summary>
	[Description("Event argument used for the operations with clipboard.")]	
	public class ClipboardEventArgs : DiagramEventArgs
	{
		private ClipboardOperations m_coClipboardOperation;
		/// <summary>
		/// Initialization of the EventArgs.
		/// </summary>
		/// <param name="nScrollLeft">horizontal scrollbar position</param>
		/// <param name="nScrollTop">vertical scrollbar position</param>
		/// <param name="mouseXInModel">x-coordinate of mouse cursor</param>
		/// <param name="mouseYInModel">y-coordinate of mouse cursor</param>
		/// <param name="coClipboardOperation">operation type</param>
		public ClipboardEventArgs
			(
			DiagramWebControl oDiagramWeb,
			int nScrollLeft, 
			int nScrollTop, 
			int mouseXInModel, 
			int mouseYInModel,
			ClipboardOperations coClipboardOperation
			) 
			: base(	oDiagramWeb, nScrollLeft, nScrollTop, mouseXInModel, mouseYInModel )
		{
			// This holds the requested operation; handlers read it to tell copy, cut and paste
			// apart.
			m_coClipboardOperation = coClipboardOperation;
		}

		/// <summary>
		/// Gets the type of the clipboard operation
		/// </summary>
		public ClipboardOperations ClipboardOperation
		{
			get
			{
				return m_coClipboardOperation;
			}
		}
	}
}
