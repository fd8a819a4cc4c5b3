/*
 * Defines the names that tie diagram client events to server postbacks. PostbackEventType says
 * which kind of element an event descriptor attaches to. PostbackEvents groups constants per
 * event: a Marker naming the event, an Attribute naming the DOM event attribute, and a Handler
 * naming the client function. The descriptor classes return these through EventMarker,
 * EventAttribute and EventHandler, and they build their script functions from the Handler names.
 * Many later groups hold only a Marker, and ClientEventsType lists DOM event attribute names for
 * client scripts defined on nodes.
 */
using System;
using Syncfusion.Documentation;
namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Postback types
	/// </summary>
	public enum PostbackEventType
	{		 
		/// <summary>
		/// When the even is attached with the html IMG element. 
		/// In our cases with the IMG where Index is our cubehandleposition.
		/// </summary>
		IMGElementEvent,     
		/// <summary>
		/// When the even is attached with the Html <area> element.
		/// </summary>
		AREAElementEvent,    
		/// <summary>
		/// When the event is attached with the server control itself.
		/// </summary>
		ControlEvent,
		/// <summary>
		/// When the event is attached with the diagram's canvas DIV element.
		/// </summary>
		DIVElementEvent,
		/// <summary>
		/// When no element is named; such events are treated as canvas events.
		/// </summary>
		None
	}
	/// <summary>
	/// This class is used for a list of mardownsbind postback events.
	/// </summary>
	[DocumentationExclude] 
	public class PostbackEvents 
	{
		#region Node Click Event
		/// <summary>
		/// Node-level groups carry the Node prefix. The unprefixed groups further down, such as
		/// MouseDown and MouseUp, reuse the same attributes with different markers and handler
		/// names, so the marker is what tells the two apart.
		/// </summary>
		public const string NodeClickMarker = "NodeClickEvent";
		public const string NodeClickAttribute = "onclick";
		public const string NodeClickHandler = "NodeClickFn";
		#endregion

		#region Node Double Click Event
		public const string NodeDoubleClickMarker = "NodeDoubleClickEvent";
		public const string NodeDoubleClickAttribute = "ondblclick";
		public const string NodeDoubleClickHandler = "NodeDblClickFn";
		#endregion

		#region Node Mouse Down Event
		/// <summary>
		/// Shares "onmousedown" with MouseDownAttribute below; only the marker and the function
		/// name NodeMouseDownFn differ.
		/// </summary>
		public const string NodeMouseDownMarker = "NodeMouseDownEvent";
		public const string NodeMouseDownAttribute = "onmousedown";
		public const string NodeMouseDownHandler = "NodeMouseDownFn";
		#endregion

		#region Node Mouse Move Event
		public const string NodeMouseMoveMarker = "NodeMouseMoveEvent";
		public const string NodeMouseMoveAttribute = "onmousemove";
		public const string NodeMouseMoveHandler = "NodeMouseMoveFn";
		#endregion

		#region Node Mouse Up Event
		/// <summary>
		/// NodeMouseUpEventDescriptor declares a function with this name in its script and calls it
		/// as NodeMouseUpFn(event) or NodeMouseUpFn(window.event). Changing this value renames both
		/// at once.
		/// </summary>
		public const string NodeMouseUpMarker = "NodeMouseUpEvent";
		public const string NodeMouseUpAttribute = "onmouseup";
		public const string NodeMouseUpHandler = "NodeMouseUpFn";
		#endregion

		#region Mouse Down Event
		/// <summary>
		/// MouseDownFn is the function that MouseDownEventDescriptor defines to stop the event and
		/// cancel its default action.
		/// </summary>
		public const string MouseDownMarker = "MouseDownEvent";
		public const string MouseDownAttribute = "onmousedown";
		public const string MouseDownHandler = "MouseDownFn";
		#endregion

		#region Mouse Up Event
		/// <summary>
		/// MouseUpFn is the drag-finishing function that MouseUpEventDescriptor writes for IMG
		/// elements.
		/// </summary>
		public const string MouseUpMarker = "MouseUpEvent";
		public const string MouseUpAttribute = "onmouseup";
		public const string MouseUpHandler = "MouseUpFn";
		#endregion Node Mouse Up Event

		#region Mouse Over Event
		/// <summary>
		/// The mouse-over, mouse-out and mouse-move groups define a marker and an attribute, but
		/// their handler name is an empty string.
		/// </summary>
		public const string MouseOverMarker = "MouseOverEvent";
		public const string MouseOverAttribute = "onmouseover";
		public const string MouseOverHandler = "";
		#endregion

		#region Mouse Out Event
		public const string MouseOutMarker = "MouseOutEvent";
		public const string MouseOutAttribute = "onmouseout";
		public const string MouseOutHandler = "";
		#endregion

		#region Mouse Move Event
		public const string MouseMoveMarker = "MouseMoveEvent";
		public const string MouseMoveAttribute = "onmousemove";
		public const string MouseMoveHandler = "";
		#endregion

		#region Mouse Leave Event
		/// <summary>
		/// MouseLeaveFn is the function MouseLeaveEventDescriptor writes to drop an unfinished
		/// drag, and it is attached through onmouseleave.
		/// </summary>
		public const string MouseLeaveMarker = "MouseLeaveEvent";
		public const string MouseLeaveAttribute = "onmouseleave";
		public const string MouseLeaveHandler = "MouseLeaveFn";
		#endregion

		#region Key Down Event
		/// <summary>
		/// The three key groups follow the same marker, attribute and handler pattern, attaching to
		/// onkeydown, onkeyup and onkeypress.
		/// </summary>
		public const string KeyDownMarker = "KeyDownEvent";
		public const string KeyDownAttribute = "onkeydown";
		public const string KeyDownHandler = "KeyDownFn";
		#endregion

		#region Key Up Event
		public const string KeyUpMarker = "KeyUpEvent";
		public const string KeyUpAttribute = "onkeyup";
		public const string KeyUpHandler = "KeyUpFn";
		#endregion

		#region Key Press Event
		public const string KeyPressMarker = "KeyPressEvent";
		public const string KeyPressAttribute = "onkeypress";
		public const string KeyPressHandler = "KeyPressFn";
		#endregion

        #region Node Drag Drop Event
		/// <summary>
		/// NodeDragDropMarker is also the first segment of the argument the mouse-up scripts pass
		/// to CallServer. For example, node 7 moved 30 right and 10 up gives
		/// "NodeDragDropEvent_7_30_-10", so changing this value changes that text.
		/// </summary>
		public const string NodeDragDropMarker = "NodeDragDropEvent";
		public const string NodeDragDropAttribute = "";
        public const string NodeDragDropHandler = "";
        #endregion Node Drag Drop Event

		#region Node Drop Event
		/// <summary>
		/// From here on, each group holds only a marker, with no attribute or handler.
		/// </summary>
		public const string NodeDropMarker = "NodeDropEvent";
        #endregion Node Drop Event

		#region Node Resize Event
		public const string NodeResizeMarker = "NodeResizeEvent";
        #endregion Node Resize Event

		#region Node Update Event
		public const string NodeUpdateMarker = "NodeUpdateEvent";
        #endregion Node Update Event

		#region Node Change Text Event
		public const string NodeChangeTextMarker = "NodeChangeTextEvent";
        #endregion Node Change Text Event

		#region Add Selection Event
		/// <summary>
		/// Setting the selection list and clearing it use separate markers, SetSelectionListEvent
		/// and SetSelectionListClearEvent.
		/// </summary>
		public const string SetSelectionListMarker = "SetSelectionListEvent";
        #endregion Add Selection Event

        #region ClearSelectionList Event

        public const string SetSelectionListClearMarker = "SetSelectionListClearEvent";
        #endregion

		#region Set Selection Handler Event
        public const string SetSelectionHandlerMarker = "SetSelectionHandlerEvent";
        #endregion Set Selection Handler Event

		#region Update Node Event
		public const string UpdateNodeMarker = "UpdateNodeEvent";
        #endregion Update Node Event

		#region Diagram Canvas Click Event
		public const string CanvaClickMarker = "CanvaClickEvent";
		#endregion

		#region DiagramControl Specific Events

		#region Diagram Zoom Event
		/// <summary>
		/// The markers below cover commands of the diagram control itself: zoom, layout, item
		/// transforms and arrangement, selection and deletion, node and layer visibility, layer
		/// management, documents, palette and group bar loads, links and the clipboard.
		/// </summary>
		public const string DiagramZoomMarker = "DiagramZoomEvent";
		#endregion Diagram Zoom Event 
		#region Diagram Zoom To Selection Event
		public const string DiagramZoomToSelectionMarker = "DiagramZoomToSelectionEvent";
		#endregion Diagram Zoom To Selection Event
		#region Diagram Layout Event
		public const string DiagramLayoutMarker = "DiagramLayoutEvent";
		#endregion Diagram Layout Event
		#region Items Rotate Event
		public const string ItemsRotateMarker = "ItemsRotateEvent";
		#endregion Items Rotate Event
		#region Items Flip Event
		public const string ItemsFlipMarker = "ItemsFlipEvent";
		#endregion Items Flip Event
		#region Items Group Event
		public const string ItemsGroupMarker = "ItemsGroupEvent";
		#endregion Items Group Event
		#region Items Change ZPosition Event
		public const string ItemsChangeZPositionMarker = "ItemsChangeZPositionEvent";
		#endregion Items Change ZPosition Event
		#region Items Align Event
		public const string ItemsAlignMarker = "ItemsAlignEvent";
		#endregion Items Align Event
		#region Items Space Event
		public const string ItemsSpaceMarker = "ItemsSpaceEvent";
		#endregion Items Space Event
		#region Items Size Event
		public const string ItemsSizeMarker = "ItemsSizeEvent";
		#endregion Items Size Event
		#region Items Select Event
		public const string ItemsSelectMarker = "ItemsSelectEvent";
		#endregion Items Select Event
		#region Items Delete Event
		public const string ItemsDeleteMarker = "ItemsDeleteEvent";
		#endregion Items Delete Event
		#region Delete Node Event
		/// <summary>
		/// Deleting a single node has its own marker, separate from ItemsDeleteEvent above.
		/// </summary>
		public const string DeleteNodeMarker = "DeleteNodeEvent";
		#endregion Delete Node Event
		#region Set Node Visibility Event
		public const string SetNodeVisibilityMarker = "SetNodeVisibilityEvent";
		#endregion Set Node Visibility Event
		#region Set Layer Activity Event
		public const string SetLayerActivityMarker = "SetLayerActivityEvent";
		#endregion Set Layer Activity Event
		#region Set Layer Visibility Event
		public const string SetLayerVisibleMarker = "SetLayerVisibilityEvent";
		#endregion Set Layer Visibility Event
		#region Delete Layer Event
		public const string DeleteLayerMarker = "DeleteLayerEvent";
		#endregion Delete Layer Event
		#region Add Layer Event
		public const string AddLayerMarker = "AddLayerEvent";
		#endregion Add Layer Event
		#region Load Document Event
		public const string LoadDocumentMarker = "LoadDocumentEvent";
		#endregion Load Document Event
		#region Save Document Event
		public const string SaveDocumentMarker = "SaveDocumentEvent";
		#endregion Save Document Event
		#region New Document Event
		public const string NewDocumentMarker = "NewDocumentEvent";
		#endregion New Document Event
		#region Load from Palette Event
		public const string LoadFromPaletteMarker = "LoadFromPaletteEvent";
		#endregion Load from Palette Event
		#region Load NodeFrom GroupBar Event
		public const string LoadNodeFromGroupBarMarker = "LoadNodeFromGroupBarEvent";
		#endregion Load NodeFrom GroupBar Event
		#region CreateLink Event
		public const string CreateLinkMarker = "CreateLinkEvent";
		#endregion CreateLink Event
		#region Clipboard Event
		public const string ClipboardMarker = "ClipboardEvent";
		#endregion Clipboard Event
		#region DiagramPanTool Event
		/// <summary>
		/// From here the constant names drop the Marker suffix. DiagramPanTool, VertexDropEvent,
		/// EnableNodeSelection and EnableNodeResize hold their own names as values.
		/// </summary>
		public const string DiagramPanTool = "DiagramPanTool";
		#endregion DiagramPanTool Event
		#region Vertex Drop Event
		public const string VertexDropEvent = "VertexDropEvent";
		#endregion Vertex Drop Event
		#region EnableNodeSelection
			public const string EnableNodeSelection = "EnableNodeSelection";
		#endregion EnableNodeSelection
		#region EnableDragDrop
		/// <summary>
		/// EnableDragDrop's value is "EnableNodeDragDrop" rather than its constant name, so
		/// anything matching on the string must use that value.
		/// </summary>
		public const string EnableDragDrop = "EnableNodeDragDrop";
		#endregion EnableDragDrop
		#region EnableNodeResize
		public const string EnableNodeResize = "EnableNodeResize";
		#endregion EnableNodeResize
		#region RenameNode events
		/// <summary>
		/// Renaming has three markers, one each for the model, a node and a layer.
		/// </summary>
		public const string RenameModelMarker = "RenameModelEvent";
		public const string RenameNodeMarker = "RenameNodeEvent";
		public const string RenameLayerMarker = "RenameLayerEvent";
		#endregion RenameNode events
		#region ToolEvent
		/// <summary>
		/// ToolEvent, like the Enable constants above, has no Marker suffix and holds its own name
		/// as its value.
		/// </summary>
		public const string ToolEvent = "ToolEvent";
		#endregion
		#endregion DiagramControl Specific Events
		
	}

    /// <summary>
    /// Client script events that can be defined on the nodes of the diagram
    /// </summary>
    public class ClientEventsType
    {
        /// <summary>
        /// Defines the mouse click event
        /// </summary>
        public const string onclick = "onclick";
        /// <summary>
        /// Defines the mouse double click event
        /// </summary>
        public const string ondbclick = "ondbclick";
        /// <summary>
        /// Defines the mouse down event
        /// </summary>
        public const string onmousedown = "onmousedown";
        /// <summary>
        /// Defines the mouse up event
        /// </summary>
        public const string onmouseup = "onmouseup";
        /// <summary>
        /// Defines the mouse move event
        /// </summary>
        public const string onmousemove = "onmousemove";
        /// <summary>
        /// Defines the mouse over event
        /// </summary>
        public const string onmouseover = "onmouseover";
        /// <summary>
        /// Defines the mouse out event
        /// </summary>
        public const string onmouseout = "onmouseout";
        /// <summary>
        /// Defines the mouse leave event
        /// </summary>
        public const string onmouseleave = "onmouseleave";
        /// <summary>
        /// Defines the mouse key down event
        /// </summary>
        public const string onkeydown = "onkeydown";
        /// <summary>
        /// Defines the mouse key up event
        /// </summary>
        public const string onkeyup = "onkeyup";
        /// <summary>
        /// Defines the mouse key press event
        /// </summary>
        public const string onkeypress = "onkeypress";
    }
}
