/*
 * Handles the diagram control's server-side events for client actions such as selecting, editing,
 * zooming, arranging and deleting nodes, and manages its ASP.NET page lifecycle and binary
 * document loading and saving. Most handlers first pass the client's scroll offsets from the event
 * args to the renderer's script manager. They then hand the affected nodes to SetupChangedData,
 * apply the change to Model or View, and raise any user handler. Across requests, OnInit and
 * LoadViewState restore the model and view, and OnUnload saves them and then drops both
 * references. LoadBinaryDocument and LoadBinaryStream rebuild Model and View from a serialized
 * DiagramDocument.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Windows.Forms.Diagram.Badges;
using Syncfusion.Windows.Forms.Diagram.SplineConnector;
using Syncfusion.Web.UI.WebControls.Shared.Services;
using System.Security.Permissions;
using System.Security;
using Syncfusion.Web.UI.WebControls.Palettes;

 

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Represents the DiagramWebControl in the Syncfusion.Web.UI.WebControls.Diagram namespace.
    /// </summary>
    public partial class DiagramWebControl : CallbackWebControl,
        IWaitingPopupAutoFormat, Windows.Forms.Diagram.IServiceReferenceProvider, ISupportInitialize,
        IPostBackEventHandler
    {
        #region Event Handler

        /// <summary>
        /// Reads e.Handler as a JSON object of string keys to string values, for example
        /// {"HandleColor":"Red","HandleSize":"7"}, and applies each recognised key to the handle
        /// renderer or the view. Keys not matched by the switch are ignored.
        /// </summary>
        protected virtual void OnUpdateSelectionHandler(SetSelectionHandlerEventArgs e)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            Dictionary<string, string> deserializedList = serializer.Deserialize
                <Dictionary<string, string>>(e.Handler);

            foreach (string value in deserializedList.Keys)
            {
                switch (value)
                {
                    case "HandleColor":
                        // Colors are looked up by name through Color.FromName, so the value must
                        // be a color name such as "Red", not a hex code.
                        this.View.HandleRenderer.HandleColor = Color.FromName(deserializedList[value]);
                        break;
                    case "HandleDisabledColor":
                        this.View.HandleRenderer.HandleDisabledColor = Color.FromName(deserializedList[value]);
                        break;
                    case "HandleOutlineColor":
                        this.View.HandleRenderer.HandleOutlineColor = Color.FromName(deserializedList[value]);
                        break;
                    case "HandleSize":
                        // Int32.Parse throws a FormatException when the value is not an integer,
                        // and the keys after it in the loop are then not applied.
                        this.View.HandleSize = Int32.Parse(deserializedList[value]);
                        break;
                }
            }
        }

        /// <summary>
        /// Applies text edited on the client to the node. A TextNode gets the text directly. Any
        /// other node is treated as a RichTextNode.
        /// </summary>
        protected virtual void OnItemChangeText(NodeChangeTextEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            if (e.Node is TextNode)
            {
                ((TextNode)e.Node).Text = e.NewText;
            }
            else
            {
                var node = e.Node as RichTextNode;
                node.Text = e.NewText;
            }

            // Runs after the text has been assigned, so the node is handed on with its new text
            // and before the user handler sees the event.
            this.m_rbRenderer.ScriptManager.SetupChangedData(e.Node, this.View);

            if (m_nodeChangeTextHandler != null)
            {
                m_nodeChangeTextHandler(this, e);
            }
        }

        /// <summary>
        /// Selection nodes are handed to SetupChangedData before the selection is cleared, while
        /// they are still listed. The double-clicked node is handed over last, after the user
        /// handler has run.
        /// </summary>
        protected virtual void OnItemDoubleClick(NodeDoubleClickEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in View.SelectionList)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            // Clearing must follow the loop, because afterwards SelectionList would be empty and
            // the previously selected nodes could not be enumerated.
            View.SelectionList.Clear();


            if (m_nodeDoubleClickHandler != null)
            {
                m_nodeDoubleClickHandler(this, e);
            }
            if (e.Node != null)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(e.Node, this.View);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:CanvaClick" /> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void OnCanvaClick(CanvaClickEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);

            // Only node names are copied, so the nodes can be looked up again in Model.Nodes after
            // the selection has been cleared.
            ArrayList tempNodeList = new ArrayList(View.SelectionList.Count);
            foreach (Node node in View.SelectionList)
            {
                tempNodeList.Add(node.Name);
            }

            View.SelectionList.Clear();

            foreach (string nodeID in tempNodeList)
            {
                // Each node is resolved by name from Model.Nodes, so a name that is no longer in
                // the model is not looked up from the cleared selection.
                this.m_rbRenderer.ScriptManager.SetupChangedData(Model.Nodes[nodeID], this.View);
            }


            if (m_canvaClickHandler != null)
            {
                m_canvaClickHandler(this, e);
            }
        }

        /// <summary>
        /// Sets the magnification from the client's zoom value before recording the scroll offsets,
        /// then raises the user zoom handler.
        /// </summary>
        protected virtual void OnDiagramZoom(DiagramZoomEventArgs e)
        {
            View.Magnification = e.Zoom;
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);

            if (m_diagramZoomHandler != null)
            {
                m_diagramZoomHandler(this, e);
            }
        }        

        /// <summary>
        /// Zooms and scrolls so the bounding box of all selected nodes fits the control and is
        /// centred in it. Nothing happens when the selection is empty. The scroll offsets in e are
        /// not used, because new offsets are computed here.
        /// </summary>
        protected virtual void OnDiagramZoomToSelection(DiagramZoomEventArgs e)
        {
            if (View.SelectionList.Count > 0)
            {
                Node firstNode = View.SelectionList[0];
                // Sizes and positions are measured at magnification 100, so the bounding box is in
                // unscaled units that can later be multiplied by Magnification / 100.
                Size bitmapSize = DiagramUtils.GetBitmapNodeSize(firstNode,100);
                PointF bitmapPosition = DiagramUtils.GetBitmapNodePosition(Model, firstNode,100);
                float left = bitmapPosition.X;
                float top = bitmapPosition.Y;
                float right = left + bitmapSize.Width;
                float bottom = top + bitmapSize.Height;

                // Grows the box to cover every selected node. The first node is measured again
                // here, which leaves the box unchanged.
                foreach (Node node in View.SelectionList)
                {
                    bitmapSize = DiagramUtils.GetBitmapNodeSize(node, 100);
                    bitmapPosition = DiagramUtils.GetBitmapNodePosition(Model, node,100);
                    float leftTemp = bitmapPosition.X;
                    float topTemp = bitmapPosition.Y;
                    float rightTemp = leftTemp + bitmapSize.Width;
                    float bottomTemp = topTemp + bitmapSize.Height;

                    if (leftTemp < left)
                    {
                        left = leftTemp;
                    }
                    if (topTemp < top)
                    {
                        top = topTemp;
                    }
                    if (rightTemp > right)
                    {
                        right = rightTemp;
                    }
                    if (bottomTemp > bottom)
                    {
                        bottom = bottomTemp;
                    }
                }

                float width = right - left;
                float height = bottom - top;

                // The fit ratio is the usable client size divided by the box size. For example, if
                // the usable width after scrollbar and borders is 400 and the box is 200 wide,
                // zoomWidth is 2.
                double zoomWidth = (Width.Value - c_nControlScrollBarHeight - BorderWidth.Value * 2) / width;
                double zoomHeight = (Height.Value - c_nControlScrollBarHeight - BorderWidth.Value * 2) / height;

                // The smaller ratio is taken so the whole box fits both ways. With zoomWidth 2 and
                // zoomHeight 3, zoomMin is 2 and Magnification becomes 200 percent.
                double zoomMin = Math.Min(zoomWidth, zoomHeight);

                View.Magnification = (float)Math.Round(zoomMin * 100);

                // Half of the space left over after drawing the scaled box is used as a margin to
                // centre it. For example, a control 600 wide with no border and a box 200 wide at
                // 200 percent leaves (600 - 400) / 2 = 100.
                int addLeft = (int)(Width.Value - BorderWidth.Value * 2 - width * View.Magnification /
                    100) / 2;
                int addTop = (int)(Height.Value - BorderWidth.Value * 2 - height * View.Magnification /
                    100) / 2;

                // Scales the box's left edge to the new magnification and subtracts the margin. A
                // left edge of 150 at 200 percent gives 300 - 100 = 200.
                int scrollLeft = (int)(left * View.Magnification / 100) - addLeft;
                int scrollTop = (int)(top * View.Magnification / 100) - addTop;

                // A negative offset means the box is closer to the origin than the margin, so
                // scrolling is clamped to 0.
                if (scrollLeft < 0)
                {
                    scrollLeft = 0;
                }
                if (scrollTop < 0)
                {
                    scrollTop = 0;
                }

                this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(scrollLeft, scrollTop);                
            }
        }

        
        /// <summary>
        /// Selected nodes are handed to SetupChangedData before ItemsRotate changes them. The same
        /// order is used for flip, align, space and size.
        /// </summary>
        protected virtual void OnItemsRotate(ItemsRotateEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in View.SelectionList)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            ItemsRotate(e.Degrees);
        }

        protected virtual void OnItemsFlip(ItemsFlipEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in View.SelectionList)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            ItemsFlip(e.Flip);
        }

        protected virtual void OnItemsGroup(ItemsGroupEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            ItemsGroup(e.GroupType);
        }

        /// <summary>
        /// Every node in the model is handed over, not just the selection, before the z-order is
        /// changed.
        /// </summary>
        protected virtual void OnItemsChangeZPosition(ItemsChangeZPositionEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in Model.Nodes)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            ItemsChangeZPosition(e.ZPositionType);
        }

        protected virtual void OnItemsAlign(ItemsAlignEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in View.SelectionList)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            ItemsAlign(e.AlginType);
        }

        protected virtual void OnItemsSpace(ItemsSpaceEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in View.SelectionList)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            ItemsSpace(e.SpaceType);
        }

        /// <summary>
        /// Only the three ItemsSizeType values in the switch do anything. Any other value only
        /// records scroll and the selected nodes.
        /// </summary>
        protected virtual void OnItemsSize(ItemsSizeEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            foreach (Node node in View.SelectionList)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            switch (e.SizeType)
            {
                case ItemsSizeType.SameWidth:
                    SameWidth();
                    break;
                case ItemsSizeType.SameHeight:
                    SameHeight();
                    break;
                case ItemsSizeType.SameSize:
                    SameSize();
                    break;
            }
        }

        /// <summary>
        /// Changes the selection as requested and then hands every node in nodeColl to
        /// SetupChangedData. Depending on the case, nodeColl holds all model nodes, the nodes that
        /// were deselected, or the resulting selection.
        /// </summary>
        protected virtual void OnItemsSelect(ItemsSelectEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            NodeCollection nodeColl = null;
            switch (e.ItemsSelectType)
            {
                case ItemsSelectType.SelectAll:
                    SelectAll();
                    nodeColl = Model.Nodes;
                    break;
                case ItemsSelectType.InvertSelection:
                    InvertSelection();
                    nodeColl = Model.Nodes;
                    break;
                case ItemsSelectType.Deselect:
                    // The selection is cloned before Deselect so the nodes that lose their
                    // selection can still be reported afterwards.
                    nodeColl = View.SelectionList.Clone() as NodeCollection;
                    Deselect();
                    break;
                case ItemsSelectType.Rectangle:
                    // Builds the selection rectangle from the client's coordinates and finds the
                    // nodes it intersects.
                    RectangleF rect = new RectangleF(e.SelectionLeft, e.SelectionTop, e.SelectionWidth,
                        e.SelectionHeight);
                    NodeCollection nodesIntersecting = GetNodesIntersecting(rect);
                    // When the rectangle hits nothing, the current selection is cleared, and its
                    // nodes are found again by name and reported. When it hits nodes, the current
                    // selection is reported as it stands before it is changed.
                    if ((nodesIntersecting.Count == 0))
                    {
                        ArrayList tempNodeList = new ArrayList(View.SelectionList.Count);
                        foreach (Node node in View.SelectionList)
                        {
                            tempNodeList.Add(node.Name);
                        }

                        View.SelectionList.Clear();

                        foreach (string nodeID in tempNodeList)
                        {
                            this.m_rbRenderer.ScriptManager.SetupChangedData(Model.Nodes[nodeID], this.View);
                        }
                    }
                    else
                    {
                        foreach (Node node in View.SelectionList)
                        {
                            this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
                        }
                    }
                    // Holding Ctrl adds the intersecting nodes to the existing selection. Without
                    // Ctrl, they replace it.
                    if (!(e.CtrlKey))
                    {
                        View.SelectionList.Clear();
                    }
                    View.SelectionList.AddRange(nodesIntersecting);
                    nodeColl = View.SelectionList;
                    break;
            }
            foreach (Node temp in nodeColl)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(temp, this.View);
            }
        }

        /// <summary>
        /// Deletes the selected nodes whose EditStyle allows deletion. Other selected nodes are
        /// skipped without notice.
        /// </summary>
        protected virtual void OnItemsDelete(ItemsDeleteEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            // Deletable nodes are gathered into a separate collection first and removed from the
            // model in one RemoveRange call, instead of being removed while the selection is being
            // enumerated.
            Syncfusion.Windows.Forms.Diagram.NodeCollection tempNodeColl = new NodeCollection();
            if (View.SelectionList.Count > 0)
            {
                foreach (Node node in View.SelectionList)
                {
                    if (node.EditStyle.AllowDelete)
                    {
                        tempNodeColl.Add(node);
                    }
                }
                Model.RemoveRange(tempNodeColl);
            }
        }

        protected virtual void OnDeleteNode(DeleteNodeEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            Model.RemoveChild(e.Node);
        }

        /// <summary>
        /// Arranges all model nodes with the layout manager matching lType. Every node is handed to
        /// SetupChangedData first, because any node may move.
        /// </summary>
        protected virtual void OnLayout(LayoutType lType)
        {
            foreach (Node node in Model.Nodes)
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
            }
            LayoutManager tempLayoutManager = null;
            switch (lType)
            {
                case LayoutType.Table:
                    tempLayoutManager = new TableLayoutManager();
                    break;
                case LayoutType.DirectedTree:
                    tempLayoutManager = new DirectedTreeLayoutManager();
                    break;
                case LayoutType.Hierarchic:
                    tempLayoutManager = new HierarchicLayoutManager();
                    break;
                case LayoutType.RadialTree:
                    tempLayoutManager = new RadialTreeLayoutManager();
                    break;
                case LayoutType.Symmetric:
                    tempLayoutManager = new SymmetricLayoutManager();
                    break;
                // Custom uses the control's own LayoutManager property instead of a new instance.
                // If that property is null, or lType matches no case, no layout runs.
                case LayoutType.Custom:
                    tempLayoutManager = LayoutManager;
                    break;
            }
            if ((tempLayoutManager != null))
            {
                // The manager is bound to this control's Model before UpdateLayout is called with
                // a null argument.
                tempLayoutManager.Model = Model;
                tempLayoutManager.UpdateLayout(null);
            }

        }

        /// <summary>
        /// Connects nodes only when exactly two are selected. The first selected node is passed as
        /// the first argument and the second as the second. Any other count only records the scroll
        /// offsets.
        /// </summary>
        protected virtual void OnCreateLink(CreateLinkEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);

            if (View.SelectionList.Count == 2)
            {
                ConnectNodes(View.SelectionList[0], View.SelectionList[1], e.LinkType);
                // After linking, the selection is cleared and every model node is reported, since
                // the new link is not part of the selection.
                View.SelectionList.Clear();
                foreach (Node node in Model.Nodes)
                {
                    this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View);
                }
            }
        }

        /// <summary>
        /// Forwards cut, copy or paste to the Clipboard object, passing this control so it can
        /// reach its model and selection.
        /// </summary>
        protected virtual void OnClipboardOperation(ClipboardEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            switch (e.ClipboardOperation)
            {
                case ClipboardOperations.Cut:
                    Clipboard.CutSelectedNodes(this);
                    break;
                case ClipboardOperations.Copy:
                    Clipboard.CopySelectedNodes(this);
                    break;
                case ClipboardOperations.Paste:
                    Clipboard.Paste(this);
                    break;
            }
        }

        protected virtual void OnLayoutUpdated(object sender, EventArgs evtArgs)
        {
            if (m_plainEventHandler != null)
            {
                m_plainEventHandler(sender, evtArgs);
            }
        }

        /// <summary>
        /// A key-down raises both the key-down and the key-press user handlers, in that order, with
        /// the same args.
        /// </summary>
        protected virtual void OnKeyDown(KeybEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            if (m_keyDownHandler != null)
            {
                m_keyDownHandler(this, e);
            }
            if (m_keyPressHandler != null)
            {
                m_keyPressHandler(this, e);
            }
        }

        protected virtual void OnKeyUp(KeybEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            if (m_keyUpHandler != null)
            {
                m_keyUpHandler(this, e);
            }
        }

        protected virtual void OnKeyPress(KeybEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            if (m_keyPressHandler != null)
            {
                m_keyPressHandler(this, e);
            }
        }

        protected virtual void OnImageGridCellUpdating(ImageGridCellUpdatingEventArgs evtArgs)
        {
            RaiseImageGridCellUpdatingEvent(evtArgs);
        }

        protected virtual void OnPostbackDescriptors()
        {
            RaisePostbackDescriptorsEvent();
        }

        /// <summary>
        /// Appends a new, default-constructed Layer to the model. The event args supply only the
        /// scroll offsets.
        /// </summary>
        protected virtual void OnAddLayer(AddLayerEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            Layer layer = new Layer();
            Model.Layers.Add(layer);
        }

        /// <summary>
        /// LayerActive is written to the layer's Enabled property.
        /// </summary>
        protected virtual void OnSetLayerActive(SetLayerActiveEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            e.Layer.Enabled = e.LayerActive;
        }

        protected virtual void OnSetLayerVisible(SetLayerVisibleEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            e.Layer.Visible = e.LayerVisible;
        }

        protected virtual void OnLayerDelete(DeleteLayerEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            Model.Layers.Remove(e.Layer);
        }

        protected virtual void OnModelRename(RenameModelEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            Model.Name = e.NewNameModel;
        }

        /// <summary>
        /// Renames the node and reports it with its old name as well. The node is reported only
        /// when DiagramUtils finds it in the top model hierarchy.
        /// </summary>
        protected virtual void OnNodeRename(RenameNodeEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            Node node = e.Node;
            node.Name = e.NewNodeName;
            if (DiagramUtils.IsNodeInTopModelHierarchy(node))
            {
                this.m_rbRenderer.ScriptManager.SetupChangedData(node, this.View, false, e.OldNodeName);
            }
        }

        protected virtual void OnLayerRename(RenameLayerEventArgs e)
        {
            this.m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            e.Layer.Name = e.LayerNewName;
        }
        #endregion
        #region WebControl events

        #region ui Event Handler
        /// <summary>
        /// Saves the uploaded file only when the upload control actually received one. Otherwise
        /// the click does nothing.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {

            if (uploadCtrl.HasFile)
            {
                this.SaveFile(this.uploadCtrl.PostedFile);
            }
        }

        /// <summary>
        /// The control renders as a div element.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }
        /// <summary>
        /// EndRendering is called before the outer begin tag is written.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            EndRendering(writer);

            base.RenderBeginTag(writer);
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            base.RenderEndTag(writer);
        }

        /// <summary>
        /// Initialize the diagram web control
        /// </summary>
        /// <param name="e" type="EventArgs"></param>
        protected override void OnInit(EventArgs e)
        {
            // Forces a full garbage collection before base initialisation.
            System.GC.Collect();
            base.OnInit(e);

            Page.ClientScript.GetPostBackEventReference(this, null);           

            // A new DocumentID is created only on the first request. On postbacks the existing
            // DocumentID is kept and used as the key for saved state.
            if (!Page.IsPostBack)
            {
                this.DocumentID = Guid.NewGuid().ToString();
            }

            // Reads the hidden postback data after DocumentID is set on first requests and before
            // the document path is resolved.
            this.ReadPostBackHiddenData();

            // The document is loaded from DiagramPath only at run time and only on the first
            // request. Postbacks rely on saved state instead.
            if (!Utilities.IsDesignTime())
            {
                this.CurrentDocumentAbsolutePath = GetAbsolutePath(DiagramPath);
                if (!Page.IsPostBack)
                {
                    this.LoadBinaryDocument();
                }
            }
        }
        /// <summary>
        /// Onloading of the diagram
        /// </summary>
        /// <param name="e" type="EventArgs"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Child controls are created before base OnLoad, so the popup and upload controls
            // exist by then.
            this.EnsureChildControls();          

            this.CallbackEnabler.DisableOnCallbackElementID = this.ClientID;
            base.OnLoad(e);
            // Outside SharePoint mode, an entry is written to the session on every load.
            if (!SharePointMode)
            {
                this.Page.Session.Add("Dummy", "DummyData");
            }
            // OnUnload checks this flag and saves diagram state only when OnLoad has completed.
            m_bIsLoaded = true;
        }

        /// <summary>
        /// At run time, sets up the renderer and then adds the change-text popup and upload
        /// controls, using image URLs taken from the renderer's resource manager.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            if (!Utilities.IsDesignTime())
            {
                // Must run before any use of m_rbRenderer below.
                EnsureAssociatedRenderer(false);

                string popImagePath = this.m_rbRenderer.ResourceManager.GetWebResourceUrl(
                    Shared.Common.EResourceFileType.Image, Shared.Common.EResourceScope.Common, @"Popup.png");
                string imgUploadPath = this.m_rbRenderer.ResourceManager.GetWebResourceUrl(
                    Shared.Common.EResourceFileType.Image, Shared.Common.EResourceScope.Common, @"Upload.png");

                this.Controls.Add(new ChangeTextPopupControl(this.ID, this.ClientID, this.ClientObjectId,
                    popImagePath));

                AddUploadControl(imgUploadPath);

                // Tells the script manager whether the current request is a postback.
                this.m_rbRenderer.ScriptManager.PageIsPostBack = this.Page.IsPostBack;
                if (ShowWaitingPopupOnCallback)
                {
                    this.CallbackEnabler.WaitingPopup.Transparency = WaitingPopupTransparency;
                }
            }
        }

        /// <summary>
        /// Performs action during pre rendering of the designer control
        /// </summary>
        /// <param name="e" type="EventArgs"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // Adds the postback descriptors before BeginRendering, and both run before base
            // pre-render.
            this.AddPostbackDescriptors();
            this.BeginRendering();
            base.OnPreRender(e);
            
        }

        /// <summary>
        /// Saves the diagram state for the next request, refreshes the background image grid when
        /// needed, and then releases the model and view.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            base.OnUnload(e);

            if (!Utilities.IsDesignTime() && m_bIsLoaded)
            {

                // Outside SharePoint mode, saving is left to DiagramStateManager. In SharePoint
                // mode, a DiagramState is built here and stored in DiagramStateCollection under
                // DocumentID.
                if (!SharePointMode)
                {
                    DiagramStateManager.SaveDiagramState(this);
                }
                else
                {
                    DiagramState diagramState = new DiagramState();
                    diagramState.DiagramView = View;
                    diagramState.DiagramModel = Model;
                    diagramState.Clipboard = Clipboard;
                    diagramState.SelectionListMembers = View.SelectionList.Members;

                    RenderOptimizations renderOptimizations = new RenderOptimizations();
                    renderOptimizations.TileSize = (int) TileSize.Value;
                    renderOptimizations.FlattenedMode = Flattened;
                    renderOptimizations.CachingMode = CachingMode;

                    renderOptimizations.GridDimensions = ImageGridDimensions;

                    renderOptimizations.OptimizedBackgroundRendering = OptimizedBackgroundRendering;
                    renderOptimizations.OptimizedContentRendering = OptimizedContentRendering;
                    renderOptimizations.OptimizeContentWithOverlay = OptimizeContentWithOverlay;

                    // Binds the callback by method name. Delegate.CreateDelegate throws
                    // ArgumentException if no method on this control matches that name and the
                    // delegate signature.
                    renderOptimizations.ImageGridUpdateEventRaiserCallback =
                        (ImageGridCellUpdateCallback)
                        Delegate.CreateDelegate(typeof(ImageGridCellUpdateCallback), this,
                                                "RaiseImageGridCellUpdatingEvent");

                    diagramState.RenderOptimizations = renderOptimizations;

                    // An existing entry for the same DocumentID is overwritten, so the collection
                    // holds one state per document.
                    if (DiagramStateManager.DiagramStateCollection.ContainsKey(DocumentID))
                    {
                        DiagramStateManager.DiagramStateCollection[DocumentID] = diagramState;
                    }
                    else
                    {
                        DiagramStateManager.DiagramStateCollection.Add(DocumentID, diagramState);
                    }

                }

                // With optimized, non-HTML background rendering, the image grid is always rebuilt
                // on a first request. On a normal postback it is rebuilt only if
                // m_bNeedUpdateImageGrid is set. On a callback it is rebuilt only if the callback
                // was this control's own and an update is needed.
                if (OptimizedBackgroundRendering && !(UseHTMLBackground))
                {
                    if (Page.IsPostBack)
                    {
                        if (Page.IsCallback)
                        {
                            if (m_bOwnCallback && m_bNeedUpdateImageGrid)
                            {
                                UpdateImageGrid();
                            }
                        }
                        else
                        {
                            if (m_bNeedUpdateImageGrid)
                            {
                                UpdateImageGrid();
                            }
                        }
                    }
                    else
                    {
                        UpdateImageGrid();
                    }
                }
            }
      
            // Runs even at design time or when the control never loaded. The model's events are
            // unregistered before the references are cleared, and the next request must restore
            // Model and View from saved state.
            Controls.Clear();
            UnRegisterModelEvents(m_dgmModel);
            m_dgmModel = null;
            m_dgmView = null;
        }

        #endregion
        /// <summary>
        /// Releases the model and view through DisposeMVC.
        /// </summary>
        public override void Dispose()
        {
            DisposeMVC();
        }

        /// <summary>
        /// Restores the diagram only at run time and only when the saved view state is the string
        /// "DummyValue". In either case the base implementation is called afterwards.
        /// </summary>
        protected override void LoadViewState(object savedstate)
        {
            if (!Utilities.IsDesignTime())
            {
                if (!DiagramStateManager.SharePointMode && savedstate is string &&
                    ((string)savedstate) == "DummyValue")
                {
                    DiagramStateManager.LoadDiagramState(this);
                }
                else if (DiagramStateManager.SharePointMode && savedstate is string &&
                    ((string)savedstate) == "DummyValue")
                {
                    // In SharePoint mode, the state stored by OnUnload is read back using the same
                    // DocumentID.
                    DiagramState diagramState = DiagramStateManager.DiagramStateCollection[DocumentID];
                    if (diagramState != null)
                    {
                        Model = diagramState.DiagramModel;
                        View = diagramState.DiagramView;
                        Clipboard = diagramState.Clipboard;
                        // The selection list is attached to the restored view before its members
                        // are assigned.
                        View.SelectionList.Owner = View;
                        View.SelectionList.Members = diagramState.SelectionListMembers;
                        ImageGridDimensions = diagramState.RenderOptimizations.GridDimensions;

                        // The stored callback delegate is cleared, and the entry is then removed,
                        // so each saved state is consumed by a single request.
                        diagramState.RenderOptimizations.ImageGridUpdateEventRaiserCallback = null;

                        DiagramStateManager.DiagramStateCollection.Remove(DocumentID);
                    }
                }
            }

            base.LoadViewState(savedstate);
        }

        protected override object SaveViewState()
        {
            // Writes a ViewState entry before the base method builds the state object it returns.
            ViewState["Something"] = "DummyData";
            return base.SaveViewState();
        }
        #endregion

        /// <summary>
        /// Loads a document from an absolute path. Any exception is written into the response text
        /// instead of being thrown.
        /// </summary>
        public void LoadBinaryDocument(string filename)
        {
            FileStream fileIn = null;
            try
            {
                fileIn = new FileStream(filename, FileMode.Open, FileAccess.Read);
                LoadBinaryStream(fileIn);
                // The current path is updated only after LoadBinaryStream returns without
                // throwing.
                this.CurrentDocumentAbsolutePath = filename;
            }
            catch (Exception e)
            {
                this.Page.Response.Write(e.Message);
            }
            finally
            {
                // The stream is closed whether or not loading succeeded.
                if (fileIn != null)
                {
                    fileIn.Close();
                }
            }

        }

        /// <summary>
        /// Resolves DiagramPath and loads from it. Nothing is loaded when the resolved path is an
        /// empty string.
        /// </summary>
        public void LoadBinaryDocument()
        {
            string filename = GetAbsolutePath(DiagramPath);
            if (filename != string.Empty)
            {
                LoadBinaryDocument(filename);
            }
        }

        /// <param name="filename">Absolute path filename</param>
        public void SaveBinaryDocument(string filename)
        {
            // FileMode.Create overwrites an existing file or creates a new one. Errors here are
            // not caught and reach the caller.
            FileStream fileOut = new FileStream(filename, FileMode.Create);
            SaveBinaryStream(fileOut);
            fileOut.Close();
            this.CurrentDocumentAbsolutePath = filename;
        }

        /// <summary>
        /// A non-empty DiagramPath takes priority and replaces the current path. When the resulting
        /// path is null or empty, nothing is saved.
        /// </summary>
        public void SaveBinaryDocument()
        {
            if (DiagramPath != null && DiagramPath != string.Empty)
            {
                this.CurrentDocumentAbsolutePath = GetAbsolutePath(DiagramPath);
            }
            if (this.CurrentDocumentAbsolutePath != null && this.CurrentDocumentAbsolutePath != string.Empty)
            {
                SaveBinaryDocument(this.CurrentDocumentAbsolutePath);
            }
        }

        /// <summary>
        /// Discards the current model and view, then deserializes a DiagramDocument and rebuilds
        /// the view around its model.
        /// </summary>
        public virtual void LoadBinaryStream(Stream strmIn)
        {
            DisposeMVC();
            BinaryFormatter f = new BinaryFormatter();
            try
            {
                // The assembly resolver is attached only while deserializing and is detached in
                // finally, even when deserialization throws.
                AppDomain.CurrentDomain.AssemblyResolve +=
                    Syncfusion.DiagramBaseAssembly.AssemblyResolver;
                // Simple assembly format lets type references resolve by assembly name without
                // requiring a matching version. The custom binder then maps the recorded type
                // names to types.
                f.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                f.TypeFormat = System.Runtime.Serialization.Formatters.FormatterTypeStyle.TypesAlways;
                f.Binder = new OldToNewDeserializationBinder();
                DiagramDocument doc = (DiagramDocument)f.Deserialize(strmIn);
                // When the document carries no model, Model and View are not reassigned.
                if (doc.Model != null)
                {
                    Model = doc.Model;
                    View = new Syncfusion.Windows.Forms.Diagram.View();
                    View.SetViewInfo(doc.ViewInfo);
                    View.Origin = new PointF(0, 0);
                    // The view starts at the origin, and its size is the model's document size
                    // truncated to whole units.
                    View.Size = new SizeF((int)Model.DocumentSize.Width, (int)Model.DocumentSize.Height).ToSize();
                    View.Model = Model;
                    m_bForceLongCallback = true;
                    // After loading, m_bForceLongCallback is set and the model's names are
                    // regenerated as unique names.
                    Model.RegenerateUniqueNames();
                }
            }
            catch (SerializationException e)
            {
                // Only SerializationException is caught and written to the response. Other
                // exceptions propagate after the resolver is detached.
                this.Page.Response.Write(e.Message);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -=
                    Syncfusion.DiagramBaseAssembly.AssemblyResolver;
            }
            // Runs after the try block, whether or not a new model was assigned.
            Model.CheckUseBitmap(Model, new Hashtable());
        }
    }
}
