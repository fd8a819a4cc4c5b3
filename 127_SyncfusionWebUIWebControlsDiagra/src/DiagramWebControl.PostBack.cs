/*
 * Handles a postback from the diagram's client script. The argument string is split on '|', and
 * its first field picks a switch case. That case parses the remaining positional fields into a
 * typed event-args object and raises the matching On... method. Before and after the switch, the
 * method measures the union of node bounds and model bounds. If that area changed, the image grid
 * is always rebuilt, and for node drops the scroll position is moved toward the moved items. Each
 * case also sets the shared flags IsShortCallback, m_bNeedUpdateImageGrid and
 * ShouldRefreshDocumentExplorer, and m_bForceLongCallback can override the result at the very end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.ComponentModel;
using System.IO.Compression;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Web.UI.WebControls.Diagram;
using Syncfusion.Windows.Forms.Diagram;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    public partial class DiagramWebControl : CallbackWebControl, IWaitingPopupAutoFormat, Syncfusion.Windows.Forms.Diagram.IServiceReferenceProvider, ISupportInitialize, IPostBackEventHandler
	{

		#region RaisePostBackEvent

		/// <summary>
		/// 
		/// Raise's PostBack Event
		/// 
		/// </summary>
		/// <param name="eventArgument">Event argument identifier</param>
		public void RaisePostBackEvent( string eventArgument )
		{
			// Runs before any case so the model, view and m_rbRenderer are ready for the handlers
			// below, and for the scroll and selection calls that use m_rbRenderer.ScriptManager.
			EnsureAssociatedRenderer( false );
			// Every postback starts as a long callback with no explorer refresh. Individual cases
			// then switch to a short callback or request a refresh; m_bOwnCallback is set true for
			// every event.
			IsShortCallback = false;
			m_bOwnCallback = true;
			ShouldRefreshDocumentExplorer = false;

			// The shifts stay zero for every event except NodeDropEvent. For all other events,
			// rectAfterChange below is therefore the same as the rectangle measured before
			// dispatch.
			float xShift = 0;
			float yShift = 0;

			// Bounds of all nodes in pixels, joined with the model's own bounding rectangle. For
			// example, nodes at (10,10,100,50) inside a model rect of (0,0,800,600) give the union
			// (0,0,800,600). After dispatch, this is compared with the same measure to detect
			// growth or shrinkage.
			RectangleF rectOfNodes = RenderingHelper.GetBoundingRectangle( Model.Nodes , MeasureUnits.Pixel , false);		
			RectangleF rectDocument= Model.GetBoundingRect();
			RectangleF rectNodesBeforeChange = RectangleF.Union(rectOfNodes,rectDocument);

			// Arguments are positional. For example, "ItemsRotateEvent|120|40|0|0|45" gives the
			// event name at index 0, 120 and 40 at indexes 1 and 2, and the angle at index 5. A
			// field missing from a case's layout makes the indexer throw IndexOutOfRangeException.
			string sArgument = eventArgument;
			string[] arrArgs =sArgument.Split( new char[] { '|' } );

			// Cases that don't parse these fields pass the defaults on. LoadDocumentEvent, for
			// instance, builds its args with four zeros and no modifier keys.
			int nDocX= 0;
			int nDocY= 0;
			int nDocCX= 0;
			int nDocCY= 0;
			bool bCtrl = false;
			bool bShift = false;
			bool bAlt = false;
			int nButton = -1;

			// A value of -1 marks an optional point that the client did not send. NodeClickEvent
			// leaves nY at -1, and it leaves nX or nZ at -1 when the matching presence flag is
			// false.
			int nX = -1; 
			int nY = -1;
			int nZ = -1;

			// The event name must match a case exactly, since string switches are case-sensitive.
			// An unknown name runs no case but still goes through the area check and the
			// force-long step after the switch.
			switch (arrArgs[0])
			{
				// The old model and view are disposed before they are replaced, so nothing further
				// in this call may use the previous instances. The explorer is refreshed because
				// the whole document changes.
				case "NewDocumentEvent":
					ShouldRefreshDocumentExplorer = true;
					Model.Dispose();
					View.Dispose();
					Model = CreateModel();
					// The width and height are passed through DiagramUtils.NRound and written back
					// in the model's own measurement units, so the new document has whole-number
					// dimensions.
					int nWidth = DiagramUtils.NRound(Model.DocumentSize.Width);
					int nHeight = DiagramUtils.NRound(Model.DocumentSize.Height);
					Model.DocumentSize.SetSize(nWidth, nHeight, Model.MeasurementUnits);

					Model.RenderingStyle.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;	
					// The new view is created only after the new model exists, then bound to it.
					// The current path is cleared so the fresh document is not tied to any file.
					View = new Syncfusion.Windows.Forms.Diagram.View();
					View.Model = Model;	
					CurrentDocumentAbsolutePath = string.Empty;
					break;
                case "LoadDocumentEvent":
					{
						ShouldRefreshDocumentExplorer = true;
                        
						// Only field 3 is read, as a URL-encoded file path, so "My%20Doc.edd"
						// arrives as "My Doc.edd". The coordinate arguments stay zero.
						string strFilePath = HttpUtility.UrlDecode( arrArgs[3]);
                        DocumentEventArgs lDataArg = new DocumentEventArgs(this, nDocX, nDocY, nDocCX, nDocCY, strFilePath);
                        OnDocumentLoad(lDataArg);
                    }
                    break;
                case "SaveDocumentEvent":
					{
						// Saving clears the image-grid flag and leaves the explorer flag false
						// before OnDocumentSave runs.
						m_bNeedUpdateImageGrid = false;
						
						string strFilePath = HttpUtility.UrlDecode(arrArgs[3]);

                        DocumentEventArgs lDataArg = new DocumentEventArgs(this, nDocX, nDocY, nDocCX, nDocCY, strFilePath);
                        OnDocumentSave(lDataArg);
                    }
                    break;
					
				#region NodeDrop (Non-Mandatory)

				case "NodeDropEvent":
					// The explorer is refreshed only when a drop handler is attached. Without a
					// handler, the short/long choice is made after the switch, and only if the
					// area did not change.
					if ( m_nodeDropHandler != null )
					{
						ShouldRefreshDocumentExplorer = true;
					}
									
					// Layout shared by most node events: fields 1–4 are the document integers, 5–7
					// are the Ctrl/Shift/Alt flags, 8 is the mouse button, and 9 and 10 are the
					// absolute and relative item paths. bool.Parse accepts "true" or "false" in
					// any letter case and throws FormatException on anything else.
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					string sAbsPath = arrArgs[9];
					string sRelPath = arrArgs[10];
					
					// These offsets are parsed with the server's current culture. They are kept in
					// the outer variables because the scroll logic after the switch offsets the
					// pre-drop rectangle by them.
					xShift = float.Parse( arrArgs[11] );
					yShift = float.Parse( arrArgs[12] );							
					
					NodeDropEventArgs tagNodeDropArg			= new NodeDropEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,bCtrl,bShift,bAlt,nButton,sAbsPath,sRelPath,xShift,yShift);
					
					OnItemsMove(tagNodeDropArg);
					break;
					
				#endregion	//NodeDrop
						
				#region VertexMove(Non-Mandatory)

				case "VertexDropEvent":
					// A vertex drop always runs as a short callback that does not rebuild the
					// image grid. The area check after the switch can still force a rebuild if the
					// bounds moved.
					m_bNeedUpdateImageGrid = false;
					IsShortCallback = true;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					// Here field 9 is read as the relative path and field 10 as the absolute path,
					// the reverse of the node events above.
					string sVertexRelPath = arrArgs[9];
					string sVertexAbsPath = arrArgs[10];
					bool bIsLeader		= bool.Parse( arrArgs[11] );
					bool bIsTrailing		= bool.Parse( arrArgs[12] );
					bool bIsPointToRemove = bool.Parse( arrArgs[13] );
					bool bIsPointToAdd = bool.Parse( arrArgs[14] );

					// Fields 15 and 16 are read only when the flag in front of each is true, and
					// otherwise keep -1. Fields 17 (an id string) and 18 (an insert index) are
					// always required.
					int nXPointToRemove = -1;
					int nYPointToRemove = -1;				
					if(bIsPointToRemove)
						nXPointToRemove = int.Parse( arrArgs[15] );
					if(bIsPointToAdd)
						nYPointToRemove = int.Parse( arrArgs[16] );
						
						string sUID = arrArgs[17];
						int nInsertIndex = int.Parse(arrArgs[18]);

						VertexDropArgs tagVertexDropArg			= new VertexDropArgs(this,nDocX,nDocY,nDocCX,nDocCY,bCtrl,bShift,bAlt,nButton,
											sVertexRelPath,sVertexAbsPath,bIsLeader,bIsTrailing,bIsPointToRemove,bIsPointToAdd,
											nXPointToRemove,nYPointToRemove,sUID,nInsertIndex);
						OnVertexMove(tagVertexDropArg);
					break;

				#endregion //VertexMove
						
				#region NodeResize (Non-Mandatory)

				case "NodeResizeEvent":

					// With a resize handler attached, the explorer is refreshed. Without one, the
					// grid rebuild follows Flattened, and the fallback after the switch may set
					// the callback type.
					if ( m_nodeResizeHandler != null )
					{
						ShouldRefreshDocumentExplorer = true;
					}
					else
					{
						m_bNeedUpdateImageGrid = Flattened;
					}

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					// sAbsPath and sRelPath were declared in the NodeDropEvent case. C# gives all
					// switch sections one shared scope, so later cases assign them without
					// redeclaring.
					sAbsPath			= arrArgs[9];
					sRelPath			= arrArgs[10];
					float fXSize		= float.Parse( arrArgs[11] );
					float fYSize		= float.Parse( arrArgs[12] );
					int nButtonXNo		= int.Parse( arrArgs[13]);
					int nButtonYNo		= int.Parse( arrArgs[14]);
					// Casting an int to an enum does no range check. An unknown number becomes a
					// ResizeCorner value that matches no named member.
					ResizeCorner resCorner	= (ResizeCorner)int.Parse( arrArgs[15] );
					
					NodeResizeEventArgs tagNodeResizeArg			= new NodeResizeEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,bCtrl,bShift,bAlt,nButton,sAbsPath,sRelPath,fXSize,fYSize,nButtonXNo,nButtonYNo,resCorner);
					
					OnItemsResize(tagNodeResizeArg);
					break;
					
				#endregion	//NodeResize

				#region LoadFromPalette

				case "LoadFromPaletteEvent":
				{
					// In flattened mode the grid is rebuilt; otherwise a short callback is used.
					// Exactly one of the two flags ends up true. Fields 3 and 4 are skipped, so
					// nDocCX and nDocCY stay zero in the palette args.
					ShouldRefreshDocumentExplorer = true;
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;

					nDocX			= int.Parse( arrArgs[1] );
					nDocY			= int.Parse( arrArgs[2] );
					string sTypeName = arrArgs[5];
					int nNodeWidth		= int.Parse( arrArgs[6] );
					int nNodeHeight		= int.Parse( arrArgs[7] );
					int nButtonNo      = int.Parse( arrArgs[8] );
					PaletteEventArgs tagPaletteArg = new PaletteEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,sTypeName,nNodeWidth,nNodeHeight,nButtonNo );
					OnLoadFromPalette(tagPaletteArg);
					break;
				}

				#endregion	//LoadFromPalette

				#region LoadNodeFromGroupBar

				case "LoadNodeFromGroupBarEvent":
				{
					// The short/long choice is made here only when no drop-from-palette handler is
					// attached. The explorer is refreshed either way, and after the switch an
					// unchanged area resets IsShortCallback to !Flattened for this event.
					if(m_nodeDropFromPaletteHandler == null)
					{
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = !Flattened;
					}
						ShouldRefreshDocumentExplorer = true;

					nDocX			= int.Parse( arrArgs[1] );
					nDocY			= int.Parse( arrArgs[2] );
					nDocCX			= int.Parse( arrArgs[3] );
					nDocCY			= int.Parse( arrArgs[4] );
					string sTypeName = arrArgs[5];
					// This reuses nWidth and nHeight, which were declared in the NewDocumentEvent
					// section of the same switch scope. Field 9 is an extra integer passed on as
					// the label argument.
					nWidth		= int.Parse( arrArgs[6] );
					nHeight		= int.Parse( arrArgs[7] );							
					int nButtonNo      = int.Parse( arrArgs[8] );
					int nLabel		    =  int.Parse( arrArgs[9] );
					NodeDropFromPaletteEventArgs tagLoadFromPalette= new NodeDropFromPaletteEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,sTypeName,nWidth,nHeight,nButtonNo,nLabel );
					OnLoadFromPalette(tagLoadFromPalette);
					break;

				}
					

				#endregion	//LoadNodeFromGroupBar

				#region ToolEvent (end)

				case "ToolEvent":
				{
					// The tool event has its own layout of 21 fields (0 to 20). The mouse position
					// goes to CompleteAction, which turns the tool action into the step-command
					// string that is handed on to OnItemsAdded.
					int nMouseX = int.Parse(arrArgs[1]);
					int nMouseY = int.Parse(arrArgs[2]);
					int nItemX = int.Parse(arrArgs[3]);
					int nItemY = int.Parse(arrArgs[4]);
					bool bCtrlKey = bool.Parse(arrArgs[5]);
					bool bShiftKey = bool.Parse(arrArgs[6]);
					bool bAltKey = bool.Parse(arrArgs[7]);
					int nMouseButton = int.Parse(arrArgs[8]);
					string sToolName = arrArgs[9];
					string sToolPath = arrArgs[10];
					bool bCanvaMouseDown = bool.Parse( arrArgs[11] );
					bool bIsAppended = bool.Parse( arrArgs[12] );
					string sIdCanv = arrArgs[13];
					string sIdLstCanv = arrArgs[14];
					int nScrollNX = int.Parse( arrArgs[15] );
					int nScrollNY = int.Parse( arrArgs[16] );
					int nControlScrollBarHeight = int.Parse( arrArgs[17] );
					int nDocScrollBarWidth = int.Parse( arrArgs[18] );
					// Field 19 is a comma-separated list, so "a,b,c" becomes three callout
					// entries. An empty field still yields a one-element array holding an empty
					// string.
					string [] sArrCallout = arrArgs[19].Split( new char[] {','} );
					bool bDocOutOfMemoryCaught = bool.Parse( arrArgs[20] );
					
					string sStepCommands = CompleteAction( sToolName , nMouseX , nMouseY , nControlScrollBarHeight , nDocScrollBarWidth , sArrCallout );					
					
					if(sToolName != null)
					{
						ToolEventArgs tagTool= new ToolEventArgs(this,nDocX,nDocY,nItemX,nItemY,bCtrlKey,bShiftKey,bAltKey,
							nMouseButton,sStepCommands,sToolPath,sToolName,bCanvaMouseDown,bIsAppended,sIdCanv,sIdLstCanv,
							nScrollNX,nScrollNY,nControlScrollBarHeight,nDocScrollBarWidth);
						OnItemsAdded( tagTool );
					}
					break;
				}

				#endregion //ToolEvent

				#region NodeClickEvent (end)

				case "NodeClickEvent":
					// Without a click handler, a click only redraws: a grid rebuild in flattened
					// mode, otherwise a short callback. With a handler, the explorer is refreshed
					// instead, because the handler may change the document.
					if(m_nodeClickHandler == null)
					{
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = !Flattened;
					}
					else
					{
						ShouldRefreshDocumentExplorer = true;
					}

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);
						
					bCtrl	= bool.Parse( arrArgs[5]);
					bShift	= bool.Parse( arrArgs[6]);
					bAlt		= bool.Parse( arrArgs[7]);
					nButton	= int.Parse( arrArgs[8]);
					sAbsPath = arrArgs[9];
					sRelPath = arrArgs[10];

					bool bMouseIsInFigure = bool.Parse( arrArgs[11] );
					bool bMouseIsInGroup = bool.Parse( arrArgs[12] );
					bool bRealPointPresent = bool.Parse( arrArgs[13] );
					bool bRealFigPointPresent = bool.Parse( arrArgs[14] );
					
					// Field 15 fills nX and field 16 fills nZ, each only when its presence flag
					// from field 13 or 14 is true. nY is never set here and reaches the args as
					// -1.
					if(bRealPointPresent)
						nX = int.Parse( arrArgs[15] );
					if(bRealFigPointPresent)
						nZ = int.Parse( arrArgs[16] );
					
					NodeClickEventArgs tagNodeClickArg			= new NodeClickEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,bCtrl,bShift,bAlt,nButton,
						sAbsPath,sRelPath,bMouseIsInFigure,bMouseIsInGroup,bRealPointPresent,bRealFigPointPresent,nX,nZ);
					
					OnItemClick(tagNodeClickArg);
					break;
					
				#endregion	//NodeClick

				#region NodeUpdateEvent

				case "NodeUpdateEvent":
				{
					// Without an update handler, nothing visible changes, so the event runs as a
					// short callback without a grid rebuild. With a handler, the usual flattened
					// pair applies and the explorer is refreshed.
					if(m_nodeUpdateHandler == null)
					{
						m_bNeedUpdateImageGrid = false;
						IsShortCallback = true;
					}
					else
					{
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = !Flattened;
						ShouldRefreshDocumentExplorer = true;
					}

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					sAbsPath		= arrArgs[9];
					sRelPath		= arrArgs[10];
					// Fields 11 and 12 are skipped and passed as zeros. Field 13 is the id string,
					// stored in sUID, the variable declared in the vertex case.
					sUID		= arrArgs[13];
						
					NodeUpdateEventArgs tagNodeUpdateArg			= new NodeUpdateEventArgs(this, nDocX, nDocY, nDocCX, nDocCY, bCtrl, bShift, 
						bAlt, nButton,sAbsPath, sRelPath, 0, 0, sUID);
					
					OnItemsUpdate(tagNodeUpdateArg);
					break;
				}

				#endregion	//NodeUpdate

				#region SetNodeVisibilityEvent (non-mandatory)

				case "SetNodeVisibilityEvent":
				{
					// The grid rebuild follows Flattened and the explorer is always refreshed. The
					// callback type is decided below from where the node sits.
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					sAbsPath		= arrArgs[9];
					sRelPath		= arrArgs[10];

					int nPosX = int.Parse( arrArgs[11] );
					int nPosY = int.Parse( arrArgs[12] );
					bool bVisiblity = bool.Parse( arrArgs[13] );
						
					SetNodeVisibleEventArgs tagSetNodeVisibleArg			= new SetNodeVisibleEventArgs(this, nDocX, nDocY, nDocCX, nDocCY, bCtrl, bShift, 
						bAlt, nButton,sAbsPath, sRelPath, nPosX, nPosY, bVisiblity);

                    // Only nodes inside the top model hierarchy, as DiagramUtils decides from the
                    // args' Node, get a short callback in non-flattened mode. Other nodes keep the
                    // long callback set at the start.
                    if (DiagramUtils.IsNodeInTopModelHierarchy(tagSetNodeVisibleArg.Node))
                    {
                        IsShortCallback = !Flattened;
                    }
					OnSetNodeVisible(tagSetNodeVisibleArg);
					break;
				}

				#endregion	//SetNodeVisibilityEvent

				#region UpdateNodeEvent

				case "UpdateNodeEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					sAbsPath = arrArgs[9];
					sRelPath = arrArgs[10];

					// Fields 11 and 12 are a position and field 13 is the new property value,
					// passed on unparsed as a string.
					int nPosX = int.Parse( arrArgs[11] );
					int nPosY = int.Parse( arrArgs[12] );
					string sPropValue = arrArgs[13];

					UpdateNodeEventArgs tagUpdNodArg = new UpdateNodeEventArgs(this,nDocX, nDocY, nDocCX, nDocCY, bCtrl, bShift, bAlt, nButton,
						sAbsPath, sRelPath, nPosX, nPosY, sPropValue);
					IsShortCallback = !Flattened;
					OnUpdateNode(tagUpdNodArg);
					break;
				}

				#endregion	//UpdateNodeEvent

				#region SetSelectionHandler (end)

				case "SetSelectionHandlerEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					IsShortCallback = !Flattened;
					// Only field 3 is used, passed through as a string. The four document integers
					// are still their zero defaults here.
					SetSelectionHandlerEventArgs tagUpdSelHandlArg = new SetSelectionHandlerEventArgs(this,nDocX, nDocY, nDocCX, nDocCY, arrArgs[3]);
					OnUpdateSelectionHandler(tagUpdSelHandlArg);
					break;
				}

				#endregion	//SetSelectionHandler

				#region ClearSelection (end)

				case "SetSelectionListClearEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					// The selection is copied before the view's list is cleared. After the clear,
					// each previously selected node can still be reported through
					// ScriptManager.SetupChangedData; iterating View.SelectionList itself at this
					// point would visit nothing.
					NodeCollection list = new NodeCollection();
					list.AddRange( View.SelectionList );
					View.SelectionList.Clear();
					foreach( Node node in list )
						m_rbRenderer.ScriptManager.SetupChangedData( node, View );
					IsShortCallback = !Flattened;
					break;
				}

				#endregion	//ClearSelection

				#region NodeChangeTextEvent (non-mandatory)

				case "NodeChangeTextEvent":
				{
					// The same handler-dependent flag pattern as for node clicks.
					if(m_nodeChangeTextHandler == null)
					{
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = !Flattened;
					}
					else
					{
						ShouldRefreshDocumentExplorer = true;
					}

					// This event uses a shorter layout: fields 8 and 9 hold the paths and field 12
					// holds the text.
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					sAbsPath = arrArgs[8];
					sRelPath = arrArgs[9];

					string sFigText = arrArgs[12];
					// Line breaks are removed, not replaced, so "Line1\r\nLine2" becomes
					// "Line1Line2".
					sFigText = sFigText.Replace( "\n" , "" );
					sFigText = sFigText.Replace( "\r" , "" );
					NodeChangeTextEventArgs tagNodeChangeTextArg = new NodeChangeTextEventArgs(this,nDocX,nDocY,sAbsPath ,sRelPath , sFigText );
					OnItemChangeText(tagNodeChangeTextArg);
					break;
				}

				#endregion	//NodeChangeText

				#region NodeDoubleClick (non-mandatory)

				case "NodeDoubleClickEvent":
				{
					// The same handler-dependent flag pattern as for node clicks. The args carry
					// only the shared node fields 1–10.
					if(m_nodeDoubleClickHandler == null)
					{
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = !Flattened;
					}
					else
					{
						ShouldRefreshDocumentExplorer = true;
					}

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);
						
					bCtrl	= bool.Parse( arrArgs[5]);
					bShift	= bool.Parse( arrArgs[6]);
					bAlt		= bool.Parse( arrArgs[7]);
					nButton	= int.Parse( arrArgs[8]);
					sAbsPath = arrArgs[9];
					sRelPath = arrArgs[10];

					NodeDoubleClickEventArgs tagNodeDoubleClickArg			= new NodeDoubleClickEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,bCtrl,bShift,bAlt,nButton,
						sAbsPath,sRelPath);
					
					OnItemDoubleClick(tagNodeDoubleClickArg);
					break;
				}

				#endregion	//NodeDoubleClick

				#region CanvaClickEvent (end)

				case "CanvaClickEvent":
				{
					// The same handler-dependent flag pattern. Fields 8 and 9 here are a point
					// (nX, nY) rather than a mouse button and paths.
					if(m_canvaClickHandler == null)
					{
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = !Flattened;
					}
					else
					{
						ShouldRefreshDocumentExplorer = true;
					}

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);
						
					bCtrl = bool.Parse( arrArgs[5]);
					bShift = bool.Parse( arrArgs[6]);
					bAlt = bool.Parse( arrArgs[7]);
					nX = int.Parse( arrArgs[8]);
					nY = int.Parse( arrArgs[9]);
					
					CanvaClickEventArgs tagCanvaClickArg			= new CanvaClickEventArgs(this,nDocX,nDocY,nDocCX,nDocCY,bCtrl,bShift,bAlt,nX,nY);
					
					OnCanvaClick(tagCanvaClickArg);
					break;
				}

				#endregion	//CanvaClick

				#region Zoom

				case "DiagramZoomEvent":
				{
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					// The zoom factor in field 8 is parsed with the invariant culture, so "1.5"
					// means one and a half whatever the server's culture. Neither zoom event
					// changes any of the three flags.
					float fZoom = float.Parse(arrArgs[8], CultureInfo.InvariantCulture) ;
					DiagramZoomEventArgs tagZoomArg = new DiagramZoomEventArgs(this,nDocX,nDocY,nDocCX,nDocCY, fZoom );
					OnDiagramZoom(tagZoomArg);
					break;
				}

				#endregion	//Zoom

				#region ZoomToSelection

				case "DiagramZoomToSelectionEvent":
				{
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					// The layout is identical to DiagramZoomEvent. Only the raised method differs.
					float fZoom = (float)float.Parse(arrArgs[8], CultureInfo.InvariantCulture);
					DiagramZoomEventArgs tagZoomArg = new DiagramZoomEventArgs(this,nDocX,nDocY,nDocCX,nDocCY, fZoom );
					OnDiagramZoomToSelection(tagZoomArg);
					break;
				}

				#endregion	//Zoom To Selection

				#region ItemsRotateEvent

				case "ItemsRotateEvent":
				{
					// Fields 1 and 2 are the document integers and field 5 is the angle. Unlike
					// the zoom factor, the angle is parsed with the server's current culture.
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					float fAngle = (float)float.Parse(arrArgs[5]);
					ItemsRotateEventArgs tagItemsRotateArg = new ItemsRotateEventArgs(this, nDocX, nDocY, nDocCX, nDocCY, fAngle );
					OnItemsRotate(tagItemsRotateArg);
					break;
				}

				#endregion

				#region ItemsFlipEvent

				case "ItemsFlipEvent":
				{
					// The flip direction is the enum's integer value from field 5, cast without a
					// range check.
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsFlipDirection idDirection = (ItemsFlipDirection)int.Parse(arrArgs[5]);
					ItemsFlipEventArgs tagItemsRotateArg = new ItemsFlipEventArgs(this, nDocX, nDocY, nDocCX, nDocCY, idDirection );
					OnItemsFlip(tagItemsRotateArg);
					break;
				}

				#endregion

				#region ItemsGroupEvent

				case "ItemsGroupEvent":
				{
					// Grouping refreshes the explorer and rebuilds the grid in flattened mode.
					// IsShortCallback keeps its starting value, so the callback is long.
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsGroupType idGroupVariant = (ItemsGroupType)int.Parse(arrArgs[5]);
					ItemsGroupEventArgs tagItemsGroupArg = new ItemsGroupEventArgs(this, nDocX ,nDocY ,nDocCX , nDocCY , idGroupVariant);
					OnItemsGroup( tagItemsGroupArg);
					break;
				}

				#endregion

				#region ItemsChangeZPositionEvent

				case "ItemsChangeZPositionEvent":
				{
					// The next four events share one layout: fields 1 and 2, then an integer enum
					// variant in field 5. Each uses the flattened pair of flags.
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsZPositionType idZPositionVariant = (ItemsZPositionType)int.Parse(arrArgs[5]);
					ItemsChangeZPositionEventArgs tagItemsChangeZPositionArg = new ItemsChangeZPositionEventArgs(this, nDocX ,nDocY ,nDocCX , nDocCY , idZPositionVariant);
					OnItemsChangeZPosition( tagItemsChangeZPositionArg);
					break;
				}

				#endregion

				#region ItemsAlignEvent

				case "ItemsAlignEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsAlginType idAlignVariant = (ItemsAlginType)int.Parse(arrArgs[5]);
					ItemsAlignEventArgs tagItemsAlignArg = new ItemsAlignEventArgs( this, nDocX ,nDocY ,nDocCX , nDocCY , idAlignVariant);
					OnItemsAlign( tagItemsAlignArg);
					break;
				}

				#endregion

				#region ItemsSpaceEvent

				case "ItemsSpaceEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsSpaceType idAlignVariant = (ItemsSpaceType)int.Parse(arrArgs[5]);
					ItemsSpaceEventArgs tagItemsSpaceArg = new ItemsSpaceEventArgs( this, nDocX ,nDocY ,nDocCX , nDocCY , idAlignVariant);
					OnItemsSpace( tagItemsSpaceArg);
					break;
				}

				#endregion

				#region ItemsSizeEvent

				case "ItemsSizeEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsSizeType idSizeVariant = (ItemsSizeType)int.Parse(arrArgs[5]);
					ItemsSizeEventArgs tagItemsSizeArg = new ItemsSizeEventArgs( this, nDocX ,nDocY ,nDocCX , nDocCY , idSizeVariant);
					OnItemsSize( tagItemsSizeArg);
					break;
				}

				#endregion

				#region Select Items

				case "ItemsSelectEvent":
				{
					// Fields 5–8 are the modifier keys and button, and field 9 is the selection
					// variant.
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					bCtrl	= bool.Parse( arrArgs[5]);
					bShift	= bool.Parse( arrArgs[6]);
					bAlt		= bool.Parse( arrArgs[7]);
					nButton	= int.Parse( arrArgs[8]);

					ItemsSelectEventArgs tagSelectArg = null;
					ItemsSelectType idSelectVariant = (ItemsSelectType)int.Parse(arrArgs[9]);

					// Only area selection reads the four extra integers in fields 10–13. Every
					// other variant gets zeros, so its field list can end at index 9.
					if (idSelectVariant == ItemsSelectType.AreaSelectType)
					{
						nX = int.Parse(arrArgs[10]);
						nY = int.Parse(arrArgs[11]);
						nZ = int.Parse(arrArgs[12]);
						int nSize = int.Parse(arrArgs[13]);

						tagSelectArg = new ItemsSelectEventArgs( this, nDocX ,nDocY ,nDocCX , nDocCY , idSelectVariant, bCtrl, bShift , bAlt , nButton , nX , nY , nZ , nSize );

					}
					else
						tagSelectArg = new ItemsSelectEventArgs( this, nDocX ,nDocY ,nDocCX , nDocCY , idSelectVariant, bCtrl, bShift , bAlt , nButton , 0 , 0 , 0 , 0 );
					OnItemsSelect( tagSelectArg);
					break;
				}

				#endregion

				#region DeleteItems

				case "ItemsDeleteEvent":
				{
					// Both delete events refresh the explorer. The bounds comparison after the
					// switch usually forces a grid rebuild if the deletion shrank the item area.
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ItemsDeleteEventArgs tagItemsDeleteArg = new ItemsDeleteEventArgs(this,nDocX,nDocY,nDocCX,nDocCY);
					OnItemsDelete( tagItemsDeleteArg);
					break;
				}

				#endregion

				#region DeleteNodeEvent

				case "DeleteNodeEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					sAbsPath = arrArgs[9];
					sRelPath = arrArgs[10];

					int nPosX = int.Parse( arrArgs[11] );
					int nPosY = int.Parse( arrArgs[12] );
						
					DeleteNodeEventArgs tagDeleteNodeArg			= new DeleteNodeEventArgs(this,nDocX, nDocY, nDocCX, nDocCY, bCtrl, bShift, bAlt, nButton,sAbsPath, sRelPath, nPosX, nPosY);
					OnDeleteNode( tagDeleteNodeArg);
					break;
				}

				#endregion

                case "DiagramLayoutEvent":
                    {
                        // Field 3 holds the layout name, parsed case-sensitively by Enum.Parse,
                        // which also accepts a numeric string. The callback type is decided after
                        // the switch, and only if the area did not change.
                        m_bNeedUpdateImageGrid = Flattened;
                        LayoutType gLayoutType = (LayoutType)(Enum.Parse(typeof(LayoutType), arrArgs[3]));
                        OnLayout(gLayoutType);
                        break;
                    }

				#region CreateLinkEvent

				case "CreateLinkEvent":
				{
					// The link variant is the integer in field 5. This event sets all three flags
					// in the usual flattened pattern.
					m_bNeedUpdateImageGrid = Flattened;
					IsShortCallback = !Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					LinkType idLinkVariant = (LinkType)int.Parse(arrArgs[5]);
					CreateLinkEventArgs tagCreateLinkArg = new CreateLinkEventArgs( this, nDocX ,nDocY ,nDocCX , nDocCY , idLinkVariant );
					OnCreateLink( tagCreateLinkArg);
					break;
				}

				#endregion

				#region ClipBoard

				case "ClipboardEvent":
				{
					// The clipboard operation is the enum's integer value in field 5.
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					ClipboardOperations idClipboardVariant = (ClipboardOperations)int.Parse(arrArgs[5]);
					ClipboardEventArgs tagClipboardArg = new ClipboardEventArgs( this , nDocX ,nDocY ,nDocCX , nDocCY , idClipboardVariant  );
					OnClipboardOperation( tagClipboardArg);
					break;
				}

				#endregion

				#region InsertKeyDowm

				case "KeyDownEvent":
				{
					// The key events use their own layout: fields 3–5 are the modifier keys and
					// field 6 is the key or button code. A key down also refreshes the explorer
					// when only a key-press handler is attached.
					if(m_keyDownHandler != null || m_keyPressHandler != null)
					{
						ShouldRefreshDocumentExplorer = true;
					}
					m_bNeedUpdateImageGrid = Flattened;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
						
					bCtrl = bool.Parse( arrArgs[3]);
					bShift = bool.Parse( arrArgs[4]);
					bAlt = bool.Parse( arrArgs[5]);
					nButton = int.Parse( arrArgs[6]);

					KeybEventArgs tagKeyDown = new KeybEventArgs (this, nDocX , nDocY  , nDocCX ,nDocCY , bCtrl , bShift , bAlt , nButton   );
					OnKeyDown( tagKeyDown );
					break;
				}

				#endregion

				#region InsertKeyUp

				case "KeyUpEvent":
				{
					// The explorer is refreshed only when a key-up handler is attached.
					if(m_keyUpHandler != null)
					{
						ShouldRefreshDocumentExplorer = true;
					}
					m_bNeedUpdateImageGrid = Flattened;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
						
					bCtrl = bool.Parse( arrArgs[3]);
					bShift = bool.Parse( arrArgs[4]);
					bAlt = bool.Parse( arrArgs[5]);
					nButton = int.Parse( arrArgs[6]);

					KeybEventArgs tagKeyUp = new KeybEventArgs (this, nDocX , nDocY  , nDocCX ,nDocCY , bCtrl , bShift , bAlt , nButton   );
					OnKeyUp( tagKeyUp );
					break;
				}

				#endregion

				#region InsertKeyPress

				case "KeyPressEvent":
				{
					// The explorer is refreshed only when a key-press handler is attached.
					if(m_keyPressHandler != null)
					{
						ShouldRefreshDocumentExplorer = true;
					}
					m_bNeedUpdateImageGrid = Flattened;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
						
					bCtrl = bool.Parse( arrArgs[3]);
					bShift = bool.Parse( arrArgs[4]);
					bAlt = bool.Parse( arrArgs[5]);
					nButton = int.Parse( arrArgs[6]);

					KeybEventArgs tagKeyPress = new KeybEventArgs (this, nDocX , nDocY  , nDocCX ,nDocCY , bCtrl , bShift , bAlt , nButton   );
					OnKeyPress( tagKeyPress );
					break;
				}

				#endregion

				#region AddLayerEvent

				case "AddLayerEvent":
				{
					// The layer events pass the mouse position from fields 3 and 4 in place of
					// nDocCX and nDocCY, and carry the layer id in field 5.
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					int nMouseX = int.Parse(arrArgs[3]);
					int nMouseY = int.Parse(arrArgs[4]);
					int nIdNewLayer = int.Parse(arrArgs[5]);
					AddLayerEventArgs tagAddLayerArg = new AddLayerEventArgs( this, nDocX ,nDocY ,nMouseX , nMouseY , nIdNewLayer);
					OnAddLayer( tagAddLayerArg);
					break;
				}

				#endregion

				#region SetLayerActivityEvent

				case "SetLayerActivityEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					int nMouseX = int.Parse(arrArgs[3]);
					int nMouseY = int.Parse(arrArgs[4]);
					int nIdLayer = int.Parse(arrArgs[5]);
					// Field 6 holds the new activity state for the layer.
					bool bActivityVar = bool.Parse(arrArgs[6]);

					SetLayerActiveEventArgs tagSetLayerActivityArg = new SetLayerActiveEventArgs( this, nDocX ,nDocY ,nMouseX , nMouseY , nIdLayer , bActivityVar);
					OnSetLayerActive( tagSetLayerActivityArg);
					break;
				}

				#endregion

				#region SetLayerVisibilityEvent

				case "SetLayerVisibilityEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					int nMouseX = int.Parse(arrArgs[3]);
					int nMouseY = int.Parse(arrArgs[4]);
					int nIdLayer = int.Parse(arrArgs[5]);
					// Field 6 holds the new visibility state for the layer.
					bool bVisibilityVar = bool.Parse(arrArgs[6]);

					SetLayerVisibleEventArgs tagSetLayerVisibilityArg = new SetLayerVisibleEventArgs( this, nDocX ,nDocY ,nMouseX , nMouseY , nIdLayer , bVisibilityVar);
					OnSetLayerVisible( tagSetLayerVisibilityArg);
					break;
				}

				#endregion

				#region DeleteLayerEvent

				case "DeleteLayerEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					int nMouseX = int.Parse(arrArgs[3]);
					int nMouseY = int.Parse(arrArgs[4]);
					int nIdLayer = int.Parse(arrArgs[5]);
					DeleteLayerEventArgs tagDeleteLayerVisibilityArg = new DeleteLayerEventArgs( this, nDocX ,nDocY ,nMouseX , nMouseY , nIdLayer );
					OnLayerDelete( tagDeleteLayerVisibilityArg);
					break;
				}

				#endregion

				#region RenameModelEvent

				case "RenameModelEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					int nMouseX = int.Parse(arrArgs[3]);
					int nMouseY = int.Parse(arrArgs[4]);
					// Field 5 holds the new model name, unparsed and not URL-decoded.
					string sModelName = arrArgs[5];
					RenameModelEventArgs tagRenameModelArg = new RenameModelEventArgs( this, nDocX ,nDocY ,nMouseX , nMouseY , sModelName);
					OnModelRename( tagRenameModelArg);
					break;
				}

				#endregion

				#region RenameNodeEvent

				case "RenameNodeEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;

					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					nDocCX = int.Parse(arrArgs[3]);
					nDocCY = int.Parse(arrArgs[4]);							
						
					bCtrl			= bool.Parse( arrArgs[5]);
					bShift			= bool.Parse( arrArgs[6]);
					bAlt			= bool.Parse( arrArgs[7]);
					nButton			= int.Parse( arrArgs[8]);
					sAbsPath = arrArgs[9];
					sRelPath = arrArgs[10];

					// Fields 11 and 12 are a position and field 13 is the new text. Despite its n
					// prefix, it is a string.
					int nPosX = int.Parse( arrArgs[11] );
					int nPosY = int.Parse( arrArgs[12] );
					string nTextToChange = arrArgs[13];

					RenameNodeEventArgs tagRenameNodeArg			= new RenameNodeEventArgs(this,nDocX, nDocY, nDocCX, nDocCY, bCtrl, bShift, bAlt, nButton,sAbsPath, sRelPath, nPosX, nPosY ,nTextToChange);

                    // As with node visibility, only nodes in the top model hierarchy get a short
                    // callback in non-flattened mode.
                    if (DiagramUtils.IsNodeInTopModelHierarchy(tagRenameNodeArg.Node))
                    {
                        IsShortCallback = !Flattened;
                    }
					OnNodeRename( tagRenameNodeArg);
					break;
				}

				#endregion

				#region RenameLayerEvent

				case "RenameLayerEvent":
				{
					m_bNeedUpdateImageGrid = Flattened;
					ShouldRefreshDocumentExplorer = true;
					// Renaming a layer always uses a short callback, regardless of Flattened.
					IsShortCallback = true;
					nDocX = int.Parse(arrArgs[1]);
					nDocY = int.Parse(arrArgs[2]);
					int nMouseX = int.Parse(arrArgs[3]);
					int nMouseY = int.Parse(arrArgs[4]);
					int nIdLayer = int.Parse(arrArgs[5]);
					string sLayerName = arrArgs[6];
					RenameLayerEventArgs tagRenameLayerArg = new RenameLayerEventArgs( this, nDocX ,nDocY ,nMouseX , nMouseY , nIdLayer , sLayerName);
					OnLayerRename( tagRenameLayerArg);
					break;
				}

				#endregion

				#region Diagram Pan Tool

				case "DiagramPanTool":
					{
						// These four toggles read a single bool from field 3 and always use a
						// short callback. Only the pan toggle may also request a grid rebuild,
						// when flattened.
						m_bNeedUpdateImageGrid = Flattened;
						IsShortCallback = true;
						EnablePanning = bool.Parse(arrArgs[3]);
						break;
					}

				#endregion Diagram Pan Tool

				#region Enable Node Selection
				case "EnableNodeSelection":
					{
						m_bNeedUpdateImageGrid = false;
						IsShortCallback = true;
						EnableNodeSelection = bool.Parse(arrArgs[3]);
						break;
					}
				#endregion

				#region Enable Node DragDrop
				case "EnableNodeDragDrop":
					{
						m_bNeedUpdateImageGrid = false;
						IsShortCallback = true;
						EnableDragDrop = bool.Parse(arrArgs[3]);
						break;
					}
				#endregion

				#region Enable Node Resize
				case "EnableNodeResize":
					{
						m_bNeedUpdateImageGrid = false;
						IsShortCallback = true;
						EnableNodeResize = bool.Parse(arrArgs[3]);
						break;
					}
				#endregion
			}

			// The same measure as before dispatch, so the two rectangles can be compared directly.
			RectangleF rectOfNodesAfterChange = RenderingHelper.GetBoundingRectangle( Model.Nodes , MeasureUnits.Pixel , false);		
			RectangleF rectDocumentAfterChange= Model.GetBoundingRect();
			RectangleF rectNodesAfterChange = RectangleF.Union(rectOfNodesAfterChange,rectDocumentAfterChange);

			// The pre-drop rectangle offset by the drop shift. For example, (50,40,300,200) with
			// xShift -60 and yShift 0 gives (-10,40,300,200).
			RectangleF rectAfterChange = new RectangleF(rectNodesBeforeChange.X + xShift , 
				rectNodesBeforeChange.Y + yShift ,
				rectNodesBeforeChange.Width ,
				rectNodesBeforeChange.Height);

			// Check area change
			if(rectNodesAfterChange != rectNodesBeforeChange )
			{
				// Any change in the combined area forces a grid rebuild, overriding the value the
				// case chose.
				m_bNeedUpdateImageGrid = true;
								
				// Only node drops adjust the scroll position. The four axis checks below run
				// independently, so a diagonal drop can issue two scroll requests.
				if( arrArgs[0] == "NodeDropEvent" )
				{
					// Leftward move that changed the area width. If the moved rectangle reaches or
					// passes the origin (for example X 50 with xShift -60 gives -10), the view
					// scrolls to x 0. Otherwise it scrolls so the right edge of the rectangle
					// meets the control's right edge.
					if( xShift < 0 && rectNodesAfterChange.Width != rectNodesBeforeChange.Width )
					{
						if( rectNodesBeforeChange.X + xShift <= 0 )
						{
							// If the moved rectangle is still in vertical view at scroll nDocY,
							// the vertical scroll is kept. Otherwise it snaps to the top or the
							// bottom of the rectangle, depending on the sign of yShift.
							if( IsRectangleInVerticalView( rectAfterChange , nDocY ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( 0 , nDocY );
							}
							else
							{
								if( yShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( 0 , (int)rectAfterChange.Y );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( 0 , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
							}
						}
						else
						{
							if( IsRectangleInVerticalView( rectAfterChange , nDocY ) )
							{
								// The right-edge alignment is X + Width - control width plus the
								// bar size. For example, 400 + 300 - 500 + 17 gives 217.
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , nDocY );
							}
							else
							{
								if( yShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value , (int)rectAfterChange.Y );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );

							}
						}
					}

					// Upward move that changed the area height. This mirrors the leftward case on
					// the other axis, testing horizontal view against nDocX.
					if( yShift < 0 && rectNodesAfterChange.Height != rectNodesBeforeChange.Height )
					{
						if( rectNodesBeforeChange.Y + yShift <= 0 )
						{
							if( IsRectangleInHorizontalView( rectAfterChange , nDocX ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( nDocX , 0 );
							}
							else
							{
								if( xShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X , 0 );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ), 0 );
							}

						}
						else
						{
							if( IsRectangleInHorizontalView( rectAfterChange , nDocX ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( nDocX , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
							}
							else
							{
								if( xShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X  , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value  + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , (int)rectAfterChange.Y );
							}

						}
					}

					// Rightward move that changed the width. When the rectangle's right edge plus
					// the shift reaches the pre-change model width, the view scrolls to the right
					// edge; otherwise it scrolls to the left edge.
					if( xShift > 0 && rectNodesAfterChange.Width != rectNodesBeforeChange.Width )
					{
						if( rectNodesBeforeChange.X + rectNodesBeforeChange.Width + xShift >= rectDocument.Width )
						{
							if( IsRectangleInVerticalView( rectAfterChange , nDocY ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , nDocY );
							}
							else
							{
								if( yShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , (int)rectAfterChange.Y );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
							}
						}
						else
						{
							if( IsRectangleInVerticalView( rectAfterChange , nDocY ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X  , nDocY );
							}
							else
							{
								if( yShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X  , (int)rectAfterChange.Y );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X  , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
							}

						}
					}

					// Downward move that changed the height. When the bottom plus the shift
					// reaches the pre-change model height, the view scrolls to the bottom edge;
					// otherwise it scrolls to the rectangle's top.
					if( yShift > 0 && rectNodesAfterChange.Height != rectNodesBeforeChange.Height )
					{
						if( rectNodesBeforeChange.Y + rectNodesBeforeChange.Height + yShift >= rectDocument.Height )
						{
							if( IsRectangleInHorizontalView( rectAfterChange , nDocX ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( nDocX , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
							}
							else
							{
								if( xShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , (int)rectAfterChange.Y + (int)rectAfterChange.Height - (int)this.Height.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) );
							}
						}
						else
						{
							if( IsRectangleInHorizontalView( rectAfterChange , nDocX ) )
							{
								m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( nDocX , (int)rectAfterChange.Y );
							}
							else
							{
								if( xShift < 0 )
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X , (int)rectAfterChange.Y );
								else
									m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition( (int)rectAfterChange.X + (int)rectAfterChange.Width - (int)this.Width.Value + GetSystemMetrics( (int)SystemMetric.SM_CYHSCROLL ) , (int)rectAfterChange.Y );
							}

						}
					}

				}				
			}
			else
			{
				// When the area is unchanged, these events get their callback type here, because
				// their cases left it open.
				switch( arrArgs[0] )
				{
					case "NodeDropEvent":
						// With no drop handler, the drop only needs a redraw, so the usual
						// flattened pair applies.
						if( m_nodeDropHandler == null )
						{
							m_bNeedUpdateImageGrid = Flattened;
							IsShortCallback = !Flattened;
						}
						break;
					case "DiagramLayoutEvent":
						IsShortCallback = !Flattened;
						break;
					// The resize fallback uses the same pair of flags as the drop fallback above.
					case "NodeResizeEvent":
						if( m_nodeDropHandler == null )
						{
							m_bNeedUpdateImageGrid = Flattened;
							IsShortCallback = !Flattened;
						}
						break;
					case "LoadNodeFromGroupBarEvent":
						IsShortCallback = !Flattened;
						break;
				}
			}

			// A forced long callback overrides every choice above, so it is applied last.
			if(m_bForceLongCallback)
				IsShortCallback = false;
		}
		#endregion
	}
}
