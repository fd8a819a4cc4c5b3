using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI;
using Syncfusion.Web.UI.HTML;
using Syncfusion.Web.UI.WebControls.Tools;
using Syncfusion.Web.UI.WebControls.Tools.Common;
using Syncfusion.Web.UI.WebControls.Tools.GroupBarControl;
using Syncfusion.Web.UI.WebControls.Tools.Common.Designers;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;
using Syncfusion.Web.UI.WebControls.Shared.Common.Designers;
using Syncfusion.Web.UI.CSSManager;

namespace Syncfusion.Web.UI.WebControls.Diagram
{  
    /// <summary>
    /// Provides data for the event that is fired after a palette item is clicked.
    /// </summary>
    public delegate void NodeSelectEventHandler ( object sender, PaletteNodeEventArgs e );
  
    /// <summary>
    /// web control is a Group bar that can host multiple symbol palletes each with
    /// multiple symbols. PaletteGroupBar utilizes the functionality of the 
    /// Sync.Web.UI.Controls.Tools.GroupBar control.The client-side rendering as well as all the 
    /// drag and drop functionalities are all implemented in JavaScript code. You can
    /// implement Server-Side events and interactive Drag and Drop functionality through JavaScript.
    /// </summary>
    [Designer( typeof( PaletteGroupBarDesigner ) )]
    [ToolboxData( "<{0}:PaletteGroupBar runat=\"server\" Width=\"200px\" Height=\"350px\"></{0}:PaletteGroupBar>" )]
    [ToolboxBitmapAttribute(typeof(PaletteGroupBar), "ToolboxIcons.PaletteGroupBar.bmp")]
    public class PaletteGroupBar : CallbackWebControl, Shared.Common.IAutoFormat, IPostBackEventHandler
    {
        private const string c_sEventHandlerDefault_OnItemMouseOver = @".OnItemMouseOver(this, event)";
        private const string c_sEventHandlerDefault_OnTtemMouseOut = @".OnItemMouseOut(this, event)";
        private const char c_cEventArgumentSeparator = '|';
        private const string c_sCallbackRefreshEventArgPrefix = @"refresh_";

        #region Fields

        /// <summary>
        /// Keys of the values stored in the view state.
        /// </summary>
        protected enum EViewStateKeys 
        { 
            /// <summary>
            /// Each member except Max indexes c_aoDefautValues, so the two lists must keep the same
            /// order and length. Min aliases ScriptFilesPath at 0, and Max (20) is one past the
            /// last default. The member name, via ToString(), is also the ViewState key, so
            /// renaming a member orphans any value already saved under the old name.
            /// </summary>
            Min = 0, 
            ScriptFilesPath = Min, ImageFilesPath, DraggingStyle, DefaultTopItemSpacing, 
            ScrollAreaHeight, CustomCSS, NodesLayout, ItemsInRow, AutoFormat, SelectionItemColor, 
            SelectionItemTextColor, SelectedItemColor, SelectedItemTextColor,
            OnClientNodeClick, OnClientMouseOver, OnClientMouseOut, HTTPHandlerName,
            ShowNodeCaption, AbsoluteHandlerPath, SharePointMode, Max 
        }

        /// <summary>
        /// Palette Group Bar m_rbRenderer .
        /// </summary>
        private PaletteRenderer m_rbRenderer;
        /// <summary>
        /// Palette Group Bar m_gbGroupBar .
        /// </summary>
        private GroupBar m_gbGroupBar;        
        /// <summary>
        /// Palette Group Bar m_picPalettes .
        /// </summary>
        private PaletteItemCollection m_picPalettes;
        /// <summary>
        /// Palette Group Bar m_gbilRootItemLook .
        /// </summary>
        private GroupBarItemLook m_gbilRootItemLook;
        /// <summary>
        /// Palette Group Bar m_selectedNode .
        /// </summary>
        private Node m_selectedNode;

        /// <summary>
        /// Palette Group Bar m_afpAutoFormatImpl .
        /// </summary>
        private PaletteAutoFormatImpl m_afpAutoFormatImpl;

        /// <summary>
        /// Palette Group Bar m_bIsCallbackInitiator .
        /// </summary>
        internal bool m_bIsCallbackInitiator = false;
        /// <summary>
        /// Palette Group Bar m_bIsShortCallback .
        /// </summary>
        private bool m_bIsShortCallback = false;
        /// <summary>
        /// Palette Group Bar m_bIsLoaded .
        /// </summary>
        private bool m_bIsLoaded = false;
        /// <summary>
        /// Palette Group Bar m_sPaletteId .
        /// </summary>
        private string m_sPaletteId = string.Empty;

        /// <summary>
        /// Defaults indexed by EViewStateKeys: entry 0 is ScriptFilesPath and entry 19 is
        /// SharePointMode. Inserting or reordering an entry shifts every property after it onto the
        /// wrong default.
        /// </summary>
        private static readonly object[] c_aoDefautValues = new object[] 
		{ 	"/Syncfusion_5_0_0_0/Resources/DiagramWeb/Scripts", 
            "/Syncfusion_5_0_0_0/Resources/DiagramWeb/Images",
            DragDropManager.DraggingStyleType.Outline, 
            0,
            PaletteDefaults.ScrollAreaHeight,
			string.Empty,
			NodesLayoutType.Vertical,
			3, 
			"None", 
            string.Empty, 
            string.Empty,
            string.Empty, 
            string.Empty,
            string.Empty, string.Empty, string.Empty, 
            "PaletteImgRequest.ashx", 
            true,
            false, 
            false
		};
        
        #endregion                

        #region properties
        
        /// <summary>
        /// Gets the GroupBar control embedded in the Palette GroupBar.
        /// </summary>
        [Browsable( false )]
        public GroupBar PaletteBar
        {
            // Does not create the GroupBar. It returns null until the GroupBar property has been
            // read.
            get { return m_gbGroupBar; }
        }

        /// <summary>
        /// Gets or sets a reference to the GroupBar embedded in the Palette GroupBar.
        /// </summary>
        protected internal GroupBar GroupBar
        {
            // Created on first access so the border and effect properties can be set before child
            // controls exist.
            get { if (m_gbGroupBar == null)  { m_gbGroupBar = new GroupBar();}return m_gbGroupBar;}
            set { if (m_gbGroupBar != value) { m_gbGroupBar = value; } }
        }

