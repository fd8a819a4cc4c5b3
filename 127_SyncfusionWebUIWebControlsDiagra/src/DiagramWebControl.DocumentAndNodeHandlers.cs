/*
 * Applies diagram actions sent from the client to the server-side Model and View: loading and
 * saving the binary document, dropping palette nodes, moving nodes and vertices, clicks that
 * change the selection or edit path points, resizing, tool-created nodes, updates and visibility.
 * The node handlers first pass the client's scroll position to the renderer's script manager. They
 * then call SetupChangedData on the affected nodes, both before and after they change the Model or
 * the selection, so nodes that lose or gain selection are recorded as well. Edits to connectors
 * and path points sit between LinkManager.BeginSynchronization and EndSynchronization. Each
 * handler ends by invoking its user delegate field, if one is attached.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Security.Permissions;
using System.Security.Authentication;
using System.Runtime;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.Resources;
using System.Runtime.Serialization.Formatters.Soap;
using Syndiag = Syncfusion.Windows.Forms.Diagram;
using System.Web.SessionState;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Displays 2D contents on a web page.
	/// </summary>
	public partial class DiagramWebControl : CallbackWebControl, Windows.Forms.Diagram.IServiceReferenceProvider, IWaitingPopupAutoFormat, ISupportInitialize, IPostBackEventHandler
	{
        #region Callback_EventHandler

        /// <summary>
        /// Fired after the LayoutManager updates the Diagram Model.
        /// </summary>
        [Description("Fired after the LayoutManager updates the Diagram Model.")]
        public event EventHandler LayoutUpdated
        {
            // Handlers are kept in m_plainEventHandler, a field separate from every other event in
            // this file.
            add
            {
                m_plainEventHandler += value;
            }
            remove
            {
                m_plainEventHandler -= value;
            }
        }

        /// <summary>
        /// Raised when client's image grid image needs to be updated.
        /// </summary>
        [Description("Raised when client's image grid image needs to be updated.")]
        public event ImageGridCellUpdatingEventHandler ImageGridCellUpdating
        {
            // Handlers are kept in m_imageGridCellUpdatingHandler.
            add
            {
                m_imageGridCellUpdatingHandler += value;
            }
            remove
            {
                m_imageGridCellUpdatingHandler -= value;
            }
        }

        #endregion

        #region Raise_Event

        protected virtual void OnCallbackRefresh(Shared.CallbackEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed after the null check
            // cannot make the call run on null.
            Shared.CallbackEventHandler temp = m_callbackHandler;
            if (temp != null)
                temp(this, e);
        }

		/// <summary>
		/// Perform operations when the pallete's load has been invoked.
		/// </summary>
		/// <param name="e"></param>
        protected virtual void OnDocumentLoad(DocumentEventArgs e)
        {
            // A null file name does nothing. A SerializationException is swallowed, so a file that
            // fails to deserialize raises no error to the caller, while any other exception
            // propagates.
            if (e.FileName != null)
            {
                try
                {
                    LoadBinaryDocument(GetApplicationFilePath(e.FileName));
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                }
            }
        }


        /// <summary>
        /// Perform operations when the pallete's save has been invoked.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDocumentSave(DocumentEventArgs e)
		{            
            // Only an empty string, not null, selects the current document's path; if that path is
            // null or empty, nothing is saved.
            if (e.FileName == string.Empty)
            {
                if (CurrentDocumentAbsolutePath != null && CurrentDocumentAbsolutePath != string.Empty)
                {
                    SaveBinaryDocument(CurrentDocumentAbsolutePath);
                }
            }
            else
            {
                SaveBinaryDocument(GetApplicationFilePath(e.FileName));
            }
        }

		/// <summary>
		/// Perform operations after a node from palette has been dropped.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnLoadFromPalette(PaletteEventArgs e)
		{
			this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			// The palette path is resolved against the application before the item is looked up; a
			// null node leaves the Model and selection unchanged.
			Windows.Forms.Diagram.Node newNode = GetNodeFromPalette(GetApplicationFilePath(e.PalettePath), e.ItemNumber);
			
			if (newNode != null)
			{
				// The old selection is recorded before it is replaced, so the nodes that lose
				// selection are also recorded as changed.
				foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
				{
					m_rbRenderer.ScriptManager.SetupChangedData(node, View, true);
				}	

				
				// The drop point becomes the pin point before the node is appended to the Model.
				newNode.PinPoint = new PointF(e.PosX, e.PosY);
				Model.AppendChild(newNode);
			
				View.SelectionList.Clear();
				View.SelectionList.Add(newNode);

				m_rbRenderer.ScriptManager.SetupChangedData(newNode, View, true);
				
			}
		}

		/// <summary>
		/// Perform operations after a node from palette has been dropped.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnLoadFromPalette(NodeDropFromPaletteEventArgs e)
		{
			this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			Windows.Forms.Diagram.Node newNode = e.Node;
			bool isNodeAddedToModal = true;

			// The node's PinPointOffset is added to the drop point; for example, PosX 100 with an
			// offset width of 20 gives a pin X of 120.
			newNode.PinPoint = new PointF(e.PosX + newNode.PinPointOffset.Width, e.PosY + newNode.PinPointOffset.Height);

			// With boundary constraints on, the node is added only if IsModelContainsNode accepts
			// it. If it is rejected, only the pin point and scroll position have changed, and
			// NodeDropFromPalette is not raised.
			if (this.Model.BoundaryConstraintsEnabled)
			{
				isNodeAddedToModal = DiagramUtils.IsModelContainsNode(Model, newNode);
			}

			if (isNodeAddedToModal)
			{
				foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
				{
					m_rbRenderer.ScriptManager.SetupChangedData(node, View, true);
				}	

				
				
				
				Model.AppendChild(newNode);

				View.SelectionList.Clear();
              
                // In Flattened mode the dropped node is not selected, so the selection is left
                // empty.
                if (!this.Flattened)
                    View.SelectionList.Add(newNode);
                

				m_rbRenderer.ScriptManager.SetupChangedData(newNode, View, true);

				// Raised only when the node was actually added to the Model.
				if (this.m_nodeDropFromPaletteHandler != null)
					this.m_nodeDropFromPaletteHandler(this, e);
			}
		}
		
		/// <summary>
		/// Perform operations after nodes have been moved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemsMove(NodeDropEventArgs e)
		{
			this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			
			// If the dragged node is part of the selection, every selected node moves by the
			// offset. Otherwise only the dragged node moves, although the selection is still
			// recorded.
			if (View.SelectionList.Contains(e.Node) )
			{
				foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
				{
					m_rbRenderer.ScriptManager.SetupChangedData(node, View);
					ItemsMove(node, e.OffsetX, e.OffsetY);
				}
			}
			else
			{
				foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
				{
					m_rbRenderer.ScriptManager.SetupChangedData(node, View);
				}		
				
				m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);
				ItemsMove(e.Node, e.OffsetX, e.OffsetY);
			}

			// With node selection enabled, a dragged node that was outside the selection becomes
			// the only selected node after the move.
			if (this.EnableNodeSelection)
				if (!View.SelectionList.Contains(e.Node))
				{
					View.SelectionList.Clear();
					View.SelectionList.Add(e.Node);
				}

			// The selection is recorded again after the move, so it reflects the new positions.
			foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
			{
				m_rbRenderer.ScriptManager.SetupChangedData(node, View);
			}				

			if( m_nodeDropHandler != null)
				m_nodeDropHandler(this, e);
		}

		/// <summary>
		/// Perform operations after vertex has been moved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnVertexMove(VertexDropArgs e)
		{
			this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			
			// A drop on a port detaches the end point from its current port and then tries to
			// connect it to the new one. Only the new port's parent node is recorded as changed.
			if (e.Port != null && e.EndPoint != null)
			{
				if (e.EndPoint.Port != null)
					e.EndPoint.Port.Disconnect(e.EndPoint);
				
				e.Port.TryConnect (e.EndPoint);

				m_rbRenderer.ScriptManager.SetupChangedData(e.PortParentNode, View);
			}
			else
			{
				m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);

				this.Model.LinkManager.BeginSynchronization();
		
				// For a control point, the new location takes the mouse coordinate only on the
				// axes it may move along and keeps the old one on a locked axis. For example, with
				// only Y allowed, a point at (10,20) and the mouse at (50,60) give (10,60); with
				// both locked, the point stays put.
				if (e.IsControlPoint)
				{
					Syndiag.ControlPoint cp = e.ControlPoint;
					PointF mouseLocation = ((Syndiag.PathNode) e.PathNode).ConvertToModelCoordinates(cp.Location);

					if( cp.AllowMoveX && cp.AllowMoveY == true)
						mouseLocation = new PointF((float)e.MouseXInModel, (float)e.MouseYInModel);
						
					if (cp.AllowMoveX == false && cp.AllowMoveY == true)
						mouseLocation.Y = (float)e.MouseYInModel;
						
					if (cp.AllowMoveX == true && cp.AllowMoveY == false)
						mouseLocation.X = (float)e.MouseXInModel;

					cp.Location = ((Syndiag.PathNode) e.PathNode).ConvertToNodeCoordinates(mouseLocation);
				}
				else if (e.IsPathPoint)
				{
					// A path point takes the mouse position directly, with no axis locks, after
					// conversion to node coordinates.
					e.PathPoint =	((Syndiag.PathNode) e.PathNode).ConvertToNodeCoordinates (new PointF ((float)e.MouseXInModel, (float)e.MouseYInModel));
				}
				else
				{
					Syncfusion.Windows.Forms.Diagram.IEndPointContainer endPointContainer =	e.EndPointContainer as Syncfusion.Windows.Forms.Diagram.IEndPointContainer;
					Syncfusion.Windows.Forms.Diagram.EndPoint endPoint;

					// The tail or head end point is picked here; the same axis-lock rule as for
					// control points then applies.
					if(e.IsTailEndPoint == true)
						endPoint = endPointContainer.TailEndPoint;
					else
						endPoint = endPointContainer.HeadEndPoint;

					PointF mouseLoc = endPoint.Location;

					if( endPoint.AllowMoveX && endPoint.AllowMoveY == true)
						mouseLoc = new PointF((float)e.MouseXInModel, (float)e.MouseYInModel);
						
					if (endPoint.AllowMoveX == false && endPoint.AllowMoveY == true)
						mouseLoc.Y = (float)e.MouseYInModel;
						
					if (endPoint.AllowMoveX == true && endPoint.AllowMoveY == false)
						mouseLoc.X = (float)e.MouseXInModel;
				
					// The end point is disconnected from any port before it moves, so dragging a
					// connected end detaches it.
					if (endPoint.Port != null)
						endPoint.Port.Disconnect(endPoint);

					endPoint.Location = mouseLoc;
				}

				this.Model.LinkManager.EndSynchronization();
			}
		}
		/// <summary>
		/// Perform operations after an object has been clicked.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemClick(NodeClickEventArgs e)
		{
			this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);

			foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
			{
				m_rbRenderer.ScriptManager.SetupChangedData(node, View);
			}				

			Windows.Forms.Diagram.PathNode underMousePathNode =	e.NodeUnderMouse as Windows.Forms.Diagram.PathNode;
			PointF absoluteMouseLocation = new PointF((float)e.MouseXInModel, (float)e.MouseYInModel);

			// Ctrl+Shift without Alt on a selected path node inserts a vertex after the clicked
			// segment. For example, segment 2 inserts at index 3. This needs vertex editing to be
			// allowed, the click to be inside the node, and PointCount below MaxPoints.
			if (e.CtrlKey && e.ShiftKey && !e.AltKey && this.View.SelectionList.Contains(e.NodeUnderMouse) && underMousePathNode != null)
			{
				//When user clicks 'Ctrl' + 'Shift' + mouse left button the selected path gets a new point
				int psegment = underMousePathNode.GetLineSegmentAtPoint(absoluteMouseLocation);

				if (underMousePathNode.CanEditVertexPoint() && underMousePathNode.ContainsPoint(absoluteMouseLocation )&& psegment >= 0
					&& underMousePathNode.MaxPoints > underMousePathNode.PointCount)
				{				
					this.Model.LinkManager.BeginSynchronization();

					underMousePathNode.InsertPoint(psegment + 1, absoluteMouseLocation, false);
					
					this.Model.LinkManager.EndSynchronization();
				}
			}
            //Remove the PathPoint and ControlPoint
            //Trigger condition: Press Ctrl key and click the PathPoint or ControlPoint of a selected node.
			else
			{
                Windows.Forms.Diagram.PathNode pathNode = e.Node as Windows.Forms.Diagram.PathNode;
				// Ctrl alone on a control point or path point of a selected path node removes a
				// vertex. Nothing happens when vertex editing is not allowed or PointCount is
				// already at or below MinPoints.
				if (e.CtrlKey && !e.ShiftKey && !e.AltKey && (e.IsControlPoint || e.IsPathPoint) && this.View.SelectionList.Contains(pathNode) && pathNode != null)
				{
                        if (!pathNode.CanEditVertexPoint() || pathNode.PointCount <= pathNode.MinPoints)
                        {
                            // Do nothing as the min points are already present.
                        }
                        else
                        {
                            this.Model.LinkManager.BeginSynchronization();

                            //Verify whether the 'Path Point' where user clicked is an Active Point of the shortest path.
                            if (e.PathPointId != -1)
                            {
                                pathNode.RemovePoint(e.PathPointId);
                            }
                            else //Otherwise the user is clicking a 'Control Point'
                            {
                                int iptRem = -1;
                                // The vertex under the mouse is found by hit-testing. If none is
                                // found, iptRem stays -1 and the path is left alone; an exception
                                // from RemovePoint is swallowed.
                                Windows.Forms.Diagram.HandlesHitTesting.GetVertexHandleAtPoint(pathNode, absoluteMouseLocation, ref iptRem);
                                if (iptRem != -1)
                                {
                                    try
                                    {
                                        pathNode.RemovePoint(iptRem);

                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            this.Model.LinkManager.EndSynchronization();
                        }
                }

				//If the EnableNodeSelection is set to true,the node gets selected.
				else if (EnableNodeSelection)
				{
					//In MultiSelection case
					if (this.View.SelectionList.Count >= 2)
					{
						// With two or more nodes selected, Ctrl+click toggles the clicked node in
						// the selection, and a plain click makes it the only selected node.
						if (this.View.SelectionList.Contains(e.NodeUnderMouse))
						{
							//The node is selected already, need to remove the node
							//when user clicks 'Ctrl' + left mouse button.
							if (e.CtrlKey)
							{
								View.SelectionList.Remove(e.NodeUnderMouse);
							}
							else
							{
								View.SelectionList.Clear();  
								View.SelectionList.Add(e.NodeUnderMouse);
							} 
						}
						else
						{
							 //The node is not selected.It will be selected when user clicks 'Ctrl' + left mouse button.
							if(e.CtrlKey)
							{
								View.SelectionList.Add(e.NodeUnderMouse);
							}
							else
							{
								View.SelectionList.Clear();  
								View.SelectionList.Add(e.NodeUnderMouse);
							}
						}					
					}
						//In single selection case, the node gets added to the selection list.
					else if (!View.SelectionList.Contains(e.NodeUnderMouse))
					{
						// With at most one node selected, clicking an unselected node adds it with
						// Ctrl, or replaces the selection without Ctrl.
						if (e.CtrlKey)
						{
							View.SelectionList.Add(e.NodeUnderMouse);
						}
						else
						{
							View.SelectionList.Clear();  
							View.SelectionList.Add(e.NodeUnderMouse);
						}
					}
						//In single selection case, the node gets cleared from the selection.
					else
					{
						// Clicking the single already-selected node clears the selection, with or
						// without Ctrl. When EnableNodeSelection is false, no branch here runs and
						// the selection is unchanged.
						View.SelectionList.Clear();  
					}
				}
			}
				
			// The selection is recorded after the change, so the newly selected nodes are included
			// along with those recorded at the start.
			foreach(Windows.Forms.Diagram.Node node in View.SelectionList)
			{
				m_rbRenderer.ScriptManager.SetupChangedData(node, View);
			}				
	
			// NodeClick is raised whichever branch ran, including when nothing changed.
			if (m_nodeClickHandler != null)
				m_nodeClickHandler(this, e);
		}

		/// <summary>
		/// Perform operations after nodes have been resized.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemsResize(NodeResizeEventArgs e)
		{
			this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			
			m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);
			
			// The old position and size are read in magnified bitmap pixels, and the client's new
			// size is rounded. The model size changes by the difference in pixels; for example,
			// model width 100, old bitmap width 150 and new width 180 give 130.
			PointF oldPinPoint = DiagramUtils.GetBitmapNodePosition(Model, e.Node, View.Magnification);
			Size   oldSize = DiagramUtils.GetBitmapNodeSize (e.Node, View.Magnification);
			Size   newSize = new Size(DiagramUtils.NRound(e.NewWidth), DiagramUtils.NRound(e.NewHeight));

			SizeF oldNodeSize = e.Node.Size;
			SizeF bmpNodeSize = new SizeF((float)(oldNodeSize.Width + newSize.Width - oldSize.Width), (float)(oldNodeSize.Height + newSize.Height - oldSize.Height));
			
			if (Model.BoundaryConstraintsEnabled)
			{
				// With boundary constraints on, the size is assigned between
				// QuiteBoundarySet(false) and QuiteBoundarySet(true).
				QuiteBoundarySet(false);
				e.Node.Size = bmpNodeSize;
				QuiteBoundarySet(true);
			}
			else
				e.Node.Size = bmpNodeSize;

			PointF newPinPoint = e.Node.PinPoint;
			
			// temporarily save
			byte allowX = e.Node.EditStyle.AllowMoveX ? (byte)1 : (byte)0;
			// The move flags are saved, forced to true while the pin point is assigned, and
			// restored afterwards.
			byte allowY = e.Node.EditStyle.AllowMoveY ? (byte)1 : (byte)0;

			e.Node.EditStyle.AllowMoveX = true;
			e.Node.EditStyle.AllowMoveY = true;

			// The new pin point is the new centre. On an axis dragged from the left or top it is
			// the old origin plus the old size minus half the new size; from the right or bottom
			// it is the old origin plus half the new size; a centre handle keeps the old half
			// size. The result is converted to model units by multiplying by 100 and dividing by
			// Magnification. For example, with TopLeft, X 50, old width 100, new width 120 and
			// magnification 200, X is (50+100−60)×100/200 = 45. Halving uses integer division, so
			// a width of 121 gives 60.
			switch(e.ResizeCorner)
			{
				case ResizeCorner.TopLeft:
					e.Node.PinPoint = new PointF((oldPinPoint.X + oldSize.Width -  (newSize.Width / 2)) * 100 / View.Magnification, 
						(oldPinPoint.Y + oldSize.Height - (newSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.TopCenter :
					e.Node.PinPoint = new PointF((oldPinPoint.X + (oldSize.Width / 2))* 100 / View.Magnification, 
						(oldPinPoint.Y + oldSize.Height - (newSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.TopRight :
					e.Node.PinPoint = new PointF(((oldPinPoint.X + (newSize.Width / 2))* 100 / View.Magnification), 
						(oldPinPoint.Y + oldSize.Height - (newSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.MiddleLeft :
					e.Node.PinPoint = new PointF((oldPinPoint.X + oldSize.Width - (newSize.Width / 2)) * 100 / View.Magnification, 
						(oldPinPoint.Y + (oldSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.MiddleRight :
					e.Node.PinPoint = new PointF((oldPinPoint.X + (newSize.Width / 2))* 100 / View.Magnification, 
						(oldPinPoint.Y + (oldSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.BottomLeft :
					e.Node.PinPoint = new PointF((oldPinPoint.X + oldSize.Width - (newSize.Width / 2)) * 100 / View.Magnification, 
						(oldPinPoint.Y + (newSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.BottomCenter :
					e.Node.PinPoint = new PointF((oldPinPoint.X + (oldSize.Width / 2))* 100 / View.Magnification, 
						(oldPinPoint.Y + (newSize.Height / 2)) * 100 / View.Magnification);
					break;
				case ResizeCorner.BottomRight :
					e.Node.PinPoint = new PointF((oldPinPoint.X + (newSize.Width / 2))* 100 / View.Magnification, 
						(oldPinPoint.Y + (newSize.Height / 2)) * 100 / View.Magnification);
					break;
			}

			e.Node.EditStyle.AllowMoveX = allowX == 1? true:false;
			e.Node.EditStyle.AllowMoveY = allowY == 1? true:false;	
			
			// If the pin point ends up where it stood after the size change, the node's original
			// model size is put back.
			if (newPinPoint == e.Node.PinPoint)
				e.Node.Size = oldNodeSize;
			
			m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);

			if (m_nodeResizeHandler != null)
				m_nodeResizeHandler(this, e);
		}

		/// <summary>
		/// Perform operations after nodes have been added.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemsAdded(ToolEventArgs e)
		{
			m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);

			m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);

			// For a connector, the tail and head are each connected to their port only when both
			// the port and the end point are present. The port's node is then recorded as changed.
			if (e.IsConnectorNode)
			{
				if (e.TailPort != null && e.TailEndPoint != null)
				{
					e.TailPort.TryConnect (e.TailEndPoint);
					m_rbRenderer.ScriptManager.SetupChangedData(e.PortParentNode, View);
				}
				if (e.HeadPort != null && e.HeadEndPoint != null)
				{
					e.HeadPort.TryConnect (e.HeadEndPoint);
					m_rbRenderer.ScriptManager.SetupChangedData(e.PortChildNode, View);
				}
			}			
				
			if (m_toolHandler != null)
				m_toolHandler(this, e);
		}

		/// <summary>
		/// Perform operations after nodes have been updated.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemsUpdate(NodeUpdateEventArgs e)
		{
			m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			// The node is recorded as changed only when a NodeUpdate handler is attached.
			if (m_nodeUpdateHandler != null)
			{
				m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);
				m_nodeUpdateHandler(this, e);		
			}
		}

		/// <summary>
		/// Perform operations after the visibily of the nodes have been changed.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSetNodeVisible(SetNodeVisibleEventArgs e)
		{
			m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
			// Visibility is applied first. The node is then recorded only if
			// IsNodeInTopModelHierarchy accepts it.
			SetNodesVisibility(e.NodeVisible, e.Node);
			
            if( DiagramUtils.IsNodeInTopModelHierarchy(e.Node))
				m_rbRenderer.ScriptManager.SetupChangedData(e.Node, View);
	}
		#endregion

    }
}
