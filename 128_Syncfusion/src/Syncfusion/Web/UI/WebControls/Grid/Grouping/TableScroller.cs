using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Syncfusion.Web.UI.WebControls.Shared;
using Control = System.Web.UI.Control;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	#region TableScroller
    /// <summary>
    /// Class <c>TableScroller</c> provides container for table
    /// and scroll bars for it.
    /// </summary>
    [ToolboxItem(false), 
    ParseChildren(false), 
    PersistChildren(true)]
#pragma warning disable
    public class TableScroller: WebControl, IScriptProviderService, ICallbackResourceProvider
    {
        #region Static Variables
        /// <summary>
        /// This virtual folder is where the shared scripts are expected; its versioned name must
        /// match the deployed resources folder.
        /// </summary>
        internal const string ToolsVirtualDir = "/Syncfusion_6_3_0_2/Resources/SharedWeb/";
        internal const string ScriptsDir = "Scripts/";
        #endregion

        #region Private Members

        private Table outerTable;
        private Table containedTable;
        private WebControl leftCellDiv;
        private VertScrollDiv vertScroll;
        private HorzScrollDiv horzScroll;
        private int frozenRows;
        private int frozenCols;
        private Boolean designtime;
        /// <summary>
        /// This holds the control set through TableControl; only Table or GridView instances are
        /// accepted.
        /// </summary>
        private WebControl m_oTableControl = null;
        private PreRenderingContext m_prcContext = null;
        private TableScrollerClientScriptManager m_csmClientScriptManager = null;

        /// <summary>
        /// The empty default of ClientObjectId. SetViewState stores nothing when the value equals
        /// this default.
        /// </summary>
        private const string c_sDefaultClientObjectId = "";
        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructs new object.
        /// </summary>
		/// <param name="containedTable">Server side object of Table type.</param>
		public TableScroller(Table containedTable) :
			this(containedTable, false)
		{
			EnableViewState = true;
		}
        /// <summary>
        /// An empty string means no row is requested; ScrollToRow overwrites this, and only the
        /// restore-position script reads it.
        /// </summary>
        private string m_sIdOfRowToScroll = string.Empty;
        /// <summary>
        /// On by default, so the startup script restores the scroll offsets posted back from the
        /// hidden fields unless the page turns it off.
        /// </summary>
        private bool m_bShouldRestoreScrollPosition = true;
#pragma warning disable
		/// <summary>
		/// Constructs new object.
		/// </summary>
		/// <param name="containedTable">Server side object of Table type.</param>
        /// <param name="designtime">True to set the value of designtime property</param>
        public TableScroller(Table containedTable, Boolean designtime) :
            base(HtmlTextWriterTag.Div)
        {
            EnableViewState = true;
            this.containedTable = containedTable;
            this.designtime = designtime;
        }



#pragma warning restore

        /// <summary>
        /// Constructs new object.
        /// </summary>
        public TableScroller() :
            base(HtmlTextWriterTag.Div)
        {
            EnableViewState = true;
            // Design time is detected here; the other constructors take it from the caller or
            // leave it false.
            designtime = Utilities.IsDesignTime();
        }
        

        /// <summary>
        /// Gets or sets user specified ID of client script object.
        /// </summary>
        [Category("Misc"),
		Description("User-specified ID of client script object."),
        Bindable(true),
        DefaultValue(c_sDefaultClientObjectId)]
        public String ClientObjectId
        {
            get
            {
                // Falls back to "" when nothing is stored, because SetViewState clears the entry
                // for the default value.
                Object oValue = GetViewState("ClientObjectId", "");
                return (string)oValue;
            }
            set
            {
                SetViewState("ClientObjectId", value, "");
                // The script manager caches ClientObjectId, so it is dropped here and rebuilt with
                // the new id on next use.
                m_csmClientScriptManager = null;
            }
        }
        /// <summary>
        /// Gets the Object which manages the functionality of Client Script.
        /// 
        /// </summary>
        /// 
        private TableScrollerClientScriptManager ClientScriptManager
        {
            get
            {
                // Built lazily and cached, so FrozenCols, FrozenRows and ClientObjectId are read
                // on first use only; later frozen-count changes do not reach an existing manager.
                if (m_csmClientScriptManager == null)
                {
                    string sTableId = containedTable.ID;
                    // An unnamed table gets a client id derived from its parent, e.g. parent
                    // "grid1" gives "grid1_ct". This requires containedTable and its Parent to be
                    // non-null.
                    if (sTableId == null)
                        sTableId = containedTable.Parent.ID + "_ct";

                    m_csmClientScriptManager = new TableScrollerClientScriptManager(sTableId,
                        RenderID, FrozenCols, FrozenRows, ClientObjectId);
                }

                return m_csmClientScriptManager;
            }
        }/// <summary>
        /// ClientID of the TableScroller
        /// 
        /// </summary>
        /// 
        internal string RenderID
        {
            get 
            {
                return ClientID;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets number of columns that will be "frozen".
        /// </summary>
        [DefaultValue(0),
        Description("Specifies number of columns that will be \"frozen\"")]
        public int FrozenCols
        {
            get { return frozenCols; }
            set { frozenCols = value; }
        }

        /// <summary>
        /// Gets or sets number of rows that will be "frozen".
        /// </summary>
        [DefaultValue(0),
        Description("Specifies number of rows that will be \"frozen\"")]
        public int FrozenRows
        {
            get { return frozenRows; }
            set { frozenRows = value; }
        }

        private Boolean AnythingFrozen
        {
            // Only positive counts enable frozen mode; zero or negative counts take the plain
            // scrolling-panel path.
            get { return ((FrozenRows > 0) || (FrozenCols > 0)); }
        }

        /// <summary>
        /// Determinant for scroll position when the browser is refreshed.
        /// </summary>
        public bool ShouldRestoreScrollPosition
        {
            get
            {
                return m_bShouldRestoreScrollPosition;
            }
            set
            {
                m_bShouldRestoreScrollPosition = value;
            }
        }

        /// <summary>
        /// WebControl embedded in TableScroller
        /// </summary> 
        [Browsable(false)]
        public WebControl TableControl
        {
            get
            {
                return m_oTableControl;
            }
            set
            {
                // Only Table or GridView is allowed; any other type throws, and the previous
                // control is left in place.
                if (value is Table || value is GridView)
                {
                    if (m_oTableControl != null)
                    {
                        // The previous control is taken out first so that no more than one table
                        // control sits in Controls.
                        Controls.Remove(m_oTableControl);
                    }

                    m_oTableControl = value;
                    Controls.Add(m_oTableControl);
                }
                else
                {
                    throw new InvalidCastException("Type of value must be the System.Web.UI.WebControls.Table or the System.Web.UI.WebControls.GridView");
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Scrolls to sRowId row
        /// </summary>
        /// <param name="sRowId">id of the row to check</param>
        public void ScrollToRow(string sRowId)
        {
            m_sIdOfRowToScroll = sRowId;
        }
        #endregion

        #region Public Support Functions

        /// <summary>
        /// Shuld be called only in methods and properties that accessing
        /// child controls.
        /// </summary>
        /// <remarks>
        /// This method overrides base implementation with
        /// additional called child methods. That methods cause
        /// re-creation of child controls.
        /// </remarks>
        public void EnsureChildControls()
        {
            // The scroll divs build their children apart from this control's own tree, so their
            // EnsureChildControls is called as well, once they exist.
            base.EnsureChildControls();
            if (vertScroll != null)
            {
                vertScroll.EnsureChildControls();
            }
            if (horzScroll != null)
            {
                horzScroll.EnsureChildControls();
            }
        }
        
        /// <summary>
		///  Gets any ViewState or attribute value for the TableScroller control
		/// </summary>
		/// <param name="name">The ViewState or attribute identifier</param>
		/// <param name="defValue">The default value of the ViewState or attribute</param>
		/// <returns>The value of ViewState or attribute</returns>
		protected Object GetViewState(String name, Object defValue)
		{
			Object oValue = ViewState[name];
			if (oValue == null)
				return defValue;
			else
				return oValue;
		}

		/// <summary>
		/// Sets any ViewState or attribute value for the TableScroller control
		/// </summary>
		/// <param name="name">The ViewState or attribute identifier</param>
		/// <param name="oValue">The value of ViewState or attribute</param>
		/// <param name="defValue">The default value of the ViewState or attribute</param>
		protected void SetViewState(String name, Object oValue, Object defValue)
		{
			if (oValue != null)
			{
				// A null value is ignored and leaves the old entry untouched; a value equal to the
				// default clears the entry.
				Boolean bIsDefaultValue = oValue.Equals(defValue);
				ViewState[name] = (bIsDefaultValue == true) ? null : oValue;
			}
		}

       
        /// <summary>
        /// Contructs tree of child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // With no table from the constructor, one is looked up among the child controls. A
            // GridView is preferred over a bare Table.
            if (containedTable == null)
            {
                GridView oGridView = GetChildGridView(this);
                if (oGridView == null)
                {
                    containedTable = GetChildTable(this);
                }
                else
                {
                    // A GridView with no children yet has no table to wrap, and containedTable
                    // then stays null.
                    if (oGridView.Controls.Count > 0)
                    {
                        this.leftCellDiv = (WebControl)oGridView;
                        this.leftCellDiv.Style.Add("overflow", "hidden");

                        containedTable = GetChildTable(oGridView);
                        // Marks the table as GridView-generated for the client scripts.
                        containedTable.Attributes.Add("isGV", "1");
                    }
                }
                if (containedTable != null)
                {
                    // Negative padding or spacing means unset; forcing 0 lets the client-side row
                    // and column measurements line up.
                    if (containedTable.CellPadding < 1)
                        containedTable.CellPadding = 0;
                    if (containedTable.CellSpacing < 1)
                        containedTable.CellSpacing = 0;
                }
            }
            if (containedTable != null)
            {
                // The frozen layout is skipped at design time, which falls back to a single panel.
                if (AnythingFrozen == true && designtime == false)
                {
                    if (leftCellDiv == null)
                        leftCellDiv = GetContainedTablePanel("hidden");

                    if (Utilities.IsStringEmpty(containedTable.ID) == true)
                        containedTable.ID = this.ID + "_st";

                    outerTable = new Table();
                    // The "~ch" suffix is shared with the non-frozen panel below, so both layouts
                    // expose the same child id.
                    outerTable.ID = this.ID + "~ch";
                    outerTable.CellPadding = 0;
                    outerTable.CellSpacing = 0;
                    if(Width != Unit.Empty)
                    {
                        // A fixed layout at 100% stops a wide table from stretching the outer
                        // table past the scroller width.
                        outerTable.Width = Unit.Percentage(100); 
                        outerTable.Style["table-layout"] = "fixed";
                    }
                    outerTable.Style.Add("overflow", "hidden");
                    Controls.Add(outerTable);

                    TableRow row = new TableRow();
                    outerTable.Rows.Add(row);
                    TableRow row2 = new TableRow();
                    outerTable.Rows.Add(row2);

                    TableCell cell1 = new TableCell();
                    cell1.VerticalAlign = VerticalAlign.Top;
                    cell1.Style.Add("overflow", "hidden");
                    row.Cells.Add(cell1);


                    // Content cell, 18px vertical bar cell, then a second row for the horizontal
                    // bar. The cell order is relied on by the layout built here.
                    if (Width != Unit.Empty)
                        leftCellDiv.Width = Unit.Percentage(100);
                    cell1.Controls.Add(leftCellDiv);


                    TableCell cell2 = new TableCell();
                    cell2.Width = Unit.Pixel(18);
                    row.Cells.Add(cell2);
                    vertScroll = new VertScrollDiv();
                    cell2.Controls.Add(vertScroll);
                    if (Height != Unit.Empty)
                        vertScroll.ClientSize = Height;

                    TableCell cell3 = new TableCell();
                    if (Height != Unit.Empty)
                        cell3.Attributes["colSpan"] = "2";
                    row2.Cells.Add(cell3);
                    horzScroll = new HorzScrollDiv();
                    horzScroll.Width = Unit.Percentage(100);
                    horzScroll.Height = Unit.Pixel(18);
                    cell3.Controls.Add(horzScroll);

                    // With no frozen columns, the custom horizontal bar is hidden and the content
                    // div scrolls horizontally by itself.
                    if (FrozenCols == 0)
                    {
                        cell3.Style.Add(HtmlTextWriterStyle.Display, "none");
                        leftCellDiv.Style.Add(HtmlTextWriterStyle.OverflowX, "auto");
                        leftCellDiv.Style.Add(HtmlTextWriterStyle.OverflowY, "hidden");
                    }

                    if (Height != Unit.Empty)
                        leftCellDiv.Height = Height;
                }
                else
                {
                    WebControl oPanel;
                    if (leftCellDiv == null)
                        oPanel = GetContainedTablePanel("auto") as Panel;
                    else
                    {
                        // A GridView already used as leftCellDiv is wrapped in a new panel instead
                        // of being rebuilt around the table.
                        oPanel = new Panel();
                        this.leftCellDiv.Style.Add("overflow", "auto");
                        oPanel.Controls.Add(leftCellDiv);
                    }
                    oPanel.ID = this.ID + "~ch";
                    Controls.Add(oPanel);
                    if (Width != Unit.Empty)
                        oPanel.Width = Width;
                    if (Height != Unit.Empty)
                        oPanel.Height = Height;
                }

                // These hidden fields post the scroll offsets back;
                // CreatePureStartupScriptForRestorePosition reads them by the same ID-based names.
                HtmlInputHidden hidden1 = new HtmlInputHidden();
                hidden1.ID = this.ID + "VerticalPosition";
                hidden1.Value = string.Empty;
                Controls.Add(hidden1);

                HtmlInputHidden hidden2 = new HtmlInputHidden();
                hidden2.ID = this.ID + "HorizontalPosition";
                hidden2.Value = string.Empty;
                Controls.Add(hidden2);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// <see cref="System.Web.UI.Control.OnPreRender"/> method override.
        /// </summary>
        /// <param name="e">Event parameters</param>
        override protected void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            RegisterScripts();
        }

		/// <summary>
		/// Renders control.
		/// </summary>
		/// <param name="writer">Writer to render to</param>
		override protected void Render(HtmlTextWriter writer)
		{
			// Nothing renders at design time. Without a table only the children render, without
			// the outer div.
			if (designtime == false)
			{
				if (containedTable != null)
					base.Render(writer);
                else
                    RenderChildren(writer);
			}
		}
        #endregion

        #region Private Methods

        /// <summary>
        /// Registers scripts needed for control operation.
        /// </summary>
        private void RegisterScripts()
        {
            // With no table found there is nothing to scroll, so no scripts are registered.
            if (containedTable == null) return;

            String sStartupScript = CreateStartupScript();
            WebResourceManager wrm = new TableScrollerWebResourceManager(Page);

            m_prcContext = new PreRenderingContext(Page, wrm);
            BuildScriptElements(m_prcContext, sStartupScript);

            // Registration is collected by the resource manager and only sent to the page here.
            wrm.FlushRegistrationData();
        }
        /// <summary>
        /// Gets the combined startup script
        /// </summary>
        /// <returns>Combined startup script</returns>
        private string CreateStartupScript()
        {
            string sPureScript = CreatePureStartupScript();

            if (AnythingFrozen == false)
            {
                bool fRequireWidthAdjustment = false;
                bool fRequireHeightAdjustment = false;
                if (Width == Unit.Empty)
                {
                    // Auto-sizing is only needed when just one dimension is given: height alone
                    // means the width must be adjusted, width alone the height.
                    if (Height.Value > 0)
                        fRequireWidthAdjustment = true;
                }
                if (Height == Unit.Empty)
                {
                    if (Width.Value > 0)
                        fRequireHeightAdjustment = true;
                }
                if (fRequireWidthAdjustment || fRequireHeightAdjustment)
                    sPureScript += CreatePureStartupScriptForAutoScrollingPanel(fRequireWidthAdjustment);
            }
            if (ShouldRestoreScrollPosition)
                sPureScript += CreatePureStartupScriptForRestorePosition();
            return sPureScript;
        }
        bool IScriptProviderService.RefreshNeedsScript
        {
            get { return true; }
        }
        /// <summary>
        /// The same startup script is sent back after a callback so the client object is rebuilt
        /// for the refreshed markup.
        /// </summary>
        string IScriptProviderService.GetCallbackResultScript()
        {
            return CreateStartupScript();
        }
        /// <summary>
        /// Registers specified script elements.
        /// </summary>
        /// <param name="prcContext"></param>
        /// <param name="sStartupScript"></param>
        private void BuildScriptElements(PreRenderingContext prcContext, String sStartupScript)
        {
            prcContext.WebResources.RegisterStandardCommonScriptSet();
            prcContext.WebResources.RegisterClientScriptResource("TableScroller.js",
				EResourceScope.Shared);
            if (AnythingFrozen)
            {
                // The events script is only needed for the frozen layout with its separate scroll
                // bars.
                prcContext.WebResources.RegisterClientScriptResource("TableScrollerEvents.js",
                    EResourceScope.Shared);
            }

            // The key is UniqueID, so each scroller instance registers its own startup script
            // once.
            m_prcContext.WebResources.RegisterStartupScript(this, UniqueID, sStartupScript);
        }

        private WebControl GetContainedTablePanel(String overflowStyle)
        {
            // Only builds a new panel when none exists or the current one is a GridView, so
            // calling again returns the same panel.
            if (this.leftCellDiv == null || (this.leftCellDiv is GridView)) 
            {
                this.leftCellDiv = new Panel();
                this.leftCellDiv.Style.Add("overflow", overflowStyle);
                this.leftCellDiv.Controls.Add(containedTable);
            }
            return leftCellDiv;
        }

        /// <summary>
        /// Gets the script for Autoscrolling Panel
        /// </summary>
        /// <param name="resizeWidth"></param>
        /// <returns></returns>
        private string CreatePureStartupScriptForAutoScrollingPanel(bool resizeWidth)
        {
            string sScript = string.Format("{0}.AdjustAutoSizingTableContainingPanel(\"{1}\", {2});\n",
                ClientScriptManager.ScriptObjectName, RenderID,
                resizeWidth ? "true" : "false");
            return sScript;
        }
        /// <summary>
        /// Gets the script for restoring the previous scroll position.
        /// </summary>
        /// <returns></returns>
        private string CreatePureStartupScriptForRestorePosition()
        {
            int iVerticalPosition = 0;
            // Int32.Parse throws on non-numeric posted text; an empty or absent field yields
            // position 0.
            object sValue = Page.Request.Params[this.ID + "VerticalPosition"];

            if (sValue != null && sValue.ToString() != string.Empty)
                iVerticalPosition = Int32.Parse(sValue.ToString());


            int iHorizontalPosition = 0;
            object Hvalue = Page.Request.Params[this.ID + "HorizontalPosition"];

            if (Hvalue != null && Hvalue.ToString() != string.Empty)
                iHorizontalPosition = Int32.Parse(Hvalue.ToString());

            string sScript =
                string.Format("{0}.RestoreScrollPosition({1}, {2});\n",
                              ClientScriptManager.ScriptObjectName, iVerticalPosition, iHorizontalPosition);
            if (m_sIdOfRowToScroll != string.Empty)
                sScript += string.Format("{0}.ScrollToRow(\"{1}\");\n",
                                          m_csmClientScriptManager.ScriptObjectName, m_sIdOfRowToScroll);

            return sScript;
        }
        
        /// <summary>
        /// Gets the all the scripts required to render TableScroller control.
        /// </summary>
        /// <returns></returns>
        private string CreatePureStartupScript()
        {
            string sClientScriptObjectCreation = ClientScriptManager.ControlConstructionCode;

            // Adding the controls to control collection
            sClientScriptObjectCreation +=
                "try{__TableScrollerCollection = " + CallbackControlEnabler.ControlCollectionObjectId + ";}catch(e){}\n";
            sClientScriptObjectCreation +=
                string.Format("__TableScrollerCollection.Add({0});\n",
                              m_csmClientScriptManager.ScriptObjectName);

            return sClientScriptObjectCreation;
        }
        
        /// <summary>
        /// Retrieves table that placed inside current control.
        /// </summary>
        /// <param name="container">Container control.</param>
        /// <returns>
        /// Returns resultant table contained in control container.
        /// </returns>
        private Table GetChildTable(Control container)
        {
            Table resulttable = null;
            foreach (Control cc2 in container.Controls)
            {
                // Depth-first search. Once a Table is found, directly or in a child's subtree,
                // the loop breaks.
                if (cc2 is Table)
                {
                    resulttable = cc2 as Table;
                    break;
                }

                resulttable = GetChildTable(cc2);
                if (resulttable != null)
                    break;
            }
            return resulttable;
        }
        /// <summary>
        /// Retrieves GridView that placed inside current control.
        /// </summary>
        /// <param name="container">Container control.</param>
        /// <returns>
        /// Returns resultant GridView contained in control container.
        /// </returns>
        private GridView GetChildGridView(Control container)
        {
            GridView resultGV = null;
            foreach (Control cc2 in container.Controls)
            {
                if (cc2 is GridView)
                {
                    resultGV = cc2 as GridView;
                    break;
                }

                resultGV = GetChildGridView(cc2);
                if (resultGV != null)
                    break;
            }
            return resultGV;
        }

        #endregion

        #region IWebResourceContainer Members


        /// <summary>
        /// Gives callers outside the page lifecycle the same registration that OnPreRender
        /// performs.
        /// </summary>
        public void RegisterResourceFiles()
        {
            RegisterScripts();
        }

        #endregion
    }
	#endregion

	#region ScrollDiv
	/// <summary>
	/// Base control for scroll bar.
	/// </summary>
    [ToolboxItem(false)]
#pragma warning disable
	public class ScrollDiv : WebControl
	{
		/// <summary>
		/// Actual div element used for scrolling.
		/// </summary>
		protected WebControl wcDiv;

        /// <summary>
        /// Constructs new object.
        /// </summary>
        public ScrollDiv()
            : base(HtmlTextWriterTag.Div)
		{
			// Scroll bars are rebuilt on each request, so they keep no ViewState.
			this.EnableViewState = false;
			this.Style.Add("overflow", "auto");
		}

		private Unit visibleSize;

		/// <summary>
		/// Gets or sets client size (width of horizontal bar or height of vertical bar).
		/// </summary>
		public Unit ClientSize
		{
			get { return visibleSize; }
			set
			{
				visibleSize = value;
				OnClientSizeChanged();
			}
		}

		/// <summary>
		/// Method <c>CreateChildControls</c> overriden.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			this.wcDiv = new WebControl(HtmlTextWriterTag.Div);
			Controls.Add(wcDiv);
		}

		/// <summary>
		/// OnClientSizeChanged
		/// </summary>
		protected virtual void OnClientSizeChanged()
		{
		}
	}

	#endregion

	#region VertScrollDiv
	
	/// <summary>
	/// Control for vertical scrolling.
	/// </summary>
    [ToolboxItem(false)]
	public class VertScrollDiv : ScrollDiv
	{
		/// <summary>
		/// Method <c>OnClientSizeChanged</c> overriden.
		/// </summary>
		protected override void OnClientSizeChanged()
		{
			this.Height = ClientSize;
		}

		/// <summary>
		/// Method <c>CreateChildControls</c> overriden and sets 0 height of scroll div.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls(); 
			// The inner div is zero high here; client script is expected to size it so the outer
			// div shows a bar.
			this.wcDiv.Height = 0;
			this.wcDiv.Width = 1;
		}

        /// <summary>
        /// <para>
        /// Shuld be called only in methods and properties
        /// that uses wcDiv control.
        /// </para>
        /// </summary>
        public new void EnsureChildControls()
        {
            base.EnsureChildControls();
        }
    }

	#endregion

	#region HorzScrollDiv
	/// <summary>
	/// Control for horizontal scrolling.
	/// </summary>
    [ToolboxItem(false)]
	public class HorzScrollDiv : ScrollDiv
	{
        /// <summary>
		/// Method <c>OnClientSizeChanged</c> overriden.
		/// </summary>
		protected override void OnClientSizeChanged()
		{
			this.Width = ClientSize;
		}
        /// <summary>
		/// Method <c>CreateChildControls</c> overriden and sets 0 width of scroll div.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls(); 
			// The horizontal bar's inner div starts zero wide, the mirror of the vertical one.
			this.wcDiv.Height = 1;
			this.wcDiv.Width = 0;
        }
        /// <summary>
        /// <para>
        /// Shuld be called only in methods and properties
        /// that uses wcDiv control.
        /// </para>
        /// </summary>
        public new void EnsureChildControls()
        {
            base.EnsureChildControls();
        }
    }

    #endregion
}
