namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    #region Using_Directives
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Design;
    using System.Data;
    using System.Data.SqlClient;
    using System.Reflection;
    using System.Resources;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Xml.Serialization;

    using Syncfusion.Grouping;
    using Syncfusion.Styles;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;
    #endregion

    #region GridGroupingControl

    #region GridGroupingControl - Introduction

    public partial class GridGroupingControl :  DataBoundControl, Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, Syncfusion.Grouping.ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        /// <summary>
        /// Specifies the client side function to call, when cell is clicked in the ExcelEditMode.
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies the client side function to call, when cell is clicked in the ExcelEditMode.")]
        [Category("Behavior")]
        public string ClientSideOnCellValidate
        {
            get
            {
                return m_sClientSideOnCellValidate;
            }
            set
            {
                if (m_sClientSideOnCellValidate != value)
                {
                    m_sClientSideOnCellValidate = value;
                }
            }
        }

        /// <summary>
        /// Fires when Ajax action begins.
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies the client side function to call,  when json action begin.")]
        [Category("Behavior")]
        public string AjaxOnActionBegin
        {
            get
            {
                return m_sAjaxOnActionBegin;
            }
            set
            {
                if (m_sAjaxOnActionBegin != value)
                {
                    m_sAjaxOnActionBegin = value;
                }
            }
        }

        /// <summary>
        /// Fires when Ajax action fails.
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies the client side function to call, , when json action fails")]
        [Category("Behavior")]
        public string AjaxOnActionFailure
        {
            get
            {
                return m_sAjaxOnActionFailure;
            }
            set
            {
                if (m_sAjaxOnActionFailure != value)
                {
                    m_sAjaxOnActionFailure = value;
                }
            }
        }

        /// <summary>
        /// Fires when Ajax action completes
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies the client side function to call, when json action complete")]
        [Category("Behavior")]
        public string AjaxOnActionComplete
        {
            get
            {
                return m_sAjaxOnActionComplete;
            }
            set
            {
                if (m_sAjaxOnActionComplete != value)
                {
                    m_sAjaxOnActionComplete = value;
                }
            }
        }

        /// <summary>
        /// Fires when each cell is rendered
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies the client side function to call on rendering each cell\t.")]
        [Category("Behavior")]
        public string JsonQueryCellInfo
        {
            get
            {
                return m_sJsonQueryCellInfo;
            }
            set
            {
                if (m_sJsonQueryCellInfo != value)
                {
                    m_sJsonQueryCellInfo = value;
                }
            }
        }

        /// <summary>
        /// Fires when grid rows are databound.
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Browsable(true)]
        [Description("Specifies the client side function to call on Row Data Bound")]
        [Category("Behavior")]
        public string JsonRowDataBound
        {
            get
            {
                return m_sJsonRowDataBound;
            }
            set
            {
                if (m_sJsonRowDataBound != value)
                {
                    m_sJsonRowDataBound = value;
                }
            }
        }
        /// <summary>
        /// To get a bool value indicates whether the initializing is in progress.
        /// </summary>
        [Browsable(false)]
        public bool IsInitializing
        {
            get
            {
                return m_bIsInitializing;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if a "Loading..." text and image 
        /// should be shown on disabled element when the callback is being processed.
        /// </summary>
        [Obsolete("Depreciated")]
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether a \"Loading...\" text and image should be shown on disabled element when the callback is being processed.")]
        public bool ShowLoadingIndicatorOnCallback { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether first record must be selected automatically, when the page loads.
        /// </summary>
        /// <value>true if EnsureSelection; otherwise, false.</value>
        /// <remarks>
        /// Default value is true. If set to true, when the page loads first record will be selected.
        /// </remarks>
        /// <example><code>NorthwindGrid.EnsureSelection = false;</code></example>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether first record must be selected automatically, when the page loads.")]        
        public bool EnsureSelection
        {
            get
            {
                return m_bEnsureSelection;
            }
            set
            {
                m_bEnsureSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid must clear the selection(i.e., clears the selection if the user clicked in an empty area of the grid.
        /// </summary>
        /// <value>true if ClearScript; otherwise, false.</value>
        /// <remarks>
        /// If the ClearScript is true, if the user clicks in any empty area of the grid, the selected record will be cleared.
        /// </remarks>
        /// <example><code>NorthwindGrid.ClearScript = true;</code></example>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether the selected record must remain as selected.")]
        public bool ClearScript
        {
            get
            {
                // An absent entry means false. The setter stores false explicitly instead of
                // removing the key.
                object val = ViewState["ClearScript"];
                if (val == null)
                {
                    return false;
                }
                return (bool)val;
            }
            set
            {
                if (value)
                    ViewState["ClearScript"] = value;
                else
                    ViewState["ClearScript"] = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether while navigating pages the grid row height will be maintained.
        /// </summary>
        /// <value>true if MaintainRowHeight; otherwise, false.</value>
        /// <remarks>
        /// If the MaintainRowHeight is true, while navigating pages the grid row height will be maintained. 
        /// Otherwise, the rows height will be changed.
        /// </remarks>
        /// <example><code>NorthwindGrid.MaintainRowHeight = true;</code></example>
        [Category("Behavior")]
        [Description("Indicates whether to maintain the grid row height while navigating pages.")]
        [DefaultValue(true)]
        public bool MaintainRowHeight
        {
            get
            {
                return m_bMaintainRowHeight;
            }
            set
            {
                m_bMaintainRowHeight = value;
            }
        }

        ///<summary>
        /// Gets or sets the client side JavaScript code evaluated
        /// before a postback occurs.
        ///</summary>
        [DefaultValue("")]      
        [Description("User script that perform validation")]
        public string BeforePostback
        {
            get
            {
                if (ViewState["BeforePostback"] == null)
                    return string.Empty;
                return (string)ViewState["BeforePostback"];
            }
            set
            {
                ViewState["BeforePostback"] = value;
            }
        }

       
        /// <summary>
        /// Indicates the number of rows that are to be frozen on top the grid while scrolling is enabled.
        /// </summary>
        /// <remarks>
        /// <example><code>
        /// //Freeze 3 rows of the grid
        /// NorthwindGrid.FrozenRows = 3;
        /// </code></example>
        /// <seealso cref="FrozenColumns"/>
        /// </remarks>
        [Category("Layout")]
        [DefaultValue(0)]
        [Description("Specifies the number of rows that are to be frozen on top the grid while scrolling is enabled.")]
        public int FrozenRows
        {
            get
            {
                object val = ViewState["FrozenRows"];
                // An absent entry means 0. The setter never stores 0 or a negative value.
                if (val == null) return 0;
                return (int)val;
            }
            set
            {
                // Negative counts are clamped to 0. A value of 0 removes the key, so ViewState
                // carries only non-zero counts. For example, -2 becomes 0 and leaves no entry.
                if (value < 0)
                    value = 0;
                if (value != 0)
                {
                    ViewState["FrozenRows"] = value;
                }
                else
                {
                    ViewState.Remove("FrozenRows");
                }
            }
        }


        /// <summary>
        /// Indicates the number of columns that are to be frozen to the left of the grid while scrolling is enabled.
        /// </summary>
        /// <remarks>
        /// <example><code>
        /// //Freeze 1 column from the left of the grid.
        /// NorthwindGrid.FrozenColumns = 1;
        /// </code></example>
        /// <seealso cref="FrozenRows"/>
        /// </remarks>
        [DefaultValue(0)]
        [Description("Specifies the number of columns that are to be frozen to the left of the grid while scrolling is enabled.")]
        [Category("Layout")]
        public int FrozenColumns
        {
            get
            {
                object val = ViewState["FrozenColumns"];
                if (val == null) return 0;
                return (int)val;
            }
            set
            {
                // The rule is the same as FrozenRows: negatives are clamped to 0, and 0 removes
                // the key.
                if (value < 0)
                    value = 0;
                if (value != 0)
                {
                    ViewState["FrozenColumns"] = value;
                }
                else
                    ViewState.Remove("FrozenColumns");
            }
        }

        /// <summary>
        /// Holds the row treated as current by this control. The setter below decides when a new
        /// row may replace it.
        /// </summary>
        internal GridRow CurrentRow
        {
            get
            {
                return _currentRow;
            }
            set
            {
                // When both the old and new rows are non-null, the new row replaces the old one
                // only if it points at a different record, or if the old row has no record. A new
                // row object for the same record leaves the existing row in place. Assigning null,
                // or assigning to an empty slot, always replaces.
                if (_currentRow != value)
                {
                    if (value != null && _currentRow != null)
                    {
                        // CurrentRow here reads back _currentRow, so the second test checks
                        // whether the stored row has no record.
                        if ((_currentRow.Record != null && _currentRow.Record != value.Record) || CurrentRow.Record == null)
                        {
                            _currentRow = value;
                        }
                    }
                    else
                        _currentRow = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pressing the Enter key while editing should be 
        /// prevented from passing through to the client.
        /// </summary>
        /// <remarks>
        /// <p>By default, when a grid is editing and the user presses the <b>Enter key</b>, 
        /// the edited value is saved and the editing ends.</p>
        /// <p>By setting  the <i>PreventEnterKeyInEditMode</i> = <b>true</b>, you cause the grid to ignore the 
        /// Enter Key when the current cell is in the editing state. The Enter key will  be passed to the client 
        /// and processed there.
        /// </p>
        /// <p>
        /// In some scenarios, this will need that the <b>BeforePostback</b> property will hold a client 
        /// script to handle the Enter key scenario.
        /// </p>
        /// <p>For example, This script will prevent the grid from giving up editing when the Enter key is pressed.
        /// <example>
        /// <code>
        ///   function ValidateTextBox(o)
        ///   {
        ///   if( event.keyCode==13 || event.keyCode==32 || event.keyCode==27)
        ///   {
        ///   //suppress posting the document if the  grid cell editing was ended. 
        ///   Set_grdOrder_EndEditing(false);
        ///   e.cancel = true;  
        ///   }
        ///   }
        /// </code>
        /// </example>
        /// </p>
        /// <p>
        /// The code will also clean the script to avoid an Enter key error on the next page load.
        /// </p>
        /// </remarks>
        [Category("Behavior")]
        [Description("Specifies if the grid should let the Enter key pass through while in edit mode.")]
        [DefaultValue(false)]
        public bool PreventEnterKeyInEditMode
        {
            get
            {
                // An absent entry means false. Only true is stored, so ViewState stays small in
                // the common case.
                object val = ViewState["PrevEnterKey"];
                if (val == null) return false;
                return (bool)val;
            }
            set
            {
                if (value)
                    ViewState["PrevEnterKey"] = value;
                else
                    ViewState.Remove("PrevEnterKey");
            }
        }

        /// <summary>
        /// Gets or sets the table layout mode for the grid.
        /// </summary>
        /// <remarks>
        /// <p>
        /// This property indicates if the grid sets the resulting HTML table in fixed layout mode or not.
        /// </p>
        /// <p>
        /// While in fixed layout mode, the HTML table uses an improved layout algorithm that allows the browser to
        /// determine the content of the cells by reading the first row of the table only.
        /// Also, in fixed layout mode, we cannot specify the width of the columns. This is because we
        /// perform most calculations on the client.
        /// </p>
        /// <p>
        /// The LayoutMode enumeration has three possible values as follows:
        /// </p>
        /// <ul>
        /// <li><strong>TableLayoutMode.Auto</strong> --  the grid render mode is
        /// based on the property settings. (Default value).
        /// </li>
        /// <li><strong>TableLayoutMode.FixedContent</strong> -- The 
        /// resulting table is set to fixed layout mode.</li>
        /// <li><strong>TableLayoutMode.DynamicContent</strong> -- The resulting table 
        /// renders the content on the server, avoiding the client-side calculations.</li>
        /// </ul>
        /// <p>
        /// If you want to improve the performance of the page, try setting the LayoutMode to FixedContent.
        /// If you want to get the perfect cell auto-sizing by browser support, try setting this property to
        /// <strong>TableLayoutMode.DynamicContent</strong>.
        /// </p>
        /// <p>
        /// We recommend that you use TableLayoutMode.Auto because this lets the control determine the best
        /// layout mode based on the property settings.
        /// </p>
        /// </remarks>
        /// <seealso cref="TableLayoutMode"/>
        /// <example>
        /// <code>
        /// NorthwindGrid.TableLayoutMode = TableLayoutMode.DynamicContent;
        /// </code>
        /// </example>
        [DefaultValue(TableLayoutMode.Auto)]
        [Category("Layout")]
        [Description("Specifies the html table layout mode to follow while rendering.")]
        public TableLayoutMode TableLayoutMode
        {
            get
            {
                object val = ViewState["TableLayoutMode"];
                // Null in ViewState stands for Auto. The setter writes null for Auto, so only
                // other modes are stored.
                if (val == null) return TableLayoutMode.Auto;
                return (TableLayoutMode)val;
            }
            set
            {
                if (value != TableLayoutMode.Auto)
                {
                    ViewState["TableLayoutMode"] = value;
                }
                else
                    ViewState["TableLayoutMode"] = null;
            }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Description("Specifies the warning message that will be shown in a message box when the page is downloaded.")]  
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        /// <summary>
        /// Gets or sets the warning message will be shown when the page is loaded.
        /// </summary>
        /// <remarks>
        /// The grid displays this message on a message box at run time when the page is downloaded.
        /// <p>
        /// You can use this message to stop the number of users of the application.
        /// </p>
        /// <example><code>NorthwindGrid.WarningMessage="No of users limited to 10";</code></example>
        /// </remarks>
        public string WarningMessage
        {
            get { return warningMessage; }
            set { warningMessage = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the Product Version Information at the time this control was dropped 
        /// on a form.
        /// </summary>
        /// <remarks>
        /// You can use this property to user license management. The version information is automatically filled in at
        /// design-time when the control is dropped on a form.
        /// <p>
        /// You can check this value at runtime to find out if the control was initially distributed with a valid
        /// license installed on a developer machine. Even if the property is not set, with the exception of the evaluation
        /// build, the control still works. Normally you won't use this property at all in your application.
        /// </p>
        /// </remarks>
        [Category("Grouping Control")]		
        [Browsable(false)]
        [Description("Product Version Information at the time this control was dropped on a form.")]
        [DefaultValue("")]        
        public string VersionInfo
        {
            get { return versionInfo; }
            set { versionInfo = value; }
        }

        internal string ProductVersion
        {
            get { return typeof(GridGroupingControl).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>
        /// Gets or sets the header area background color.
        /// </summary>
        /// <remarks>
        /// <p>
        /// Use this property to specify the background color of the area that is free for dragging columns 
        /// for grouping. This area is above the column headers.
        /// </p>
        /// <p>
        /// The default property value is <strong>control dark</strong>.
        /// The property is of type <strong>System.Drawing.Color</strong>.
        /// </p>
        /// <p>
        /// The drag area is where you drag the column header into when grouping is enabled (AllowGrouping = true). 
        /// Once you have something grouped, it will be removed from the drag area and show above the columns. 
        /// It looks gray by default but that is the original design (we just followed outlook presentation/design).
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        ///  using System.Drawing;
        ///  
        ///  class MyClass
        ///  {
        ///     void SetColor(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //Set the color of the drop area above the grid columns as yellow
        ///         NorthwindGrid.GroupDropAreaBackColor=Color.Yellow;
        ///     }
        ///  }
        /// </code>
        /// </example>
        /// <seealso cref="GroupDropAreaCssClass"/>
        [Category("Appearance")]
        [Obsolete("This class is obsolete; use class GroupDropAreaCSSClass instead")]
        [DefaultValue(typeof(Color), "ControlDark")]
        [Browsable(false)]
        [Description("Gets or sets the Group drop area's back color. This property is obsolete, use GroupDropAreaCssClass instead.")]
        [Bindable(true)]
        public Color GroupDropAreaBackColor
        {
            get
            {
                return GetGroupDropAreaBackColor();
            }
            set
            {
                // Only the known colour ControlDark counts as the default and is stored as null. A
                // colour built from the same RGB value is not a known colour, so it is still
                // stored.
                if (!(value.IsKnownColor && value.ToKnownColor() == KnownColor.ControlDark))
                {
                    ViewState["GroupDropAreaBackColor"] = value;
                }
                else
                    ViewState["GroupDropAreaBackColor"] = null;

            }
        }

        private Color GetGroupDropAreaBackColor()
        {
            // Null in ViewState stands for ControlDark.
            object val = ViewState["GroupDropAreaBackColor"];
            if (val == null) return Color.FromKnownColor(KnownColor.ControlDark);
            return (Color)val;
        }

        /// <summary>
        /// Indicates the number of buttons to show inside the ButtonBarItemType.PageIndexes type bar item.
        /// </summary> 
        /// <remarks>
        /// The default property value is 10 (DefaultPageIndexButtonCount).
        /// <p>
        /// This value must be a positive integer number value.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        /// 
        ///  class MyClass
        ///  {
        ///     void SetRows(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //Allow the pager to show 5 page buttons out of 30 pages
        ///         NorthwindGrid.PagerButtonCount=5;
        ///     }
        ///  }
        /// </code>
        /// </example>
        [DefaultValue(10)]
        [Category("Layout")]
        [Bindable(true)]
        [Description("Specifies the number of buttons displayed within the ButtonBarItemType.PageIndexes type bar item. Default is 10")]
        public int PageIndexButtonCount
        {
            get
            {
                object val = ViewState["PgIndBtnCount"];
                // An absent entry means 10. The setter stores null for 10, so the getter's
                // fallback and the setter's default must stay equal.
                if (val == null) return 10;
                return (int)val;
            }
            set
            {
                // Values below 1 are clamped to 1. For example, 0 or -5 becomes 1, and only counts
                // other than 10 are stored.
                if (value < 1)
                    value = 1;
                if (value != 10)
                {
                    ViewState["PgIndBtnCount"] = value;                    
                }
                else
                    ViewState["PgIndBtnCount"] = null;

            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether grouping buttons are displayed within column headers.
        /// </summary>
        /// <remarks>
        /// When this property is true, the user can use the "group by" buttons to create and remove groups
        /// without dragging columns between the <b>headers area</b> and <b>group-by area</b>.
        /// <p>
        /// The default property value is <strong>false</strong>.
        /// </p>
        /// <p>If the grouping is disabled (AllowGrouping = false) the group drop area will not be shown, even if the ShowHeaderGroupingIndicators is true.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        /// 
        ///  class MyClass
        ///  {
        ///     void EnableButtons(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //Enable group buttons in header area
        ///         NorthwindGrid.ShowHeaderGroupingIndicators = true;
        ///     }
        ///  }
        ///
        /// </code>
        /// </example>
        [Category("Appearance")]
        [Description("Specifies a value indicating whether grouping buttons are displayed within column headers.")]
        [DefaultValue(false)]
        public bool ShowHeaderGroupingIndicators
        {
            get
            {
                // Passed straight through to Options, so no separate state is kept here.
                return Options.ShowHeaderGroupingIndicators;
            }
            set
            {
                Options.ShowHeaderGroupingIndicators = value;
            }
        }




        /// <summary>
        /// Gets or sets the amount of space between the contents of the cell and the cell's border.
        /// </summary>
        /// <remarks>
        /// To set grid specific cell padding use <see cref="TableOptions.CellPadding"/>
        /// </remarks>
        [DefaultValue(0)]
        [Description("Gets or sets the amount of space between the contents of the cell and the cell's border.")]
        [Bindable(true)]
        [Category("Layout")]
        public virtual int CellPadding
        {
            get
            {
                // Reading does not create the control style. While none exists yet, the value
                // reads as 0.
                if (!ControlStyleCreated)
                {
                    return 0;
                }
                return ((TableStyle)ControlStyle).CellPadding;
            }
            set
            {
                ((TableStyle)ControlStyle).CellPadding = value;
            }
        }

        /// <summary>
        /// Gets or sets the distance between table cells.
        /// </summary>
        /// <remarks>
        /// To set grid specific cell spacing use  <see cref="TableOptions.CellSpacing"/>
        /// </remarks>
        [Bindable(true)]
        [Description("Gets or sets the distance between table cells.")]
        [Category("Layout")]
        [DefaultValue(0)]
        public virtual int CellSpacing
        {
            get
            {
                // Reading does not create the control style. While none exists yet, the value
                // reads as 0.
                if (!ControlStyleCreated)
                {
                    return 0;
                }
                return ((TableStyle)ControlStyle).CellSpacing;
            }
            set
            {
                ((TableStyle)ControlStyle).CellSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the border between the cells of the table control 
        /// is displayed.
        /// </summary>
        /// <remarks>
        /// To set specific grid lines, set  the <see cref="TableOptions.GridLines"/>.
        /// </remarks>
        [Category("Appearance")]
        [DefaultValue(GridLines.Both)]
        [Description("Gets or sets a value that specifies whether the border between the cells of the table control is displayed.")]
        [Bindable(true)]
        public virtual GridLines GridLines
        {
            get
            {
                // Reading does not create the control style. While none exists yet, the value
                // reads as None.
                if (!ControlStyleCreated)
                {
                    return GridLines.None;
                }
                return ((TableStyle)ControlStyle).GridLines;
            }
            set
            {
                ((TableStyle)ControlStyle).GridLines = value;
            }
        }

        /// <summary>
        /// Specifies whether the row and cell borders of the grid control are drawn separately or collapsed
        /// as in standard HTML.
        /// </summary>
        /// <remarks>
        /// You can set this property to <see cref="BorderCollapse.Collapse"/> and <see cref="BorderCollapse.Separate"/>.
        /// </remarks>
        [DefaultValue(BorderCollapse.Collapse)]
        [Category("Appearance")]
        [Description("Specifies whether the row and cell borders of the grid control are joined togather or detached as in standard HTML.")]
        [Bindable(true)]
        public virtual BorderCollapse BorderCollapse
        {
            get
            {
                // An absent entry means Collapse. The setter stores null for Collapse, so only
                // Separate is kept.
                object val = ViewState["BorderCollapse"];
                if (val == null) return BorderCollapse.Collapse;
                return (BorderCollapse)val;
            }
            set
            {
                if (value != BorderCollapse.Collapse)
                {
                    ViewState["BorderCollapse"] = value;
                }
                else
                    ViewState["BorderCollapse"] = null;
            }
        }

        /// <summary>
        /// Gets or sets the url of the image to be used as background for the grid.
        /// </summary>
        /// <remarks>
        /// The image will be applied to table of the grid itself. The image will be clipped to the client area
        /// of the seleted row and will not affect the scrollbar and the header rows of the grid.
        /// </remarks>
        [DefaultValue("")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Gets or sets the URL of an image to display in the background of the control.")]
        [Bindable(true)]
        [Category("Appearance")]
        public virtual string BackImageUrl
        {
            get
            {
                // Reading does not create the control style. While none exists yet, the value
                // reads as an empty string.
                if (!ControlStyleCreated)
                {
                    return "";
                }
                return ((TableStyle)ControlStyle).BackImageUrl;
            }
            set
            {
                ((TableStyle)ControlStyle).BackImageUrl = value;
            }
        }

        /// <summary>
        /// Gets or sets the border color of buttons in a Bar.
        /// </summary>
        /// <remarks>
        /// This property is only applicable when one or more ButtonBarItem objects are contained within the Bars.
        /// </remarks>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "ControlDark")]
        [Description("Specifies the border color of buttons displayed within Bars.")]
        [Bindable(true)]
        public Color BarButtonBorderColor
        {
            get
            {
                // An absent entry means ControlDark. The setter stores null only for the known
                // colour ControlDark.
                object val = ViewState["BarButtonBorderColor"];
                if (val == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)val;
            }
            set
            {
                if (!(value.IsKnownColor &&
                    value.ToKnownColor() == KnownColor.ControlDark))
                {
                    ViewState["BarButtonBorderColor"] = value;
                }
                else
                    ViewState["BarButtonBorderColor"] = null;
            }
        }


        /// <summary>
        /// Gets or sets the background color of hot-tracked buttons in a Bar.
        /// </summary>
        /// <remarks>
        /// This property is only applicable when one or more <see cref="ButtonBarItem"/> objects are 
        /// contained within the Bars.
        /// </remarks>
        [Category("Appearance")]
        [Bindable(true)]
        [Description("Specifies the background color of hot-tracked buttons in a Bar.")]
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color BarButtonHotTrackBackColor
        {
            get
            {
                // An absent entry means ControlDark. The setter stores null only for the known
                // colour ControlDark.
                object val = ViewState["BarButtonHotTrackBackColor"];
                if (val == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)val;
            }
            set
            {
                if (!(value.IsKnownColor &&
                    value.ToKnownColor() == KnownColor.ControlDark))
                {
                    ViewState["BarButtonHotTrackBackColor"] = value;
                }
                else
                    ViewState["BarButtonHotTrackBackColor"] = null;
            }
        }




        #endregion

        #region GridGroupingControl - Public Grid Engine Properties

        //Grouping100: Engine property for GridGrouping
        /// <summary>
        /// Gets or sets the GridEngine instance that the
        /// GridGroupingControl displays and manipulates.
        /// </summary>
        /// <remarks>
        /// <p>
        /// You would rarely need to set this property. The default Engine
        /// instance will be sufficient for almost all cases.
        /// </p>
        /// <p>
        /// The Engine provides the properties, methods and events
        /// to control the GridGroupingControl</p>
        /// <p>
        /// You can construct your GridEngine via code. Once set, the 
        /// GridGroupingControl will display the instance that is set in the 
        /// Engine property.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        /// class MyClass
        /// {
        ///     void SetEngine(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //Apply a summary column
        ///         NorthwindGrid.Engine.TableDescriptor.SummaryColumns.Add(new GridSummaryColumn());
        ///     }
        ///}
        /// </code>
        /// <para>
        /// The example above applied a summary column option. The example is not complete,
        /// if you want to try the code, use the "Learning Lesson 1" walk through document
        /// to create a project first then try the code above.
        /// </para>
        /// </example>
        /// <seealso cref="GridEngine"/>
        /// <seealso cref="TableDescriptor"/>
        /// <seealso cref="GridTableDescriptor"/>
        /// <seealso cref="GridData_and_DataSource"/>
        [Browsable(false)]
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEngine Engine
        {
            get
            {
                // The engine is created on first access. Handlers of OnCreateEngine can supply the
                // instance through the event args. The steps run in this order: initialise, link
                // to this control, then attach the update helper. Code that runs later relies on
                // Table.CurrentRecordManager having an UpdateHelper.
                if (engine == null)
                {
                    CreateEngineEventArgs eventArgs = new CreateEngineEventArgs();
                    OnCreateEngine(eventArgs);
                    engine = eventArgs.GridEngine;
                    InitEngine(engine);
                    engine.SetParentControl(this);
                    engine.Table.CurrentRecordManager.UpdateHelper = new UpdateHelper(this);
                }

                return engine;
            }
            set
            {
                // The setter does not swap the instance. It copies the given engine's settings
                // into the existing engine, creating that engine first if needed. References
                // already handed out stay valid.
                Engine.InitializeFrom(value);
            }
        }

        //Grid100: overloaded to call the color property in GridGroupingControl
        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                // Only a real change is stored. The engine is then relinked to this control so it
                // picks up the new colour.
                if (value != base.ForeColor)
                {
                    base.ForeColor = value;
                    Engine.SetParentControl(this);
                }
            }
        }

        //Grid100: overloaded to call the color property in GridGroupingControl
        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The same rule as ForeColor applies: only a changed colour is stored, and the
                // engine is then relinked to this control.
                if (value != base.BackColor)
                {
                    base.BackColor = value;
                    Engine.SetParentControl(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the cascading style sheet (CSS) class rendered by the Web server control on the client.
        /// </summary>
        /// <remarks>
        /// <p>
        /// The CssClass property specifies the non-global CSS class defined in the user cascading style style 
        /// sheet file to use for this Web server control. At render time, the Web server control will render 
        /// out this affected CSS style class name as the value for the class attribute.
        /// </p>
        /// </remarks>
        /// <example>
        /// <para>
        /// The non-global CSS class may be defined as follows in the user CSS stylesheet file:
        /// </para>
        /// <code>
        /// .myGridTableStyle
        /// {
        /// background-color: #DCDCDC;
        /// }
        /// </code>
        /// <para> You can set this property via code:</para>
        /// <code>
        /// NorthwindGrid.CssClass = "myGridTableStyle";
        /// </code>
        /// </example>
        public override string CssClass
        {
            get
            {
                // The precedence is AJAX mode first, then the auto format, then the plain
                // CssClass. In AJAX mode the class comes from the AutoformatCSS table, indexed by
                // the AjaxAutoformat enum value.
                if (EnableAjaxMode)
                {
                    return AutoformatCSS[(int)AjaxAutoformat];
                }
                if (UseAutoFormat)
                {
                    GridAutoFormatSettingBase autoFormat = OwnAutoFormatImpl.GetCurrentAutoFormat();
                    return autoFormat.BaseCssClass;
                }
                return base.CssClass;
            }

            set
            {
                // While an auto format is active, the assigned value is ignored. The auto format's
                // base class is stored in its place.
                if (UseAutoFormat)
                {
                    GridAutoFormatSettingBase autoFormat = OwnAutoFormatImpl.GetCurrentAutoFormat();
                    base.CssClass = autoFormat.BaseCssClass;
                }
                else
                    base.CssClass = value;
            }
        }

        /// <summary>
        /// Gets the Table used for a majority of the user interface as bound by the data specified
        /// by the DataSource property and any additional table descriptor set by the user.
        /// </summary>
        /// <remarks>
        /// <p>
        /// The Table Property provides access to the Table ( of type <i>GridTable</i>) and
        /// the children of the table that this control will be displaying.
        /// </p>
        /// <p>
        /// While you cannot <i>replace</i> the <b>Table</b>, you can query its properties and
        /// call its methods to manipulate and query data (if you like).
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        /// using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        /// class MyClass
        /// {
        /// 	public MyClass()
        /// 	{
        /// 		NorthwindGrid.Table.ApplySort("CompanyName");
        /// 	}
        /// };
        /// </code>
        /// </example>
        /// <example>
        /// <para>
        /// Below you can find an example of a string format. This sting format
        /// will show two columns; namely CompanyName and expanded Table Orders
        /// with the following column headers; ConsumerName and Orders.
        /// </para>
        /// <para>
        /// The Caption row will also have a row spanning the first row.
        /// </para>
        /// <para>
        /// If Customers.Orders.ShipCity is <b>London</b>, its value
        /// will appear bold.
        /// </para>
        /// </example>
        /// <code>
        /// NorthwindGrid.TableDescriptor.VisibleColumns="11;0[CompanyName=ConsumerName,1,1{Orders};Orders,?bold=true{[ShipCity]='London'}]";
        /// </code>
        /// <para>
        /// The Table property also gives you give you full control of expanding, collapsing,
        /// deleting, searching records. The full list can be found in <see cref="GridTable"/>
        /// </para>
        /// <para>
        /// The purpose of the Engine and the GridGroupingControl is to automate traversing the table on the user's behalf. Normally you
        /// don't need to interact with the Table object too much. The GridEngine and GridGroupingControl do that automatically for you.
        /// </para>
        /// <para>
        /// Normally you use the GridEngine and the GridGroupingControl to set up the UI and selection, but after that, you always use
        /// the Table directly to display and work with the live data.</para>
        /// </example>
        /// <seealso cref="GridTableDescriptor"/>
        /// <seealso cref="TableDescriptor"/>
        /// <seealso cref="GridData_and_DataSource"/>
        /// <seealso cref="GridEngine"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DesignOnly(false)]
        public GridTable Table
        {
            get
            {
                return Engine.Table;
            }
        }

        /// <summary>
        /// Gets the current table of the visible grid record on the UI.
        /// </summary>
        /// <remarks>
        /// <p>
        /// CurrentTable  can be used as a shortcut to traverse down to the table that is currently displayed
        /// on the window.
        /// </p>
        /// </remarks>
        /// <seealso cref="GridTable"/>
        /// <seealso cref="GridGroupingControl.Table"/>
        /// <example>
        /// <para>For example, you have
        /// <code>Northwind_NorthwindGrid.Table.CurrentElement is the Customers table</code>
        /// but the current element is actually the Customers.Orders expanded table, it therefore 
        /// follows that
        /// <code>Northwind_NorthwindGrid.Table.CurrentTable == Northwind_NorthwindGrid.Table.CurrentElement.Orders</code>
        /// </para>
        /// </example>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridTable CurrentTable
        {
            get
            {
                // Walks from the current element down through nested tables. It stops at the first
                // record, caption or group. When there is no current element, the loop ends on
                // null and the root table is used. Any other element type met here is cast to
                // NestedTable.
                Element cur = this.Engine.Table.CurrentElement;
                while (cur != null && !cur.IsRecord() && !cur.IsCaption() &&
                    !(cur is GridGroup))
                    cur = ((NestedTable)cur).ChildTable.ParentTable.CurrentElement;

                GridTable t = cur != null ? (GridTable)cur.ParentTable : this.Engine.Table;

                // Tables reached through nesting may not have an update helper yet. One is
                // attached before the table is returned, so callers can edit through it.
                if (t.CurrentRecordManager.UpdateHelper == null)
                {
                    t.CurrentRecordManager.UpdateHelper = new UpdateHelper(this);
                }

                return t;
            }
        }

        /// <summary>
        /// Gets the TableDescriptor instance which describes the grid layout.
        /// </summary>
        /// <remarks>
        /// Querying this property will return the root table descriptor. This
        /// is identical to the sample you will see in 
        /// <see cref="GridTable.CurrentTableDescriptor"/> while you are in the root table
        /// or you have collapsed all records.
        /// </remarks>
        /// <seealso cref="GridTableDescriptor"/>
        /// <seealso cref="GridTable.CurrentTableDescriptor"/>
        /// <seealso cref="GridData_and_DataSource"/>
        /// <seealso cref="GridEngine"/>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("Maintains the table schema information of the root table in the datasource.")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [Category("TableDescriptors")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridTableDescriptor TableDescriptor
        {
            get
            {
                return Engine.TableDescriptor;
            }
        }

        /// <summary>
        /// Used by the visual designer to determine whether to serialize the contents
        /// of the table descriptor.
        /// This should be treated as if it were private.
        /// </summary>
        public bool ShouldSerializeTableDescriptor()
        {
            return TableDescriptor.GetModified();
        }

        /// <summary>
        /// Used by the visual designer to reset the table descriptor.
        /// This should be treated as if it were private.
        /// </summary>
        public void ResetTableDescriptor()
        {
            // Resets only when the descriptor reports changes. The table is then rebuilt so that
            // it matches the reset descriptor.
            if (ShouldSerializeTableDescriptor())
            {
                TableDescriptor.ResetTableDescriptor();
                Engine.ResetTable();
            }
        }

        /// <summary>
        /// Provides access to appearance information for different areas of the Grid UI.
        /// </summary>
        /// <remarks>
        /// The <see cref="GridTableCellAppearanceInfo"/> class representing cell appearance
        /// settings define how the cells will look graphically in different areas of the
        /// Grid. This class also defines how the contents of the cells if the desired
        /// style.
        /// <p>
        /// The class allows you to setup highlighing parameters for various mouse activity
        /// on a per cell basis.
        /// </p>
        /// </remarks>
        /// <seealso cref="GridTableCellAppearanceInfo"/> 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Contains the appearance settings for different portions of the control.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Look and Feel")]
        public GridTableCellAppearance Appearance
        {
            get
            {
                return Engine.Appearance;
            }
        }



        //Grouping100: ChildGroupOptions for Grouping Grid
        /// <summary>
        /// Specifies the look and feel of a group at all nested levels.
        /// </summary>
        /// <remarks>
        /// <p>
        /// Use the ChildGroupOptions property to customize the appearance of groups based 
        /// on how many levels deep the group is nested.
        /// </p>
        /// <p>
        /// The property type is GridGroupOptionsStyleInfo. In the code sample below, the caption row bg
        /// will have the a gray background color at all group levels except for the root 
        /// group level.  At the  root level, the caption row  will show in control dark color. .
        /// </p>
        /// <p>
        /// Also note that all properties HideColumn " ( of type IDictionary"
        /// are actually wrapper classes that are essentially IDictionary implementations.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        ///  using System.Drawing;
        ///  
        ///  class MyClass
        ///  {
        ///     void SetColor(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //set a back color for all captions which are not root captions
        ///          NorthwindGrid.ChildGroupOptions.CaptionRowAppearance.BaseStyle.BackColor = Color.LightGray;
        ///     }
        ///  }
        /// </code>
        /// <para>
        /// Also note that all properties ( of type IDictionary such as HandledColumns)
        /// are actually wrapper classes that are essentially IDictionary implementations
        /// thus you can set up your property similar to the following:
        /// </para>
        /// <para>
        ///  Display a tree of the Northwind database first showing Customers,
        ///  then showing the Orders summary, and then rows within each Order.
        /// </para>
        /// <example>
        /// <code>
        /// using System;
        /// using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        /// 
        /// Public Class Form1 : Form
        ///	{
        ///         void Display3LevelsOnRoot(object sender,EventArgs ea)
        ///         {
        ///             this.gridGroupingControl.TableDescriptor.VisibleColumns="0;0[511;0{7};7];7";       
        ///         }
        ///	}
        /// </code>
        /// </example>
        /// </example>
        /// <seealso cref="GridEngine"/>
        /// <seealso cref="GridGroupingControl.TopLevelGroupOptions"/>
        /// <seealso cref="GridGroupingControl.NestedTableGroupOptions"/>
        [Browsable(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("Specifies the look and feel of the child groups.")]
        [Category("Look and Feel")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridGroupOptionsStyleInfo ChildGroupOptions
        {
            get
            {
                return Engine.ChildGroupOptions;
            }

            set
            {
                // The options object is not replaced. The values of the given object are copied
                // into the engine's existing instance.
                ChildGroupOptions.CopyFrom(value);
            }
        }

        /// <summary>
        /// Specifies table-wide properties like width of indent column, etc.
        /// </summary>
        /// <remarks>
        /// <p>
        /// Use the TableOptions property to change the display of the indent columns.
        /// <i>This property will affect all indent columns since it is a table wide property.</i>
        /// </p>
        /// <p>
        /// The property type is  GridGroupOptionsStyleInfo which supports various
        /// translucency properties such as NestedTableIndentColumnTranslucent.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        /// 
        ///  class MyClass
        ///  {
        ///     void SetColor(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //Set the width of the column containing the indentations for all levels
        ///         NorthwindGrid.Engine.TableOptions.IndentColumnWidth = 20;
        ///     }
        ///  }
        /// </code>
        /// </example>
        [Browsable(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Specifies table-wide properties like width of indent column, etc.")]
        [Category("Look and Feel")]
        public GridTableOptionsStyleInfo TableOptions
        {
            get
            {
                return Engine.TableOptions;
            }

            set
            {
                // The given values are copied into the engine's existing options.
                TableOptions.CopyFrom(value);
            }
        }

        /// <summary>
        /// Specifies the look and feel of the top-most group.
        /// </summary>
        /// <remarks>
        /// <p>
        /// Use the TopLevelGroupOptions property to customize the appearance of groups based 
        /// on how many levels deep the group is nested.
        /// </p>
        /// <p>
        /// The property type is  GridGroupOptionsStyleInfo. In the code sample below, the caption row bg
        /// will have the a gray background color at all group levels except for the root 
        /// group level.  At the  root level, the caption row  will show in control dark color. .
        /// </p>
        /// <p>
        /// Also note that all properties HideColumn " ( of type IDictionary"
        /// are actually wrapper classes that are essentially IDictionary implementations.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        ///  using System.Drawing;
        /// 
        ///  class MyClass
        ///  {
        ///     void SetColor(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //set a back color for all captions which are not root captions
        ///          NorthwindGrid.ChildGroupOptions.CaptionRowAppearance.BaseStyle.BackColor = Color.LightGray;;
        ///     }
        ///  }
        /// </code>
        /// </example>
        /// <seealso cref="GridEngine"/>
        /// <seealso cref="GridGroupingControl.ChildGroupOptions"/>
        /// <seealso cref="GridGroupingControl.NestedTableGroupOptions"/>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Specifies the look and feel of the top-most group.")]
        [Browsable(true)]
        [Category("Look and Feel")]
        public GridGroupOptionsStyleInfo TopLevelGroupOptions
        {
            get
            {
                return Engine.TopLevelGroupOptions;
            }

            set
            {
                // The given values are copied into the engine's existing options.
                TopLevelGroupOptions.CopyFrom(value);
            }
        }

        /// <summary>
        /// Specifies the look and feel of the nested tables.
        /// </summary>
        /// <remarks>
        /// <p>
        /// Use the NestedTableGroupOptions property to customize the appearance of nested tables.
        /// </p>
        /// <p>
        /// The property type is GridGroupOptionsStyleInfo. In the code sample below, the caption row bg
        /// will have the a gray background color at all group levels except for the root 
        /// group level.  At the  root level, the caption row  will show in control dark color. .
        /// </p>
        /// <p>
        /// Also note that all properties HideColumn " ( of type IDictionary"
        /// are actually wrapper classes that are essentially IDictionary implementations.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        ///  using System;
        ///  using Syncfusion.Web.UI.WebControls.Grid.Grouping;
        ///  using System.Drawing;
        /// 
        ///  class MyClass
        ///  {
        ///     void SetColor(GridGroupingControl NorthwindGrid)
        ///     {
        ///         //set a back color for all captions which are not root captions
        ///         NorthwindGrid.ChildGroupOptions.CaptionRowAppearance.BaseStyle.BackColor = Color.LightGray;
        ///     }
        ///  }
        /// </code>
        /// </example>
        /// <seealso cref="GridEngine"/>
        /// <seealso cref="GridGroupingControl.TopLevelGroupOptions"/>
        /// <seealso cref="GridGroupingControl.ChildGroupOptions"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Look and Feel")]
        [Description("Specifies the look and feel of the nested tables.")]
        public GridGroupOptionsStyleInfo NestedTableGroupOptions
        {
            get
            {
                return Engine.NestedTableGroupOptions;
            }

            set
            {
                // The given values are copied into the engine's existing options.
                NestedTableGroupOptions.CopyFrom(value);
            }
        }

        /// <summary>
        /// The collection of base styles used in this grid.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Look and Feel")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The collection of base styles used in this grid.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableBaseStyleCollection BaseStyles
        {
            get
            {
                return Engine.BaseStyles;
            }
        }

        /// <summary>
        /// Used by the visual designer to determine whether to serialize the contents
        /// of the BaseStyles.
        /// This should be treated as if it were private.
        /// </summary>
        public bool ShouldSerializeBaseStyles()
        {
            return Engine.ShouldSerializeBaseStyles();
        }

        /// <summary>
        /// Used by the visual designer to reset the base styles.
        /// This should be treated as if it were private.
        /// </summary>
        public void ResetBaseStyles()
        {
            Engine.ResetBaseStyles();
        }

        //Grouping100: Allow RestTableDescriptor when DataSource Null
        /// <summary>
        /// Specifies if the engine should reset the TableDescriptor and Relations when
        /// the DataSource is set to null.
        /// </summary>
        /// <remarks>
        /// This property specifies if the grid should reset the TableDescriptor and relations
        /// whenever you set the Engine.DataSource to null. If this property is true, you
        /// need to set the table descriptor and the relations after setting the Engine.DataSource
        /// to null.
        /// <p>
        /// It is recommended that you leave this property unchanged to its default value.
        /// </p>
        /// </remarks>
        /// <example>
        /// <code>
        /// using System.Data;
        /// using System.Data.SqlClient;
        ///
        /// class MyClass
        /// {
        ///     void SetDataSource(GridGroupingControl NorthwindGrid, DataSet NorthwindDataSet )
        ///     {   
        ///         //Disable reset table descriptor
        ///         Northwind_NorthwindGrid.AllowResetTableDescriptorWhenDataSourceSetNull = false;
        ///         
        ///     }
        /// }
        /// </code>
        /// </example>
        [Category("Data")]
        [DefaultValue(true)]
        [Description("This property specifies if the engine should reset the TableDescriptor and Relations when you set the Engine.DataSource = null. ")]
        public bool AllowResetTableDescriptorWhenDataSourceSetNull
        {
            get
            {
                return Engine.AllowResetTableDescriptorWhenDataSourceSetNull;
            }
            set
            {
                Engine.AllowResetTableDescriptorWhenDataSourceSetNull = value;
            }
        }

        //Grouping100: optimization of lazy child list generation
        /// <summary>
        /// Specifies if the engine should access child collections only once the user expands a record. 
        /// </summary>
        /// <remarks>
        /// It is recommended that you leave this property unchanged to its default value.
        /// </remarks>
        [Category("Optimization")]
        [Description("Specifies whether the engine should access and enumerate child collections only once the user expands a record.")]
        public bool UseLazyUniformChildListRelation
        {
            get
            {
                return Engine.UseLazyUniformChildListRelation;
            }
            set
            {
                Engine.UseLazyUniformChildListRelation = value;
            }
        }

        /// <summary>
        /// Determines whether the property value should be serialized.
        /// </summary>
        public bool ShouldSerializeUseLazyUniformChildListRelation()
        {
            return Engine.ShouldSerializeUseLazyUniformChildListRelation();
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetUseLazyUniformChildListRelation()
        {
            Engine.ResetUseLazyUniformChildListRelation();
        }

        /// <summary>
        /// Gets or sets a value indicating a sub-list of the DataSource to show in the Grid.
        /// </summary>
        /// <remarks>
        /// The DataMember extends the DataSource concept and can be used to represent
        /// a certain component of a complex data source.
        /// <p>
        /// Normally clients use the Engine with a DataTable Instance, and a dataSource
        /// as a DataSet. In this case a DataMember refers to a certain table within the 
        /// DataSet. <b>For this reason, using a DataMember string is not a recommended technique.</b>
        /// Use the TableDescriptor instead. The TableDescriptor denotes the root table.
        /// </p>
        /// <p>
        /// TableDescriptor denotes which table within a dataset to display.
        /// <example><code>
        /// NorthwindGrid.TableDescriptor.Name ="Customers" or your prefered table in the dataset.
        /// </code></example>
        /// </p>
        /// <p>The DataMember is used by the engine to extend the ISchema
        /// interface.</p>
        /// </remarks>
        /// <seealso cref="DataSource"/>
        /// <seealso cref="GridEngine"/>
        /// <seealso cref="GridTableDescriptor"/>
        /// <seealso cref="Grouping.ISchema"/>
        [RefreshProperties(RefreshProperties.All)]
        [Bindable(false)]
        [DefaultValue("")]
        [Category("Data")]
        [Description("Indicates a sub-list of the DataSource to show in the Grid.")]
        public override string DataMember
        {
            get
            {
                // The engine may hold null here. Callers always get an empty string instead.
                if (Engine.DataMember != null)
                    return Engine.DataMember;
                return string.Empty;
            }
            set
            {
                Engine.DataMember = value;
            }
        }

        /// <summary>
        /// This property is used to get/set the ID of the control from
        /// which type of data need to be bind to the GRID.
        /// </summary>
        public override string DataSourceID
        {
            get
            {
                return base.DataSourceID;
            }
            set
            {
                // Clearing a DataSourceID that was set before raises a flag. That flag asks for a
                // bind to null, so data bound through the old source is not left in place.
                if (String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(DataSourceID))
                {
                    this.m_bRequiresBindToNull = true;
                }
                if (base.DataSourceID != value)
                {
                    base.DataSourceID = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the object that will be used as the datasource for the grid.
        /// </summary>
        /// <remarks>
        /// <p>Sets/gets the data-source for the GridGroupingControl.</p>
        /// <p>If this property is null, no data is shown. Using properties and settings in TableDescriptor, and setting different
        /// properties in GridEngine and GridGroupingControl, you can display a variety of data. As long as the DataSource is valid,
        /// you will see the output. If you set this property to null, there should be no way of generating output, since there is
        /// no source of data.</p>
        /// <p>You can also set this property to <b>null</b> if you want to clear any given
        /// set of data already displayed in the GridGroupingControl.</p>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Data;
        /// using System.Data.SqlClient;
        /// class MyApplication
        /// {
        ///	public static void Main( string[] args )
        ///	{
        ///	Form NorthwindGridform = new Form();
        ///	GridGroupingControl NorthwindGrid = new GridGroupingControl();
        ///	NorthwindGrid.Dock = DockStyle.Fill;
        ///	NorthwindGridForm.Controls.Add(NorthwindGrid);
        ///	
        ///	// Bind the grid using any of these lines of code:
        ///	
        ///	// 1. Works with the databases as provided with Access
        ///	NorthwindGrid.DataSource = GetDataTable("JET","Northwind.mdb","Customers");
        ///	
        ///	// 2. Works with the Microsoft SQL Server South database
        ///	NorthwindGrid.DataSource = GetDataTable("SQLOLEDB","Data Source=dbserver.example","Northwind","Customers");
        ///	
        ///	// 3. Works with the Oracle database if installed between your system
        ///	NorthwindGrid.DataSource = GetDataTable("Oracle","scott","tiger","SCOTT.EMP");
        ///
        ///	// 4. Give it a datatable. NOTE: If you are connecting to a database
        ///	// that has a asterisk or space in the connectionstring you need to
        ///	// put quotation marks around it.
        ///	DataAdapter ola = new OleDbDataAdapter("SELECT * FROM Products", "Provider=SQLOLEDB.1;Integrated Security=SSPI;Initial Catalog=Northwind;Data Source=NWIND");
        ///	DataTable datatable = new DataTable();
        ///	ola.Fill(datatable);
        ///	NorthwindGrid.DataSource = datatable;
        ///	NorthwindForm.Show();
        /// }
        /// // This method retrieves an IDataSource implementation
        /// // for the client. This method is included for demonstration
        /// // purposes and should be replaced with your custom code or
        /// // you can use the Syncfusion Database Explorer.
        /// static IDataSource GetDataTable(string sSource, string sConnection, string sDatabase, string sTable)
        ///	{
        ///	if (sDatabase.Length >0)
        ///       sConnection += ";Initial Catalog=" + sDatabase;
        ///       object o = Activator.CreateInstance(Type.GetType("Data"      +    "base"+"Explorer.IData"+
        ///       "LoadHan"+"dler, Datab" + "ase"+"Explorer"));string q = sSource +";" + sConnection+";" + sTable;
        ///       object e=((IDataLoadHandler)o).LoadData(q);	if (e is IDataSource)return (IDataSource)e;
        ///       	IDataSourceProvider Pr = new OleDbSourceProvider((IDataLoadHandler)o);
        ///       	Pr.Connection = e;Pr.Database = sDatabase;Pr.Table = sTable;return Pr;
        ///	}
        /// }
        /// </code>
        /// </example>
        /// </p>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Data")]
        [DefaultValue(null)]
        [Description("Indicates the source of data for the grid.")]
        [Bindable(true)]
        public object DataSource
        {
            get
            {
                return Engine.DataSource;
            }
            set
            {
                // Setting the source re-arms the descriptor's one-time populate, so its columns
                // can be filled from the new source.
                Engine.DataSource = value;
                // This runs after the engine has the new source, so the populate applies to that
                // source.
                TableDescriptor.EnableOneTimePopulate();
            }
        }

        /// <summary>
        /// Indicates the actual DataSource type.
        /// </summary>
        /// <remarks>
        /// Different types of DataSource for storing apply.
        /// If you set this property to <see cref="GridVersion8.Common.DataSourceCachingMode.None"/>, we will store the DataSource in  temporary. We have to get back the DataSource on each instance.
        /// If you set this property to <see cref="GridVersion8.Common.DataSourceCachingMode.ViewState"/>, we will store the DataSource in  temporary in the ViewState.
        /// If you set this property to <see cref="GridVersion8.Common.DataSourceCachingMode.Session"/>, we will store the DataSource in  temporary in the Session.
        /// </remarks>
        [Description("Specifies storage-type for DataSource(e.g. ViewState,Session,None). Default is None.")]
        [Category("Data")]
        [DefaultValue(Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.None)]
        public Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode DataSourceCachingMode
        {
            get
            {
                // The ViewState key ends in a space. The getter and setter must use exactly the
                // same string, or the stored mode is never read back. An absent entry means None.
                if (ViewState["DataSourceCachingMode "] != null)
                {
                    return (Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode)ViewState["DataSourceCachingMode "];
                }
                return Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.None;
            }
            set
            {
                ViewState["DataSourceCachingMode "] = value;
            }
        }

        //Grid100: EnableViewState properties for GridGroupingControl control adding

        /// <summary>
        /// Gets or sets a value indicating if state regarding look and feel should be saved in view state.
        /// </summary>
        /// <remarks>
        /// <p>
        /// Use this property to save look and feel information in ViewState. The following is the list of properties that are saved in ViewState.
        /// <ul>
        /// <li>
        /// <b>Note:</b>
        /// </li>
        /// </ul>
        /// </p>
        /// <ul>
        /// <li>
        /// <p>This property will get true if any one of the following properties are changed:</p>
        /// </li>
        /// <li>
        /// <p>
        /// BackColor
        /// GridLines
        /// BorderCollapse
        /// BorderColor
        /// BackImageUrl
        /// Height
        /// Width
        /// </p>
        /// </li>
        /// <li>
        /// <p>This property will get false if any one of the following properties are changed:</p>
        /// </li>
        /// <li>
        /// <p>
        /// EnableChildViewState
        /// BackColor
        /// GridLines
        /// BorderCollapse
        /// BorderColor
        /// BackImageUrl
        /// Height
        /// Width
        /// </p>
        /// </li>
        /// <li>
        /// <p>This property will get false if any one of following changed.</p>
        /// </li>
        /// <li>
        /// <p>
        /// EnableViewStateForSchema
        /// Font-Name
        /// Font-Size
        /// Font-Italic
        /// Font-Overline
        /// Font-Underline
        /// Font-Strikeout
        /// Font-Bold
        /// ForeColor
        /// GroupDropAreaBackColor
        /// </p>
        /// </li>
        /// <li>
        /// <p>(*)This property will get false if any one of Appearance, ChildGroupOptions,TableOptions,TopLevelGroupOptions,NestedTableGroupOptions ,
        /// BaseStyles properties are changed</p>
        /// </li>
        /// <li>
        /// <p>This property will get false if any one of following properties are changed </p>
        /// </li>
        /// <li>
        /// <p>
        /// TableDescriptor.VisibleColumns
        /// TableDescriptor.QueryAddColumn
        /// TableDescriptor.ColHeaders
        /// TableDescriptor.ColWidths
        /// TableDescriptor.TableHeaders
        /// TableDescriptor.TableWidths
        /// TableDescriptor.QueryCellStyle
        /// TableDescriptor.QueryCaptionStyle
        /// TableDescriptor.QueryTableStyle
        /// TableDescriptor.QueryFormat
        /// TableDescriptor.ColContentMargins
        /// TableDescriptor.SortedColumns
        /// TableDescriptor.GroupedColumns
        /// TableDescriptor.SummaryColumns
        /// </p>
        /// </li>
        /// <li>
        /// <p>(*Note): This property is depends on Appearance,ChildGroupOptions,TableOptions,TopLevelGroupOptions,NestedTableGroupOptions , BaseStyles properties</p>
        /// </li>
        /// </ul>
        /// </remarks>
        [DefaultValue(true)]
        [Category("Data")]
        [Description("Specifies if state regarding look and feel should be saved in view state.")]
        public bool EnableViewStateForLookAndFeel
        {
            get
            {
                // An absent key means true. Only false is stored.
                return ViewState["EVSFLF"] == null || (bool)ViewState["EVSFLF"];
            }
            set
            {
                if (!value)
                {
                    ViewState["EVSFLF"] = value;
                }
                else
                    ViewState.Remove("EVSFLF");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if attempts should be made to save any user created childcontrols 
        /// in ViewState.  Even with this property set to false, the control may attempt to move any children 
        /// over to ViewState for internal controls but will attempt to remove any user added controls.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Gets or sets a value indicating grid persists its child controls viewstate.")]
        public bool EnableChildViewState
        {
            get
            {
                // Only whether the key exists matters. The stored value 1 is never read.
                if (ViewState["CVState"] != null)
                    return true;
                return false;
            }
            set
            {
                if (value)
                {
                    ViewState["CVState"] = 1;
                }
                else
                    ViewState.Remove("CVState");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if state regarding the Schema (of the UI) should be saved in view state.
        /// </summary>
        /// <remarks>
        /// <p>Use this property to save schema related information in ViewState. The following is the list of properties that are saved in ViewState.
        /// <ul>
        /// <li>
        /// <b>Note:</b>
        /// </li>
        /// </ul>
        /// </p>
        /// <ul>
        /// <li>
        /// <p>This property gets true and creates an appropriate ViewState for schema if any one of the following properties are changed.</p>
        /// </li>
        /// <li>
        /// <p>
        /// TableDescriptor.VisibleColumns
        /// TableDescriptor.QueryAddColumn
        /// TableDescriptor.ColHeaders
        /// TableDescriptor.ColWidths
        /// TableDescriptor.TableHeaders
        /// TableDescriptor.TableWidths
        /// TableDescriptor.QueryCellStyle
        /// TableDescriptor.QueryCaptionStyle
        /// TableDescriptor.QueryTableStyle
        /// TableDescriptor.QueryFormat
        /// TableDescriptor.ColContentMargins
        /// TableDescriptor.SortedColumns
        /// TableDescriptor.GroupedColumns
        /// TableDescriptor.SummaryColumns
        /// </p>
        /// </li>
        /// <li>
        /// <p>This property also gets true and creates an appropriate ViewState if any one of Appearance,ChildGroupOptions,TableOptions,TopLevelGroupOptions,NestedTableGroupOptions ,BaseStyles are changed</p>
        /// </li>
        /// <li>
        /// <p>This property gets false if the control's schema is being reset.</p>
        /// </li>
        /// </ul>
        /// </remarks>
        [DefaultValue(true)]
        [Category("Data")]
        [Description("Specifies if state regarding look and feel should be saved in view state.")]
        public bool EnableViewStateForSchema
        {
            get
            {
                // An absent key means true. Only false is stored.
                return ViewState["EVSFS"] == null || (bool)ViewState["EVSFS"];
            }
            set
            {
                if (!value)
                {
                    ViewState["EVSFS"] = value;
                }
                else
                    ViewState.Remove("EVSFS");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether RTL is enabled for Grid
        /// </summary>
        [DefaultValue(false)]
        [Description("Enables RTL for Grid.")]
        [Category("Behavior")]
        public bool EnableRTL
        {
            get
            {
                object val = ViewState["EnableRTL"];
                if (val == null) return false;
                return (bool)val;
            }
            set
            {
                // Only true is stored. False clears the entry, and an absent entry reads as false.
                if (value)
                    ViewState["EnableRTL"] = value;
                else
                    ViewState["EnableRTL"] = null;
            }
        }

        #endregion

    }
    #endregion
}
