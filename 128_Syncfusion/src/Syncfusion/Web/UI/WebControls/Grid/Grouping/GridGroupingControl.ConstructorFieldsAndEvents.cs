#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;
using System.Xml.Serialization;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
using System.ComponentModel.Design;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.Script.Serialization;
using System.Security.Principal;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Syntaxer;
using System.IO.Compression;
using Syncfusion.Web.UI.WebControls.CollapsibleSplitter;
using Syncfusion.Web.UI.WebControls.Shared.Common.Designers;
#endregion

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridGroupingControl : DataBoundControl, 
        IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, 
        IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, Syncfusion.Grouping.ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        #region Events

        /// <summary>
        /// Called by the framework when DataSourceControlRowAdded event is raised by the control.
        /// </summary>
        /// <param name="e">GridDataSourceControlRowAddedEventArgs</param>
        protected virtual void OnDataSourceControlRowAdded(GridDataSourceControlRowAddedEventArgs e)
        {
            // Raising the event is skipped when no handler has been attached.
            if (dataSourceControlRowAdded != null)
                dataSourceControlRowAdded(this, e);
        }

        /// <summary>
        /// Dictionary to store mask grid header information.
        /// </summary>
        internal Dictionary<string, string> MaskCollection = new Dictionary<string, string>();
        
        /// <summary>
        /// Stores entries of arbitrary key and value type. Duplicate keys throw on Add, so callers
        /// must use the indexer to replace an entry.
        /// </summary>
        internal Dictionary<object, object> ComboBoxCollection = new Dictionary<object, object>();
        
        /// <summary>
        /// Occurs when the collection that make up the control edit-mode changed.
        /// </summary>
        public event EditingChangedEventHandler EditingChanged
        {
            // Handlers are kept in the control's shared Events list under a key object, so the
            // list only grows when a handler is actually attached.
            add { Events.AddHandler(EventEditingChanged, value); }
            remove { Events.RemoveHandler(EventEditingChanged, value); }
        }
        
        /// <summary>
        /// Ensure Selection
        /// </summary>
        bool m_bEnsureSelection = true;
        
        /// <summary>
        /// Maintains Row Height
        /// </summary>
        bool m_bMaintainRowHeight = true;
        
        /// <summary>
        /// Value for IsInitializing.
        /// </summary>
        bool m_bIsInitializing = true;
        
        /// <summary>
        /// Sort Image Width
        /// </summary>
        int sortImgWidth = 18;
        
        /// <summary>
        /// Group Image Width
        /// </summary>
        int groupImgWidth = 15;
        
        /// <summary>
        /// Arraw Image Width
        /// </summary>
        int arrowImgWidth = 11;
        
        /// <summary>
        /// Bright Border Color.
        /// </summary>
        internal Color brightBtnBorder = Color.Empty;
        
        /// <summary>
        /// Dark Button Border Color.
        /// </summary>
        internal Color darkBtnBorder = Color.Empty;

        /// <summary>
        /// Stores Drag Selection Back Color.
        /// </summary>
        private Color m_cDragSelectionBackColor = Color.Yellow;
        
        /// <summary>
        /// Stores Context Menu script.
        /// </summary>
        private string m_sClientSideOnContextMenu = string.Empty;
        
        /// <summary>
        /// Stores LoadComplete Script.
        /// </summary>
        private string m_sClientSideOnLoadComplete = string.Empty;

        /// <summary>
        /// Occurs when index of selected record changed in client side.
        /// </summary>
        private string m_sClientSideOnSelectionChanged = string.Empty;

        /// <summary>
        /// On Record Click On Client Side.
        /// </summary>
        private string m_sClientSideOnRecordClick = string.Empty;
        
        /// <summary>
        /// Stores Object ID.
        /// </summary>
        private string m_sClientObjectID = "__essentialGrid";
        
        /// <summary>
        /// Indicates should restore scroll position.
        /// </summary>
        private bool m_bShouldRestoreScrollPosition = true;

        /// <summary>
        /// Stores InitializeEssentialGridObject ScriptKey
        /// </summary>
        private readonly string InitializeEssentialGridObjectScriptKey = "InitializeEssentialGridObject";

        /// <summary>
        /// Caches keyed by string or object. Each starts empty and is filled while the control is
        /// being built.
        /// </summary>
        private Hashtable headerSamples = new Hashtable();
        private ArrayList visibleSelectedRows = new ArrayList();
        private Hashtable htTablesByTdid = new Hashtable();
        /// <summary>
        /// The value -1 means no edit control index has been assigned yet.
        /// </summary>
        private int editControlIndex = -1;
        private string warningMessage = string.Empty;

        /// <summary>
        /// Stores AutoFit settings.
        /// </summary>
        private bool _autoFit = true;

        /// <summary>
        /// Represents request type.
        /// </summary>
        string requestType = "";

        /// <summary>
        /// Stores OnRecordDoubleClick.
        /// </summary>
        private string m_sClientSideOnRowDoubleClick = "";
        
        private string _sClientSideOnRowMouseOver = string.Empty;
        private string _sClientSideOnRowMouseOut = string.Empty;
        
        private string _sClientSideOnBeginDragRows = string.Empty;
        private string _sClientSideRowsDropping = string.Empty;

        /// <summary>
        /// Stores OnCellValidate
        /// </summary>
        private string m_sClientSideOnCellValidate = string.Empty;
        
        private string m_sAjaxOnActionBegin = string.Empty;
        private string m_sAjaxOnActionFailure = string.Empty;
        private string m_sAjaxOnActionComplete = string.Empty;

        /// <summary>
        /// Stores QueryCellInfo Json.
        /// </summary>
        private string m_sJsonQueryCellInfo = string.Empty;

        /// <summary>
        /// Stores RowDataBound json.
        /// </summary>
        private string m_sJsonRowDataBound = string.Empty;

        /// <summary>
        /// Stores version information.
        /// </summary>
        private string versionInfo = "";

        /// <summary>
        /// Holds the count of the grid control properties.
        /// </summary>
        private int typePropertiesCount = -1;

        /// <summary>
        /// Holds the grid control properties.
        /// </summary>
        internal ArrayList tdPropertiesCache = new ArrayList();

        /// <summary>
        /// Holds the count of the grid PropertyControl properties.
        /// </summary>
        private int pdcPropertiesCount = -1;

        /// <summary>
        /// Hash Table to store Indent information.
        /// </summary>
        private Hashtable htIndentInfo = new Hashtable();
        private Hashtable uniqueIdPropNameVsPropValue = new Hashtable();

        /// <summary>
        /// Holds the filter-bar text as a plain field, so it is not kept across postbacks by
        /// ViewState.
        /// </summary>
        string _filtertext = "Clear";
        
        /// <summary>
        /// Controls changed event, while setting the control properties.
        /// </summary>
        internal bool IsPropertiesChanged = true;

        /// <summary>
        /// Occurs when the filter text changed.
        /// </summary>
        public event EventHandler<FilterTextChangedEventArgs> FilterTextChanged
        {
            add
            {
                // Handlers are stored under FilterTextKey in the shared Events list. Any code that
                // raises this event must look up that same key.
                Events.AddHandler(FilterTextKey, value);
            }
            remove
            {
                Events.RemoveHandler(FilterTextKey, value);
            }
        }

        /// <summary>
        /// Occurs when a drag-drop operation has made a selection of rows.
        /// </summary>
        public event EventHandler<GridDragDropEventArgs> OnRowsDropped
        {
            add
            {
                // Stored under DragDropKey. The event name reads like a raiser method, but this
                // member is an event and subscribers attach with +=.
                Events.AddHandler(DragDropKey, value);
            }
            remove
            {
                Events.RemoveHandler(DragDropKey, value);
            }
        }
        /// <summary>
        /// OnProcessClientEvent
        /// </summary>
        internal event EventHandler OnProcessClientEvent
        {
            add
            {
                // Internal-only event, stored under ProcessClientKey in the Events list.
                Events.AddHandler(ProcessClientKey, value);
            }
            remove
            {
                Events.RemoveHandler(ProcessClientKey, value);
            }
        }
        #region AutoFormats

        /// <summary>
        /// Holds one CSS class name for each preset visual style. The trailing comma is allowed by
        /// C# and adds no entry.
        /// </summary>
        internal List<string> AutoformatCSS = new List<string>()
        {
            "Syncfusion-Grid-Almond",
            "Syncfusion-Grid-Blend",
            "Syncfusion-Grid-Blueberry",
            "Syncfusion-Grid-Marble",
            "Syncfusion-Grid-Midnight",
            "Syncfusion-Grid-Monochrome",
            "Syncfusion-Grid-Office2007Black",
            "Syncfusion-Grid-Office2007Blue",
            "Syncfusion-Grid-Office2007Silver",
            "Syncfusion-Grid-Olive",
            "Syncfusion-Grid-Sandune",
            "Syncfusion-Grid-Turquoise",
            "Syncfusion-Grid-Vista",
            "Syncfusion-Grid-VS2010",
        };

        #endregion

        #region ASP.NET Pager Events

        /// <summary>
        /// Explicit interface events, so they are reachable only through an IPagingContainer
        /// reference. Each interface event uses its own key in the Events list.
        /// </summary>
        event EventHandler<GridPagerEventArgs> IPagingContainer.TotalRowCountAvailable { add { Events.AddHandler(EventTotalRowCountAvailable, value); } remove { Events.RemoveHandler(EventTotalRowCountAvailable, value); } }
        event EventHandler<GridPagerOnDemandDataSourceLoadArgs> IPagingContainer.OnDemandDataSourceLoad { add { Events.AddHandler(EventOnDemandDataSource, value); } remove { Events.RemoveHandler(EventOnDemandDataSource, value); } }
        event EventHandler<GridPagerOnDemandTotalRowCountArgs> IPagingContainer.OnDemandTotalRowCount { add { Events.AddHandler(EventOnDemandTotalRowCount, value); } remove { Events.RemoveHandler(EventOnDemandTotalRowCount, value); } }

        /// <summary>
        /// Uses a key separate from IPagingContainer.TotalRowCountAvailable, so subscribers through
        /// one interface are never raised by the other.
        /// </summary>
        event EventHandler<PageEventArgs> IPageableItemContainer.TotalRowCountAvailable { add { Events.AddHandler(EventPageableTotalRowCountAvailable, value); } remove { Events.RemoveHandler(EventPageableTotalRowCountAvailable, value); } }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the GridGroupingControl class.
        /// </summary>
        public GridGroupingControl()
        {
            // The serializer and the button-bar collection exist from construction onward, so
            // members reached before data binding do not see null.
            JSerializer = new JavaScriptSerializer();
            // Replaces the Color.Empty field initializers with white and gray button borders for
            // each new instance.
            brightBtnBorder = Color.FromKnownColor(KnownColor.White);
            darkBtnBorder = Color.FromKnownColor(KnownColor.Gray);
            buttonBars = new ButtonBarCollection(this);
            // Registers the grouping cell-object factory with the shared provider each time a grid
            // is constructed.
            GridFactoryProvider.Init(new GridGroupingCellObjectFactory());
        }

        #endregion

        #region Control Designer and Hosting Support

        /// <summary>
        /// Is the control hosted in a Web Form Designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InDesigner
        {
            // Reflects the DesignTime flag, so the value is true only while the control is hosted
            // in a page designer.
            get { return this.DesignTime; }
        }

        /// <summary>
        /// Gets or sets the designer that hosts the control.
        /// </summary>
        internal GridGroupingWebControlDesigner ControlDesigner
        {
            get { return designer; }
            set { designer = value; }
        }

        #endregion

        #region AutoFormat and Mode Properties

        /// <summary>
        /// Predefined set of colors, border styles, and other settings.
        /// </summary>
        [Category("Appearance")]
        [TypeConverter(typeof(AutoFormatAsStringConverter))]
        [DefaultValue("None")]
        [Description("Predefined set of colors, border styles, and other settings.")]
        [Browsable(true)]
        [Bindable(true)]
        public string AutoFormat
        {
            get
            {
                // A null or empty value in ViewState is reported as "None". This keeps the getter
                // in step with the DefaultValue attribute, so the designer does not persist the
                // property when nothing is chosen.
                string autoFormat = (string)ViewState["AutoFormat"];
                if (string.IsNullOrEmpty(autoFormat))
                    return "None";
                return autoFormat;
            }
            set { ViewState["AutoFormat"] = value; }
        }

        /// <summary>
        /// Callbacks are no longer supported.
        /// </summary>
        [Obsolete("Depreciated")]
        [DefaultValue("False")]
        [Browsable(true)]
        public bool EnableCallbacks { get; set; }

        /// <summary>
        /// Enabling AJAX mode will force GridGroupingControl to use AJAX prototype.
        /// </summary>
        [DefaultValue(false)]
        [Description("Enabling AJAX mode will force GridGroupingControl to use AJAX prototype")]
        [Bindable(true)]
        [Browsable(true)]
        public bool EnableAjaxMode
        {
            get
            {
                object enableAjaxMode = ViewState["EnableAjaxMode"];
                // A missing ViewState entry reads as false, which matches the DefaultValue(false)
                // attribute.
                return enableAjaxMode != null && (bool)enableAjaxMode;
            }
            set { ViewState["EnableAjaxMode"] = value; }
        }

        /// <summary>
        /// Gets the top level table of the rendered control.
        /// </summary>
        [Browsable(false)]
        public System.Web.UI.WebControls.Table TopLevelTable
        {
            // Returns the field as it stands. The value may be null before the control hierarchy
            // has been created.
            get { return topLevelTable; }
        }

        string[] IAutoFormat.AutoFormats
        {
            get { return OwnAutoFormatImpl.AutoFormats; }
        }

        bool IAutoFormat.HasItems
        {
            get { return true; }
        }

        internal GridAutoFormatImpl OwnAutoFormatImpl
        {
            get
            {
                // Created lazily on first access and then reused for the life of the control
                // instance.
                if (m_mafAutoFormatImpl == null)
                    m_mafAutoFormatImpl = new GridAutoFormatImpl(this);
                return m_mafAutoFormatImpl;
            }
        }

        internal bool UseAutoFormat
        {
            // Auto-formatting counts as active only when the chosen format resolves to a non-empty
            // CSS link. A format name with no stylesheet behaves as if no format were set.
            get { return OwnAutoFormatImpl.GetAutoFormatCSSLink(AutoFormat) != string.Empty; }
        }

        internal JScriptSerializer Scripter
        {
            get
            {
                // Created lazily and cached, so all callers share one serializer for each control
                // instance.
                if (scripter == null)
                    scripter = new JScriptSerializer();
                return scripter;
            }
        }

        internal Dictionary<string, string> SavedFilterText
        {
            get
            {
                // The dictionary is created on first read and stored straight into ViewState.
                // Changes made to the returned instance therefore travel with the page's view
                // state without a separate setter.
                object savedFilterText = ViewState["SavedFilterTextCell"];
                if (savedFilterText == null)
                {
                    savedFilterText = new Dictionary<string, string>();
                    ViewState["SavedFilterTextCell"] = savedFilterText;
                }
                // Anything else stored under this ViewState key would make this cast throw, so the
                // key must only ever hold a Dictionary<string, string>.
                return (Dictionary<string, string>)savedFilterText;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            // The control renders inside a div rather than the default span. This lets it hold
            // block-level table markup.
            get { return HtmlTextWriterTag.Div; }
        }

        private bool IsGrouped
        {
            get
            {
                // The grid counts as grouped whenever the top-level group has at least one child
                // group. With no groups the grid is a flat list.
                if (Table.TopLevelGroup.Groups.Count > 0)
                    return true;
                return false;
            }
        }

        #endregion

        #region Paging Container Properties

        bool IPagingContainer.IsPagingOnDemand
        {
            get
            {
                // A missing ViewState entry means paging on demand is off. The flag persists
                // across postbacks only through ViewState.
                object isPagingOnDemand = ViewState["IsPagingOnDemand"];
                if (isPagingOnDemand == null)
                    return false;
                return (bool)isPagingOnDemand;
            }
            set { ViewState["IsPagingOnDemand"] = value; }
        }

        int IPagingContainer.MaximumRows
        {
            // The pager's page length is the grid's PageSize, so the maximum row count and the
            // start index stay consistent.
            get { return PageSize; }
        }

        int IPagingContainer.StartRowIndex
        {
            // Pages are 1-based, so the first row of the current page is PageSize * (CurrentPage -
            // 1). For example, PageSize 20 on page 3 gives a start index of 40, and page 1 gives
            // 0. A CurrentPage of 0 would yield a negative index.
            get { return PageSize * (CurrentPage - 1); }
        }

        bool IPagingContainer.IsEditing
        {
            get { return IsEditing; }
        }

        int IPageableItemContainer.MaximumRows
        {
            get { return PageSize; }
        }

        int IPageableItemContainer.StartRowIndex
        {
            // Uses the same 1-based page arithmetic as IPagingContainer.StartRowIndex, so both
            // pager interfaces report the same first row for a page. For example, PageSize 10 on
            // page 5 gives 40.
            get { return PageSize * (CurrentPage - 1); }
        }

        #endregion

        #region Query Cover Range
        /// <summary>
        /// Lets you setup covered ranges (in other words merge cells).
        /// </summary>
        [Category("Look and Feel"), Description("Lets you setup covered ranges (in other words merge cells).")]
        public event GridTableQueryCoveredRangeEventHandler QueryCoveredRange
        {
            // Unlike most events in this class, these handlers go into a private delegate field
            // instead of the Events list. The field's owner calls it directly.
            add { queryCoveredRange += value; }
            remove { queryCoveredRange -= value; }
        }
        #endregion

        #region Group Drop Area
        /// <summary>
        /// Occurs when a group drop area is rendering.
        /// </summary>
        [Category("Table"), Description("Occurs when a group drop area is rendering.")]
        public event GroupDropAreaHandler OnRenderGroupDropArea
        {
            add { onRenderGroupDropArea += value; }
            remove { onRenderGroupDropArea -= value; }
        }
        
        /// <summary>
        /// Called when group drop area is rendering.
        /// </summary>
        /// <param name="e">GroupDropAreaHandlerArgs</param>
        protected virtual void OnRenderGroupArea(GroupDropAreaHandlerArgs e)
        {
            // Raising the event is skipped when no handler has been attached, so rendering
            // continues without one.
            if (onRenderGroupDropArea != null)
            {
                onRenderGroupDropArea(this, e);
            }
        }

        #endregion

        #region Page Size Properties and Action
        /// <summary>
        /// Occurs before the page size changes. Cancelable.
        /// </summary>
        [Category("User Action"), Description("Occurs before the page size changes. Cancelable.")]
        public event PageSizeEventHandler PageSizeChanging
        {
            add { Events.AddHandler(EventPageSizeChanging, value); }
            remove { Events.RemoveHandler(EventPageSizeChanging, value); }
        }
        /// <summary>
        /// Occurs after the page size changed.
        /// </summary>
        [Category("User Action"), Description("Occurs after the page size changed.")]
        internal event PageSizeChangedEventHandler PageSizeChanged
        {
            // Declared internal, so only code within this assembly can subscribe to the
            // after-change notification. The Changing event, by contrast, is public.
            add { Events.AddHandler(EventPageSizeChanged, value); }
            remove { Events.RemoveHandler(EventPageSizeChanged, value); }
        }

        #endregion

        #region RowDataBound Event

        /// <summary>
        /// Occurs when record is dataBinded.
        /// </summary>
        [Category("User Action")]
        [Description("Occurs when Data Is bound to a Row")]
        public event RowDataBoundEventHandler RowDataBound
        {
            add { Events.AddHandler(EventRowDataBound, value); }
            remove { Events.RemoveHandler(EventRowDataBound, value); }
        }

        #endregion

        #region Buttonbar Events

        /// <summary>
        /// Occurs when an ButtonBarRow is created within the grid control.
        /// </summary>
        [Category("Button Bars"), Description("Occurs when an ButtonBarRow is created within the grid control.")]
        public event BarEventHandler BarCreated { add { Events.AddHandler(EventBarCreated, value); } remove { Events.RemoveHandler(EventBarCreated, value); } }

        /// <summary>
        /// Occurs after a ButtonBarRow is data bound.
        /// </summary>
        [Category("Button Bars"), Description("Occurs after a ButtonBarRow is data bound.")]
        public event BarEventHandler BarDataBound { add { Events.AddHandler(EventBarDataBound, value); } remove { Events.RemoveHandler(EventBarDataBound, value); } }

        /// <summary>
        /// Occurs when the user clicked on a bar button.
        /// </summary>
        [Category("Button Bars"), Description("Occurs when the user clicked on a bar button.")]
        public event BarButtonItemClickEventHandler BarButtonItemClicked { add { Events.AddHandler(EventBarButtonItemClicked, value); } remove { Events.RemoveHandler(EventBarButtonItemClicked, value); } }

        #endregion

        #region TemplateCommand Event

        /// <summary>
        /// Occurs when a button is clicked in a template within the grid control.
        /// </summary>
        [Category("Template Action"), Description("Occurs when a button is clicked in a template within the grid control.")]
        public event TemplateCommandEventHandler TemplateCommand
        {
            add { Events.AddHandler(EventTemplateCommand, value); }
            remove { Events.RemoveHandler(EventTemplateCommand, value); }
        }

        #endregion

        #region Rendering Events

        #region QueryCellStyleInfo

        /// <summary>
        /// Occurs for each cell before it gets rendered. Good place to customize the contents of the cell.
        /// </summary>
        [Category("Data"), Description("Occurs for each cell before it gets rendered. Good place to customize the contents of the cell.")]
        public event GridTableCellStyleInfoEventHandler QueryCellStyleInfo
        {
            // Raised once for each rendered cell, so handlers here run on every render of every
            // visible cell.
            add { queryCellStyleInfo += value; }
            remove { queryCellStyleInfo -= value; }
        }
        
        #endregion

        #region QueryCellInfo
        
        /// <summary>
        /// Occurs each time the GridStyleInfo.Text is called to get the string that represents the underlying cell's value.
        /// </summary>
        [Category("Data"),
        Description("Occurs each time the GridStyleInfo.Text is called to get the string that represents the underlying cell's value")]
        public event GridCellTextEventHandler QueryCellText
        {
            // The get and set text events each use their own delegate field, so a handler attached
            // to one is not raised for the other.
            add { queryCellText += value; }
            remove { queryCellText -= value; }
        }

        /// <summary>
        /// Occurs each time the GridStyleInfo.Text is called to set the raw string that represents the underlying cell's value.
        /// </summary>
        [Category("Data"),
        Description("Occurs each time the GridStyleInfo.Text is called to set the raw string that represents the underlying cell's value.")]
        public event GridCellTextEventHandler SaveCellText
        {
            add { saveCellText += value; }
            remove { saveCellText -= value; }
        }


        #endregion

        #region QueryCellFormat

        /// <summary>
        /// Occurs each time the GridStyleInfo.Text is called to get the string that represents the underlying cell's value
        /// </summary>
        [Category("Data"),
        Description("Occurs each time the GridStyleInfo.Text is called to get the string that represents the underlying cell's value")]
        public event GridCellTextEventHandler QueryCellFormattedText
        {
            add { queryCellFormattedText += value; }
            remove { queryCellFormattedText -= value; }
        }

        /// <summary>
        /// Occurs each time the GridStyleInfo.FormattedText is called to set the raw string that represents the underlying cell's value.
        /// </summary>
        [Category("Data"),
        Description("Occurs each time the GridStyleInfo.FormattedText is called to set the raw string that represents the underlying cell's value.")]
        public event GridCellTextEventHandler SaveCellFormattedText
        {
            add { saveCellFormattedText += value; }
            remove { saveCellFormattedText -= value; }
        }


        #endregion

        /// <summary>
        /// Handle this event to provide support for parsing the formatted string and convert it into the the underlying cell's value.
        /// </summary>
        [Category("Data"),
        Description("Handle this event to provide support for parsing the formatted string and convert it into the the underlying cell's value.")]
        public event GridCellTextEventHandler ParseCommonFormats
        {
            add { parseCommonFormats += value; }
            remove { parseCommonFormats -= value; }
        }

        #endregion

        #region BeforeRender Event

        /// <summary>
        /// Occurs after Control hierarchy is created, but before rendering.
        /// </summary>
        [Category("Look and Feel"), Description("Occurs after Control hierarchy is created, but before rendering.")]
        public event BeforeRenderEventHandler BeforeRender
        {
            add { beforeRender += value; }
            remove { beforeRender -= value; }
        }

        #endregion

        #region Event PreRecreateControls and PostRecreateControls

        /// <summary>
        /// Occurs before the table recreates its Panes and Controls.
        /// </summary>
        public event RecreateControlsEventHandler PreRecreateControls
        {
            add { preRecreateControls += value; }
            remove { preRecreateControls -= value; }
        }
        
        /// <summary>
        /// Occurs after the table recreates its Panes and Controls.
        /// </summary>
        public event RecreateControlsEventHandler PostRecreateControls
        {
            add { postRecreateControls += value; }
            remove { postRecreateControls -= value; }
        }

        #endregion

        #region Event QueryFilterBarChoices

        /// <summary>
        /// Occurs when the QueryFilterBarChoices event is raised.
        /// </summary>
        public event GridQueryFilterBarChoicesEventHandler QueryFilterBarChoices
        {
            add { queryFilterBarChoices += value; }
            remove { queryFilterBarChoices -= value; }
        }

        #endregion
    }
}
