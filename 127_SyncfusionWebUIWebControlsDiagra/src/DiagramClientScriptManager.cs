using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Drawing;
using System.Web;
using System.Web.Script.Serialization;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Extends the CommonClientScriptManager class to provide extra functionality used by DiagramWebControl.
    /// </summary>
    public class DiagramClientScriptManager : CommonClientScriptManager
    {
        /// <summary>
        /// Enumeration of possible JavaScript DiagramControl parameters.
        /// </summary>
        public enum EParam : int
        {
            /// <summary>
            /// Values run from 0 (Min, same as ModelWidth) to 52 (OnClientDiagramLoad), and each
            /// value is used directly as an index into c_asParamTemplates. A new member must sit in
            /// the same position as its template, or every later parameter will call the wrong
            /// client setter. Max equals 53, the template count, and has no template of its own.
            /// </summary>
            Min,
            ModelWidth = Min,
            ModelHeight,
            Magnification,
            DbClickTimeOutDelay,
            Flattened,
            ModelLineWidth,
            DraggingMode,
            DraggingStyle,
            ResizingStyle,
            UnlimitedNodeMovement,
            Enable,
            EnableCallbacks,
            EnableDragDrop,
            EnableNodeSelection,
            EnableNodeResize,
            EnableSelectionRectangle,
            EnableNodeTooltip,
            UseHTMLBackground,
            OptimizeBackgroundRendering,
            OptimizeContentRendering,
            TileSize,
            ShowTilesRenderingStatus,
            RenderingStatusImageUrl,
            UrlTarget,
            EnablePanning,
            DocumentID,
            ScrollLeftPosition,
            ScrollTopPosition,
            IsPostBack,
            OnClientNodeDrop,
            OnClientNodeClick,
            OnClientNodeDoubleClick,
            OnClientNodeChangeText,
            OnClientNodeMouseDown,
            OnClientNodeMouseUp,
            OnClientNodeMouseOver,
            OnClientNodeMouseOut,
            OnClientNodeMouseMove,
            OnClientNodeDropFromPalette,
            OnClientCanvaClick,
            OnClientCanvaMouseDown,
            OnClientCanvaMouseUp,
            OnClientCanvaMouseOver,
            OnClientCanvaMouseOut,
            OnClientCanvaMouseMove,
            OnClientCanvaScroll,
            OnClientDiagramZoom,
            HTTPHandlerName,
            OptimizeContentWithOverlay,
            HorizontalSpacing,
            VerticalSpacing,
            SnapToGrid,
            OnClientDiagramLoad,
            Max
        }

        /// <summary>
        /// <para>
        /// Declares a c_asParamTemplates array to hold the parameter templates used to set
        /// construction parameters for the JavaScript DiagramControl object.
        /// </para>
        /// </summary>
        private static readonly string[] c_asParamTemplates =
        {
            /*  0 */   "{0}.SetModelWidth({1});\n",
            /*  1 */   "{0}.SetModelHeight({1});\n",
            /*  2 */   "{0}.SetMagnification({1});\n",
            /*  3 */   "{0}.SetDbClickTimeOutDelay({1});\n",
            /*  4 */   "{0}.SetFlattened({1});\n",
            /*  5 */   "{0}.SetModelLineWidth({1});\n",
            /*  6 */   "{0}.SetDraggingMode({1});\n",
            /*  7 */   "{0}.SetDraggingStyle({1});\n",
            /*  8 */   "{0}.SetResizingStyle({1});\n",
            /*  9 */   "{0}.SetBoundaryConstraintsEnabled({1});\n",
            /* 10 */   "{0}.SetEnable({1});\n",
            /* 11 */   "{0}.SetEnableCallbacks({1});\n",
            /* 12 */   "{0}.SetEnableDragDrop({1}, false);\n",
            /* 13 */   "{0}.SetEnableNodeSelection({1}, false);\n",
            /* 14 */   "{0}.SetEnableNodeResize({1}, false);\n",
            /* 15 */   "{0}.SetEnableSelectionRectangle({1});\n",
            /* 16 */   "{0}.SetEnableNodeTooltip({1});\n",
            /* 17 */   "{0}.SetUseHTMLBackground({1});\n",
            /* 18 */   "{0}.SetOptimizeBackgroundRendering({1});\n",
            /* 19 */   "{0}.SetOptimizeContentRendering({1});\n",
            /* 20 */   "{0}.SetTileSize({1});\n",
            /* 21 */   "{0}.SetShowTilesRenderingStatus({1});\n",
            /* 22 */   "{0}.SetRenderingStatusImageUrl('{1}');\n",
            /* 23 */   "{0}.SetUrlTarget('{1}');\n",
            /* 24 */   "{0}.SetEnablePanning({1});\n",
            /* 25 */   "{0}.SetDocumentId('{1}');\n",
            /* 26 */   "{0}.SetScrollLeftPosition({1});\n",
            /* 27 */   "{0}.SetScrollTopPosition({1});\n",
            /* 28 */   "{0}.SetIsPostBack({1});\n",
            /* 29 */   "{0}.SetOnClientNodeDrop('{1}');\n",
            /* 30 */   "{0}.SetOnClientNodeClick('{1}');\n",
            /* 31 */   "{0}.SetOnClientNodeDoubleClick('{1}');\n",
            /* 32 */   "{0}.SetOnClientNodeChangeText('{1}');\n",
            /* 33 */   "{0}.SetOnClientNodeMouseDown('{1}');\n",
            /* 34 */   "{0}.SetOnClientNodeMouseUp('{1}');\n",
            /* 35 */   "{0}.SetOnClientNodeMouseOver('{1}');\n",
            /* 36 */   "{0}.SetOnClientNodeMouseOut('{1}');\n",
            /* 37 */   "{0}.SetOnClientNodeMouseMove('{1}');\n",
            /* 38 */   "{0}.SetOnClientNodeDropFromPalette('{1}');\n",
            /* 39 */   "{0}.SetOnClientCanvaClick('{1}');\n",
            /* 40 */   "{0}.SetOnClientCanvaMouseDown('{1}');\n",
            /* 41 */   "{0}.SetOnClientCanvaMouseUp('{1}');\n",
            /* 42 */   "{0}.SetOnClientCanvaMouseOver('{1}');\n",
            /* 43 */   "{0}.SetOnClientCanvaMouseOut('{1}');\n",
            /* 44 */   "{0}.SetOnClientCanvaMouseMove('{1}');\n",
            /* 45 */   "{0}.SetOnClientCanvaScroll('{1}');\n",
            /* 46 */   "{0}.SetOnClientDiagramZoom('{1}');\n",
            /* 47 */   "{0}.SetHTTPHandlerName('{1}');\n",
            /* 48 */   "{0}.SetOptimizeContentWithOverlay('{1}');\n",
            /* 49 */   "{0}.SetHorizontalSpacing({1});\n",
            /* 50 */   "{0}.SetVerticalSpacing({1});\n",
            /* 51 */   "{0}.SetSnapToGrid({1});\n",
            /* 52 */   "{0}.SetOnClientDiagramLoad('{1}');\n"
        };
        /// <summary>
        /// Regular Expression to find whether the given string satisfies the standards for an
        /// absolute Url.
        /// </summary>
        const string c_sURL_VALIDATING_REGEX = @"^^(ht|f)tp(s?)\:\/\/[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*(:(0-9)*)*(\/?)([a-zA-Z0-9\-\.\?\,\'\/\\\+&%\$#_=]*)?$";

        #region control definition templates
        private const string c_sControlDefinition_ServerCtrlID = "ServerID";
        private const string c_sControlDefinition_NodesArray = "Nodes";
        private const string c_sControlDefinition_NodeParams = "Name: \"{0}\", OldName: \"{1}\", FullName: \"{2}\", X: {3}, Y: {4}, Width: {5}, Height: {6}, Alt: \"{7}\", Url: '{8}', Selected: {9}, IsLink: {10}, IsPathNode: {11}, IsTextNode: {12}, ZOrder: {13}, Visible: {14}, Render: {15}, AllowSelect: {16}, AllowMoveX: {17}, AllowMoveY: {18}, AllowRotate: {19},AllowChangeWidth: {20}, AllowChangeHeight: {21}, AllowVertexEdit: {22}, PinPointX: {23}, PinPointY: {24}, PinPointOffsetX: {25}, PinPointOffsetY: {26}, RotationAngle: {27}, EdgesEnteringCount: {28}, EdgesLeavingCount: {29}, OriginalWidth: {30}, OriginalHeight: {31}, BoundingRectangle: {32}, Labels: [{33}], ControlPoints: [{34}], PathPoints: [{35}], DrawPorts: {36}, Ports: [{37}], EnableCentralPort: {38}, Text: \"{39}\", TextStyle: [{40}], ContextMenuId: '{41}', DefaultHandleEditMode: '{42}', TailEndPoint: {43}, HeadEndPoint: {44}, FromNodeName: \"{45}\", ToNodeName: \"{46}\",OptimizeContentWithOverlay: \"{47}\", Tag: [{48}], IsNodeNew: {49}, AspectRatio: {50}, IsControlNode: {51}, ExcludeOptimizeContentWithOverlay: {52}";
        private const string c_sControlDefinition_EndPointParams = "X: {0}, Y: {1}, recX: {2}, recY: {3}, recWidth: {4}, recHeight: {5}, AllowMoveX: {6}, AllowMoveY: {7}";
        private const string c_sControlDefinition_ControlPointParams = "Id: {0}, X: {1}, Y: {2}, recX: {3}, recY: {4}, recWidth: {5}, recHeight: {6}, AllowMoveX: {7}, AllowMoveY: {8}";
        private const string c_sControlDefinition_PathPointParams = "Id: {0}, X: {1}, Y: {2}, recX: {3}, recY: {4}, recWidth: {5}, recHeight: {6}, AllowMoveX: {7}, AllowMoveY: {8}";
        private const string c_sControlDefinition_PortsParams = "Id: {0}, ParentNodeName: \"{1}\", CentralPort: {2},  X: {3}, Y: {4}, recX: {5}, recY: {6}, recWidth: {7}, recHeight: {8}, ConnectionPointType: '{9}', ConnectionsLimit: {10}, ConnectionsCount: {11}";
        private const string c_sControlDefinition_LabelsParams = "AdjustRoationAngle: {0}, BackgroundColor: '{1}', Bold: {2}, FontColor: '{3}', FontFamily: '{4}', FontUnit: '{5}', Height: '{6}', Id: {7}, Italic: {8}, OffsetX: '{9}', OffsetY: '{10}', ParentNodeName: \"{11}\", PointSize: '{12}', Position: '{13}', ReadOnly: {14}, SizeToNode: {15}, Strikeout: {16}, Text: \"{17}\", Underline: {18}, UpdatePosition: {19}, Width: '{20}'";
        private const string c_sControlDefinition_BoundingRectangleParams = "X: {0}, Y: {1}, Width: {2}, Height: {3}";
        private const string c_sControlUpdate_ChangedNodesArray = "var ChangedNodes = [{0}];\n";
        private const string c_sScriptObjectClass = "SF_Diagram";
        #endregion

        #region parameter templates
        private const string c_sParamTemplate_SetDocumentID = "{0}.SetDocumentId('{1}');\n";
        private const string c_sParamTemplate_ModelWidth = "{0}.SetModelWidth({1});\n";
        private const string c_sParamTemplate_ModelHeight = "{0}.SetModelHeight({1});\n";
        private const string c_sParamTemplate_Magnification = "{0}.SetMagnification({1});\n";
        private const string c_sParamTemplate_DbClickTimeOutDelay = "{0}.SetDbClickTimeOutDelay({1});\n";
        private const string c_sParamTemplate_Flattened = "{0}.SetFlattened({1});\n";
        private const string c_sParamTemplate_ModelLineWidth = "{0}.SetModelLineWidth({1});\n";
        private const string c_sParamTemplate_DraggingStyle = "{0}.SetDraggingStyle({1});\n";
        private const string c_sParamTemplate_ResizingStyle = "{0}.SetResizingStyle({1});\n";
        private const string c_sParamTemplate_DraggingMode = "{0}.SetDraggingMode({1});\n";
        private const string c_sParamTemplate_BoundaryConstraintsEnabled = "{0}.SetBoundaryConstraintsEnabled({1});\n";
        private const string c_sParamTemplate_Enable = "{0}.SetEnable({1});\n";
        private const string c_sParamTemplate_EnableCallbacks = "{0}.SetEnableCallbacks({1});\n";
        private const string c_sParamTemplate_EnableDragDrop = "{0}.SetEnableDragDrop({1}, false);\n";
        private const string c_sParamTemplate_EnableNodeSelection = "{0}.SetEnableNodeSelection({1}, false);\n";
        private const string c_sParamTemplate_EnableNodeResize = "{0}.SetEnableNodeResize({1}, false);\n";
        private const string c_sParamTemplate_EnableSelectionRectangle = "{0}.SetEnableSelectionRectangle({1});\n";
        private const string c_sParamTemplate_EnableNodeTooltip = "{0}.SetEnableNodeTooltip({1});\n";
        private const string c_sParamTemplate_UrlTarget = "{0}.SetUrlTarget('{1}');\n";
        private const string c_sParamTemplate_EnablePanning = "{0}.SetEnablePanning({1});\n";
        private const string c_sParamTemplate_ScrollLeftPosition = "{0}.SetScrollLeftPosition({1});\n";
        private const string c_sParamTemplate_ScrollTopPosition = "{0}.SetScrollTopPosition({1});\n";
        private const string c_sParamTemplate_IsPostBack = "{0}.SetIsPostBack({1});\n";
        private const string c_sParamTemplate_Modified = "{0}.SetModified({1});\n";
        private const string c_sParamTemplate_RefreshDiagram = "{0}.RefreshDiagram(ChangedNodes);\n";
        private const string c_sParamTemplate_OnClientNodeDrop = "{0}.SetOnClientNodeDrop('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeClick = "{0}.SetOnClientNodeClick('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeDoubleClick = "{0}.SetOnClientNodeDoubleClick('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeChangeText = "{0}.SetOnClientNodeChangeText('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeMouseDown = "{0}.SetOnClientNodeMouseDown('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeMouseUp = "{0}.SetOnClientNodeMouseUp('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeMouseOver = "{0}.SetOnClientNodeMouseOver('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeMouseOut = "{0}.SetOnClientNodeMouseOut('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeMouseMove = "{0}.SetOnClientNodeMouseMove('{1}');\n";
        private const string c_sParamTemplate_OnClientNodeDropFromPalette = "{0}.SetOnClientNodeDropFromPalette('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaClick = "{0}.SetOnClientCanvaClick('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaMouseDown = "{0}.SetOnClientCanvaMouseDown('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaMouseUp = "{0}.SetOnClientCanvaMouseUp('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaMouseOver = "{0}.SetOnClientCanvaMouseOver('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaMouseOut = "{0}.SetOnClientCanvaMouseOut('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaMouseMove = "{0}.SetOnClientCanvaMouseMove('{1}');\n";
        private const string c_sParamTemplate_OnClientCanvaScroll = "{0}.SetOnClientCanvaScroll('{1}');\n";
        private const string c_sParamTemplate_OnClientDiagramZoom = "{0}.SetOnClientDiagramZoom('{1}');\n";
        private const string c_sParamTemplate_UseHTMLBackground = "{0}.SetUseHTMLBackground({1});\n";
        private const string c_sParamTemplate_OptimizeBackgroundRendering = "{0}.SetOptimizeBackgroundRendering({1});\n";
        private const string c_sParamTemplate_OptimizeContentRendering = "{0}.SetOptimizeContentRendering({1});\n";
        private const string c_sParamTemplate_TileSize = "{0}.SetTileSize({1});\n";
        private const string c_sParamTemplate_ShowTilesRenderingStatus = "{0}.SetShowTilesRenderingStatus({1});\n";
        private const string c_sParamTemplate_RenderingStatusImageUrl = "{0}.SetRenderingStatusImageUrl('{1}');\n";
        private const string c_sParamTemplate_ShouldRefreshDocumentExplorer = "{0}.RefreshAllAssociatedDocumentExplorerControls();\n";
        private const string c_sParamTemplate_HTTPHandlerName = "{0}.SetHTTPHandlerName('{1}');\n";
        private const string c_sParamTemplate_OptimizeContentWithOverlay = "{0}.SetOptimizeContentWithOverlay('{1}');\n";
        private const string c_sParamTemplate_HorizontalSpacing = "{0}.SetHorizontalSpacing({1});\n";
        private const string c_sParamTemplate_VerticalSpacing = "{0}.SetVerticalSpacing({1});\n";
        private const string c_sParamTemplate_SnapToGrid = "{0}.SetSnapToGrid({1});\n";
        private const string c_sParamTemplate_OnClientDiagramLoad = "{0}.SetOnClientDiagramLoad('{1}');\n";
        #endregion

        #region private members
        //shape definition classes

        /// <summary>
        /// Represents a list of Nodes on the Diagram.
        ///Used to render the nodes on the client side.
        /// </summary>
        private ArrayList m_alNodes;
        /// <summary>
        /// Contain short information on the changed nodes.
        /// </summary>
        private ArrayList m_alChangedNodesData;
        /// <summary>
        /// Represents a list of Node Types.
        /// </summary>
        private ArrayList m_alNodesTypes;

        private bool m_bModified;

        private int m_nScrollLeftPosition;

        private int m_nScrollTopPosition;

        private bool m_bIsPostBack;
        /// <summary>
        /// Control which use this script manager.
        /// </summary>
        private DiagramWebControl hostControl;
        #endregion

        #region constructors and destructors
        /// <summary>
        /// Constructs a new DiagramClientScriptManager instance with the specified control host and
        /// script object name.
        /// </summary>
        /// <param name="ctrlHost">The Control object that will host the script.</param>
        /// <param name="sScriptObj">The client-side object name.</param>
        public DiagramClientScriptManager(Control ctrlHost, string sScriptObj)
            : base(ctrlHost, sScriptObj)
        {
            // Definition code is turned on, so the client object is created with the server ID and
            // node array built in BuildControlDefinitionCode.
            this.CreateDefinitionCode = true;
            // The host must be a DiagramWebControl. Any other control makes this cast throw, and
            // the model and view used later are read through it.
            this.hostControl = (DiagramWebControl)ctrlHost;
        }
        #endregion

        #region properties
        /// <summary>
        /// Lazy holder representing a list of Nodes on the Diagram.
        ///Used to render the nodes on the client side.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This protected property can be overridden by derived classes to create derived versions
        /// of the collection without replacing the code in the main DiagramClientScriptManager class.
        /// </para>
        /// </remarks>
        protected ArrayList NodesStorage
        {
            get
            {
                // The list is created on first access with room for 64 entries and grows as
                // needed.
                if (m_alNodes == null)
                {
                    m_alNodes = new ArrayList(64);
                }
                return m_alNodes;
            }
        }
        /// <summary>
        /// Lazy holder represents a list of Changed Nodes on Diagram.
        /// Used to render new nodes from the server or the existing ones.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This protected property can be overridden by derived classes to create derived versions
        /// of the collection without replacing the code in the main DiagramClientScriptManager class.
        /// </para>
        /// </remarks>
        protected ArrayList ChangedNodeDataStorage
        {
            get
            {
                if (this.m_alChangedNodesData == null)
                {
                    this.m_alChangedNodesData = new ArrayList(64);
                }
                return this.m_alChangedNodesData;
            }
        }
        /// <summary>
        /// Lazy holder represents the list of Node Types registered with a context menu.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This protected property can be overridden by derived classes to create derived versions
        /// of the collection without replacing the code in the main DiagramClientScriptManager class.
        /// </para>
        /// </remarks>
        protected ArrayList NodesTypes
        {
            get
            {
                if (this.m_alNodesTypes == null)
                {
                    this.m_alNodesTypes = new ArrayList(8);
                }
                return this.m_alNodesTypes;
            }
        }
        /// <summary>
        /// Gets the JavaScript to be used for updating DiagramWebControl during an AJAX callback.
        /// </summary>
        public string ControlUpdateDataScript
        {
            get
            {
                // Each read rebuilds the script and reruns the crossing-link check, so it should
                // be read once per callback.
                return this.BuildControlUpdateCode();
            }
        }

        /// <summary>
        /// Gets or sets flag, which specifies that the current request is a postback.
        /// </summary>
        public bool PageIsPostBack
        {
            get { return this.m_bIsPostBack; }
            set { m_bIsPostBack = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Gets the JavaScript class name of the diagram.
        /// </summary>
        public override string GetScriptObjectClass()
        {
            return DiagramClientScriptManager.c_sScriptObjectClass;
        }

        /// <summary>
        /// Builds the control-definition portion of the client-side script.
        /// </summary>
        /// <returns>A script string containing the control-definition code.</returns>
        protected override string BuildControlDefinitionCode()
        {
            // The server ID and node array are registered as extra definition parameters before
            // the base class builds the script, so they appear in the object definition it writes.
            this.AddAncillaryDefinitionParam( c_sControlDefinition_ServerCtrlID, "\"" + this.GetControlID(false)+ "\"");
            // The full node set comes from NodesStorage, which is filled by
            // SetupNodesRegistration. Calling that first is required, or the client receives an
            // empty Nodes array.
            this.AddAncillaryDefinitionParam( c_sControlDefinition_NodesArray, "[" + GetNodesDefinition() + "]");
            return base.BuildControlDefinitionCode();
        }
        /// <summary>
        /// Gets the the construction-parameter template for the specified parameter key.
        /// </summary>
        /// <param name="nParamKey">The parameter key for which a construction-parameter template
        /// is requested.</param>
        /// <returns>A string containing the construction-parameter template.</returns>
        protected override string GetConstructionParamTempale( int nParamKey)
        {
            // The key is used as an array index without a range check. A key outside 0..52 throws.
            return (DiagramClientScriptManager.c_asParamTemplates[nParamKey]);
        }
        /// <summary>
        /// <para>
        /// Sets the specified construction parameter with an int value.
        /// </para>
        /// </summary>
        /// <param name="eParam">The EParam constant value specifying which construction
        /// parameter to set.</param>
        /// <param name="nVal">The int value to assign the specified construction parameter.</param>
        public void SetConstructionParam( EParam eParam, int nVal)
        {
            SetConstructionParamInternal( eParam, nVal.ToString());
        }
        /// <summary>
        /// <para>
        /// Sets the specified construction parameter with a bool value.
        /// </para>
        /// </summary>
        /// <param name="eParam">The EParam constant value specifying which construction
        /// parameter to set.</param>
        /// <param name="bVal">The bool value to assign the specified construction parameter.</param>
        public void SetConstructionParam( EParam eParam, bool bVal)
        {
            SetConstructionParamInternal( eParam, bVal ? "true" : "false");
        }
        /// <summary>
        /// <para>
        /// Sets the specified construction parameter with a string value.
        /// </para>
        /// </summary>
        /// <param name="eParam">The EParam constant value specifying which construction
        /// parameter to set.</param>
        /// <param name="sVal">The string value to assign the specified construction parameter.</param>
        public void SetConstructionParam( EParam eParam, string sVal)
        {
            SetConstructionParamInternal( eParam, sVal);
        }
        /// <summary>
        /// <para>
        /// Sets the specified construction parameter with a float value.
        /// </para>
        /// </summary>
        /// <param name="eParam">The EParam constant value specifying which construction
        /// parameter to set.</param>
        /// <param name="sVal">The float value to assign the specified construction parameter.</param>
        public void SetConstructionParam( EParam eParam, float sVal)
        {
            SetConstructionParamInternal( eParam, sVal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// <para>
        /// Loads all of the DiagramWebControl's construction properties.
        /// </para>
        /// </summary>
        /// <param name="dwcDiagram">The DiagramWebControl instance from which to load rendering
        /// and registration data.</param>
        internal void SetupRenderingData(DiagramWebControl dwcDiagram)
        {
            // Document size is converted from the model's measurement units to pixels and
            // truncated to an int, so the client canvas matches the server bitmap.
            SetConstructionParam(EParam.ModelWidth,
                (int)(MeasureUnitsConverter.Convert(dwcDiagram.Model.DocumentSize.Width, dwcDiagram.Model.MeasurementUnits, MeasureUnits.Pixel)));
            SetConstructionParam(EParam.ModelHeight, (int)MeasureUnitsConverter.Convert(dwcDiagram.Model.DocumentSize.Height, dwcDiagram.Model.MeasurementUnits, MeasureUnits.Pixel));
            SetConstructionParam(EParam.Magnification, dwcDiagram.View.Magnification);
            SetConstructionParam(EParam.DbClickTimeOutDelay, dwcDiagram.DbClickTimeOutDelay);
            SetConstructionParam(EParam.Flattened, dwcDiagram.Flattened);
            // The line width is converted to whole pixels before scaling by magnification. For
            // example, 2 px at 150% gives 2 * 150 / 100 = 3, sent as a float.
            SetConstructionParam(EParam.ModelLineWidth,
                (int)(MeasureUnitsConverter.Convert(dwcDiagram.Model.LineStyle.LineWidth, dwcDiagram.Model.MeasurementUnits, MeasureUnits.Pixel)) * dwcDiagram.View.Magnification / 100f);
            SetConstructionParam(EParam.DraggingStyle, (int)(dwcDiagram.DraggingStyle));
            SetConstructionParam(EParam.ResizingStyle, (int)(dwcDiagram.ResizingStyle));
            // Dragging mode is always sent as 0, whatever the control's settings.
            SetConstructionParam(EParam.DraggingMode, 0);
            // The BoundaryConstraintsEnabled value is sent under the UnlimitedNodeMovement key,
            // whose template calls SetBoundaryConstraintsEnabled.
            SetConstructionParam(EParam.UnlimitedNodeMovement, dwcDiagram.BoundaryConstraintsEnabled);
            SetConstructionParam(EParam.Enable, dwcDiagram.Enabled);
            SetConstructionParam(EParam.EnableCallbacks, dwcDiagram.EnableCallbacks);
            SetConstructionParam(EParam.EnableDragDrop, dwcDiagram.EnableDragDrop);
            SetConstructionParam(EParam.EnableNodeSelection, dwcDiagram.EnableNodeSelection);
            SetConstructionParam(EParam.EnableNodeResize, dwcDiagram.EnableNodeResize);
            SetConstructionParam(EParam.EnableSelectionRectangle, dwcDiagram.EnableSelectionRectangle);
            SetConstructionParam(EParam.EnableNodeTooltip, dwcDiagram.EnableNodeTooltip);
            SetConstructionParam(EParam.UrlTarget, dwcDiagram.UrlTarget);
            SetConstructionParam(EParam.EnablePanning, dwcDiagram.EnablePanning);
            SetConstructionParam(EParam.DocumentID, dwcDiagram.DocumentID);
            // The scroll position and postback flag must be set through their own methods before
            // this call, because their values are read here.
            SetConstructionParam(EParam.ScrollLeftPosition, m_nScrollLeftPosition);
            SetConstructionParam(EParam.ScrollTopPosition, m_nScrollTopPosition);
            SetConstructionParam(EParam.IsPostBack, m_bIsPostBack);
            SetConstructionParam(EParam.UseHTMLBackground, dwcDiagram.UseHTMLBackground);
            SetConstructionParam(EParam.OptimizeBackgroundRendering, dwcDiagram.OptimizedBackgroundRendering);
            SetConstructionParam(EParam.OptimizeContentRendering, dwcDiagram.OptimizedContentRendering);
            SetConstructionParam(EParam.TileSize, (int)(dwcDiagram.TileSize.Value));
            SetConstructionParam(EParam.ShowTilesRenderingStatus, dwcDiagram.ShowTilesRenderingStatus);
            SetConstructionParam(EParam.HTTPHandlerName, dwcDiagram.HTTPHandlerName);
            SetConstructionParam(EParam.OptimizeContentWithOverlay, dwcDiagram.OptimizeContentWithOverlay);
            // Grid spacing is converted from the grid's own unit to pixels and truncated, so
            // client-side snapping uses the same step as the server.
            SetConstructionParam(EParam.HorizontalSpacing,
                (int)(MeasureUnitsConverter.Convert(dwcDiagram.View.Grid.HorizontalSpacing, dwcDiagram.View.Grid.MeasureUnit, MeasureUnits.Pixel)));
            SetConstructionParam(EParam.VerticalSpacing,
                (int)(MeasureUnitsConverter.Convert(dwcDiagram.View.Grid.VerticalSpacing, dwcDiagram.View.Grid.MeasureUnit, MeasureUnits.Pixel)));
            SetConstructionParam(EParam.SnapToGrid, dwcDiagram.View.Grid.SnapToGrid);


            // The status image URL and each client handler are sent only when set, so the client
            // keeps its defaults for unset values.
            if (!Utilities.IsStringEmpty(dwcDiagram.RenderingStatusImageUrl))
            {
                string resolvedUrl = dwcDiagram.RenderingStatusImageUrl;
                // An application-relative "~/" prefix is removed, so "~/img/busy.gif" is sent as
                // "img/busy.gif", which the browser resolves against the page.
                if (((resolvedUrl[0] == '~') && (resolvedUrl[1] == '/')))
                {
                    resolvedUrl = resolvedUrl.Substring(2);
                }
                SetConstructionParam(EParam.RenderingStatusImageUrl, resolvedUrl);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeDrop))
            {
                SetConstructionParam(EParam.OnClientNodeDrop,
                    dwcDiagram.OnClientNodeDrop);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeClick))
            {
                SetConstructionParam(EParam.OnClientNodeClick,
                    dwcDiagram.OnClientNodeClick);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeDoubleClick))
            {
                SetConstructionParam(EParam.OnClientNodeDoubleClick,
                    dwcDiagram.OnClientNodeDoubleClick);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeChangeText))
            {
                SetConstructionParam(EParam.OnClientNodeChangeText,
                    dwcDiagram.OnClientNodeChangeText);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeMouseDown))
            {
                SetConstructionParam(EParam.OnClientNodeMouseDown,
                    dwcDiagram.OnClientNodeMouseDown);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeMouseUp))
            {
                SetConstructionParam(EParam.OnClientNodeMouseUp,
                    dwcDiagram.OnClientNodeMouseUp);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeMouseOver))
            {
                SetConstructionParam(EParam.OnClientNodeMouseOver,
                    dwcDiagram.OnClientNodeMouseOver);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeMouseOut))
            {
                SetConstructionParam(EParam.OnClientNodeMouseOut,
                    dwcDiagram.OnClientNodeMouseOut);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeMouseMove))
            {
                SetConstructionParam(EParam.OnClientNodeMouseMove,
                    dwcDiagram.OnClientNodeMouseMove);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaClick))
            {
                SetConstructionParam(EParam.OnClientCanvaClick,
                    dwcDiagram.OnClientCanvaClick);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaMouseDown))
            {
                SetConstructionParam(EParam.OnClientCanvaMouseDown,
                    dwcDiagram.OnClientCanvaMouseDown);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaMouseUp))
            {
                SetConstructionParam(EParam.OnClientCanvaMouseUp,
                    dwcDiagram.OnClientCanvaMouseUp);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaMouseOver))
            {
                SetConstructionParam(EParam.OnClientCanvaMouseOver,
                    dwcDiagram.OnClientCanvaMouseOver);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaMouseOut))
            {
                SetConstructionParam(EParam.OnClientCanvaMouseOut,
                    dwcDiagram.OnClientCanvaMouseOut);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaMouseMove))
            {
                SetConstructionParam(EParam.OnClientCanvaMouseMove,
                    dwcDiagram.OnClientCanvaMouseMove);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientNodeDropFromPalette))
            {
                SetConstructionParam(EParam.OnClientNodeDropFromPalette,
                    dwcDiagram.OnClientNodeDropFromPalette);
            }
            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientCanvaScroll))
            {
                SetConstructionParam(EParam.OnClientCanvaScroll,
                    dwcDiagram.OnClientCanvaScroll);
            }
            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientDiagramZoom))
            {
                SetConstructionParam(EParam.OnClientDiagramZoom,
                    dwcDiagram.OnClientDiagramZoom);
            }

            if (!Utilities.IsStringEmpty(dwcDiagram.OnClientDiagramLoad))
            {
                SetConstructionParam(EParam.OnClientDiagramLoad,
                    dwcDiagram.OnClientDiagramLoad);
            }
        }


        /// <summary>
        /// <para>
        /// Loads all of the Nodes of the Diagram.
        /// </para>
        /// </summary>
        /// <param name="view">The Diagram.View which consist Model with the nodes from which to load registration data.</param>
        internal void SetupNodesRegistration(Syncfusion.Windows.Forms.Diagram.View view)
        {
            NodeCollection nodes = view.Model.Nodes;
            if (nodes != null)
            {
                ShortNodeData snd;
                foreach (Node node in nodes)
                {
                    if (node.Visible)
                    {
                        // Hidden nodes are never registered, so they are absent from the initial
                        // Nodes array. New and old names are the same here, and every node is
                        // flagged new.
                        snd = new ShortNodeData(node.Name, node.Name, true);
                        IsNodeTypeRegistered(node);
                        NodesStorage.Add(snd);
                    }
                }
            }
        }
        /// <summary>
        /// <para>
        /// Loads all of the Changed Nodes of the Diagram.
        /// </para>
        /// </summary>
        /// <param name="changedNode">The Diagram.Node which was changed or created.</param>
        /// <param name="view">The Diagram.View which consist Model with the changed node and all nodes from which to load registration data.</param>
        internal void SetupChangedData(Syncfusion.Windows.Forms.Diagram.Node changedNode, Syncfusion.Windows.Forms.Diagram.View view)
        {
            SetupChangedData(changedNode, view, false, changedNode.Name);
        }
        internal void SetupChangedData(Syncfusion.Windows.Forms.Diagram.Node changedNode, Syncfusion.Windows.Forms.Diagram.View view, bool bIsNodeNew)
        {
            SetupChangedData(changedNode, view, bIsNodeNew, changedNode.Name);
        }
        internal void SetupChangedData(Syncfusion.Windows.Forms.Diagram.Node changedNode, Syncfusion.Windows.Forms.Diagram.View view, bool bIsNodeNew, string sOldNodeName)
        {
            ShortNodeData snd = new ShortNodeData(changedNode.Name, sOldNodeName, bIsNodeNew);
            // Any earlier entry with the same name is dropped before the new one is appended. Each
            // node is queued once, and the latest call's new-node flag and old name win.
            for (int i = 0; i < ChangedNodeDataStorage.Count; i++)
            {
                if (((ShortNodeData)ChangedNodeDataStorage[i]).Name == snd.Name)
                {
                    ChangedNodeDataStorage.Remove(ChangedNodeDataStorage[i]);
                }
            }
            ChangedNodeDataStorage.Add(snd);

            // Links attached to the changed node (or to any child of a composite node) are queued
            // too, so connectors follow a moved node on the client.
            ChangeAllLinks(changedNode, view, bIsNodeNew);
            // With line bridging on, connectors that cross a changed connector must also be
            // redrawn, because their bridges depend on each other.
            if (hostControl.Model.LineBridgingEnabled)
                this.CheckAllLinks();
        }

        /// <summary>
        /// Image URLs the client preloads, listed in the control definition as Images.
        /// </summary>
        private readonly ArrayList m_alImages = new ArrayList();

        /// <summary>
        /// Registers an image URL for the client to preload.
        /// </summary>
        /// <param name="sImagePath">Resolved URL of the image.</param>
        internal void SetupImageRegistration(string sImagePath)
        {
            if (!m_alImages.Contains(sImagePath))
            {
                m_alImages.Add(sImagePath);
            }
            StringBuilder sbImages = new StringBuilder("[");
            for (int i = 0; i < m_alImages.Count; i++)
            {
                sbImages.Append(i > 0 ? ", '" : "'").Append(EscapeSingleQuotedScriptString((string)m_alImages[i])).Append("'");
            }
            this.AddAncillaryDefinitionParam("Images", sbImages.Append("]").ToString());
        }

        /// <summary>
        /// Updates variables which saves scroll position for view part of diagram.
        /// </summary>
        /// <param name="nLeft">Distance from left side of view part on the diagram to left side of diagram in pixels.</param>
        /// <param name="nTop">Distance from top of view part on the diagram to top of diagram in pixels.</param>
        internal void SetupLeftTopScrollPosition(int nLeft, int nTop)
        {
            m_nScrollLeftPosition = nLeft;
            m_nScrollTopPosition = nTop;
        }

        /// <summary>
        /// Update Document Modified Value
        /// </summary>
        /// <param name="bModified">A Document modified state.</param>
        internal void UpdateDocumentModifiedValue(bool bModified)
        {
            m_bModified = bModified;
        }

        /// <summary>
        /// Registrate the <code>NodeMenu</code> for the  specified <code>NodeType</code>.This menu will appear on mouse over the node.
        /// </summary>
        /// <param name="nodeType">A Type of the Node. <c>(Node)object).GetType()</c></param>
        /// <param name="sContextMenuId">The ID Html <c>menu</c> element.</param>
        internal void RegisterContextMenu(Type nodeType, string sContextMenuId)
        {
            NodesMenu nodesMenu = new NodesMenu(nodeType, sContextMenuId);
            if (NodesTypes.Count > 0)
            {
                // An existing menu for the same node type is removed before the new one is added,
                // so the last registration for a type wins.
                for (int i = 0; i < NodesTypes.Count; i++)
                {
                    NodesMenu currNodeMenu = NodesTypes[i] as NodesMenu;
                    if (currNodeMenu.NodeType == nodesMenu.NodeType)
                    {
                        NodesTypes.Remove(currNodeMenu);
                    }
                }
                NodesTypes.Add(nodesMenu);
            }
            else
            {
                NodesTypes.Add(nodesMenu);
            }
        }

        /// <summary>
        /// Gets the script which refreshes all document explorer controls associated with the diagram.
        /// </summary>
        /// <returns>A string containing the refresh script.</returns>
        internal string GetDocumentExplorerRefreshScript()
        {
            // Only the client object name is substituted. The call itself takes no arguments.
            return string.Format(DiagramClientScriptManager.c_sParamTemplate_ShouldRefreshDocumentExplorer, ScriptObjectName);
        }

        /// <summary>
        /// Pass against all Link nodes of the model and detects which node are crossed with the current node.<br/>
        /// Move crossed nodes to the changed ones.
        /// </summary>
        private void CheckAllLinks()
        {
            // Crossing connectors are collected in a separate list and added only after the scan.
            // A connector found here does not itself trigger further crossings in this pass.
            ArrayList alNewChangedNodesData = new ArrayList(4);
            for (int i = 0; i < hostControl.Model.Nodes.Count; i++)
            {
                Node nCurrent = hostControl.Model.Nodes[i];
                if (nCurrent is ConnectorBase)
                {
                    for (int j = 0; j < ChangedNodeDataStorage.Count; j++)
                    {
                        ShortNodeData snChanged = ChangedNodeDataStorage[j] as ShortNodeData;
                        // Changed entries are resolved by name against the model's current nodes.
                        Node nChanged = hostControl.Model.Nodes[snChanged.Name];
                        // Only connector-to-connector intersections count, and a connector is
                        // never compared with itself.
                        if (nChanged is ConnectorBase && nCurrent.Name != nChanged.Name)
                        {
                            // Intersection is tested on bounding rectangles, so two connectors
                            // whose boxes overlap are queued even if their lines do not actually
                            // meet.
                            if (nCurrent.BoundingRectangle.IntersectsWith(nChanged.BoundingRectangle))
                            {
                                ShortNodeData snCurr = new ShortNodeData(nCurrent.Name, nCurrent.Name, false);
                                bool bAlreadyOnList = false;
                                // A connector is added only if it is in neither the new list nor
                                // the already-changed storage, so each name appears at most once.
                                for (int k = 0; k < alNewChangedNodesData.Count; k++)
                                {
                                    if (((ShortNodeData)alNewChangedNodesData[k]).Name == snCurr.Name)
                                    {
                                        bAlreadyOnList = true;
                                        break;
                                    }
                                }
                                /*if isn't then check this node into ChangedNodeDataStorage*/
                                if (!bAlreadyOnList)
                                {
                                    for (int k = 0; k < ChangedNodeDataStorage.Count; k++)
                                    {
                                        if (((ShortNodeData)ChangedNodeDataStorage[k]).Name == snCurr.Name)
                                        {
                                            bAlreadyOnList = true;
                                            break;
                                        }
                                    }
                                    if (!bAlreadyOnList)
                                        alNewChangedNodesData.Add(snCurr);
                                }
                            }
                        }
                    }
                }
            }
            this.ChangedNodeDataStorage.AddRange(alNewChangedNodesData);
        }

        /// <summary>
        /// Check (<c>node</c> is not active) if there is a connected link, which will be moved on the click device with the current <c>node</c>.<br/>
        /// If it exists, it is moved to special storage for changed nodes.
        /// </summary>
        /// <param name="node">The node from which to start check.</param>
        /// <param name="view">The view from which to get selection.</param>
        /// <param name="bIsNodeNew">Whether to be new node.</param>
        private void CheckAllPorts(Node node, View view, bool bIsNodeNew)
        {
            ShortNodeData snCurrentLinkedNode = null;
            NodeCollection nodes = view.Model.Nodes;
            for (int i = 0; i < node.Ports.Count; i++)
            {
                for (int j = 0; j < node.Ports[i].Connections.Count; j++)
                {
                    // The node on the other end of each port connection is the link (or other
                    // container) that must be re-sent with this node.
                    Node nCurrentLinkedNode = node.Ports[i].Connections[j].Container;

                    // A connected container that is itself an endpoint container is followed
                    // recursively, so chains of attached links are queued as well.
                    if( nCurrentLinkedNode is IEndPointContainer)
                    {
                        CheckAllPorts( nCurrentLinkedNode, view, bIsNodeNew);
                    }

                    snCurrentLinkedNode = new ShortNodeData(nCurrentLinkedNode.Name, nCurrentLinkedNode.Name, bIsNodeNew);
                    // Only containers that belong to the view's model are queued. Any earlier
                    // entry of the same name is replaced, so the latest new-node flag wins.
                    if (nodes.Contains((Node)node.Ports[i].Connections[j].Container))
                    {
                        for (int k = 0; k < ChangedNodeDataStorage.Count; k++)
                        {
                            if (((ShortNodeData)ChangedNodeDataStorage[k]).Name == snCurrentLinkedNode.Name)
                            {
                                ChangedNodeDataStorage.Remove(ChangedNodeDataStorage[k]);
                            }
                        }
                        ChangedNodeDataStorage.Add(snCurrentLinkedNode);
                    }
                }
            }
        }
        /// <summary>
        /// Check if there is a connected link (directly to the <c>node</c>, or to the node contain <c>node</c> in case of <c>Group</c>, or <c>PathNod</c>)
        /// which node has been moved on device (due of referring as on client so on server sides).<br/>
        /// If it exists, the link is moved to special storage for changed nodes.
        /// </summary>
        /// <param name="node">The node from which to start check.</param>
        /// <param name="view">The view from which to get selection.</param>
        /// <param name="bIsNodeNew">Whether to be new node.</param>
        private void ChangeAllLinks(Node node, View view, bool bIsNodeNew)
        {
            SelectionList selectionList = view.SelectionList;
            // For a composite node, the group's own ports are checked first, then each child is
            // walked recursively, so links attached to nested children are found at any depth.
            if (node is ICompositeNode)
            {
                ICompositeNode gNode = node as ICompositeNode;
                NodeCollection nodes = view.Model.Nodes;
                CheckAllPorts(gNode as Node, view, bIsNodeNew);

                for (int i = 0; i < gNode.ChildCount; i++)
                {
                    ChangeAllLinks(gNode.GetChild(i), view, bIsNodeNew);
                }
            }
            else
            {
                CheckAllPorts(node, view, bIsNodeNew);
            }
        }
        /// <summary>
        /// Check if node is in viewport of scrollable diagram.
        /// </summary>
        /// <param name="node">The node to check.</param>
        /// <returns>
        /// <b>True</b> if node is in viewport of diagram, and <b>False</b> - if isn't,
        /// or the <code>hostControl</code> not enable scrolling.
        /// </returns>
        private bool IsNodeInViewport(Node node)
        {
            float zoom = hostControl.View.Magnification;
            bool bInViewport = false;
            // Scroll offsets and control size are in screen pixels, while model nodes are in
            // unscaled units. Dividing by magnification/100 converts them: a scroll of 200 px at
            // 200% magnification is 100 model units.
            RectangleF rect = new RectangleF(m_nScrollLeftPosition * 100 / zoom,
                m_nScrollTopPosition * 100 / zoom,
                (m_nScrollLeftPosition + (float)hostControl.Width.Value) * 100 / zoom,
                (m_nScrollTopPosition + (float)hostControl.Height.Value) * 100 / zoom);

            NodeCollection nodesIntersecting = HandlesHitTesting.GetNodesIntersecting(hostControl.Model.Nodes, rect);
            bInViewport = nodesIntersecting.Contains(node);

            return bInViewport;

        }
        /// <summary>
        /// Check if node type is registered with context menu.
        /// </summary>
        /// <param name="node">A node instance.</param>
        /// <returns>
        /// <b>True</b> if node type is registered, and <b>False</b> - if isn't.
        /// </returns>
        private bool IsNodeTypeRegistered(Node node)
        {
            for (int i = 0; i < NodesTypes.Count; i++)
            {
                if (((NodesMenu)NodesTypes[i]).NodeType == node.GetType())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Gets ContextMenu id for Node.
        /// </summary>
        /// <param name="node">A node instance</param>
        /// <returns>The context menu id, or an empty string if the node type is not registered.</returns>
        private string GetNodeAssociatedContextMenu(Node node)
        {
            // The first registered menu whose type matches exactly is used. Derived node types do
            // not inherit a base type's menu.
            for (int i = 0; i < NodesTypes.Count; i++)
            {
                NodesMenu nodesType = NodesTypes[i] as NodesMenu;
                if (nodesType.NodeType == node.GetType())
                {
                    return nodesType.ContextMenuId;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// <para>
        /// Pack all information about Node into NodeParams instance.
        /// </para>
        /// </summary>
        /// <param name="node">A node instance.</param>
        /// <param name="view">The view from which to get used Handle Edit Mode.</param>
        /// <param name="bIsNodeNew">Whether to be new node.</param>
        /// <param name="sOldNodeName">The old name of node in case if it was changed.</param>
        /// <returns>
        /// A <see cref="NodeParams"/> containing the nodes's specific data.
        /// </returns>
        private NodeParams GetNodeParams(Node node, View view, bool bIsNodeNew, string sOldNodeName)
        {
            NodeParams ndNode = new NodeParams();
            ndNode.IsNodeNew = bIsNodeNew;
            ndNode.Name = node.Name;
            ndNode.OldName = sOldNodeName;
            ndNode.FullName = node.FullName;
            PointF chartNodePosition = DiagramUtils.GetBitmapNodePosition(view.Model, node, view.Magnification);

            ndNode.X = DiagramUtils.NRound(chartNodePosition.X).ToString();
            ndNode.Y = DiagramUtils.NRound(chartNodePosition.Y).ToString();
            Size size = DiagramUtils.GetBitmapNodeSize(node, view.Magnification);
            ndNode.Width = size.Width.ToString();
            ndNode.Height = size.Height.ToString();
            // Selected reflects the view's current selection at the time the script is built, not
            // at the time the node was queued.
            ndNode.Selected = view.SelectionList.Contains(node);
            ndNode.IsLink = node is Syncfusion.Windows.Forms.Diagram.IEndPointContainer;
            ndNode.IsPathNode = node is PathNode;
            ndNode.IsTextNode = DiagramUtils.IsTextNode(node);
            ndNode.ZOrder = node.ZOrder;
            ndNode.Visible = node.Visible;
            // Render is always true for every node sent.
            ndNode.Render = true;
            ndNode.AllowSelect = node.EditStyle.AllowSelect;
            ndNode.AllowMoveX = node.EditStyle.AllowMoveX;
            ndNode.AllowMoveY = node.EditStyle.AllowMoveY;
            ndNode.AllowRotate = node.EditStyle.AllowRotate;
            ndNode.AllowChangeWidth = node.EditStyle.AllowChangeWidth;
            ndNode.AllowChangeHeight = node.EditStyle.AllowChangeHeight;
            ndNode.AllowVertexEdit = node.EditStyle.AllowVertexEdit;
            // Invariant culture keeps '.' as the decimal separator. A culture-specific comma would
            // break the generated script syntax.
            ndNode.PinPointX = node.PinPoint.X.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.PinPointY = node.PinPoint.Y.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.PinPointOffsetX = node.PinPointOffset.Width.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.PinPointOffsetY = node.PinPointOffset.Height.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.RotationAngle = node.RotationAngle.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.EdgesEnteringCount = node.EdgesEntering.Count.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.EdgesLeavingCount = node.EdgesLeaving.Count.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.OriginalWidth = node.Size.Width.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.OriginalHeight = node.Size.Height.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            ndNode.BoundingRectangle = BuildBoundingRectangle(node);
            ndNode.Labels = BuildLabelsDefinition(node);
            ndNode.ControlPoints = BuildControlPointsDefinition(node);
            ndNode.PathPoints = BuildPathPointsDefinition(node);
            ndNode.DrawPorts = node.DrawPorts;
            ndNode.Ports = BuildPortsDefinition(node);
            ndNode.EnableCentralPort = node.EnableCentralPort;
            ndNode.Text = BuildTextFromNode(node);
            ndNode.TextStyle = BuildTextStyleFromNode(node);
            ndNode.ContextMenuId = GetNodeAssociatedContextMenu(node);
            ndNode.DefaultHandleEditMode = (node.EditStyle.DefaultHandleEditMode).ToString();
            ndNode.TailEndPoint = BuildEndPointDefinition(node, true);
            ndNode.HeadEndPoint = BuildEndPointDefinition(node, false);
            ndNode.FromNodeName = GetLinkedNodeName(node, NodePositionType.From);
            ndNode.ToNodeName = GetLinkedNodeName(node, NodePositionType.To);
            ndNode.AspectRatio = node.EditStyle.AspectRatio;
            ndNode.IsControlNode = DiagramUtils.IsControlNode(node);
            ndNode.ExcludeOptimizeContentWithOverlay = DiagramUtils.ExcludeOptimizeContentWithOverlay(node);

            // Alt defaults to the node name. Url and Tag are set only from the node's Tag, and
            // this step runs last so it can override that default.
            SetNodeUserData(node, ndNode);

            return ndNode;
        }
        /// <summary>
        /// <para>
        /// Assembles a string of control-update code for rendering DiagramWebControl data.
        /// </para>
        /// </summary>
        /// <returns>A string containing JavaScript control-update code for rendering the state
        /// of the DiagramWebControl that is hosting this script manager.</returns>
        private string BuildControlUpdateCode()
        {
            // Crossing connectors are collected again here, so changes queued after the last
            // SetupChangedData call still get their crossing lines re-sent.
            if (hostControl.Model.LineBridgingEnabled)
                this.CheckAllLinks();

            // ChangedNodes is declared first because the RefreshDiagram call that follows reads
            // that variable by name. The modified flag is sent last, after the refresh.
            string sUpdateCode = string.Empty;

            // first add the changed shape data
            sUpdateCode += string.Format(DiagramClientScriptManager.c_sControlUpdate_ChangedNodesArray,
                BuildNodesDefinition(c_sControlDefinition_NodeParams, this.ChangedNodeDataStorage));

            // then add the repaint-call code
            sUpdateCode += string.Format(DiagramClientScriptManager.c_sParamTemplate_RefreshDiagram, ScriptObjectName);

            // then add the modified-state code
            sUpdateCode += string.Format(DiagramClientScriptManager.c_sParamTemplate_Modified, ScriptObjectName, m_bModified ? "true" : "false");
            return sUpdateCode;
        }
        /// <summary>
        /// <para>
        /// <para>
        /// Sets the specified construction parameter in the ConstructionParams string builder.
        /// </para>
        /// </para>
        /// </summary>
        /// <param name="eParam">The EParam constant value specifying which construction
        /// parameter to set.</param>
        /// <param name="sVal">The string value to assign to the specified construction parameter.</param>
        private void SetConstructionParamInternal(EParam eParam, string sVal)
        {
            // The enum is passed as its integer value, which is the same index used by
            // GetConstructionParamTempale.
            SetConstructionParamInternal((int)eParam, sVal);
        }

        /// <summary>
        /// Assembles a string of code for rendering full Diagram.
        /// </summary>
        /// <returns>A string containing all Nodes of Diagram code.</returns>
        private string GetNodesDefinition()
        {
            return BuildNodesDefinition(c_sControlDefinition_NodeParams, NodesStorage);
        }
        /// <summary>
        /// Assembles a string of code for rendering in Javascript some storage
        /// which consist Nodes or ChangedNode(s) with rule string for implement nodes.
        /// </summary>
        /// <param name="sRule">Rule string of node's Javascript declaration.</param>
        /// <param name="alNodesStorage">The <b>ArrayList</b> of nodes.</param>
        /// <remarks>Be able Use it to define Nodes and ChangedNodes</remarks>
        /// <returns>A string containing code for rendering DiagramWebControl data 
        /// on client side.</returns>
        private string BuildNodesDefinition(string sRule, ArrayList alNodesStorage)
        {
            StringBuilder sb = new StringBuilder();
            // The counter starts at 1 so it can be compared with Count. A comma and newline are
            // written after every entry except the last, so the client array has no trailing
            // separator. An empty storage yields an empty string, which becomes "[]" or "var
            // ChangedNodes = [];".
            int i = 1;
            NodeParams nd = null;
            foreach (ShortNodeData item_NodeData in alNodesStorage)
            {
                // Each entry is looked up again by name, so the script always reflects the node's
                // current server state rather than a snapshot taken when it was queued.
                nd = GetNodeParams(hostControl.Model.Nodes[item_NodeData.Name], hostControl.View, item_NodeData.IsNodeNew, item_NodeData.OldName);

                sb.Append("{");
                // The arguments must keep the positional order {0}..{52} of sRule. Inserting a
                // field in the template without shifting these arguments misaligns every later
                // value. Slot {47} is always given an empty string.
                sb.Append(
                    string.Format(
                    sRule,
                    NodeCoding.Encode(nd.Name),
                    NodeCoding.Encode(nd.OldName),
                    NodeCoding.Encode(nd.FullName),
                    nd.X, nd.Y, nd.Width, nd.Height,
                    NodeCoding.Encode(nd.Alt),
                    EscapeSingleQuotedScriptString(nd.Url),
                    nd.Selected ? "true" : "false",
                    nd.IsLink ? "true" : "false",
                    nd.IsPathNode ? "true" : "false",
                    nd.IsTextNode ? "true" : "false",
                    nd.ZOrder + 5,
                    nd.Visible ? "true" : "false",
                    nd.Render ? "true" : "false",
                    nd.AllowSelect ? "true" : "false",
                    nd.AllowMoveX ? "true" : "false",
                    nd.AllowMoveY ? "true" : "false",
                    nd.AllowRotate ? "true" : "false",
                    nd.AllowChangeWidth ? "true" : "false",
                    nd.AllowChangeHeight ? "true" : "false",
                    nd.AllowVertexEdit ? "true" : "false",
                    nd.PinPointX, nd.PinPointY, nd.PinPointOffsetX,
                    nd.PinPointOffsetY, nd.RotationAngle,
                    nd.EdgesEnteringCount, nd.EdgesLeavingCount,
                    nd.OriginalWidth, nd.OriginalHeight,
                    nd.BoundingRectangle,
                    nd.Labels, nd.ControlPoints,
                    nd.PathPoints,
                    nd.DrawPorts ? "true" : "false",
                    nd.Ports, nd.EnableCentralPort ? "true" : "false",
                    NodeCoding.Encode(nd.Text),
                    nd.TextStyle, nd.ContextMenuId,
                    nd.DefaultHandleEditMode,
                    nd.TailEndPoint, nd.HeadEndPoint,
                    NodeCoding.Encode(nd.FromNodeName),
                    NodeCoding.Encode(nd.ToNodeName),
                    string.Empty, nd.Tag,
                    nd.IsNodeNew ? "true" : "false",
                    nd.AspectRatio ? "true" : "false",
                    nd.IsControlNode ? "true" : "false",
                    nd.ExcludeOptimizeContentWithOverlay ? "true" : "false"
                    )
                    );
                sb.Append("}");
                if (i != alNodesStorage.Count)
                {
                    sb.Append(",\n");
                    i++;
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Assembles a string of code for rendering Labels for specify node.(the node can be <b>PathNode</b> or <b>Group</b>).
        /// </summary>
        /// <returns>A string containing Labels object of node.</returns>
        private string BuildLabelsDefinition(Node node)
        {
            string sLabelsDefinition = string.Empty;
            // Nodes that are neither PathNode nor Group keep an empty collection and produce an
            // empty Labels array.
            LabelCollection lbLabels = new LabelCollection();

            if (node is PathNode)
            {
                lbLabels = ((PathNode)node).Labels;
            }
            else if (node is Group)
            {
                lbLabels = ((Group)node).Labels;
            }

            int nLabelSequenceNumber = 1;

            foreach (Label label in lbLabels)
            {
                sLabelsDefinition += "{";
                sLabelsDefinition += string.Format(c_sControlDefinition_LabelsParams,
                    label.AdjustRotateAngle ? "true" : "false",
                    label.BackgroundStyle.Color.Name,
                    label.FontStyle.Bold ? "true" : "false",
                    label.FontColorStyle.Color.Name,
                    label.FontStyle.Family,
                    label.FontStyle.Unit.ToString(),
                    label.Size.Height.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                    nLabelSequenceNumber - 1,
                    label.FontStyle.Italic ? "true" : "false",
                    label.OffsetX.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                    label.OffsetY.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                    NodeCoding.Encode(node.Name),
                    label.FontStyle.PointSize.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                    label.Position.ToString(),
                    label.ReadOnly ? "true" : "false",
                    label.SizeToNode ? "true" : "false",
                    label.FontStyle.Strikeout ? "true" : "false",
                    NodeCoding.Encode(label.Text),
                    label.FontStyle.Underline ? "true" : "false",
                    label.UpdatePosition ? "true" : "false",
                    label.Size.Width.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));

                sLabelsDefinition += "}";
                if (nLabelSequenceNumber != lbLabels.Count)
                {
                    sLabelsDefinition += ",";
                    nLabelSequenceNumber++;
                }
            }
            return sLabelsDefinition;
        }


        /// <summary>
        /// Assembles a string of code for rendering some style of node text for specify node.(the node can be <b>TextNode</b>, <b>RichTextNode</b>).
        /// </summary>
        /// <returns>A string containing style of node text.</returns>
        private string BuildTextStyleFromNode(Node node)
        {
            string sTextStyleDefinition = string.Empty;
            string sTextStyleRule = string.Empty;
            // A TextNode is tested before a RichTextNode. A node of neither type gets an empty
            // TextStyle array.
            TextNode nodeTextAdd = node as TextNode;
            if (nodeTextAdd != null)
            {
                sTextStyleRule = "BackgroundColor: '{0}', Bold: {1}, DirectionRightToLeft: {2}, DirectionVertical: {3}, FitBlackBox: {4}, FontColor: '{5}', FontFamily: '{6}', FontSize: '{7}', FontUnit: '{8}', HorizontalAlignment: '{9}', Italic : {10}, LineLimit: {11}, MeasureTrailingSpaces: {12}, NoClip: {13}, ReadOnly: {14}, Strikeout: {15}, TextCase : '{16}', Underline : {17}, VerticalAlignment : '{18}', WrapText : {19}";

                sTextStyleDefinition += "{";
                sTextStyleDefinition += string.Format(sTextStyleRule,
                    nodeTextAdd.BackgroundStyle.Color.Name,
                    nodeTextAdd.FontStyle.Bold ? "true" : "false",
                    nodeTextAdd.DirectionRightToLeft ? "true" : "false",
                    nodeTextAdd.DirectionVertical ? "true" : "false",
                    nodeTextAdd.FitBlackBox ? "true" : "false",
                    nodeTextAdd.FontColorStyle.Color.Name,
                    nodeTextAdd.FontStyle.Family,
                    nodeTextAdd.FontStyle.Size.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                    nodeTextAdd.FontStyle.Unit.ToString(),
                    nodeTextAdd.HorizontalAlignment.ToString(),
                    nodeTextAdd.FontStyle.Italic ? "true" : "false",
                    nodeTextAdd.LineLimit ? "true" : "false",
                    nodeTextAdd.MeasureTrailingSpaces ? "true" : "false",
                    nodeTextAdd.NoClip ? "true" : "false",
                    nodeTextAdd.ReadOnly ? "true" : "false",
                    nodeTextAdd.FontStyle.Strikeout ? "true" : "false",
                    nodeTextAdd.TextCase.ToString(),
                    nodeTextAdd.FontStyle.Underline ? "true" : "false",
                    nodeTextAdd.VerticalAlignment.ToString(),
                    nodeTextAdd.WrapText ? "true" : "false"
                    );
                sTextStyleDefinition += "}";
            }
            else
            {
                RichTextNode nodeRichText = node as RichTextNode;
                if (nodeRichText != null)
                {
                    sTextStyleRule = "BackgroundColor: '{0}', ReadOnly: {1}, RichText: '{2}', TextCase: '{3}', UseBitmap: {4}";
                    sTextStyleDefinition += "{";
                    sTextStyleDefinition += string.Format(sTextStyleRule,
                        nodeRichText.BackgroundColor.Name, 
                        nodeRichText.ReadOnly ? "true" : "false",
                        NodeCoding.Encode(nodeRichText.RichText), 
                        nodeRichText.TextCase.ToString(),
                        nodeRichText.UseBitmap ? "true" : "false"
                        );
                    sTextStyleDefinition += "}";
                }
            }
            return sTextStyleDefinition;
        }


        /// <summary>
        /// Gets a Text from node.(the node can be <b>TextNode</b>, <b>RichTextNode</b>).
        /// </summary>
        /// <returns>A Text from node.</returns>
        private string BuildTextFromNode(Node node)
        {
            string sTextNodeDefinition = string.Empty;
            
            TextNode nodeTextAdd = node as TextNode;
            if (nodeTextAdd != null)
            {
                sTextNodeDefinition = nodeTextAdd.Text;
            }
            else
            {
                RichTextNode nodeRichText = node as RichTextNode;
                if (nodeRichText != null)
                {
                    sTextNodeDefinition = nodeRichText.Text;
                }
            }
            return sTextNodeDefinition;
        }

        /// <summary>
        /// Assembles a string of code for rendering EndPoints for specify node.(IEndPointContainer node can be <b>PathNode</b> or <b>Group</b>).
        /// </summary>
        /// <returns>A string containing EndPoints object of node.</returns>
        private string BuildEndPointDefinition(Node node, bool bTailEndPoint)
        {
            string sEndPointDefinition = string.Empty;
            sEndPointDefinition += "{";
            // Nodes without endpoints still produce "{}", so TailEndPoint and HeadEndPoint are
            // always valid object literals.
            if (node is IEndPointContainer)
            {
                EndPoint epPoint;
                if (bTailEndPoint)
                {
                    epPoint = ((IEndPointContainer)node).TailEndPoint;
                }
                else
                {
                    epPoint = ((IEndPointContainer)node).HeadEndPoint;
                }

                float x = epPoint.Location.X;
                float y = epPoint.Location.Y;
                int nRectSize = CommonUsedValues.RESIZE_HANDLE_SIZE + 1;
                // nRectSize is an int, so nRectSize / 2 is integer division. With a handle size of
                // 6, the rectangle is 7 wide and is offset by 3, not 3.5.
                float recX = x - nRectSize / 2;
                float recY = y - nRectSize / 2;

                sEndPointDefinition += string.Format(c_sControlDefinition_EndPointParams,
                    DiagramUtils.NRound(x),
                    DiagramUtils.NRound(y),
                    DiagramUtils.NRound(recX),
                    DiagramUtils.NRound(recY),
                    nRectSize,
                    nRectSize,
                    epPoint.AllowMoveX ? "true" : "false",
                    epPoint.AllowMoveY ? "true" : "false");
            }

            sEndPointDefinition += "}";
            return sEndPointDefinition;
        }

        /// <summary>
        /// Assembles a string of code for rendering ControlPoints for specify <b>PathNode</b>.
        /// </summary>
        /// <returns>A string containing ControlPoints object of node.</returns>
        private string BuildControlPointsDefinition(Node node)
        {
            string sControlPointsDefinition = string.Empty;
            
            if (node is PathNode)
            {
                int nControlPointSequenceNumber = 1;

                ControlPoint[] aryControlPoints = ((PathNode)node).GetControlPoints();
                foreach (ControlPoint point in aryControlPoints)
                {
                    // Control points are stored in node-local coordinates and are converted to
                    // model coordinates, so they line up with the path points and ports.
                    PointF ptModelPoint = node.ConvertToModelCoordinates(point.Location);
                    float x = ptModelPoint.X;
                    float y = ptModelPoint.Y;
                    // The size here is a float, so the half-offset keeps its fraction. For
                    // example, a size of 7 gives an offset of 3.5 before NRound.
                    float nRectSize = CommonUsedValues.DEF_CONTROL_POINT_SIZE + 1;
                    float recX = x - nRectSize / 2;
                    float recY = y - nRectSize / 2;

                    sControlPointsDefinition += "{";
                    sControlPointsDefinition += string.Format(c_sControlDefinition_ControlPointParams,
                        point.ID.ToString(),
                        DiagramUtils.NRound(x), DiagramUtils.NRound(y),
                        DiagramUtils.NRound(recX), DiagramUtils.NRound(recY),
                        nRectSize, nRectSize,
                        point.AllowMoveX ? "true" : "false",
                        point.AllowMoveY ? "true" : "false");

                    sControlPointsDefinition += "}";
                    if (nControlPointSequenceNumber != aryControlPoints.Length)
                    {
                        sControlPointsDefinition += ",";
                        nControlPointSequenceNumber++;
                    }
                }
            }
            return sControlPointsDefinition;
        }
        /// <summary>
        /// Assembles a string of code for rendering PathPoints for specify PathNode.
        /// </summary>
        /// <returns>A string containing PathPoints object of node.</returns>
        private string BuildPathPointsDefinition(Node node)
        {
            string sPathPointsDefinition = string.Empty;
            if (node is PathNode)
            {
                int nPathPointSequenceNumber = 1;

                PointF[] aryPathPoints = ((PathNode)node).GetPoints(false);
                foreach (PointF point in aryPathPoints)
                {
                    float x = point.X;
                    float y = point.Y;
                    float nRectSize = CommonUsedValues.VERTEX_HANDLE_SIZE + 1;
                    float recX = x - nRectSize / 2;
                    float recY = y - nRectSize / 2;

                    sPathPointsDefinition += "{";
                    sPathPointsDefinition += string.Format(c_sControlDefinition_PathPointParams,
                        nPathPointSequenceNumber - 1,
                        DiagramUtils.NRound(x), DiagramUtils.NRound(y),
                        DiagramUtils.NRound(recX), DiagramUtils.NRound(recY),
                        nRectSize, nRectSize,
                        "true",
                        "true");

                    sPathPointsDefinition += "}";
                    if (nPathPointSequenceNumber != aryPathPoints.Length)
                    {
                        sPathPointsDefinition += ",";
                        nPathPointSequenceNumber++;
                    }
                }
            }
            return sPathPointsDefinition;
        }
        /// <summary>
        /// Assembles a string of code for rendering Ports for specify node.
        /// </summary>
        /// <returns>A string containing Ports object of node.</returns>
        private string BuildPortsDefinition(Node node)
        {
            string sPortsDefinition = string.Empty;
            
            int nPointSequenceNumber = 1;
            
            foreach (ConnectionPoint point in node.Ports)
            {
                PointF pnPortPosition = Syncfusion.Windows.Forms.Diagram.HandlesHitTesting.GetPortPosition(point);

                // The port's hit box is made square from the width of its graphics path bounds,
                // and is centred on the port position.
                float nRectSize = point.GraphicsPath.GetBounds().Size.Width;
                float x = pnPortPosition.X - nRectSize / 2;
                float y = pnPortPosition.Y - nRectSize / 2;
                sPortsDefinition += "{";
                sPortsDefinition += string.Format(c_sControlDefinition_PortsParams,
                    nPointSequenceNumber - 1,
                    NodeCoding.Encode(node.Name),
                    point is CentralPort ? "true" : "false",
                    DiagramUtils.NRound(pnPortPosition.X), DiagramUtils.NRound(pnPortPosition.Y),
                    DiagramUtils.NRound(x), DiagramUtils.NRound(y),
                    nRectSize.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), nRectSize.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                    point.ConnectionPointType.ToString(),
                    point.ConnectionsLimit,
                    point.Connections.Count);

                sPortsDefinition += "}";
                if (nPointSequenceNumber != node.Ports.Count)
                {
                    sPortsDefinition += ",";
                    nPointSequenceNumber++;
                }
            }
            return sPortsDefinition;
        }
        /// <summary>
        /// Assembles a string of code for rendering BoundingRectangle for specify node.
        /// </summary>
        /// <returns>A string containing BoundingRectangle object of the node.</returns>
        private string BuildBoundingRectangle(Node node)
        {
            string sBoundingRectangleDefinition = string.Empty;
            sBoundingRectangleDefinition += "{";
            sBoundingRectangleDefinition += string.Format(c_sControlDefinition_BoundingRectangleParams,
                node.BoundingRectangle.X.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                node.BoundingRectangle.Y.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                node.BoundingRectangle.Width.ToString(System.Globalization.NumberFormatInfo.InvariantInfo),
                node.BoundingRectangle.Height.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));

            sBoundingRectangleDefinition += "}";

            return sBoundingRectangleDefinition;
        }

        /// <summary>
        /// Get neighboring node for the link node node (<b>PathNode</b>, <b>Group</b>).
        /// </summary>
        /// <param name="node">The Link node whose return neighbor.</param>
        /// <param name="nodePosition">The <code>NodePositionType</code> of the connected node.</param>
        /// <returns>Neighboring node name.</returns>
        private string GetLinkedNodeName(Node node, NodePositionType nodePosition)
        {
            string sNodeName = string.Empty;
            if (node is IEndPointContainer)
            {
                switch (nodePosition)
                {
                    case NodePositionType.From:
                        {
                            // The From name comes from the tail endpoint and the To name from the
                            // head endpoint. An endpoint not attached to a port leaves the name
                            // empty.
                            if (((IEndPointContainer)node).TailEndPoint.Port != null)
                            {
                                sNodeName = ((IEndPointContainer)node).TailEndPoint.Port.Container.Name;
                            }
                            break;
                        }
                    case NodePositionType.To:
                        {
                            if (((IEndPointContainer)node).HeadEndPoint.Port != null)
                            {
                                sNodeName = ((IEndPointContainer)node).HeadEndPoint.Port.Container.Name;
                            }
                            break;
                        }
                }
            }
            return sNodeName;
        }

        /// <summary>
        /// Set Alt and Url properties for the node from node.Tag (if any) and pass them to client.
        /// </summary>
        /// <param name="node">The node instance.</param>
        /// <param name="ndNode">The node params.</param>
        private void SetNodeUserData(Node node, NodeParams ndNode)
        {

            var ser = new JavaScriptSerializer();
            
            //set default value
            ndNode.Alt = node.Name;

            #region set Url a  Alt if NodeAltTextAndUrl
            NodeAltTextAndUrl userData = node.Tag as NodeAltTextAndUrl;
            // A NodeAltTextAndUrl tag takes precedence. When its Url validates, Alt and Url come
            // from it and the string-split path is skipped.
            if (userData != null && IsValidUrl(userData.Url))
            {
                // Double quotes become two single quotes, so the Alt text cannot end the
                // double-quoted Alt field in the node template.
                ndNode.Alt = userData.Alt.Replace("\"", "''");
                ndNode.Alt = SFScriptManager.MakeStringAbsolute(ndNode.Alt);
                ndNode.Url = userData.Url;
                return;
            }
            #endregion
            #region set the Url from node.Tag if any
            if (node.Tag != null)
            {
                #region Tag( "url;alt")
                // A Tag is read as "url;alt". If the first part passes IsValidUrl, it becomes the
                // Url and the second part, when present, the Alt text. If the first part fails,
                // the whole Tag object is JSON-serialized into the Tag field instead. A Tag with a
                // valid url but no ';' keeps the node name as Alt and sends no Tag data.
                string[] splitAltAndURL = node.Tag.ToString().Split(';');
                if (IsValidUrl(splitAltAndURL[0]))
                {
                    ndNode.Url = splitAltAndURL[0];
                    if (splitAltAndURL.Length >= 2)
                    {
                        ndNode.Alt = splitAltAndURL[1].Replace("\"", "''");
                        ndNode.Alt = SFScriptManager.MakeStringAbsolute(ndNode.Alt);
                        return;
                    }
                }
                #endregion
                #region (Tag)
                else
                {
                    ndNode.Tag = ser.Serialize(node.Tag);
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Validate Url string.
        /// </summary>
        /// <param name="strUrl">The string to validate.</param>
        /// <returns>
        /// <b>True</b> if has valid Url, <b>False</b> - if hasn't.
        /// </returns>
        private bool IsValidUrl(string strUrl)
        {
            bool bReturn = false;
            // An empty string is treated as valid, so an empty url part (for example a Tag of
            // ";Caption") still sets Url to empty and uses the Alt text.
            if (strUrl == string.Empty)
            {
                bReturn = true;
            }
            else
            {
                System.Text.RegularExpressions.Match m =
                System.Text.RegularExpressions.Regex.Match(strUrl,
                    DiagramClientScriptManager.c_sURL_VALIDATING_REGEX,
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                    System.Text.RegularExpressions.RegexOptions.CultureInvariant);
                bReturn = m.Success;
            }
            return bReturn;
        }
        /// <summary>
        /// Escapes a string for use inside a single-quoted JavaScript string literal.
        /// </summary>
        /// <param name="sValue">The string to escape.</param>
        /// <returns>The escaped string.</returns>
        private static string EscapeSingleQuotedScriptString(string sValue)
        {
            // Null or empty input is returned unchanged. string.Format writes null as an empty
            // string, so the Url field becomes ''.
            if (string.IsNullOrEmpty(sValue))
            {
                return sValue;
            }
            StringBuilder sb = new StringBuilder(sValue.Length);
            foreach (char c in sValue)
            {
                switch (c)
                {
                    // The backslash must be escaped first in meaning, otherwise escapes added for
                    // the other characters would be ambiguous. Each character is handled once, so
                    // no double escaping occurs.
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    // Angle brackets become \x3C and \x3E, so a value such as "</script>" cannot
                    // end the inline script block the definition is written into.
                    case '<': sb.Append("\\x3C"); break;
                    case '>': sb.Append("\\x3E"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
        #endregion
    }
}