        /// <summary>
        /// Gets the palette items collection.
        /// </summary>
        [DescriptionAttribute("Gets the palette items collection.")]
        [Browsable( true )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        [ PersistenceMode(PersistenceMode.InnerProperty)]
        public PaletteItemCollection Palettes
        {
            get { if (m_picPalettes == null) { m_picPalettes = new PaletteItemCollection(); } return m_picPalettes; }
        }

        /// <summary>
        /// Gets the name of the palette from which the control is loaded.
        /// </summary>
        public string PalettesID
        {
            get { return m_sPaletteId; }
            set { if (m_sPaletteId != value) {m_sPaletteId = value; } }
        }

        /// <summary>
        /// Gets or sets the border color of the PaletteGroupBar control.
        /// </summary>
        public override Color BorderColor
        {
            get { return GroupBar.BorderColor; }
            set { GroupBar.BorderColor = value; }
        }

        /// <summary>
        /// Gets or sets the border style of the PaletteGroupBar control.
        /// </summary>
        public override BorderStyle BorderStyle
        {
            get { return GroupBar.BorderStyle; }
            set { GroupBar.BorderStyle = value; }
        }

        /// <summary>
        /// Gets or sets the border width of the PaletteGroupBar control.
        /// </summary>
        public override Unit BorderWidth
        {
            get { return GroupBar.BorderWidth; }
            set { GroupBar.BorderWidth = value;}
        }

        /// <summary>
        /// Gets the folder path where control script resources are stored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1057" )]
        [Bindable( true )]
        [Browsable( true )]
        [DescriptionAttribute( "Folder path where control script resources are stored." )]
        [Category("Resources")]
        [DefaultValue("/Syncfusion_5_0_0_0/Resources/DiagramWeb/Scripts")]
        public string ScriptFilesPath
        {
            get { return (string) GetViewStateValue( EViewStateKeys.ScriptFilesPath ); }
            set { SetViewStateValue( EViewStateKeys.ScriptFilesPath, value ); }
        }

        /// <summary>
        /// Gets the folder path where control image resources are stored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1057" )]
        [Bindable( true )]
        [Browsable( true )]
        [DescriptionAttribute( "Folder path where control image resources are stored." )]
        [Category("Resources")]
        [DefaultValue("/Syncfusion_5_0_0_0/Resources/DiagramWeb/Images")]
        public string ImageFilesPath
        {
            get { return (string) GetViewStateValue( EViewStateKeys.ImageFilesPath ); }
            set { SetViewStateValue( EViewStateKeys.ImageFilesPath, value ); }
        }

        /// <summary>
        /// Gets or sets the type of dragging style method. 
        /// </summary>		
        [Bindable(true)]
        [Browsable(true)]
        [DescriptionAttribute("Node's visualizing style used while dragging.")]
        [Category("Behavior")]
        [DefaultValue(DragDropManager.DraggingStyleType.Outline)]
        public DragDropManager.DraggingStyleType DraggingStyle
        {
            get { return (DragDropManager.DraggingStyleType) GetViewStateValue(EViewStateKeys.DraggingStyle);}
            set { SetViewStateValue(EViewStateKeys.DraggingStyle, value);}
        }

        /// <summary>
        /// Gets the type of slide effect to use during collapse animation.
        /// </summary>
        [DefaultValue(GroupBarSlideType.None)]
        [Bindable( true )]
        [Category("Effects")]
        [DescriptionAttribute("The type of slide effect to use during collapse animation")]
        public GroupBarSlideType CollapseSlideType
        {
            get { return GroupBar.CollapseSlideType; }
            set { GroupBar.CollapseSlideType = value; }
        }

        /// <summary>
        /// Gets or sets duration of collapse animation, in milliseconds.
        /// </summary>
        [DescriptionAttribute("Duration of collapse animation, in milliseconds.")]
        [Category("Effects")]
        [Bindable( true )]
        [DefaultValue(0)]
        public int CollapseDuration
        {
            get { return GroupBar.CollapseDuration; }
            set { GroupBar.CollapseDuration = value; }
        }

        /// <summary>
        /// Gets or sets the visual effect to use during collapse animation.
        /// </summary>
        [DefaultValue(TransitionFilter.None)]
        [Category("Effects")]
        [Bindable(true)]
        [DescriptionAttribute("The visual effect to use during collapse animation.")]
        public Syncfusion.Web.UI.TransitionFilter CollapseTransition
        {
            get {return GroupBar.CollapseTransition;}
            set { GroupBar.CollapseTransition = value;}
        }

        /// <summary>
        /// Gets or sets the type of slide effect to use during expand animation.
        /// </summary>
        [DefaultValue(GroupBarSlideType.None)]
        [Category("Effects")]
        [Bindable(true)]
        [DescriptionAttribute("The type of slide effect to use during expand animation.")]
        public GroupBarSlideType ExpandSlideType
        {
            get { return GroupBar.ExpandSlideType; }
            set { GroupBar.ExpandSlideType = value; }
        }

        /// <summary>
        /// Gets or sets duration of expand animation, in milliseconds.
        /// </summary>
        [DescriptionAttribute( " Duration of expand animation, in milliseconds" )]
        [Category("Effects")]
        [DefaultValue( 0 )]
        public int ExpandDuration
        {
            get { return GroupBar.ExpandDuration; }
            set { GroupBar.ExpandDuration = value; }
        }

        /// <summary>
        /// Gets or sets the visual effect to use during expand animation.
        /// </summary>
        [Category("Effects")]
        [DescriptionAttribute( "The visual effect to use during expand animation." )]
        [DefaultValue(TransitionFilter.None)]
        public Syncfusion.Web.UI.TransitionFilter ExpandTransition
        {
            get { return GroupBar.ExpandTransition; }
            set { GroupBar.ExpandTransition = value;}
        }

        /// <summary>
        /// Gets or sets the spacing between the top-level items.
        /// </summary>
        [DefaultValue(0)]
        [DescriptionAttribute("The spacing between the top-level items")]
        public int DefaultTopItemSpacing
        {
            get { return (int) GetViewStateValue(EViewStateKeys.DefaultTopItemSpacing);}
            set 
            {
                // Kept in view state as well because SetupChildControlsServerData reapplies it to
                // the GroupBar when AutoFormat is "None".
                SetViewStateValue(EViewStateKeys.DefaultTopItemSpacing, value);
                GroupBar.DefaultTopItemSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum height of a scrollable group item if scrolling is enabled, 
        /// and the height of an item is higher than the group item height.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        [Category("Layout")]
        [DefaultValue(typeof(Unit),"")]
        [DescriptionAttribute("Scroll area height.")]
        public virtual Unit ScrollAreaHeight
        {
            get{ return (Unit)GetViewStateValue(EViewStateKeys.ScrollAreaHeight);}
            set{ SetViewStateValue(EViewStateKeys.ScrollAreaHeight, value);}
        }

        /// <summary>
        /// Gets or sets image used on the scroll up button.
        /// </summary>
        [Category("Miscellaneous")]
        [Bindable(true)]
        [Browsable(true)]
        [DescriptionAttribute("Specifies the image to use for scroll-up button.")]
        [DefaultValue("scroll_up.gif")]
        [EditorAttribute(typeof(Tools.GroupBarControl.GroupBarImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ScrollUpImage
        {
            get{ return GroupBar.ScrollUpImage;}
            set{ GroupBar.ScrollUpImage = value;}
        }

        /// <summary>
        /// Gets or sets image used on the scroll-upn-hover button.
        /// </summary>
        [Category("Miscellaneous")]
        [Browsable(true)]
        [Bindable(true)]
        [DescriptionAttribute("Specifies the hover image to use for scroll-up button.")]
        [DefaultValue("scroll_up.gif")]
        [EditorAttribute(typeof(Tools.GroupBarControl.GroupBarImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ScrollUpImageHover
        {
            get { return GroupBar.ScrollUpImageHover; }
            set { GroupBar.ScrollUpImageHover = value; }
        }

        /// <summary>
        /// Gets or sets image used on the scroll-down button.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [DescriptionAttribute("Specifies the image to use for scroll-down button.")]
        [Category("Miscellaneous")]
        [DefaultValue("scroll_down.gif")]
        [EditorAttribute(typeof(Tools.GroupBarControl.GroupBarImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ScrollDownImage
        {
            get{ return GroupBar.ScrollDownImage;}
            set{ GroupBar.ScrollDownImage = value;}
        }

        /// <summary>
        /// Gets or sets image used on the scroll-down-hover button.
        /// </summary>
        [EditorAttribute(typeof(Tools.GroupBarControl.GroupBarImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("scroll_down.gif")]
        [Bindable(true)]
        [Browsable(true)]
        [DescriptionAttribute("Specifies the hover image to use for scroll-down button.")]
        [Category("Miscellaneous")]
        public string ScrollDownImageHover
        {
            get { return GroupBar.ScrollDownImageHover; }
            set { GroupBar.ScrollDownImageHover = value; }
        }

        /// <summary>
        /// Gets or sets where (false) or not(true) allow only one item to be expanded.
        /// </summary>
        [DefaultValue(true)]
        [DescriptionAttribute("Expands only a single group item, at a time")]
        public bool ExpandSingleGroup
        {
            get{ return GroupBar.ExpandSingleGroup;}
            set 
            { 
                // Also stored on the palette collection so both sides use the same expand rule.
                GroupBar.ExpandSingleGroup = value;
                Palettes.ExpandSingleGroup = value;
            }
        }

        /// <summary>
        /// gets or sets custom CSS files delimited by semicolon.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [Bindable(true)]
        [EditorAttribute(typeof(Syncfusion.Web.UI.WebControls.Tools.Common.Designers.CustomCSSUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [DescriptionAttribute("Custom CSS files delimited by semicolon applied to control.")]
        public virtual string CustomCSS
        {
            get{ return (string) GetViewStateValue(EViewStateKeys.CustomCSS);}
            set { SetViewStateValue(EViewStateKeys.CustomCSS, value);}
        }

        /// <summary>
        /// Gets or sets whether node caption is visible.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        [Description("Indicates whether node caption is visible.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowNodeCaption
        {
            get { return (bool)GetViewStateValue(EViewStateKeys.ShowNodeCaption); }
            set { SetViewStateValue(EViewStateKeys.ShowNodeCaption, value); }
        }

        /// <summary>
        /// Gets or sets nodes layout.
        /// </summary>
        [Description("Symbol layout.")]
        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(NodesLayoutType.Vertical)]
        public NodesLayoutType NodesLayout
        {
            get {return (NodesLayoutType) GetViewStateValue(EViewStateKeys.NodesLayout);}
            set {SetViewStateValue(EViewStateKeys.NodesLayout, value);}
        }

        /// <summary>
        /// Gets or sets items in  one row if flow layout is true.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        [DescriptionAttribute("Items in horizontal row when flow layout is true.")]
        [DefaultValue(3)]
        public int ItemsInRow
        {
            get {return (int) GetViewStateValue(EViewStateKeys.ItemsInRow);}
            set 
            {
                // Allowed range is 1 to 9 items per row.
                if(value <= 0 || value >= 10) 
                {
                    throw new ArgumentOutOfRangeException("ItemsInRow",value,"ItemsInRow must be > 0 and  < 10.");
                }
                SetViewStateValue(EViewStateKeys.ItemsInRow, value);
            }
        }


        /// <summary>
        /// Gets or sets the display properties of the control according to the selected directory entry.
        /// </summary>
        [DefaultValue("None")]
        [Bindable(true)]
        [TypeConverter(typeof(AutoFormatAsStringConverter))]
        [DescriptionAttribute("Predefined set of colors, border styles, and other settings.")]
        [Category("Appearance")]
        [Browsable(true)]
        public string AutoFormat
        {
            get {return (string) GetViewStateValue(EViewStateKeys.AutoFormat);}
            set {SetViewStateValue(EViewStateKeys.AutoFormat, value);}
        }

        /// <summary>
        /// Gets selected node.
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("Gets selected node.")]
        public Node SelectedNode
        {
            get { return m_selectedNode;}
        }

        /// <summary>
        /// Gets or Sets whether the PaletteGroupBar is in the SharePoint mode or not.
        /// </summary>
        /// <remarks>You must make this property to <c>true</c>if the <c>PaletteGroupBar</c>
        /// is loaded in the application that is hosted in a generic SharePoint pages(WSS).
        /// </remarks>
        [DefaultValue(false)]
        [Bindable(true)]
        [DescriptionAttribute("Enables SharePointMode.")]
        [Category("Behaviour")]
        [Browsable(true)]
        public bool SharePointMode
        {
            get { return (bool)GetViewStateValue(EViewStateKeys.SharePointMode); }

            // The state manager's flag is updated together with this value because LoadViewState
            // reads the manager's flag before this control's view state is restored. It is changed
            // only when the value differs.
            set
            {
                // set the palette mode
                if (value != SharePointMode)
                {                    
                    // set the palette state manager
                    PaletteStateManager.SharePointMode = value;
                    SetViewStateValue(EViewStateKeys.SharePointMode, value);
                }
            }
        }
        
        #region client side event handlers
        /// <summary>
        /// Gets or Sets the name of the client-side function, which will be executed when node click.
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        [DescriptionAttribute("Gets or Sets the name of the client-side function, which will be executed when node click.")]
        [Category("Client-Side Events")]
        public string OnClientNodeClick
        {
            get{return (string) GetViewStateValue(EViewStateKeys.OnClientNodeClick);}
            set{SetViewStateValue(EViewStateKeys.OnClientNodeClick, value);}
        }
        /// <summary>
        /// Gets or Sets the name of the client-side function, which will be executed when mouse is over item.
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        [DescriptionAttribute("Gets or Sets the name of the client-side function, which will be executed when mouse is over item.")]
        [Category("Client-Side Events")]
        public string OnClientMouseOver
        {
            get{return (string) GetViewStateValue(EViewStateKeys.OnClientMouseOver);}
            set{SetViewStateValue(EViewStateKeys.OnClientMouseOver, value);}
        }
        /// <summary>
        /// Gets or Sets the name of the client-side function, which will be executed when mouse is out item.
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        [DescriptionAttribute("Gets or Sets the name of the client-side function, which will be executed when mouse is out item.")]
        [Category("Client-Side Events")]		
        public string OnClientMouseOut
        {
            get{return (string) GetViewStateValue(EViewStateKeys.OnClientMouseOut);}
            set{SetViewStateValue(EViewStateKeys.OnClientMouseOut, value);}
        }
        #endregion

        /// <summary>
        /// Gets or Sets the HTTPHandlerName which draws nodes in runtime.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Description("HTTPHandler's name which draws images in runtime.")]
        [DefaultValue("PaletteImgRequest.ashx")]
        public string HTTPHandlerName
        {
            get {
                string name = this.GetViewStateValue(EViewStateKeys.HTTPHandlerName).ToString();
                // The scheme follows the request: https for secure connections, http otherwise.
                // The host and port come from the request's Authority.
                if (this.AbsoluteHandlerPath)
                    name = this.ConvertRelativeUrlToAbsoluteUrl(name);

                return name;
            }
            set{this.SetViewStateValue(EViewStateKeys.HTTPHandlerName, value);}
        }

        /// <summary>
        /// Gets or sets if the HTTP Handler path is to be an absolute URL
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies if the HTTP Handler path is to be an absolute URL.")]
        [DefaultValue(false)]
        public bool AbsoluteHandlerPath
        {
            get { return (bool) GetViewStateValue(EViewStateKeys.AbsoluteHandlerPath); }
            set 
            { 
                if(this.AbsoluteHandlerPath != value)
                    this.SetViewStateValue(EViewStateKeys.AbsoluteHandlerPath, value); 
            }
        }

        /// <summary>
        /// Gets or sets color used when mouse is over item.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies color of item when mouse is over it.")]
        [Category("SelectedItemsStyle")]
        [DefaultValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color SelectionItemColor
        {
            get 
            {
                // The default is an empty string, while a stored value is a Color, so the raw
                // value is passed through the converter.
                object o = GetViewStateValue(EViewStateKeys.SelectionItemColor);
                return Syncfusion.Web.UI.HTML.HtmlColorConverter.GetColor(o);
            }
            set { SetViewStateValue(EViewStateKeys.SelectionItemColor, value); }
        }

        /// <summary>
        /// Gets or sets text color when mouse is over item.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies text color of item when mouse is over it.")]
        [Category("SelectedItemsStyle")]
        [DefaultValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color SelectionItemTextColor
        {
            get
            {
                object o = GetViewStateValue(EViewStateKeys.SelectionItemTextColor);
                return Syncfusion.Web.UI.HTML.HtmlColorConverter.GetColor(o);
            }
            set { SetViewStateValue(EViewStateKeys.SelectionItemTextColor, value); }
        }

        /// <summary>
        /// Gets or sets color used on item that were selected.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies color of selected item.")]
        [Category("SelectedItemsStyle")]
        [DefaultValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color SelectedItemColor
        {
            get
            {
                object o = GetViewStateValue(EViewStateKeys.SelectedItemColor);
                return Syncfusion.Web.UI.HTML.HtmlColorConverter.GetColor(o);
            }
            set { SetViewStateValue(EViewStateKeys.SelectedItemColor, value); }
        }

        /// <summary>
        /// Gets or sets text color used on item that were selected.
        /// </summary>
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies text color of selected item.")]
        [Category("SelectedItemsStyle")]
        [DefaultValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color SelectedItemTextColor
        {
            get
            {
                object o = GetViewStateValue(EViewStateKeys.SelectedItemTextColor);
                return Syncfusion.Web.UI.HTML.HtmlColorConverter.GetColor(o);
            }
            set { SetViewStateValue(EViewStateKeys.SelectedItemTextColor, value); }
        }

        /// <summary>
        /// Gets or sets whether short callback is in effect or not. This property is
        /// set by the control during the execution of a callback.
        /// </summary>
        [Browsable( false )]
        [Bindable( false )]
        private bool IsShortCallback
        {
            get { return m_bIsShortCallback; }
            set{ m_bIsShortCallback = value; }
        }

        #endregion

        #region events

        /// <summary>
        /// Server-side event that is fired with the client side args, after calling client object Refresh( sArg )
        /// method.
        /// </summary>
        [Description("Server-side event that is fired with the client side args, after calling client object Refresh( sArg ) method.")]
        [Bindable(true)]
        public virtual event CallbackEventHandler CallbackRefresh;
        /// <summary>
        /// Event that Fires after a node is clicked.
        /// </summary>
        [Description("Fires after a node is clicked.")]
        [Bindable(true)]
        public event NodeSelectEventHandler NodeSelectChanged;

        /// <summary>
        /// OnCallbackRefresh method.
        /// </summary>
        /// <param name="e">CallbackEventArgs</param>
        protected virtual void OnCallbackRefresh( CallbackEventArgs e )
        {
            if( CallbackRefresh != null )
            {
                CallbackRefresh( this, e );
            }
        }

        /// <summary>
        /// OnNodeClick event handler.
        /// </summary>
        /// <param name="e">PaletteNodeEventArgs</param>
        protected virtual void OnNodeClick( PaletteNodeEventArgs e )
        {
            // The selected node is recorded before the event fires, so handlers can read
            // SelectedNode.
            m_selectedNode = e.Node;
            if( NodeSelectChanged != null )
            {
                NodeSelectChanged( this, e );
            }
        }

        /// <summary>
        /// OnNodeChange event handler.
        /// </summary>
        /// <param name="e">PaletteNodeChangeEventArgs</param>
        protected virtual void OnNodeChange( PaletteNodeChangeEventArgs e )
        {
            // A clone is inserted because the original node is removed from the palette first.
            Node tempNode = e.Node.Clone() as Node;
           
            // The target index counts positions before the removal. Moving forward needs one less
            // because removing the node shifts later nodes left. For nodes A B C D, moving index 1
            // to 3 removes B (A C D) and inserts at 2, giving A C B D.
            if( e.NodeID < e.NodeChangeID )
            {
                int index = e.NodeChangeID - 1;
                if( index < 0 )
                {
                    index = 0;
                }
                this.Palettes[e.PaletteID].Palette.RemoveChild( e.Node );
                this.Palettes[e.PaletteID].Palette.InsertChild( tempNode, index );
            }
            else
            {
                this.Palettes[e.PaletteID].Palette.RemoveChild( e.Node );
                this.Palettes[e.PaletteID].Palette.InsertChild( tempNode, e.NodeChangeID );
            }

            this.Palettes[e.PaletteID].Palette.UpdateIcons();
            // The palette is kept expanded so the group just reordered is still open after the
            // items are rebuilt.
            this.Palettes[e.PaletteID].Expanded = true;
        }


        #endregion

        #region constructors and destructors

        /// <summary>
        /// Initialize member variables of PaletteGroupBar class.
        /// </summary>
        public PaletteGroupBar()
            : base( "_sf", null )
        {
            CallbackEnabler.RenderConstructionStartupScript = false;
            CallbackEnabler.HideOuterDiv = false;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Gets an HtmlTextWriterTag value that corresponds to this Web server control.
        /// This property is used primarily by control developers.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// OnInit event handler of PaletteGroupBar class.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit( EventArgs e )
        {
            base.OnInit( e );
            // A new GUID is created only on the first request. Postbacks take the ID from the form
            // through ReadPostBackHiddenData, so the palette set saved under it can be found
            // again.
            if( ! Page.IsPostBack )
            {
                PalettesID = Guid.NewGuid().ToString();
            }            
            this.ReadPostBackHiddenData();
        }
       
        /// <summary>
        /// OnLoad event handler of PaletteGroupBar class.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e)
        {
            // Child controls are created before base.OnLoad, so the GroupBar exists during the
            // load phase.
            EnsureChildControls();   
            // Session should be set only in the non-sharepoint scenario
            if (!SharePointMode)
            {
                // setting some dummy value to registre with the session.
                Page.Session.Add("Dummy", "DummyData");
            }  
         
            base.OnLoad( e );
            this.m_bIsLoaded = true;
        }

        /// <summary>
        /// CreateChildControls event handler of PaletteGroupBar class.
        /// </summary>
        protected override void CreateChildControls()
        {
            // At design time the GroupBar is not configured or added as a child.
            if( ! Utilities.IsDesignTime() )
            {
                this.SetupChildControlsServerData();
                Controls.Add( this.GroupBar );
            }
            base.CreateChildControls();
        }

        /// <summary>
        /// OnPreRender event handler of PaletteGroupBar class.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnPreRender( EventArgs e )
        {
            // Items must be built before the icons are recreated and the renderer prepares its
            // output.
            this.SetupChildControlClientData();
            //Palette Bar icons was created but the pictures has drawn during icons creation process,
            //Routine below recreates palette icons.
            foreach( PaletteItem pItem in Palettes )
            {
                SymbolPalette palette = pItem.Palette;
                if( palette != null )
                {
                    palette.RecreateIcons();
                }
            }
            this.BeginRendering();
            base.OnPreRender( e );
        }

        /// <summary>
        /// RenderBeginTag event handler of PaletteGroupBar class.
        /// </summary>
        /// <param name="writer">HtmlTextWriter.</param>
        public override void RenderBeginTag( HtmlTextWriter writer )
        {
            // SetupChildControlClientData is called again so that
            // the RenderBeginTag renders the right client data at the designtime.
            if( Utilities.IsDesignTime() )
            {
                // At design time OnPreRender does not build the items, so they are built here
                // before rendering.
                this.SetupChildControlClientData();
            }

            // The renderer's output is written before the control's own begin tag.
            this.EndRendering( writer );
            base.RenderBeginTag( writer );
        }

        /// <summary>
        /// OnUnload event handler of PaletteGroupBar class.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnUnload( EventArgs e )
        {
            base.OnUnload(e);
            
            // after the unloading events and if sharepoint mode, we must save the
            // state of the palette in the state manager
            if (!Utilities.IsDesignTime() && this.m_bIsLoaded)
            {
                //if the control aint aware of being in the sharepoint scenario, it will
                // be treated as the normal coz both the modes of operations are mutually
                // exclusive.
                if (!SharePointMode)
                {
                    PaletteStateManager.SavePaletteState(this);
                }
                else
                {
                    // now, if the state is existing in the state manger, its overridden
                    if (PaletteStateManager.PaletteStateCollection.ContainsKey(this.PalettesID))
                        PaletteStateManager.PaletteStateCollection[this.PalettesID] = this.Palettes;
                    // if the state is not existing @ all, it will be added now                        
                    else
                        PaletteStateManager.PaletteStateCollection.Add(this.PalettesID, this.Palettes);
                }  
            }
        }
        /// <summary>
        /// LoadViewState event handler of PaletteGroupBar class.
        /// </summary>
        /// <param name="savedstate">Object.</param>
        protected override void LoadViewState(object savedstate)
        {            
            // This runs before base.LoadViewState, so this control's own ViewState values are not
            // restored yet. That is why the branch reads PaletteStateManager.SharePointMode and
            // not this.SharePointMode.
            if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
            {
                if (!PaletteStateManager.SharePointMode)
                {
                    // load the saved palette items from Application object.
                    PaletteStateManager.LoadPaletteState(this);
                }
                else
                {
                    // PalettesID was already read from the posted hidden field in OnInit, which
                    // runs before LoadViewState. This lookup does not depend on view state.
                    this.m_picPalettes = PaletteStateManager.PaletteStateCollection[this.PalettesID];
                }
            }
            base.LoadViewState(savedstate);
        }

        
        /// <summary>
        /// SaveViewState event handler of PaletteGroupBar class.
        /// </summary>
        /// <returns>object.</returns>
        protected override object SaveViewState()
        {
            // Writing one entry keeps the saved view state non-null. ASP.NET only calls
            // LoadViewState on postback when saved state exists, and the override below is where
            // the palettes are restored from PaletteStateManager.
            ViewState["Something"] = "DummyData";
            return base.SaveViewState();
        } 

        #endregion

        #region public methods

        /// <summary>
        /// Assigns the values for the remembering palette path, its display
        /// name added to the collection.
        /// </summary>
        /// <param name="sFullPath">Represents the full path of the palette file to add.</param>
        public void AddPalette( string sFullPath )
        {
            SymbolPalette palette = PaletteUtils.GetPaletteFromFile( sFullPath );
            if( palette == null )
            {
                // A file that yields no palette is rejected here. The stream overload relies on
                // the null check in AddPalette(SymbolPalette).
                throw new ArgumentNullException( "Cant add null symbol palette." );
            }

            PaletteItem pItem = new PaletteItem( sFullPath, palette );
            this.Palettes.Add( pItem );
        }

        /// <summary>
        /// Assigns the values for the remembering palette path, its display
        /// name added to the collection.
        /// </summary>
        /// <param name="palette">Represents the palette to add.</param>
        public void AddPalette( SymbolPalette palette )
        {
            if( palette == null )
            {
                throw new ArgumentNullException( "Palette", "Cant add null symbol palette." );
            }

            PaletteItem pItem = new PaletteItem( palette );
            Palettes.Add( pItem );
        }

        /// <summary>
        /// Assigns the values for the remembering palette path, its display
        /// name added to the collection.
        /// </summary>
        /// <param name="strmPalette">Represents the stream from which the palette to be loaded.</param>
        public void AddPalette( System.IO.Stream strmPalette )
        {
            SymbolPalette palette = PaletteUtils.GetPaletteFromStream( strmPalette );
            this.AddPalette( palette );
        }

        /// <summary>
        /// Removes the selected palette.
        /// </summary>
        /// <param name="palette">Represents the palette to be removed.</param>
        public void RemovePalette( SymbolPalette palette )
        {
            // Removes only the first matching item. The break is required because changing the
            // collection would invalidate the enumerator.
            foreach( PaletteItem pItem in Palettes )
            {
                if( pItem.Palette == palette )
                {
                    Palettes.Remove( pItem );
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the palette at specified index.
        /// </summary>
        /// <param name="index">Represents the index of palette to remove.</param>
        public void RemovePaletteAt( int index )
        {
            this.Palettes.RemoveAt( index );
        }

        /// <summary>
        /// Reads the palette id from the hidden data.
        /// </summary>
        private void ReadPostBackHiddenData()
        {
            if( this.Context != null )
            {
                System.Collections.Specialized.NameValueCollection fields = this.Context.Request.Form;
                // The posted field name is UniqueID + "_PaletteIdHiddenField". A missing field
                // leaves PalettesID as set above.
                if( fields[this.UniqueID + "_PaletteIdHiddenField"] != null )
                {
                    PalettesID = fields[ this.UniqueID + "_PaletteIdHiddenField"].ToString();
                }
            }
        }
        #endregion

        #region viewstate access methods

        #region protected viewstate access
        /// <summary>
        /// Given viewstate information, uses default values when needed. Returns null if
        /// the given value is equal to the default value.
        /// </summary>
        /// <param name="sKey">Contains the key to store the state information.</param>
        /// <param name="oValue">Contains the data need to be stored.</param>
        /// <param name="oDefaultValue">Defines the default value for the stored data.</param>
        protected void SetViewStateValue( string sKey, object oValue, object oDefaultValue )
        {
            // A value equal to its default, or null, is stored as null, so ViewState only carries
            // values that differ from the defaults. GetViewStateValue turns that null back into
            // the default.
            object oResolvedDefaultValue = oDefaultValue;
            bool bEqualsDefaut = oValue != null && oValue.Equals( oResolvedDefaultValue );
            if( oValue != null && ! bEqualsDefaut )
            {
                ViewState[ sKey ] = oValue;
            }
            else
            {
                ViewState[ sKey ] = null;
            }
        }

        /// <summary>
        /// A wrapper routine over the SetViewStateValue() function with predefined keys and data.
        /// </summary>
        /// <param name="eKey">The value to be stored in ViewState.</param>
        /// <param name="oValue">The value to store to ViewState.</param>
        protected void SetViewStateValue( EViewStateKeys eKey, object oValue )
        {
            // The enum value is used as an index into c_aoDefautValues, so each EViewStateKeys
            // member must sit at the same position as its default in that array. Passing
            // EViewStateKeys.Max has no default and throws IndexOutOfRangeException.
            SetViewStateValue( eKey.ToString(), oValue, c_aoDefautValues[( int ) eKey] );
        }

        /// <summary>
        /// Returns the state from ViewState, or the given default value if state doesn't
        /// exist in ViewState.
        /// </summary>
        /// <param name="sKey">Key with which the data is stored.</param>
        /// <param name="oDefaultValue">Default data if nothing stored in the key location.</param>
        /// <returns>Object that is retreived from view state.</returns>
        protected object GetViewStateValue( string sKey, object oDefaultValue )
        {
            object oResolvedDefaultValue = ViewState[ sKey ];
            if( oResolvedDefaultValue == null )
            {
                oResolvedDefaultValue = oDefaultValue;
            }
            return oResolvedDefaultValue;
        }

        /// <summary>
        /// Returns the state from ViewState, or its default value.
        /// </summary>
        /// <param name="eKey">Desired state.</param>
        /// <returns>Object that is retreived from view state.</returns>
        protected object GetViewStateValue( EViewStateKeys eKey )
        {
            return GetViewStateValue( eKey.ToString(), c_aoDefautValues[( int ) eKey] );
        }

        #endregion
        #endregion

        #region ControlDefinition Model related actions

        /// <summary>
        /// Method loads the specified palettes collection.
        /// </summary>
        /// <param name="picPalettes">Represents the PaletteCollection.</param>
        [EditorBrowsable( EditorBrowsableState.Never)]
        public void LoadPalettesFromViewState( PaletteItemCollection picPalettes )
        {
            // Replaces the whole collection, including any palettes added earlier.
            this.m_picPalettes = picPalettes;
        }

        #endregion // #region ControlDefinition Model related actions

        #region Connect Members

        /// <summary>
        /// Adding new method for conversion of url from relative to asbolute 
        /// </summary>
        private string ConvertRelativeUrlToAbsoluteUrl(string relativeUrl)
        {
            if (this.Page.Request.IsSecureConnection)
                return String.Format("https://{0}/{1}", this.Page.Request.Url.Authority, this.Page.ResolveUrl(relativeUrl));
            else
                return String.Format("http://{0}/{1}", this.Page.Request.Url.Authority, this.Page.ResolveUrl(relativeUrl));
        }
        #endregion
        #region IAutoFormat Members

        internal PaletteAutoFormatImpl OwnAutoFormatImpl
        {
            get
            {
                // The auto format helper is created on first use and then reused.
                this.EnsureAssociatedAutoFormat();
                return m_afpAutoFormatImpl;
            }
        }

        string[] Shared.Common.IAutoFormat.AutoFormats
        {
            get
            {
                return this.OwnAutoFormatImpl.AutoFormats;
            }
        }

        string Shared.Common.IAutoFormat.GetAutoFormatCSSLink( string sAutoFormat )
        {
            return this.OwnAutoFormatImpl.GetAutoFormatCSSLink( sAutoFormat );
        }

        bool Shared.Common.IAutoFormat.HasItems
        {
            get
            {
                // Always reports items, whatever the palette contents.
                return true;
            }
        }

        CommonAutoFormatBase Shared.Common.IAutoFormat.GetCurrentAutoFormat()
        {
            return this.OwnAutoFormatImpl.CurrentAutoFormat;
        }
        #endregion

        #region protected methods
        protected override string GetClientInstanceTypeName()
        {
            return string.Empty;
        }

        protected override string GetClientObjectPropertySettingScript()
        {
            return string.Empty;
        }

        /// <summary>
        /// Registers the resources used in Palette for client-side processing.
        /// </summary>
        protected override void RegisterResourceFiles()
        {
            this.EnsureAssociatedRenderer( false );
            this.m_rbRenderer.RegisterResources( this.m_rbRenderer.PreRenderingContext );
            base.RegisterResourceFiles();
        }

        /// <summary>
        /// Returns constructions scripts for client object.
        /// </summary>
        /// <returns>A string that represents client construction script.</returns>
        protected override string GetCallbackResultScript()
        {
            this.SetupChildControlClientData();
            string sScript;
            // A short callback sends only the changed data plus the updated view state. Otherwise
            // the client object is rebuilt from ControlConstructionCode.
            if( IsShortCallback )
            {
                sScript = this.m_rbRenderer.ScriptManager.ControlUpdateDataScript;
                sScript += CallbackEnabler.GetViewStateUpdatingScript();
            }
            else
            {
                this.m_rbRenderer.ScriptManager.SetupRenderingData( this );
                sScript = this.m_rbRenderer.ScriptManager.ControlConstructionCode;
                sScript += base.GetCallbackResultScript();
            }
            return sScript;
        }

        /// <summary>
        /// Returns the callback result type.
        /// </summary>
        /// <returns>A string that represents callback result type.</returns>
        protected override string GetCallbackResultText()
        {
            string sResult;
            if( this.IsShortCallback )
            {
                // "sc" marks the result as a short callback, in place of the base result text.
                sResult = "sc";
            }
            else
            {
                sResult = base.GetCallbackResultText();
            }
            return sResult;
        }

        /// <summary>
        /// Server-side event that is fired when the client's Call method is invoked
        /// and sArg is set with its client-side argument.
        /// </summary>
        /// <param name="sEventArg">Specifies the client-side argument from Call method.</param>
        protected override void RaiseCallbackEvent( string sEventArg )
        {
            if( IsCallbackRefreshEvent( sEventArg ) )
            {
                // Marks this control as the one that started the refresh callback.
                this.m_bIsCallbackInitiator = true;
                // Strips the "refresh_" prefix before passing the argument on, so "refresh_abc"
                // reaches CallbackRefresh as "abc".
                string sClientArg = sEventArg.Substring( c_sCallbackRefreshEventArgPrefix.Length );
                CallbackEventArgs e = new CallbackEventArgs( sClientArg );
                this.OnCallbackRefresh( e );
            }
            else
            {
                // Anything without the refresh prefix is treated as a node postback argument.
                this.RaisePostBackEvent( sEventArg );
            }
        }

        /// <summary>
        /// Determines if the given client-side argument represents a Refresh( s ) call.
        /// </summary>
        /// <param name="sEventArg">client-side argument from Call method.</param>
        /// <returns>Returns true or false.</returns>
        protected bool IsCallbackRefreshEvent( string sEventArg )
        {
            bool bIsCallback = false;
            // An empty argument is never a refresh. The prefix must start at position 0.
            if( ! Utilities.IsStringEmpty( sEventArg ) )
            {
                bIsCallback = ( sEventArg.IndexOf( c_sCallbackRefreshEventArgPrefix ) == 0 );
            }
            return bIsCallback;
        }
        /// <summary>
        /// Server-side IPostBackEventHandler implementation for postback events.
        /// </summary>
        /// <param name="eventArgument">Represents the string array which specifies node indent in the source.
        /// and node indent in the destination of the drag and drop operation.</param>
        public void RaisePostBackEvent( string eventArgument )
        {
            // A new renderer is forced so the callback result is built for the state after this
            // event.
            this.EnsureAssociatedRenderer( true );
            // Expected formats are "NodeClick|palette|node" and
            // "NodeChangePosition|palette|node|target", for example "NodeClick|1|4". Any other
            // first token does nothing. Missing or non-numeric parts throw from the indexer or
            // int.Parse.
            string[] arrayValue = eventArgument.Split( c_cEventArgumentSeparator );
            switch( arrayValue[0] )
            {
                case "NodeClick":
                    {
                        // Only a node click is a short callback: the result carries update data
                        // instead of the full client construction code.
                        this.IsShortCallback = true;
                        int iPaletteID = int.Parse( arrayValue[1] );
                        int iNodeID = int.Parse( arrayValue[2] );
                        PaletteNodeEventArgs ev = new PaletteNodeEventArgs( this, iPaletteID, iNodeID );
                        this.OnNodeClick( ev );
                        break;
                    }
                case "NodeChangePosition":
                    {
                        int iPaletteID = int.Parse( arrayValue[1] );
                        int iNodeID = int.Parse( arrayValue[2] );
                        int iNodeChangeID = int.Parse( arrayValue[3] );
                        PaletteNodeChangeEventArgs ev = new PaletteNodeChangeEventArgs( this, iPaletteID, iNodeID, iNodeChangeID );
                        this.OnNodeChange( ev );
                    }
                    break;
            }
        }

        #endregion

        #region provate methods

        /// <summary>
        /// Sets the properties of embedded GroupBar element.
        /// </summary>
        internal void SetupChildControlsServerData()
        {
            GroupBar groupBar = this.GroupBar;
            groupBar.ID = this.ID + @"_GroupBar";
            // The GroupBar's items are rebuilt on every request by SetupChildControlClientData, so
            // its own view state is turned off.
            groupBar.EnableViewState = false;
            groupBar.Width = this.Width;
            groupBar.Height = this.Height;

            GroupBarItemLook gbiLook = new GroupBarItemLook();
            gbiLook.ID = "ScrollLook";
            gbiLook.StateDataDefault.ItemCSSClass = "ScrollDefault";
            gbiLook.StateDataHover.ItemCSSClass = "ScrollHover";

            groupBar.ItemLooks.Add( gbiLook );

            // "None" uses this control's own CSS classes and spacing. A named auto format takes
            // them from its settings. "Custom" leaves the GroupBar's classes as they are.
            if( this.AutoFormat == "None" )
            {
                groupBar.AutoFormat = "None";
                groupBar.CustomCSS = "javascript:''";
                groupBar.ControlRootCSSClass = "paletteGroupBarRootCSSClass";
                groupBar.ControlRootPanelCSSClass = "ControlRootPanelCSSClass";
                groupBar.DefaultTopItemSpacing = this.DefaultTopItemSpacing;
            }
            else if (this.AutoFormat != "Custom")
            {
                groupBar.AutoFormat = "None";
                groupBar.CustomCSS = "javascript:''";
                PaletteAutoFormatSettingBase formatSettings = this.OwnAutoFormatImpl.CurrentAutoFormat;

                groupBar.ControlRootCSSClass = formatSettings.ControlRootCssClass;
                groupBar.ControlRootPanelCSSClass = formatSettings.ControlRootPanelCSSClass;
                groupBar.DefaultTopItemSpacing = formatSettings.DefaultTopItemSpacing;
            }
        }

        /// <summary>
        /// Fills GroupBar items
        /// </summary>
        internal void SetupChildControlClientData()
        {
            this.EnsureAssociatedRenderer( false );
            this.EnsureCorrectSymbolePalette();
            // Items and templates are rebuilt from scratch on each call (pre-render, callback,
            // design-time render), so clearing first prevents duplicate groups.
            GroupBar.Items.Clear();
            GroupBar.Templates.Clear();
            // iPaletteID is advanced for every item, including ones with no palette. This keeps it
            // equal to the item's index in Palettes, which OnNodeChange uses as
            // Palettes[e.PaletteID].
            int iPaletteID = 0;
            // Node IDs restart at 0 for each palette, so a node ID is the node's index in
            // palette.Nodes.
            int iNodeID = 0;

            foreach( PaletteItem pItem in Palettes )
            {
                SymbolPalette palette = pItem.Palette;
                if( palette != null )
                {
                    //Group bar item creation.
                    GroupBarItem gBarItem = new GroupBarItem( palette.Name );

                    //Group bar item properties.
                    gBarItem.ScrollingEnabled = true;
                    gBarItem.ScrollHeight = Unit.Empty;
                    gBarItem.ScrollUpLook = "ScrollLook";
                    gBarItem.ScrollDownLook = "ScrollLook";
                    gBarItem.Expanded = pItem.Expanded;
                    gBarItem.Look = this.GetTopItemLook().ID;

                    // Template Group brr item creation.
                    GroupBarItem dsTemplateItem = new GroupBarItem();
                    HtmlTable htmlTableMain = new HtmlTable();
                    GroupBarTemplateControl gbTemplate = new GroupBarTemplateControl();
                    gbTemplate.ID = "template_" + iPaletteID.ToString();

                    htmlTableMain.CellPadding = 0;
                    htmlTableMain.CellSpacing = 0;
                    htmlTableMain.SetStyle( CSSStyle.Width, "100%" );

                    // The guard makes the handler do nothing until the client object exists. With
                    // ClientID "PGB1" this gives
                    // "if(window['_sfPGB1'])_sfPGB1.OnItemMouseOver(this, event)".
                    string mouseOver = SafeEventHandlerBase() + PaletteGroupBar.c_sEventHandlerDefault_OnItemMouseOver;
                    string mouseOut = SafeEventHandlerBase() + PaletteGroupBar.c_sEventHandlerDefault_OnTtemMouseOut;

                    int rowCount;
                    int colCount;
                    int m;

                    if( this.NodesLayout == NodesLayoutType.Vertical )
                    {
                        rowCount = palette.Nodes.Count;
                        colCount = 1;
                        // m is the number of cells per row. It is used both for wrapping nodes
                        // into rows and for dividing the width.
                        m = 1;
                    }
                    else
                    {
                        // The placement loop below needs at least ceil(count / ItemsInRow) rows,
                        // or Rows[iRowIndex] goes out of range. For example, 7 nodes at 3 per row
                        // need 3 rows.
                        rowCount = DiagramUtils.NRoundToMax( ( double ) palette.Nodes.Count / ( double ) ItemsInRow );
                        colCount = ItemsInRow;
                        m = ItemsInRow;
                    }

                    for( int i = 0; i < rowCount; i++ )
                    {
                        HtmlTableRow htmlTableRow = new HtmlTableRow();
                        for( int j = 0; j < colCount; j++ )
                        {
                            HtmlTableCell htmlTableCell = new HtmlTableCell();
                            htmlTableRow.Cells.Add( htmlTableCell );
                            htmlTableMain.Rows.Add( htmlTableRow );
                        }
                    }

                    int iRowIndex = 0;
                    int iCellIndex = 0;
                    
                    foreach( Node node in palette.Nodes )
                    {
                        HtmlTable htmlTable = new HtmlTable();
                        HtmlTableRow htmlTableRow = new HtmlTableRow();
                        HtmlTableCell htmlTableCell = new HtmlTableCell();
                        HtmlImage htmlImage = new HtmlImage();

                        htmlTableCell.Align = "center";

                        // The cell width is the control width minus both borders, split across m
                        // columns, minus 10. For example, Width 200, border 1, m = 3 gives (200 -
                        // 2) / 3 - 10 = 56. An auto format also subtracts its left margin twice.
                        int nImageWidth = (int)this.Width.Value;
                        if(this.AutoFormat == "None")
                            nImageWidth = (nImageWidth - (int)(this.BorderWidth.Value*2))/m - 10;
                        else
                            nImageWidth = (int)(((this.Width.Value - this.OwnAutoFormatImpl.CurrentAutoFormat.DefaultLeftMargin * 2) - (int)(this.BorderWidth.Value * 2)) / m - 10);

                        htmlTable.SetClassName(this.ID + "_SelectionItemDefaultCSSClass");
                        htmlTable.SetCustomAttribute("ClassHover", this.ID + "_SelectionItemHoverCSSClass");
                        htmlTable.SetCustomAttribute("ClassSelected", this.ID + "_SelectedItemCSSClass");
                        htmlTable.SetCustomAttribute("Type", "Item");
                        // Palette and node indices are appended so the ID stays unique when names
                        // repeat across palettes.
                        htmlTable.SetCustomAttribute("ID", node.Name + "_" + iPaletteID + "_" + iNodeID);
                        htmlTable.SetCustomAttribute("PaletteID", iPaletteID);
                        htmlTable.SetCustomAttribute("NodeName",node.Name);
                        htmlTable.SetOnMouseOver( mouseOver );
                        htmlTable.SetOnMouseOut( mouseOut );
                        htmlTable.SetStyle(CSSStyle.Width, "100%");

                        htmlTableCell.SetStyle(CSSStyle.Width, nImageWidth + "px");
                        htmlTableCell.SetStyle(CSSStyle.Height, "42px");
                        htmlTable.CellPadding = 0;
                        htmlTable.CellSpacing = 0;

                        htmlTableCell.Controls.Add(htmlImage);
                        htmlTableRow.Cells.Add(htmlTableCell);
                        htmlTable.Rows.Add(htmlTableRow);

                        if (this.ShowNodeCaption == true)
                        {
                            // caption will have nodename
                            HtmlTableRow titleRow = new HtmlTableRow();
                            HtmlTableCell titleCell = new HtmlTableCell();
                            HtmlBlockElement nodeText = new HtmlBlockElement();
                            titleCell.SetStyle(CSSStyle.Width, nImageWidth + "px");
                            nodeText.SetStyle(CSSStyle.Overflow, "hidden");
                            nodeText.SetStyle(CSSStyle.Width, nImageWidth + "px");
                            nodeText.SetStyle(CSSStyle.Height, "20px");
                            titleCell.Align = "center";
                            nodeText.InnerText = node.Name;

                            titleCell.Controls.Add(nodeText);
                            titleRow.Cells.Add(titleCell);
                            htmlTable.Rows.Add(titleRow);
                        }                        

                        // Wraps to the next row after m cells. With m = 3, nodes 0–2 fill row 0
                        // and node 3 goes to row 1, cell 0.
                        if( iCellIndex == m )
                        {
                            iCellIndex = 0;
                            iRowIndex++;
                        }
                        htmlTableMain.Rows[iRowIndex].Cells[iCellIndex].Controls.Add( htmlTable );
                        iCellIndex++;

                        if( !Utilities.IsDesignTime() )
                        {
                            Size nodeSize = DiagramUtils.GetBitmapNodeSize( node, 100f );
                            float iNodeWidth = nodeSize.Width;
                            float iNodeHeight = nodeSize.Height;

                            // Scales the node so its larger side fits the 32-pixel image. A node
                            // measuring 64 × 40 at 100% gives 32 / 64 * 100 = 50.
                            float iMagnification = 32f / System.Math.Max( iNodeWidth, iNodeHeight ) * 100;
                            // PalettesID, PaletteID and NodeID name the saved palette set and the
                            // node's position in it. The time value makes the URL differ between
                            // renders, so a browser does not reuse an earlier image.
                            string imageUrl = this.HTTPHandlerName + "?PalettesID=" + this.PalettesID + 
                                "&PaletteID=" + iPaletteID + 
                                "&NodeID=" + iNodeID + 
                                "&Magnification=" + HttpUtility.UrlEncode( iMagnification.ToString() ) + 
                                "&t=" + HttpUtility.UrlEncode( DateTime.Now.ToLongTimeString() );

                            htmlImage.Src = imageUrl;
                            htmlImage.Alt = node.Name;

                            // The same 32 pixels used to compute the magnification above.
                            htmlImage.Width = 32;
                            htmlImage.Height = 32;

                            htmlImage.SetCustomAttribute("Type", "PaletteNode");
                            htmlImage.SetCustomAttribute( "PaletteID", iPaletteID );
                            htmlImage.SetCustomAttribute( "NodeID", iNodeID );
                            htmlImage.SetCustomAttribute("NodeName", node.Name);
                            string magn = iMagnification.ToString();
                            htmlImage.SetCustomAttribute("Magnification", magn);
                            htmlImage.SetCustomAttribute("NodeWidth",nodeSize.Width.ToString());
                            htmlImage.SetCustomAttribute("NodeHeight",nodeSize.Height.ToString());
                        }
                        else
                        {
                            // At design time there is no request for the handler, so the icon is
                            // written to a temporary PNG file instead.
                            htmlImage.Src = this.GetBitmapPath( node, palette, 32 );
                        }
                        iNodeID++;
                    }
                    gbTemplate.Controls.Add( htmlTableMain );

                    //Adding template to group bar control.
                    GroupBar.Templates.Add( gbTemplate );
                    dsTemplateItem.TemplateID = "template_" + iPaletteID;

                    gBarItem.Items.Add( dsTemplateItem );
                    GroupBar.Items.Add( gBarItem );

                    iPaletteID++;
                    iNodeID = 0;
                }
                else
                {
                    iPaletteID++;
                }
            }
        }

        /// <summary>
        /// Gets the path of the bitmap file associated with the node, and persist it in the nodeimage.variable.
        /// </summary>
        /// <param name="node">Represents a node.</param>
        /// <param name="palette">Represents a symbol palette.</param>
        /// <param name="nImageSize">Represents the image size.</param>
        /// <returns>string that points the path of the bitmap file.</returns>
        private string GetBitmapPath( Node node, SymbolPalette palette, int nImageSize )
        {
            // The file is named from the node name and control ID, so nodes with the same name in
            // one control share, and overwrite, one file.
            string outputFile = System.IO.Path.GetTempPath();
            outputFile = outputFile + node.Name + "_" + this.ID + ".png";

            Bitmap bitmap = new Bitmap( nImageSize, nImageSize );
            Graphics g = Graphics.FromImage( bitmap );

            // Icons in LargeImageList are matched to nodes by position in palette.Nodes.
            int index = palette.Nodes.IndexOf( node );
            bitmap = ( Bitmap )palette.LargeImageList.Images[index];
            bitmap.Save( outputFile, System.Drawing.Imaging.ImageFormat.Png );
            bitmap.Dispose();
            g.Dispose();
            return outputFile;
        }

        /// <summary>
        /// Makes sure there is an m_rbRenderer set and sets it if necessary.
        /// </summary>
        /// <param name="bForce">whether to force a new setting.</param>
        private void EnsureAssociatedRenderer( bool bForce )
        {
            if( bForce || this.m_rbRenderer == null )
            {
                this.m_rbRenderer = this.GetAssociatedRenderer();
            }
        }

        /// <summary>
        /// Gets an instance of the associated m_rbRenderer for this control.
        /// </summary>
        /// <returns>PaletteRenderer</returns>
        private PaletteRenderer GetAssociatedRenderer()
        {
            return new PaletteRenderer( this );
        }

        /// <summary>
        /// Starts the render process.
        /// </summary>
        private void BeginRendering()
        {
            // A fresh renderer is forced at pre-render so it sees the items just rebuilt.
            this.EnsureAssociatedRenderer( true );
            PreRenderingContext context = this.m_rbRenderer.PreRenderingContext;
            this.m_rbRenderer.PreRender( context );
        }

        /// <summary>
        /// Ends the render process.
        /// </summary>
        /// <param name="outputWriter">The output writer to render to.</param>
        private void EndRendering( HtmlTextWriter outputWriter )
        {
            this.EnsureAssociatedRenderer( false );
            RenderingContext context = this.m_rbRenderer.RenderingContext;
            context.Output = outputWriter;
            this.m_rbRenderer.Render( context );
            // Clearing the renderer after output makes the next use create a new one instead of
            // reusing this rendering state.
            this.m_rbRenderer = null;
        }

        /// <summary>
        /// Ensures palette in the correct form.
        /// </summary>
        private void EnsureCorrectSymbolePalette()
        {
            foreach( PaletteItem pitem in this.Palettes )
            {
                if( pitem.Palette == null )
                {
                    string currentUrl = pitem.PaletteUrl;
                    if( !Utilities.IsDesignTime() )
                    {
                        // A relative PaletteUrl is mapped from the current page's physical folder.
                        // ResolveClientUrl gives a path relative to the page, which is then turned
                        // into a file path by switching slashes and decoding "%20".
                        if( !System.IO.Path.IsPathRooted( currentUrl ) )
                        {
                            currentUrl = this.Page.Server.MapPath( string.Empty );
                            currentUrl = currentUrl + @"\";
                            currentUrl = currentUrl + this.ResolveClientUrl( pitem.PaletteUrl );
                            currentUrl = currentUrl.Replace( "/", @"\" );
                            currentUrl = currentUrl.Replace( "%20", " " );
                        }
                        else
                        {
                            currentUrl = pitem.PaletteUrl;
                        }
                    }
                    // Palettes are loaded lazily. Only items whose Palette is still null are read
                    // from their file.
                    pitem.Palette = PaletteUtils.GetPaletteFromFile( currentUrl );
                }
            }
        }

        /// <summary>
        /// Gets item look from palette Group Bar.
        /// </summary>
        /// <returns>GroupBarItemLook</returns>
        private GroupBarItemLook GetTopItemLook()
        {
            // Created once per instance. The CSS classes follow AutoFormat at the first call, and
            // the look is registered with GroupBar.ItemLooks only once.
            if( m_gbilRootItemLook == null )
            {
                m_gbilRootItemLook = new GroupBarItemLook();
                if( this.AutoFormat == "None" )
                {
                    m_gbilRootItemLook.StateDataDefault.ItemCSSClass = "groupBarItemDef";
                    m_gbilRootItemLook.StateDataHover.ItemCSSClass = "groupBarItemHover";
                    m_gbilRootItemLook.StateDataExpanded.ItemCSSClass = "groupBarItemExp";
                    m_gbilRootItemLook.StateDataPushed.ItemCSSClass = "groupBarItemPushed";
                }
                else
                {
                    m_gbilRootItemLook.StateDataDefault.ItemCSSClass = "groupBarTopItemDef";
                    m_gbilRootItemLook.StateDataHover.ItemCSSClass = "groupBarTopItemHover";
                    m_gbilRootItemLook.StateDataExpanded.ItemCSSClass = "groupBarTopItemExp";
                    m_gbilRootItemLook.StateDataPushed.ItemCSSClass = "groupBarTopItemPushed";
                }
                // Items refer to this look by ID (gBarItem.Look), so the ID must match what is
                // registered here.
                m_gbilRootItemLook.ID = GroupBar.ID + "LookTop";
                GroupBar.ItemLooks.Add( m_gbilRootItemLook );
            }
            return m_gbilRootItemLook;
        }

        /// <summary>
        /// Gets the palette auto format.
        /// </summary>
        private void EnsureAssociatedAutoFormat()
        {
            if( m_afpAutoFormatImpl == null )
            {
                this.m_afpAutoFormatImpl = new PaletteAutoFormatImpl( this );
            }
        }

        /// <summary>
        /// private SafeEventHandlerBase Method.
        /// </summary>
        /// <returns>string.</returns>
        private string SafeEventHandlerBase()
        {
            string sClientInstance;
            if( this.ClientObjectId == string.Empty )
            {
                // "_sf" matches the prefix passed to the base constructor, so this name points to
                // the same client object when no ClientObjectId is set.
                sClientInstance = "_sf" + this.ClientID;
            }
            else
            {
                sClientInstance = ClientObjectId;
            }
            return "if(window['" + sClientInstance + "'])" + sClientInstance;
        }

        #endregion
    }
}
