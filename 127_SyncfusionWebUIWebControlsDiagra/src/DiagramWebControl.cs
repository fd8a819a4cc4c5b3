using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Web.UI;
using Syncfusion.Web.UI.WebControls.Shared;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Runtime.InteropServices;
using System.Reflection.Emit;

namespace Syncfusion.Web.UI.WebControls.Diagram
{	
	/// <summary>
	/// Control that displays the diagram area.
	/// </summary>
	[ToolboxData("<{0}:DiagramWebControl runat=\"server\" Width=\"600px\" Height=\"500px\"> </{0}:DiagramWebControl>")]
	[ToolboxBitmap(typeof(Syncfusion.Web.UI.WebControls.Diagram.DiagramWebControl), "ToolboxIcons.DiagramWebControl.bmp")]
	[DefaultProperty("DiagramPath"), Description("Interactive 2D graphics and diagramming."), Designer(typeof(Syncfusion.Web.UI.WebControls.Diagram.DiagramWebControlDesigner))]
	[System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Assert, Name = "FullTrust")]
	public partial class DiagramWebControl : CallbackWebControl, IWaitingPopupAutoFormat, Syncfusion.Windows.Forms.Diagram.IServiceReferenceProvider, System.ComponentModel.ISupportInitialize, IPostBackEventHandler
	{
        #region Constants

        internal const string c_sBMP_Extension = ".bmp";
        /// <summary>
        /// Index passed to GetSystemMetrics for the system horizontal scroll bar height.
        /// </summary>
        internal const int SM_CYHSCROLL = 3;
        /// <summary>
        /// Separator between fields of an event argument string; the value is one character.
        /// </summary>
        private const char c_cEventArgumentSeparator = '|';
        /// <summary>
        /// Height in pixels allowed for a horizontal scroll bar of the control.
        /// </summary>
        private const int c_nControlScrollBarHeight = 17;
        /// <summary>
        /// Prefix that marks a callback argument as a refresh request.
        /// </summary>
        private const string c_sCallbackRefreshEventArgPrefix = "refresh_";
        private const string c_sPostbackDescriptorPrefix = "_PostbackDescriptor";

        #endregion

        #region DllImports

        [DllImport("user32.dll")]
        internal static extern int GetSystemMetrics(int nIndex);

        #endregion

        #region Fields

        /// <summary>
        /// Starts true so the image grid is built on the first render.
        /// </summary>
        private bool m_bNeedUpdateImageGrid = true;

        // Gd control
        private Size m_szGD = System.Drawing.Size.Empty;

        //model
        private Syncfusion.Windows.Forms.Diagram.Model m_dgmModel = null;
        //View
        private Syncfusion.Windows.Forms.Diagram.View m_dgmView = null;
        //Diagram renderer
        private DiagramRenderer m_rbRenderer = null;
        //Diagram clipboard
        private DiagramClipboard m_dcClipboard = null;
        //Layout manager
        private Syncfusion.Windows.Forms.Diagram.LayoutManager m_layoutMgr = null;

        private FileUpload uploadCtrl = null;
        private HtmlInputHidden uploadStatus = null;
        private HtmlInputHidden uploadX = null;
        private HtmlInputHidden uploadY = null;
        private System.Web.UI.WebControls.Button btnOk = null;

        /// <summary>
        /// Flags describing the current callback; m_bForceLongCallback is set by behaviour option
        /// changes at run time.
        /// </summary>
        internal bool m_bIsCallbackInitiator = false;
        private bool m_bIsShortCallback = false;

        /// <summary>
        /// Map of event descriptors; its keys are not shown here.
        /// </summary>
        protected Hashtable m_hashEventDescriptors;
        
        private SizeF m_szOriginOffset;
        private RectangleF rectNodesBeforeChange = new RectangleF();
        private string m_sDocumentId = String.Empty;

        private bool m_bSizeToContentUpdating = false;
        private ViewerEventSink m_eventSink;
        private bool m_bInitializing = false;
        private bool m_bIsLoaded = false;
        private bool m_bForceLongCallback = false;
        private bool m_bOwnCallback = false;
        private bool m_bShouldRefreshDocumentExplorer = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DiagramWebControl() : base("_sf", null)
        {
            // INotify license
            try
            {
                // The resolver is attached only around the licensing call and removed in the
                // finally block, so it never stays registered on the AppDomain, even when the
                // license check throws.
                System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Syncfusion.SharedWebAssembly.AssemblyResolver);
                new Syncfusion.Core.Licensing.LicensedWebComponent(typeof(DiagramWebControl));
            }
            finally
            {
                // Removal works with a new delegate instance because delegates to the same static
                // method compare equal.
                System.AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Syncfusion.SharedWebAssembly.AssemblyResolver);
            }

            // These two flags are set before any rendering, so the callback enabler neither emits
            // its construction script nor hides its outer div for this control.
            CallbackEnabler.RenderConstructionStartupScript = false;
            CallbackEnabler.HideOuterDiv = false;

            // Reading View creates the view on first access and reading Model may create the
            // model, so after construction both exist and are linked before the event sink
            // handlers are attached.
            View.Model = Model;

            this.EventSink.MagnificationChanged += new ViewMagnificationEventHandler(EventSink_MagnificationChanged);
            this.EventSink.NodeCollectionChanged += new CollectionExEventHandler(EventSink_NodeCollectionChanged);
        }

        #endregion

        #region Bindable\Browsable controls properties json version

        /// <summary>
        /// Model object of the diagram viewer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Syncfusion.Windows.Forms.Diagram.Model Model     
        {
            get
            {
                // Lazy creation goes through the Model setter rather than the field, so the new
                // model is also given to the View and has its events registered.
                if(m_dgmModel == null)
                    Model = CreateModel();
                return m_dgmModel;
            }
            set
            {
                UpdateModel(value);
            }
        }

        /// <summary>
        /// Order matters: events are unregistered from the old model before the field changes, so
        /// the old model stops raising events into this control. A null model is allowed and leaves
        /// no events registered.
        /// </summary>
        private void UpdateModel(Syncfusion.Windows.Forms.Diagram.Model newModel)
        {
            if (null != m_dgmModel)
                UnRegisterModelEvents(m_dgmModel);
                        
            m_dgmModel = newModel;
            // The View getter may create the view here, and that path reads Model again; by this
            // point the field is already set, so it does not create a second model.
            View.Model = m_dgmModel;
            
            if (null != m_dgmModel)
                RegisterModelEvents(m_dgmModel);
        }      

        /// <summary>
        /// View object of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Syncfusion.Windows.Forms.Diagram.View View
        {
            get
            {
                if(m_dgmView == null)
                {
                    // Service references are set before the model is assigned, so the view can
                    // reach this control's services while taking on the model.
                    m_dgmView = CreateView();
                    m_dgmView.UpdateServiceReferences(this);
                    m_dgmView.Model = Model;
                }
                return m_dgmView;
            }
            set
            {
                // The outgoing view drops its reference to this control before being replaced, so
                // only the current view points back here. Setting null leaves the next get to
                // create a fresh view.
                if(m_dgmView != null)
                    m_dgmView.UpdateServiceReferences(null);
                m_dgmView = value;
                if(m_dgmView != null)
                    m_dgmView.UpdateServiceReferences(this);
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the diagram document.
        /// </summary>
        [Browsable(false)]
        public virtual string DocumentID
        {
            get { return this.m_sDocumentId; }
            set
            {
                // The comparison is ordinal string equality, so assigning the same text again
                // changes nothing.
                if (this.m_sDocumentId != value)
                {
                    this.m_sDocumentId = value;
                }
            }
        }
        
        /// <summary>
        /// Diagram Clipboard.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiagramClipboard Clipboard
        {
            get 
            {
                if(null == m_dcClipboard)
                    m_dcClipboard = new DiagramClipboard();

                return m_dcClipboard; 
            }
            set
            {
                if(m_dcClipboard != value)
                    m_dcClipboard = value;
            }
        }

        /// <summary>
        /// Gets or sets URL of the diagram file.
        /// </summary>
		[Browsable(true), Bindable(true),
        Description("User-specified path to the diagram file (EDD file)."),
        DefaultValue(""),
        Editor("Syncfusion.Web.UI.WebControls.Diagram.EDDUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DiagramPath
        {
            get { return (string)GetViewStateValue(EViewStateKeys.DiagramPath); }
            set 
            {
                // Only a changed path loads the document; assigning the current path again does
                // not reload. Loading is skipped at design time and while the control is not on a
                // page.
                if (DiagramPath != value)
                {
                    SetViewStateValue(EViewStateKeys.DiagramPath, value);
                    if (Page != null && !Utilities.IsDesignTime())
                        LoadBinaryDocument();
                }
            }
        }

        /// <summary>
        /// Gets or sets URL of the saved diagram file.
        /// </summary>
        [Browsable(false), DefaultValue("")]
        private string CurrentDocumentAbsolutePath
        {
            get { return (string)GetViewStateValue(EViewStateKeys.CurrentDocumentAbsolutePath); }
            set { SetViewStateValue(EViewStateKeys.CurrentDocumentAbsolutePath, value); }
        }

        /// <summary>
        /// Gets or sets a value that numerically controls the double click interval.
        /// </summary>
        [Browsable(true),
        Bindable(true),
        DefaultValue(500), Description("Double click delay.")]
        public virtual int DbClickTimeOutDelay
        {
            get { return (int)GetViewStateValue(EViewStateKeys.DbClickTimeOutDelay); }
            set 
            {
                // Both ends are excluded: 1 through 9999 are accepted, so 0, negative values and
                // 10000 throw and the stored value stays unchanged.
                if (value <= 0 || value >= 10000)
                    throw new ArgumentOutOfRangeException("DbClickTimeOutDelay", value, "DbClickTimeOutDelay must be > 0 and  < 10000.");
                
                SetViewStateValue(EViewStateKeys.DbClickTimeOutDelay, value);
            }
        }

        [ Obsolete("This property has been made as obsolete."),

        Browsable(false), Bindable(true),
        Description("Folder path where control script resources are stored."),
        Category("Miscellaneous"),
        DefaultValue("/Syncfusion_5_0_0_0/Resources/DiagramWeb/Scripts")]
        public string ScriptFilesPath
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.ScriptFilesPath);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.ScriptFilesPath, value);
            }
        }

        /// <summary>
        /// Gets or sets the path to the images on the server
        /// </summary>
        [Browsable(false),
        Bindable(true),
        Description("Folder path where control image resources are stored."),
        Category("Miscellaneous"),
        DefaultValue("/Syncfusion_5_0_0_0/Resources/DiagramWeb/Images"), Obsolete("This property has been made as obsolete.")]
        public string ImageFilesPath
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.ImageFilesPath);
            }
            set
            {                
                SetViewStateValue(EViewStateKeys.ImageFilesPath, value);
            }
        }  

        /// <summary>
        /// Gets or sets the style to use for dragging.
        /// </summary>
		[Browsable(true), Bindable(true),
        DefaultValue(Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType.Outline),
        Description("The style to use for dragging."), Category("Behavior")]
        public Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType DraggingStyle
        {
            get { return (Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType)GetViewStateValue(EViewStateKeys.DraggingStyle); }
            set 
            {
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (DraggingStyle != value)
                {
                    SetViewStateValue(EViewStateKeys.DraggingStyle, value);
                    // Changing this option at run time on a page marks the next callback as long,
                    // so the client receives the full set of behaviour settings again. The same
                    // pattern applies to the other options that set this flag.
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
            }
        }

		/// <summary>
		/// Gets / sets the style to use for resizing.
		/// </summary>
		[Browsable(true), Bindable(true),
		Description("The style to use for resizing."),DefaultValue(Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType.Outline), Category("Behavior")]
		public Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType ResizingStyle
		{
			get {return (Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType)GetViewStateValue(EViewStateKeys.ResizingStyle);}
			set 
			{		 
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (ResizingStyle != value)
                {
                    SetViewStateValue(EViewStateKeys.ResizingStyle, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
			}
		}

        /// <summary>
        /// Gets or sets the style to use for dragging.
        /// </summary>
		[Browsable(true), Bindable(true),
        DefaultValue(DiagramDraggingModeType.FreeStyle), 
		Description("The type of dragging to allow for diagram nodes."), Category("Behavior"), 
		 Obsolete("This property has been made as obsolete. Please, do not use it. Use, instead, Nodes edit style properties: EditStyle.AllowMoveX and EditStyle.AllowMoveY")]
        public DiagramDraggingModeType DraggingMode        
        {
            get { return (DiagramDraggingModeType)GetViewStateValue(EViewStateKeys.DraggingMode); }
            set 
            {
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (DraggingMode != value)
                {
                    SetViewStateValue(EViewStateKeys.DraggingMode, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                    
                }
            }
        }

		/// <summary>
		/// Gets or sets the selection mode for the selection for the Syncfusion Diagram.
		/// </summary>
		[Browsable(true), Bindable(true), DefaultValue(ItemsSelectMode.Containing),
		Description("Gets or sets the selection mode for the selection."), Category("Behavior")]
		public ItemsSelectMode SelectMode
		{
			get {return (ItemsSelectMode)GetViewStateValue(EViewStateKeys.SelectMode);}
			set 
			{		 
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (SelectMode != value)
                {
                    SetViewStateValue(EViewStateKeys.SelectMode, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the diagram control is boundary constrained.
        /// </summary>
        [Browsable(false), DefaultValue(false), Bindable(true),
        Description("BoundaryConstraintsEnabled."), Category("Behavior")]
        public bool BoundaryConstraintsEnabled
        {
            // This value lives on the Model rather than in view state, and reading it creates the
            // model if none exists yet.
            get { return Model.BoundaryConstraintsEnabled; }
            set
            {
                if (Model.BoundaryConstraintsEnabled != value)
                {
                    Model.BoundaryConstraintsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dragging and dropping of nodes diagram control are enabled.
        /// </summary>
		[Browsable(true), Bindable(true),
        DefaultValue(true),
		Description("Enable node drag and drop."), Category("Behavior")]
		public bool EnableDragDrop
		{
			get {return (bool)GetViewStateValue(EViewStateKeys.EnableDragDrop);}
			set 
			{
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (EnableDragDrop != value)
                {
                    SetViewStateValue(EViewStateKeys.EnableDragDrop, value);
                }
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the resizing of nodes diagram control are enabled.
        /// </summary>
		[Browsable(true), Bindable(true),
        DefaultValue(true),
		Description("Enable node select."), Category("Behavior")]
		public bool EnableNodeSelection
		{
			get {return (bool)GetViewStateValue(EViewStateKeys.EnableNodeSelection);}
			set 
			{
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (EnableNodeSelection != value)
                {
                    SetViewStateValue(EViewStateKeys.EnableNodeSelection, value);
                }
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Resizing of Nodes Diagram control are Enabled.
		/// </summary>
		[Browsable(true), Bindable(true),
		Description("Enable node resize."),DefaultValue(true), Category("Behavior")]
		public bool EnableNodeResize
		{
			get {return (bool)GetViewStateValue(EViewStateKeys.EnableNodeResize);}
			set 
			{
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (EnableNodeResize != value)
                {
                    SetViewStateValue(EViewStateKeys.EnableNodeResize, value);
                }
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the scroll bars are enabled on the Diagram viewer.
		/// </summary>
		[Browsable(true), Bindable(true),
		DefaultValue(true), Description("Enable scrollbars."), Category("Behavior")]
		public bool EnableScrollBars
		{
			get {return (bool)GetViewStateValue(EViewStateKeys.ScrollBars);}
			set 
			{	
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (EnableScrollBars != value)
                {
                    SetViewStateValue(EViewStateKeys.ScrollBars, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the tooltip of Nodes Diagram control are Enabled.
        /// </summary>
        [Browsable(true), Bindable(true),
        DefaultValue(true),
        Description("Enable node tooltip."), Category("Behavior")]
        public bool EnableNodeTooltip
        {
            get { return (bool)GetViewStateValue(EViewStateKeys.EnableNodeTooltip); }
            set
            {
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (EnableNodeTooltip != value)
                {
                    SetViewStateValue(EViewStateKeys.EnableNodeTooltip, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selection rectangle is visible.
        /// </summary>
        [Browsable(true), Bindable(true),
        Description("Enable selection rectangle."), DefaultValue(true), Category("Behavior")]
        public bool EnableSelectionRectangle
        {
            get { return (bool)GetViewStateValue(EViewStateKeys.EnableSelectionRectangle); }
            set 
            {                
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (EnableSelectionRectangle != value)
                {
                    SetViewStateValue(EViewStateKeys.EnableSelectionRectangle, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
            }
        }


				
		/// <summary>
		/// Gets or sets the flag whether the user can pan the diagram mouse drag operations.
		/// </summary>
		[Browsable(true), Bindable(true),
		DefaultValue(false),
		Description("Enable panning."), Category("Behavior")]
		public bool EnablePanning
		{
			get {return (bool)GetViewStateValue(EViewStateKeys.EnablePanning);}
			set 
			{
                // The value is stored even when unchanged, and no long callback is forced.
                SetViewStateValue(EViewStateKeys.EnablePanning, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the URL target.
		/// </summary>
		[Browsable(true), Bindable(true),
		DefaultValue("_blank"),
		Description("Sets or retrieves the window or frame at which to target content."), Category("Behavior")]
		public string UrlTarget
		{
			// ToString throws if no value is stored under this key, so the getter relies on view
			// state always holding an entry.
			get {return GetViewStateValue(EViewStateKeys.UrlTarget).ToString();}
			set 
			{
                SetViewStateValue(EViewStateKeys.UrlTarget, value);
			}
		}

		/// <summary>
		/// Gets or sets the LayoutManager object.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Syncfusion.Windows.Forms.Diagram.LayoutManager LayoutManager
		{
			get {return m_layoutMgr;}
			set
			{
				// Assigning the same manager again does nothing, so its handler is never added
				// twice.
				if(m_layoutMgr != value)
				{
					if(m_layoutMgr != null)
					{
						// The old manager is detached from the model and its LayoutUpdated handler
						// removed before the swap, so it no longer raises updates into this
						// control.
						m_layoutMgr.Model = null;
						m_layoutMgr.LayoutUpdated -= new System.EventHandler(this.OnLayoutUpdated);
					}			

					m_layoutMgr = value;
					if(m_layoutMgr != null)
					{
						// A new manager is bound to the current Model, which is created on demand.
						// A later change of Model does not rebind it here.
						m_layoutMgr.Model = Model;
						m_layoutMgr.LayoutUpdated += new System.EventHandler(this.OnLayoutUpdated);
					}	
				}
			}
		}

        [Browsable(true), Bindable(true),
        Description("Changes link nodes Z-order."), DefaultValue(false), Category("Behavior")]
        public bool SendAllLinksToBack
        {
            get { return (bool)GetViewStateValue(EViewStateKeys.SendAllLinksToBack); }
            set
            {                
                // since during design time value is serialized after it has been set, we have to check if it was
                // set before setting
                if (SendAllLinksToBack != value)
                {
                    SetViewStateValue(EViewStateKeys.SendAllLinksToBack, value);
                    if (!Utilities.IsDesignTime() && Page != null)
                        m_bForceLongCallback = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the Http-Handler which draws the rendered images.
        /// </summary>
        [Browsable(true), Bindable(true),
        DefaultValue("ImgRequest.ashx"),
        Description("HTTPHandler's name which draws images in runtime.")]
        public string HTTPHandlerName
        {
            get
            {
                // The stored name is kept as entered; it is turned into an absolute URL on every
                // read when AbsoluteHandlerPath is true, so the stored value stays relative.
                string strHandlerName = GetViewStateValue(EViewStateKeys.HTTPHandlerName).ToString();
                if (AbsoluteHandlerPath)
                {
                    strHandlerName = ConvertRelativeUrlToAbsoluteUrl(strHandlerName);
                }
                return strHandlerName;
            }
            set
            {
                SetViewStateValue(EViewStateKeys.HTTPHandlerName, value);
            }

        }

        /// <summary>
        /// Gets or sets a value specifying whether the HttpHandler Path should be 
        /// specified as an absolute URL path.
        /// </summary>
        [Browsable(true), Bindable(true),
        DefaultValue(false),
        Description("Specifies if the HTTP Handler path is to be an absolute URL.")]
        public bool AbsoluteHandlerPath
        {
            get { return (bool)GetViewStateValue(EViewStateKeys.AbsoluteHandlerPath); }
            set
            {
                if (AbsoluteHandlerPath != value)
                {
                    SetViewStateValue(EViewStateKeys.AbsoluteHandlerPath, value);
                }
            }
        }

        #region OnClientDrop, OnClientNode..., OnClientDraw, OnClientTool, OnClientDiagram..., OnClientShape...
        
        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node drop.
        /// </summary>
        [
        Bindable(true),
        DefaultValue(""),
        Category("Behavior"),
        Description("Gets or Sets the name of the client-side function, which will be executed when node drop.")
        ]
        public string OnClientNodeDrop
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeDrop);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeDrop, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node click.
        /// </summary>
        [
        Bindable(true), 
        DefaultValue(""),
        Category("Behavior"),
        Description("Gets or Sets the name of the client-side function, which will be executed when node click.")
        ]
        public string OnClientNodeClick
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeClick);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeClick, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node double click.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or Sets the name of the client-side function, which will be executed when node double click.")]
        public string OnClientNodeDoubleClick
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeDoubleClick);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeDoubleClick, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node text is changed.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or sets the name of the client-side function, which will be executed when node text is changed.")]
        public string OnClientNodeChangeText
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeChangeText);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeChangeText, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node mouse down.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(""),
        Bindable(true), Description("Gets or Sets the name of the client-side function, which will be executed when node mouse down.")]
        public string OnClientNodeMouseDown
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeMouseDown);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeMouseDown, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node mouse up.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or Sets the name of the client-side function, which will be executed when node mouse up.")]
        public string OnClientNodeMouseUp
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeMouseUp);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeMouseUp, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node mouse over.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or Sets the name of the client-side function, which will be executed when node mouse over.")]
        public string OnClientNodeMouseOver
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeMouseOver);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeMouseOver, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node mouse out.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or Sets the name of the client-side function, which will be executed when node mouse out.")]
        public string OnClientNodeMouseOut
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeMouseOut);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeMouseOut, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when node mouse move.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or Sets the name of the client-side function, which will be executed when node mouse move.")]
        public string OnClientNodeMouseMove
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientNodeMouseMove);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientNodeMouseMove, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the client-side function, which will be executed when canava click.
        /// </summary>
        [Category("Behavior"),
        Bindable(true), 
        DefaultValue(""),
        Description("Gets or Sets the name of the client-side function, which will be executed when canava click.")]
        public string OnClientCanvaClick
        {
            get
            {
                return (string)GetViewStateValue(EViewStateKeys.OnClientCanvaClick);
            }
            set
            {
                SetViewStateValue(EViewStateKeys.OnClientCanvaClick, value);
            }
        }

        #endregion OnClientDrop, OnClientNode..., OnClientDraw, OnClientTool, OnClientDiagram..., OnClientShape...

        #endregion

        #region JSON PROPERTIES
       
        #region Events declaration

        /// <summary>
        /// Delegate fields holding the handlers for this control's server-side events.
        /// </summary>
        private CallbackEventHandler m_callbackHandler;
        private NodeDropEventHandler m_nodeDropHandler;
        private NodeClickEventHandler m_nodeClickHandler;
        private NodeResizeEventHandler m_nodeResizeHandler;
        private ToolEventHandler m_toolHandler;
        private NodeUpdateEventHandler m_nodeUpdateHandler;
        private NodeChangeTextEventHandler m_nodeChangeTextHandler;
        private NodeDoubleClickEventHandler m_nodeDoubleClickHandler;
        private NodeDropFromPaletteEventHandler m_nodeDropFromPaletteHandler;
        private CanvaClickEventHandler m_canvaClickHandler;
        private DiagramZoomEventHandler m_diagramZoomHandler;
        private PostbackDescriptorsEventHandler m_postbackDescriptorsHandler;
        private KeyEventHandler m_keyDownHandler;
        private KeyEventHandler m_keyPressHandler;
        private KeyEventHandler m_keyUpHandler;
        private System.EventHandler m_plainEventHandler;
        private ImageGridCellUpdatingEventHandler m_imageGridCellUpdatingHandler;

        #endregion

        #endregion
    }
}
