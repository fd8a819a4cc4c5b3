using System;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    // Enumerations, delegates and defaults of the diagram web controls that the control's files use and
    // that no file of this part declared.

    /// <summary>Where the server keeps the tiles of the background image.</summary>
    public enum CachingMode { Memory, Disk, Virtual }

    public enum DiagramDraggingModeType { FreeStyle }

    /// <summary>Whether a selection rectangle takes the nodes it contains or the nodes it touches.</summary>
    public enum ItemsSelectMode { Containing, Intersecting }

    public enum ItemsAlginType { AlignLeft, AlignCenter, AlignRight, AlignTop, AlignMiddle, AlignBottom, AlignDocumentCenter }

    public enum ItemsFlipDirection { FlipHorizontal, FlipVertical, FlipBoth }

    public enum ItemsGroupType { Group, UnGroup }

    public enum ItemsZPositionType { ToFront, ToBack, Forward, Backward }

    public enum ItemsSpaceType { SpaceHorizontal, SpaceVertical }

    public enum ItemsSizeType { SameWidth, SameHeight, SameSize }

    /// <summary>How a selection is made; the client names the rectangle selection AreaSelectType.</summary>
    public enum ItemsSelectType { SelectAll, InvertSelection, Deselect, Rectangle, AreaSelectType = Rectangle }

    public enum LayoutType { Table, DirectedTree, Hierarchic, RadialTree, Symmetric, Custom }

    public enum LinkType { Simple, Orthogonal, Directed }

    public enum ClipboardOperations { Cut, Copy, Paste }

    /// <summary>The handle a node is resized by, in the order the client sends it.</summary>
    public enum ResizeCorner { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>Which end of a link a linked node name is read from.</summary>
    public enum NodePositionType { From, To }

    /// <summary>Palette symbols one per row, or several per row.</summary>
    public enum NodesLayoutType { Vertical, Flow }

    /// <summary>Indexes passed to GetSystemMetrics.</summary>
    internal enum SystemMetric { SM_CYHSCROLL = 3 }

    public delegate void NodeDropEventHandler(object sender, NodeDropEventArgs e);
    public delegate void NodeClickEventHandler(object sender, NodeClickEventArgs e);
    public delegate void NodeResizeEventHandler(object sender, NodeResizeEventArgs e);
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void NodeUpdateEventHandler(object sender, NodeUpdateEventArgs e);
    public delegate void NodeChangeTextEventHandler(object sender, NodeChangeTextEventArgs e);
    public delegate void NodeDoubleClickEventHandler(object sender, NodeDoubleClickEventArgs e);
    public delegate void NodeDropFromPaletteEventHandler(object sender, NodeDropFromPaletteEventArgs e);
    public delegate void CanvaClickEventHandler(object sender, CanvaClickEventArgs e);
    public delegate void DiagramZoomEventHandler(object sender, DiagramZoomEventArgs e);
    public delegate void PostbackDescriptorsEventHandler(object sender, EventArgs e);
    public delegate void KeyEventHandler(object sender, KeybEventArgs e);
    public delegate void ImageGridCellUpdatingEventHandler(object sender, ImageGridCellUpdatingEventArgs e);
    public delegate void ExpandProperyChangedEventHandler(object sender, PaletteItemEventArgs e);

    /// <summary>Raises the image grid cell updating event of the control that saved the render options.</summary>
    public delegate void ImageGridCellUpdateCallback(ImageGridCellUpdatingEventArgs e);

    /// <summary>Bound to a node's UpdateRefreshRect after its labels change.</summary>
    internal delegate void UpdateCallback();

    internal static class DiagramDefaults
    {
        public static readonly Unit TileSize = Unit.Pixel(256);
    }

    internal static class PaletteDefaults
    {
        public static readonly Unit ScrollAreaHeight = Unit.Empty;
    }

    /// <summary>Design-time support of the diagram control: the default control designer.</summary>
    public class DiagramWebControlDesigner : ControlDesigner
    {
    }
}

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>A client event that posts back to the diagram: its marker, element attribute, handler and script.</summary>
    public interface IPostbackEventDescriptor
    {
        PostbackEventType EventType { get; }
        string EventMarker { get; }
        string EventAttribute { get; }
        string EventHandler { get; }
        string Scriptblock { get; }
    }
}
