/*
 * Renders a div pager tied to an IPagingContainer, which it finds through PagingControlID or by
 * walking up the naming containers. It keeps its start row, page size and total row count in
 * control state. During OnInit, or failing that LoadControlState or OnLoad, it subscribes to the
 * container's TotalRowCountAvailable event and pushes its current paging values to the container.
 * When the container reports a row count, the pager either moves the start row back to the last
 * page or rebuilds one GridPagerItemContainer per configured pager item. Commands bubbling out of
 * those containers go to the owning pager item, and Render adds a client script that sizes the
 * pager to the grid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Security.Permissions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using AttributeCollection = System.Web.UI.AttributeCollection;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// The toolbox markup gives a new pager first and previous links, a numeric item with seven
	/// buttons, next and last links, and an edit/update item, at a width of 300. That is the
	/// smallest width the Width setter stores.
	/// </summary>
	[
	Designer(typeof(Syncfusion.Web.UI.WebControls.Grid.Grouping.Design.GridPagerDesigner), typeof(IDesigner)),
	ParseChildren(true),
	PersistChildren(false),
	ToolboxData("<{0}:GridPager runat=server Width=\"300\">\n<PagerItems><{0}:NextPreviousGridPagerItem FirstPageText=\"«\" PreviousPageText=\"‹\" />\n<{0}:NumericGridPagerItem  ButtonCount=\"7\" />\n<{0}:NextPreviousGridPagerItem LastPageText=\"»\" NextPageText=\"›\" />\n<{0}:EditUpdateGridPagerItem EnableEdit=\"true\" EnableDelete=\"true\" EditLinkText=\"Edit\" CancelLinkText=\"Cancel\" UpdateLinkText=\"Update\" DeleteLinkText=\"Del\"/>\n</PagerItems>\n</{0}:GridPager>"),
	Themeable(true),
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal),
	AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal),
	SupportsEventValidation,
	ToolboxBitmap(typeof(GridPager), "ToolboxIcons.GridPager.bmp")
	]
	public class GridPager : Control, IAttributeAccessor, INamingContainer
	{
        /// <summary>
        /// Created on the first read of Attributes. HasAttributes and AddAttributesToRender test
        /// the field, so an unused collection is never created.
        /// </summary>
        AttributeCollection _attributes;
        /// <summary>
        /// True only while CreateGridPagerItems runs, so OnTotalRowCountAvailable does not start a
        /// second rebuild of the child containers in the middle of the first.
        /// </summary>
        bool _creatingGridPagerItems;
        GridPagerItemCollection _pagerItems;
        /// <summary>
        /// Set at the end of OnInit. Before that, PageSize and item changes only store values and
        /// do not rebuild or push paging parameters.
        /// </summary>
        bool _initialized;
        /// <summary>
        /// Page size, 12 unless set. LoadControlState restores the same default and
        /// SaveControlState compares against it.
        /// </summary>
        int _maximumRows;
        /// <summary>
        /// Set once events are connected and paging values pushed, so OnLoad does not connect a
        /// second time after OnInit or LoadControlState has done it.
        /// </summary>
        bool _setPageProperties;
        int _startRowIndex;
        /// <summary>
        /// Becomes -1 in LoadControlState when nothing was saved. OnTotalRowCountAvailable replaces
        /// it with the container's count.
        /// </summary>
        int _totalRowCount;
        Design.GridPagerDesigner designer;
        /// <summary>
        /// Resolved by FindPagingItemContainer. Outside design mode the paging and editing setters
        /// throw while it is still null.
        /// </summary>
        IPagingContainer _pagingContainer;
        GridPagerItemEventHandler gridPagerItemClick;
        GridLocalizationStrings localization;
        string cssclass;

        public GridPager()
        {
            _maximumRows = 12;
        }

        public event GridPagerItemEventHandler GridPagerItemClick
        {
            add { gridPagerItemClick = (GridPagerItemEventHandler)Delegate.Combine(gridPagerItemClick, value); }
            remove { gridPagerItemClick = (GridPagerItemEventHandler)Delegate.Remove(gridPagerItemClick, value); }
        }

        public AttributeCollection Attributes
        {
            get
            {
                // The StateBag is created with ignoreCase true, so attribute keys match without
                // regard to case.
                if (_attributes == null)
                    _attributes = new AttributeCollection(new StateBag(true));
                return _attributes;
            }
        }
        public override ControlCollection Controls
        {
            get
            {
                // Child controls are ensured before the collection is handed out.
                EnsureChildControls();
                return base.Controls;
            }
        }

        [
        PersistenceMode(PersistenceMode.InnerProperty),
        Category("Default")
        ]
        public virtual GridPagerItemCollection PagerItems
        {
            get
            {
                if (_pagerItems == null)
                {
                    _pagerItems = new GridPagerItemCollection(this);
                    // A collection created after tracking began must start tracking too, or
                    // changes made to it now would be left out of saved view state.
                    if (IsTrackingViewState)
                        ((IStateManager)_pagerItems).TrackViewState();
                }

                // OnItemsChanged re-pushes the paging parameters once the pager is initialized.
                _pagerItems.FieldsChanged += new EventHandler(OnItemsChanged);
                return _pagerItems;
            }
        }
        public int MaximumRows
        {
            get { return _maximumRows; }
        }
        public int PageSize
        {
            get { return _maximumRows; } 
            set
            {
                // Sizes below one are rejected. Zero would also make the last-page arithmetic in
                // OnTotalRowCountAvailable divide by zero.
                if (value < 1)                
                    throw new ArgumentOutOfRangeException("value");

                if (value != _maximumRows)
                {
                    _maximumRows = value;
                    // Before OnInit the new size is only stored, and OnInit hands it to the
                    // container.
                    if (_initialized)
                    {
                        CreateGridPagerItems();
                        SetPagingParameters(_startRowIndex, _maximumRows, false);
                    }
                }
            }
        }
        public int StartRowIndex
        {
            get { return _startRowIndex; }
        }
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// If paging container is external, used to get reference to pager
        /// </summary>
        public virtual string PagingControlID
        {
            get
            {
                // An unset ID reads as empty, which makes FindPagingItemContainer search the
                // naming containers instead.
                object value = ViewState["PagingControlID"];
                if (value == null)
                {
                    return string.Empty;
                }
                return value.ToString();
            }
            set
            {
                ViewState["PagingControlID"] = value;
            }
        }
        public Unit Width
        {
            get
            {
                object savedValue = this.ViewState["Width"];
                if (savedValue == null)
                {
                    return Unit.Empty;
                }
                return (Unit)savedValue;
            }
            set
            {
                // Convert.ToInt32 rounds the unit's number, so 299.6 counts as 300, while a width
                // such as 250 leaves the stored width unchanged. The unit type is not checked, and
                // AddAttributesToRender writes the number in pixels.
                int width = Convert.ToInt32(value.Value);
                if (value != Width && width >= 300)
                {
                    this.ViewState["Width"] = value;                    
                }
            }
        }
        public Unit Height
        {
            get
            {
                object savedValue = this.ViewState["Height"];
                if (savedValue == null)
                {
                    return Unit.Empty;
                }
                return (Unit)savedValue;
            }
            set
            {
                if (value != Height)
                {
                    this.ViewState["Height"] = value;
                }
            }
        }
        [DefaultValue("Default")]
        public string Skin
        {
            get
            {
                object savedValue = ViewState["Skin"];
                if (savedValue == null)
                {
                    return PagerConstants.Default;
                }
                return savedValue.ToString();
            }
            set
            {
                ViewState["Skin"] = value;
            }
        }
        public bool Enabled
        {
            get
            {
                object savedValue = this.ViewState["Enabled"];
                if (savedValue == null)
                {
                    return true;
                }
                return (bool)savedValue;
            }
            set
            {
                if (value)
                {
                    this.ViewState["Enabled"] = value;
                }
                else
                {
                    this.ViewState["Enabled"] = false;
                }
            }
        }

        /// <summary>
        /// Get or sets the value to localize the GridGroupingControl.
        /// </summary>
        public string Localize { get; set; }

        /// <summary>
        /// This property is used to set the path of culture resource files.
        /// </summary>
        public string LocalizationPath { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="GridLocalizationStrings"/>  strings.
        /// </summary>
        /// <value><see cref="GridLocalizationStrings"/>  strings.</value>
        protected internal GridLocalizationStrings Localization
        {
            get
            {
                // Built once, on first use. With Localize empty the thread's current culture is
                // used; otherwise the named culture is used, with resources read from
                // LocalizationPath when that is set.
                if (localization == null)
                {
                    if (string.IsNullOrEmpty(Localize))
                        localization = new GridLocalizationStrings(System.Threading.Thread.CurrentThread.CurrentCulture);
                    else if (string.IsNullOrEmpty(LocalizationPath))
                        localization = new GridLocalizationStrings(System.Globalization.CultureInfo.GetCultureInfo(Localize));
                    else
                        localization = new GridLocalizationStrings(LocalizationPath,System.Globalization.CultureInfo.GetCultureInfo(Localize));
                }
                return localization;
            }
            set
            {
                localization = value;
            }
        }
        public string CssClass
        {
            get
            {
                // With no class set, the default pager skin class is returned, and GetResolvedSkin
                // then combines it with Skin.
                if (cssclass != null)
                    return cssclass;
                return PagerConstants.GridPagerSkin;
            }
            set
            {
                cssclass = value;
            }
        }

        internal Design.GridPagerDesigner PagerDesigner
        {
            get { return designer; }
            set { designer = value; }
        }
        protected virtual HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        bool HasAttributes
        {
            get
            {
                return ((_attributes != null) && (_attributes.Count > 0));
            }
        }

        public void OnGridPagerItemClick(GridPagerClickEventArgs e)
        {
            if (gridPagerItemClick != null)
                gridPagerItemClick(this, e);
        }

        /// <summary>
        /// Returns null instead of throwing when no container has been resolved yet; the exception
        /// is raised and caught inside.
        /// </summary>
        public IPagingContainer GetPagingContainer()
        {
            try
            {
                if (_pagingContainer == null)
                    throw new InvalidOperationException("IPaging container not found");

                return _pagingContainer;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// The start row and page size are recorded here before being forwarded, so the pager's own
        /// state matches the container's. In design mode nothing is stored or forwarded.
        /// </summary>
        public virtual void SetPagingParameters(int startRowIndex, int maximumRows, bool databind)
        {
            if (!DesignMode)
            {
                if (_pagingContainer == null)
                    throw new InvalidOperationException("Paging parameters cannot be set");

                _startRowIndex = startRowIndex;
                _maximumRows = maximumRows;
                _pagingContainer.SetPagingParameters(startRowIndex, maximumRows, databind);
            }
        }
        public virtual void SetEditingParameters(string editType)
        {
            if (!DesignMode)
            {
                if (_pagingContainer == null)
                    throw new InvalidOperationException("Paging parameters cannot be set");

                _pagingContainer.SetEditingParameters(editType);
            }
        }
        public override void DataBind()
        {
            base.DataBind();
            EnsureChildControls();
            DataBindChildren();
        }
        /// <summary>
        /// Clears all child controls and adds one container per pager item in collection order,
        /// passing each item its position in the collection. Hidden items still get a container,
        /// but it is left empty.
        /// </summary>
        public void CreateGridPagerItems()
        {
            _creatingGridPagerItems = true;
            Controls.Clear();
            if (PagerItems != null)
            {
                foreach (GridPagerItem pagerItem in this.PagerItems)
                {
                    GridPagerItemContainer container = new GridPagerItemContainer(pagerItem, this);
                    this.Controls.Add(container);
                    // Binding runs the container's EnsureChildControls before the item adds its
                    // own controls to it.
                    container.DataBind();
                    if (pagerItem.Visible)
                        pagerItem.PopulateGridPagers(container, _startRowIndex, _maximumRows, _totalRowCount, this._pagerItems.IndexOf(pagerItem));
                }
            }
            _creatingGridPagerItems = false;
        }
        public virtual void RenderBeginTag(HtmlTextWriter writer)
        {
            AddAttributesToRender(writer);
            writer.RenderBeginTag(TagKey);
        }
        public string GetAttribute(string key)
        {
            return Attributes[key];
        }
        public void SetAttribute(string key, string value)
        {
            Attributes[key] = value;
        }

        internal string GetResolvedSkin()
        {
            // With the default class, Skin is joined with an underscore unless it already contains
            // one. Skin "Blue" gives the default class plus "_Blue", and "_Blue" is appended as it
            // is. A custom CssClass is returned unchanged and Skin is ignored.
            if (this.CssClass == PagerConstants.GridPagerSkin)
                return this.CssClass + (!Skin.Contains("_") ? "_" + Skin : Skin);
            return this.CssClass;
        }

        protected virtual void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The id is written only when an ID was assigned. ClientID is used so it matches the
            // id the script in SetPagerWidth looks up.
            if (ID != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, GetResolvedSkin());
            if (!Width.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.Value.ToString() + "px");
            if (!Height.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.Value.ToString() + "px");
            // The field is tested rather than the property, so rendering never creates an empty
            // attribute collection.
            if (this._attributes != null)
            {
                AttributeCollection attributes = this.Attributes;
                foreach (string str in attributes.Keys)
                {
                    writer.AddAttribute(str, attributes[str]);
                }
            }
        }
        /// <summary>
        /// An explicit PagingControlID must resolve, or an exception is thrown. Otherwise naming
        /// containers are walked upward until one implements IPagingContainer. Reaching the Page
        /// without a match returns null, while reaching a null container before the Page throws.
        /// </summary>
        protected virtual IPagingContainer FindPagingItemContainer()
        {
            IPagingContainer container;
            if (!string.IsNullOrEmpty(PagingControlID))
            {
                container = PagerUtils.FindControl<IPagingContainer>(PagingControlID, this);
                if (container == null)
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Localization.IPagingContainerException, PagingControlID));
                
                return container;
            }

            Control control = NamingContainer;
            IPagingContainer pagingcontainer = null;
            while ((pagingcontainer == null) && (control != Page))
            {
                if (control == null)
                    throw new InvalidOperationException(Localization.NamingContainerException);
                pagingcontainer = control as IPagingContainer;
                control = control.NamingContainer;
            }
            return pagingcontainer;
        }
        /// <summary>
        /// Only the row-count event is subscribed, and it drives every later rebuild through
        /// OnTotalRowCountAvailable.
        /// </summary>
        protected virtual void ConnectToEvents(IPagingContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            container.TotalRowCountAvailable += new EventHandler<GridPagerEventArgs>(OnTotalRowCountAvailable);
        }
        /// <summary>
        /// Handles only GridPagerCommandEventArgs, which GridPagerItemContainer builds from command
        /// bubbles. The owning item handles the command and bubbling stops here; other events
        /// return false and keep bubbling.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            bool handled = false;
            GridPagerCommandEventArgs ce = args as GridPagerCommandEventArgs;
            if (ce != null)
            {
                GridPagerItemContainer pgsCmdSrc = ce.Item;
                if (pgsCmdSrc != null)
                {
                    if (pgsCmdSrc.PagerItem != null)
                    {
                        pgsCmdSrc.PagerItem.HandleEvent(ce);
                        handled = true;
                    }
                }
            }
            return handled;
        }
        /// <summary>
        /// Makes the first connection attempt. A missing container is tolerated here and looked up
        /// again in LoadControlState or OnLoad, where a miss throws. Registering for control state
        /// makes SaveControlState and LoadControlState run, so the paging values survive postbacks.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!DesignMode)
            {
                _pagingContainer = FindPagingItemContainer();
                if (_pagingContainer != null)
                {
                    ConnectToEvents(_pagingContainer);
                    _pagingContainer.SetPagingParameters(_startRowIndex, _maximumRows, false);
                    _setPageProperties = true;
                }

                if (Page != null)
                {
                    Page.RegisterRequiresControlState(this);
                }
            }
            // Set in design mode too, so later PageSize and item changes take effect immediately.
            _initialized = true;
        }
        /// <summary>
        /// The container lookup is repeated in case OnInit found none, and a missing container now
        /// throws.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            PageSizeChangedEventHandler pageChanged = null;
            if (_pagingContainer == null)
            {
                _pagingContainer = FindPagingItemContainer();
            }
            if (_pagingContainer == null)
            {
                throw new InvalidOperationException(Localization.PagingContainerException);
            }
            if (!_setPageProperties)
            {
                ConnectToEvents(_pagingContainer);
                _pagingContainer.SetPagingParameters(_startRowIndex, _maximumRows, false);
                _setPageProperties = true;
            }
            base.OnLoad(e);

            // With on-demand paging, a page size change on the grid re-pages from the container's
            // current start row with the new size and rebinds.
            if (_pagingContainer.IsPagingOnDemand)
            {
                GridGroupingControl container = _pagingContainer as GridGroupingControl;

                if (pageChanged == null)
                {
                    pageChanged = delegate(object sender, PageSizeEventArgs args)
                    {
                        _pagingContainer.SetPagingParameters(_pagingContainer.StartRowIndex, args.PageSize, true);
                    };
                }

                container.PageSizeChanged += pageChanged;
            }
        }
        protected virtual void RecreateChildControls()
        {
            ChildControlsCreated = false;
            EnsureChildControls();
        }
        /// <summary>
        /// Defaults are restored first, so missing entries fall back to start 0, 12 rows and a
        /// total of -1. The saved array holds base state, start row, page size and total count in
        /// that order, matching SaveControlState.
        /// </summary>
        protected override void LoadControlState(object savedState)
        {
            _startRowIndex = 0;
            _maximumRows = 12;
            _totalRowCount = -1;
            object[] container = savedState as object[];
            if (container != null)
            {
                base.LoadControlState(container[0]);
                if (container[1] != null)
                {
                    _startRowIndex = (int)container[1];
                }
                if (container[2] != null)
                {
                    _maximumRows = (int)container[2];
                }
                if (container[3] != null)
                {
                    _totalRowCount = (int)container[3];
                }
            }
            else
            {
                base.LoadControlState(savedState);
            }
            // The container may not be resolved yet when control state loads, so it is found and
            // connected here. _setPageProperties then keeps OnLoad from connecting again.
            if (_pagingContainer == null)
            {
                _pagingContainer = FindPagingItemContainer();
                if (_pagingContainer == null)
                {
                    throw new InvalidOperationException(Localization.PagingContainerException);
                }
                ConnectToEvents(_pagingContainer);
            }

            if (_maximumRows != 0)
            {
                _pagingContainer.SetPagingParameters(_startRowIndex, _maximumRows, false);
            }
            _setPageProperties = true;
        }
        protected override object SaveControlState()
        {
            object state = base.SaveControlState();
            // When the base state is null and all values are at their defaults, null is returned
            // and nothing is persisted. LoadControlState's defaults rebuild the same values.
            if (state != null || _startRowIndex != 0 || _maximumRows != 12 || _totalRowCount != -1)
            {
                return new object[] { state, (_startRowIndex == 0) ? 0 : _startRowIndex, (_maximumRows == 12) ? 12 : _maximumRows, (_totalRowCount == -1) ? 0 : _totalRowCount };
            }
            return null;
        }
        /// <summary>
        /// Expects the two-element array from SaveViewState: base state first, then pager item
        /// state. The item state is loaded through PagerItems, so the collection is created if
        /// needed.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] saved = (object[])savedState;
                base.LoadViewState(saved[0]);
                if (saved[1] != null)
                {
                    ((IStateManager)PagerItems).LoadViewState(saved[1]);
                }
            }
        }
        protected override object SaveViewState()
        {
            object baseState = base.SaveViewState();
            // The item slot is null when PagerItems was never read.
            object gridpagerItemsState = (_pagerItems != null) ? ((IStateManager)_pagerItems).SaveViewState() : null;
            return new object[] { baseState, gridpagerItemsState };
        }
        /// <summary>
        /// Items created before this call start tracking with the pager; items created later start
        /// tracking in the PagerItems getter.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (_pagerItems != null)
            {
                ((IStateManager)_pagerItems).TrackViewState();
            }
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // The designer has no real container, so a made-up count of 101 rows starting at row 0
            // builds the items. At the default 12 rows per page that spans 9 pages. The designer
            // reference is cleared during the build and restored afterwards.
            if (DesignMode)
            {
                Design.GridPagerDesigner tempDesign = null;
                tempDesign = PagerDesigner;
                PagerDesigner = null;
                EnsureChildControls();
                OnTotalRowCountAvailable(null, 
                    new GridPagerEventArgs(0,PageSize,101));
                PagerDesigner = tempDesign;
            }            
            RenderBeginTag(writer);
            RenderContents(writer);
            writer.RenderEndTag();

            // The width script is added only outside design mode, where the container is the grid
            // whose ClientID the script needs.
            if (!DesignMode)
                SetPagerWidth(((GridGroupingControl)_pagingContainer).ClientID, this.ClientID);
        }
        /// <summary>
        /// Emits a client script that sets the pager width from the grid's scroller width, or from
        /// its table width when there is no scroller. The width differs by browser: the grid width
        /// plus 2 on Safari, minus 7 elsewhere. It also tells the client grid object which pager
        /// belongs to it. The script removes itself from the load list after its first run, so it
        /// runs only once. During an async postback it has to be registered through ScriptManager
        /// to reach the client. ScriptManager.GetCurrent returns null when the page has no
        /// ScriptManager, in which case the page's client script manager is used.
        /// </summary>
        private void SetPagerWidth(string gridID, string pagerID)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string functionId = pagerID + "_Script";
            builder.Append("function " + functionId + "() { var grid = $('div[id*=" + gridID + "XXtablescrollerXX]').get(0) ? ($('div[id*=" + gridID + "XXtablescrollerXX]').get(0).clientWidth -2) : $('#" + gridID + " table[id*=" + gridID + "]').get(0).clientWidth;");
            builder.Append("if (new SF_DOM({ UTIL: null }).sfBrowser().safari) $('#" + pagerID + "').css('width', grid+2); else $('#" + pagerID + "').css('width', grid-7);var gridObj = __EssentialGridCollection.Get('" + gridID + "');gridObj.pagerID='" + pagerID + "'; Sys.Application.remove_load(" + functionId + "); };");
            builder.Append("Sys.Application.add_load(" + functionId + ");");
            if (ScriptManager.GetCurrent(Page) != null && ScriptManager.GetCurrent(Page).IsInAsyncPostBack)
                ScriptManager.RegisterStartupScript(this, this.GetType(), functionId, builder.ToString(), true);
            else
                Page.ClientScript.RegisterStartupScript(this.GetType(), functionId, builder.ToString(), true);
        }
        protected virtual void RenderContents(HtmlTextWriter writer)
        {
            base.Render(writer);
        }
        /// <summary>
        /// Item changes after OnInit rebind the container with unchanged paging values.
        /// </summary>
        private void OnItemsChanged(object sender, EventArgs args)
        {
            if (_initialized)
            {
                SetPagingParameters(_startRowIndex, _maximumRows, true);
            }
        }
        /// <summary>
        /// Copies the start row, page size and count from the container. When the grid shows record
        /// preview rows, the count is doubled, so 15 records count as 30 rows. A start row at or
        /// past a non-zero total is moved back, pushed to the container, and the items are not
        /// rebuilt on this call. A total of 0 skips that step, and the items are rebuilt unless a
        /// rebuild is already running.
        /// </summary>
        void OnTotalRowCountAvailable(object sender, GridPagerEventArgs e)
        {
            _startRowIndex = e.StartRowIndex;
            _maximumRows = e.MaximumRows;
            _totalRowCount = e.TotalRowCount;
            if(sender!= null && ((GridGroupingControl)sender).TableOptions.ShowRecordPreviewRow)
                _totalRowCount = e.TotalRowCount * 2;
            if (_totalRowCount <= _startRowIndex && _totalRowCount > 0)
            {
                if (_startRowIndex < 0)
                {
                    _startRowIndex = 0;
                }
                if (_startRowIndex >= _totalRowCount)
                {
                    // Moves the start back to the first row of the last page. With 25 rows and 10
                    // per page it becomes 20. With 30 rows it becomes 20 as well, the start of the
                    // last full page.
                    _startRowIndex = ((_totalRowCount - 1) / _maximumRows) * _maximumRows;
                }
                _pagingContainer.SetPagingParameters(_startRowIndex, _maximumRows, true);
                return;
            }
            if (!_creatingGridPagerItems)
            {
                CreateGridPagerItems();
            }
        }
    }
}
