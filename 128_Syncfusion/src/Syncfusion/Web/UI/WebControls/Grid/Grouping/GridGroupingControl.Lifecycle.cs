using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;





using System.Text;

using System.Data.Linq;
using System.Linq.Expressions;
using System.Linq;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Shared.Common;

using System.Xml;
using SerializationHelpers = Syncfusion.Web.UI.WebControls.Shared.Common.SerializationHelpers;

using Syncfusion.Styles;

using System.Web.UI;
using System.Web.Util;

using System.IO;

using System.Web.UI.Design;

using System.ComponentModel.Design;
using System.Drawing.Design;

using Syncfusion.Web.UI.WebControls;
using Syncfusion.Web.UI;

using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Provides ultra functionality to the GridGroupingControl web control.
    /// </summary>
    public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        #region Protected Methods
        protected void RaiseCallbackEvent(string eventArgument)
        {
            if (!eventArgument.StartsWith("{"))
            {
                //missing Serialize string. Call usual procedure
                ProcessClientEvent(eventArgument);
            }
            else
            {
                //For JS Serialization
                ProcessJSONClientEvent(eventArgument);
            }
        }


        protected string GetCallbackResult()
        {
            RecreateControlHierarchy();
            RegisterClientSideProp();
            EnsureSelectionBeforeRender();

            return "";
        }

        protected string GetClientInstanceTypeName()
        {
            return "SF_EssentialGridObject";
        }

        protected string GetClientObjectPropertySettingScript()
        {
            if (this.EnableAjaxMode)
                return null;
            CreateControlHierarchy();
            EnsureSelectionBeforeRender();
            StringBuilder sb = new StringBuilder();
            if (this.DataSource != null)
            {
                sb.Append(GetAttributesAndEvents());
                sb.Append(this.GetStyles());
                CreatePropertyInitingStartupScript(sb, this.ClientObjectID);
            }
            return sb.ToString();
        }
        #endregion

        #region EventWrappers

        /// <summary>
        /// Raises the System.Web.UI.WebControls.GridGroupingControl.TotalRowCountAvailable event.
        /// </summary>
        /// <param name="e">A System.Web.UI.WebControls.PageEventArgs that contains the event data.</param>
        protected virtual void OnPageableContainerTotalRowCountAvailable(PageEventArgs e)
        {
            EventHandler<PageEventArgs> eh = (EventHandler<PageEventArgs>)base.Events[EventPageableTotalRowCountAvailable];
            if (eh != null)
            {
                eh(this, e);
            }
        }

        #region Public Events

        /// <summary>
        /// Raises the System.Web.UI.WebControls.GridGroupingControl.BarCreated event.
        /// </summary>
        protected virtual void OnBarCreated(BarEventArgs e)
        {
            BarEventHandler eh = (BarEventHandler)base.Events[EventBarCreated];
            if (eh != null)
            {
                eh(this, e);
            }
        }


        /// <summary>
        /// Raises the System.Web.UI.WebControls.GridGroupingControl.ButtonItemClicked event.
        /// </summary>
        protected virtual void OnBarButtonItemClicked(ButtonBarItemClickEventArgs e)
        {
            BarButtonItemClickEventHandler eh = (BarButtonItemClickEventHandler)base.Events[EventBarButtonItemClicked];
            if (eh != null)
            {
                eh(this, e);
            }
        }


        /// <summary>
        /// Raises the System.Web.UI.WebControls.GridGroupingControl.BarDataBound event.
        /// </summary>
        protected virtual void OnBarDataBound(BarEventArgs e)
        {
            BarEventHandler eh = (BarEventHandler)base.Events[EventBarDataBound];
            if (eh != null)
            {
                eh(this, e);
            }
        }


        /// <summary>
        /// Raises the System.Web.UI.WebControls.GridGroupingControl.TemplateCommand event.
        /// </summary>
        protected virtual void OnTemplateCommand(TemplateCommandEventArgs e)
        {
            TemplateCommandEventHandler eh = (TemplateCommandEventHandler)base.Events[EventTemplateCommand];
            if (eh != null)
            {
                eh(this, e);
            }
        }


        #region EventTable

        /// <summary>
        /// Raises the
        /// System.Web.UI.WebControls.GridGroupingControl.QueryCellStyleInfo event.
        /// </summary>
        /// <param name="e">
        /// A
        /// System.Web.UI.WebControls.GridGroupingControl.QueryCellStyleInfoEventArgs
        /// that contains the event data.
        /// </param>
        protected virtual void OnQueryCellStyleInfo(GridTableCellStyleInfoEventArgs e)
        {
            if (queryCellStyleInfo != null)
                queryCellStyleInfo(this, e);
        }


        /// <summary>
        /// Raises the GridGroupingControl.QueryFilterBarChoices event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.QueryFilterBarChoicesEventArgs that contains the event data.
        /// </param>
        public virtual void OnQueryFilterBarChoices(GridQueryFilterBarChoicesEventArgs e)
        {
            if (queryFilterBarChoices != null)
                queryFilterBarChoices(this, e);
        }


        /// <summary>
        /// Raises the GridGroupingControl.QueryCellText event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.QueryCellTextEventArgs that contains the event data.
        /// </param>
        protected virtual void OnQueryCellText(GridCellTextEventArgs e)
        {
            if (queryCellText != null)
                queryCellText(this, e);
        }


        /// <summary>
        /// Raises the GridGroupingControl.SaveCellText event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.GridSaveCellTextEventArgs that contains the event data.
        /// </param>
        protected virtual void OnSaveCellText(GridCellTextEventArgs e)
        {
            if (saveCellText != null)
                saveCellText(this, e);
        }


        /// <summary>
        /// Raises the GridGroupingControl.QueryCellFormattedText event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.QueryCellTextEventArgs that contains the event data.
        /// </param>
        protected virtual void OnQueryCellFormattedText(GridCellTextEventArgs e)
        {
            if (queryCellFormattedText != null)
                queryCellFormattedText(this, e);
        }

        /// <summary>
        /// Raises the GridGroupingControl.ParseCommonFormats event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.GridSaveCellTextEventArgs that contains the event data.
        /// </param>
        protected virtual void OnParseCommonFormats(GridCellTextEventArgs e)
        {
            if (parseCommonFormats != null)
                parseCommonFormats(this, e);
        }


        /// <summary>
        /// Raises the GridGroupingControl.SaveCellFormattedText event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.GridSaveCellTextEventArgs that contains the event data.
        /// </param>
        protected virtual void OnSaveCellFormattedText(GridCellTextEventArgs e)
        {
            if (saveCellFormattedText != null)
                saveCellFormattedText(this, e);
        }

        #endregion

        #region Recreate Controls

        /// <summary>
        /// Raises the GridGroupingControl.ControlsChanged event.
        /// </summary>
        /// <param name="args">
        /// A GridGroupingControl.RecreateControlsEventArgs that contains the event data.
        /// </param>
        protected virtual void OnPreRecreateControls(RecreateControlsEventArgs args)
        {
            if (preRecreateControls != null)
                preRecreateControls(this, args);
        }


        /// <summary>
        /// Raises the GridGroupingControl.RecreateChildControlsHierarchy event.
        /// </summary>
        protected virtual void OnPostRecreateControls(RecreateControlsEventArgs args)
        {
            if (postRecreateControls != null)
                postRecreateControls(this, args);
        }

        #endregion

        #endregion

        #endregion

        #region Properties & Events Handlers and DefaultProperties

        /// <summary>
        /// Hooks the change notifications of the engine, table descriptor and options
        /// so that the control knows when it has to be rebuilt.
        /// </summary>
        protected virtual void InitEngine(GridEngine engine)
        {
            TableDescriptor.PropertyChanged += new DescriptorPropertyChangedEventHandler(this.TableDescriptor_PropertyChanged);
            ((SourceListDescriptor)TableDescriptor).ItemPropertiesChanged += new EventHandler(TableDescriptor_ItemPropertiesChanged);
            this.TableOptions.Changed+=new StyleChangedEventHandler(TableOptions_Changed);
            this.Appearance.Changed+=new GridTableCellStyleInfoChangedEventHandler(Appearance_Changed);
            this.ChildGroupOptions.Changed+=new StyleChangedEventHandler(ChildGroupOptions_Changed);
            this.NestedTableGroupOptions.Changed+=new StyleChangedEventHandler(NestedTableGroupOptions_Changed);
            this.TopLevelGroupOptions.Changed+=new StyleChangedEventHandler(TopLevelGroupOptions_Changed);
            engine.PropertyChanged += new DescriptorPropertyChangedEventHandler(RecordsPropChanged);
            TableDescriptor.RecordCollapsed += new RecordEventHandler(RecordsPropChanged);
            TableDescriptor.RecordDeleted += new RecordEventHandler(RecordsPropChanged);
            TableDescriptor.RecordExpanded += new RecordEventHandler(RecordsPropChanged);
            TableDescriptor.RecordValueChanged += new RecordValueChangedEventHandler(RecordsPropChanged);
            TableDescriptor.GroupExpanded += new GroupEventHandler(RecordsPropChanged);
            TableDescriptor.GroupCollapsing+=new GroupEventHandler(RecordsPropChanged);
            TableDescriptor.GroupAdded += new GroupEventHandler(RecordsPropChanged);
            TableDescriptor.GroupRemoving += new GroupEventHandler(RecordsPropChanged);
            TableDescriptor.SourceListRecordChanged += new RecordChangedEventHandler(RecordsPropChanged);
            TableDescriptor.SourceListListChanged += new TableListChangedEventHandler(RecordsPropChanged);
            TableDescriptor.CurrentRecordContextChange += new CurrentRecordContextChangeEventHandler(this.engine_CurrentRecordContextChange);
            this.PageSizeChanged+=new PageSizeChangedEventHandler(RecordsPropChanged);
            engine.DataSourceChanged += new EventHandler(RecordsPropChanged);
            engine.QueryCellStyleInfo += new GridTableCellStyleInfoEventHandler(this.engine_QueryCellStyleInfo);
        }

        private void engine_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            if (e.Action == CurrentRecordAction.EnterRecordCalled 
                || e.Action == CurrentRecordAction.BeginEditCalled 
                || e.Action == CurrentRecordAction.LeaveRecordCalled)
                this.IsPropertiesChanged = true;
        }
        private void RecordsPropChanged(object sender, EventArgs e)
        {
            this.IsPropertiesChanged = true;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Loads the previously saved state.
        /// </summary>
        /// <param name="savedState">Saved state</param>
        protected override void LoadViewState(object savedState)
        {
            EnsureEngineInit();
            if (savedState != null && savedState is object[])
            {
                object[] state = (object[])savedState;

                base.LoadViewState(state[0]);
                this.LoadSourceListSet();
                this.LoadDataSource();

                if (state[1] != null)        // Load Look and Feel (Save Context)
                {
                    string strAppearance = state[1] as string;
                    if (strAppearance != "DummyValue")
                    {
                        StringReader sr = new StringReader(strAppearance);
                        GridGroupingLookAndFeel lookAndFeel = GridGroupingLookAndFeel.CreateFromXml(sr);
                        if (!TopLevelGroupOptions.IsEmpty)
                        {
                            lookAndFeel.TopLevelGroupOptions.InheritStyle(TopLevelGroupOptions, StyleModifyType.ApplyNew);
                        }
                        lookAndFeel.ApplyTo(this);                        
                    }
                }

                if (state[2] != null)
                {
                    string strTableDescriptor = state[2] as string;
                    if (strTableDescriptor != "DummyValue")
                    {
                        StringReader sr = new StringReader(strTableDescriptor);
                        ApplyXmlSchema(new XmlTextReader(sr));
                    }
                }

                bool canPage = GetData().CanPage;

                if (this.DataSourceCachingMode == Common.DataSourceCachingMode.None || canPage)
                {
                    this.DataBind();
                    if (this.DataSource == null)
                        this.state = savedState; // progammatic datasource and no EnableViewState
                }

                if (state[3] != null)
                {

                    this.LoadAllOptionsState(state[3]);
                }

                if (state[4] != null)
                {
                    this.LoadRowStates(state[4]);
                }

                if (this.EnableAjaxMode)
                {
                    LoadAjaxViewState();
                }

                this.m_bIsInitializing = false;
            }
        } // LoadViewState()


        /// <summary>
        /// Saves any state that has been modified after the System.Web.UI.Control.TrackViewState() method is invoked.
        /// </summary>
        /// <returns> Returns the server control's current view state. If there is no view state associated with the control, it returns null.</returns>
        protected override Object SaveViewState()
        {
            SaveDataSource();
            SaveSourceListSet();

            Object[] state = new Object[5];

            state[0] = base.SaveViewState();
            if (EnableViewStateForLookAndFeel)
            {
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlTextWriter xw = new XmlTextWriter(sw))
                    {
                        this.WriteXmlLookAndFeel(xw);
                    }
                    state[1] = sw.ToString();
                }
            }

            if (EnableViewStateForSchema)
            {
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlTextWriter xw = new XmlTextWriter(sw))
                    {
                        WriteXmlSchema(xw);
                    }
                    state[2] = sw.ToString();
                }
            }

            state[3] = this.SaveAllOptionsState();
            state[4] = this.SaveRowStates();

            return state;
        }


        /// <summary>
        /// Called by a child server control to notify the server control that an automatically generated event has been raised.
        /// </summary>
        /// <param name="source">Control object that raised event</param>
        /// <param name="e">Associated event arguments</param>
        /// <returns></returns>
        /// <remarks>
        /// Handling events for GridGroupingTemplates must be initiated by the GridGroupingControl.
        /// To accomplish this, the OnBubbleEvent method is overridden. Now, as soon as an event 
        /// arises in a GridGroupingControlCell—or any other Control that is a child of the 
        /// GridGroupingControl for that matter—OnBubbleEvent is called. The logic in OnBubbleEvent 
        /// analyzes the EventArgs and if the appropriate parameters exist, OnBubbleEvent calls
        /// the OnTemplateCommandEvent in the GridGroupingControl.
        /// </remarks>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            if (e is TemplateCommandEventArgs)
            {
                TemplateCommandEventArgs commandEventArgs = e as TemplateCommandEventArgs;
                OnTemplateCommand(commandEventArgs);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Overrides System.Web.UI.Control.Init
        /// </summary>
        /// <param name="e">Associated System.EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            if (this.Parent is TableScroller)
                throw new Exception(TableDescriptor.Localization.TableScrollerException);
            if (!this.EnableViewState && this.DataSourceCachingMode == Common.DataSourceCachingMode.None)
                throw new Exception(TableDescriptor.Localization.ViewStateException);
            if (this.EnableAjaxMode)
                this.OnInitJQ(e);
            base.OnInit(e);
            if (this.DesignTime == false)
            {
                // Recreate Controls during Init() on PostBack, when not in design-time
                this.EnsureChildControls();
            }
            if (this.Page != null && this.Page.Application != null)
            {
                // The hidden fields echo the grid's own DataSourceID and DataMember; a posted value
                // naming another data source or member is not taken.
                object DSID = this.Page.Request.Params[this.RenderID + "DataSourceID"];
                if (DSID != null && DSID.ToString() == this.DataSourceID)
                    this.DataSourceID = DSID.ToString();
                object dataMember = this.Page.Request.Params[this.RenderID + "DataMember"];
                if (dataMember != null && dataMember.ToString() == this.DataMember)
                    this.DataMember = dataMember.ToString();
            }
        }


        /// <summary>
        /// Raises the System.Web.UI.WebControls.Panel.Load event.
        /// </summary>
        /// <param name="e">
        /// An System.EventArgs that represents the event arguments.
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            if (this.Page.IsPostBack && this.DataSourceCachingMode == Common.DataSourceCachingMode.None)
            {
                this.LoadViewState(this.state);
            }

            this.ggwrmWebResourceManager = new GroupingGridWebResourceManager(this);

            this.isOnLoad = true;

            if (this.TableDescriptor.AllowFilter
                && !this.DesignMode
#pragma warning disable 618
                && !this.TableDescriptor.TopLevelGroupOptions.ShowFilterBarTextCell
#pragma warning restore 618
                && !this.EnableAjaxMode)
            {
                // Create the client side window with the required controls
                this.CreateFilterDialogWindow();
            }
            if (!this.EnableViewState && this.Page.IsPostBack)
            {
                switch (this.DataSourceCachingMode)
                {
                    case Common.DataSourceCachingMode.Session:
                        this.LoadSourceListSet();
                        this.LoadDataSource();
                        break;
                    case Common.DataSourceCachingMode.None:
                        base.DataBind();
                        break;
                }

                if (this.CurrentTable.CurrentElement != null)
                {
                    this.m_bIsInitializing = false;
                }
            }
            if (this.CurrentTable.CurrentElement == null)
            {
                this.LoadCurrentRow();

                this.m_bIsInitializing = false;
            }
            if (this.Page.IsPostBack || this.Page.IsCallback)
            {
                if (this.DataSource != null)
                {
                    if (!this.EnableAjaxMode)
                    {
                        this.CreateControlHierarchy();

                        this.LoadExcelEditState();
                    }
                    else
                    {
                        this.OnLoadJQ(e);
                    }
                }
            }
            if (this.DataSourceID != string.Empty || this.DataSource != null)
            {
                if (!Page.IsPostBack)
                    this.EnsureDataBound();

                if (this.SelectArguments.TotalRowCount != -1)
                {
                    GridGroupOptionsStyleInfoStore.CaptionTextProperty.SerializeXmlBehavior = SerializeXmlBehavior.Skip;
                }

                base.OnLoad(e);
            }

            this.EnsureEngineInit();
            if (!this.EnableAjaxMode)
            {
                this.RegisterResourceFiles(false);
            }
            else
            {
                this.ggwrmWebResourceManager.RegisterNeededCommonScriptSet();
            }

            this.DoColumnsResizing();
            this.isOnLoad = false;
        }


        /// <summary>
        /// Renders the contents of the GridGroupingControl into the specified System.Web.UI.HtmlTextWriter object.
        /// </summary>
        /// <param name="writer">The output stream as System.Web.UI.HtmlTextWriter that receives the contents of the GridGroupingControl.</param>
        /// <remarks>
        /// The RenderContents method is called by the Render method, and it writes the
        /// child elements and content of the GridGroupingControl into the outgoing HTML
        /// stream. Each GridGroupingTemplate could be rendered by the Render method.
        /// </remarks>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!this.InDesigner && !this.EnableAjaxMode)
            {
                CreateHiddenControls(writer);
            }
            else
            {
#pragma warning disable 618
                this.RenderAJAXContent(writer);
#pragma warning restore 618
                return;
            }
            base.RenderContents(writer);
        }


        /// <summary>
        /// Raises the System.Web.UI.Control.Render event.
        /// </summary>
        /// <param name="writer">Render output stream</param>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignTime)
            {

                GridGroupingWebControlDesigner wcd = null;
                wcd = this.ControlDesigner;
                this.ControlDesigner = null;

                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                this.CreateControlHierarchy();
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();

                base.Render(writer);

                if (this.UseAutoFormat)
                   this.RenderDesignTimeAutoFormatStyles(writer);
                this.ControlDesigner = wcd;
            }
            else if (this.EnableAjaxMode)
            {
                RenderAJAXGrid(writer);
            }
            else
            {
                this.CreateControlHierarchy();
                base.Render(writer);
                RenderStyles(writer);
            }
        }


        /// <summary>
        /// Determines whether the server control contains child controls.
        /// </summary>
        protected override void EnsureChildControls()
        {
            base.EnsureChildControls();
        }


        protected override DataSourceSelectArguments CreateDataSourceSelectArguments()
        {
            DataSourceSelectArguments dsa = new DataSourceSelectArguments();
            if (this.NamingContainer != null)
            {
                DataSourceView dsv = GetData();
                if (dsv.CanPage)
                {
                    if (dsv.CanRetrieveTotalRowCount)
                    {
                        dsa.RetrieveTotalRowCount = true;
                        dsa.MaximumRows = this.PageSize;

                        // Multi column sort expression (ex: "OrderDate DESC, FirstName")
                        if (TableDescriptor.SortedColumns.Count > 0)
                        {
                            string str = string.Empty;
                            foreach (SortColumnDescriptor scd in TableDescriptor.SortedColumns)
                            {
                                str += scd.Name;
                                if (scd.SortDirection == ListSortDirection.Descending)
                                    str += " DESC";
                                str += ",";
                            }
                            str = str.TrimEnd(',');
                            dsa.SortExpression = str;
                        }
                    }
                    else
                    {
                        // all
                        dsa.MaximumRows = -1;
                    }
                    dsa.StartRowIndex = this.PageSize * (this.CurrentPage - 1); // first row of current page
                }
            }
            return dsa;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
        }

        protected void RegisterResourceFiles(bool IsStartScriptNeeded)
        {

            ggwrmWebResourceManager = new GroupingGridWebResourceManager(this);
            if (this.UseAutoFormat)
            {
                string strAutoFormatFileName = this.OwnAutoFormatImpl.GetAutoFormatCSSLink(this.AutoFormat);
                ggwrmWebResourceManager.RegisterClientCSSResource(strAutoFormatFileName, EResourceScope.Startup, this.CssClass);
            }
            if (!this.DesignTime)
            {
                ggwrmWebResourceManager.RegisterNeededCommonScriptSet();

                if (this.Enabled)
                {
                    if (AllowDragOnSelect)
                    {
                        ggwrmWebResourceManager.RegisterClientScriptResource("EssentialGridSelectionManager.js", EResourceScope.Startup);
                    }
                    ggwrmWebResourceManager.RegisterClientScriptResource("EssentialGridDnDScript.js", EResourceScope.Startup);
                    ggwrmWebResourceManager.RegisterClientScriptResource("EssentialGridDnDManager.js", EResourceScope.Startup);
                    ggwrmWebResourceManager.RegisterClientScriptResource("EssentialGridScript.js", EResourceScope.Startup);
                }

                ggwrmWebResourceManager.RegisterClientScriptResource("EssentialGridObject.js", EResourceScope.Startup);
                ggwrmWebResourceManager.RegisterClientScriptResource("EssentialGridTableObject.js", EResourceScope.Startup);
                ggwrmWebResourceManager.RegisterClientScriptResource("EGMultiRowTableObject.js", EResourceScope.Startup);

                if (IsStartScriptNeeded)
                {
                    ScriptManager manager = ScriptManager.GetCurrent(this.Page);
                    if (manager != null)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), this.InitializeEssentialGridObjectScriptKey + this.RenderID, CreateStartupScript(), true);
                    }
                    else
                    {
                        this.Page.ClientScript.GetPostBackEventReference(this, "");
                        this.Page.ClientScript.RegisterStartupScript(
                          this.GetType(),
                          this.InitializeEssentialGridObjectScriptKey + this.RenderID,
                          CreateStartupScript(),
                          true);
                    }
                }
            }
            ggwrmWebResourceManager.FlushRegistrationData();
        }


        /// <summary>
        /// Raises the GridGroupingControl.TotalRowCountAvailable event.
        /// </summary>
        /// <param name="e">
        /// A GridPagerEventArgs that contains the event data.
        /// </param>
        protected virtual void OnPagingContainerTotalRowCountAvailable(GridPagerEventArgs e)
        {
            EventHandler<GridPagerEventArgs> eh = (EventHandler<GridPagerEventArgs>)Events[EventTotalRowCountAvailable];
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Raises the IPagingContainer.DemandDataSourceLoad event.
        /// </summary>
        /// <param name="args">
        /// A GridPagerOnDemandDataSourceLoadArgs that contains the event data.
        /// </param>
        protected virtual void OnPagingContainerDemandDataSourceLoadAvailable(GridPagerOnDemandDataSourceLoadArgs args)
        {
            EventHandler<GridPagerOnDemandDataSourceLoadArgs> eh = (EventHandler<GridPagerOnDemandDataSourceLoadArgs>)Events[EventOnDemandDataSource];
            if (eh != null)
            {
                eh(this, args);
            }
        }


        /// <summary>
        /// Raises the IPagingContainer.DemandTotalRowCount event.
        /// </summary>
        /// <param name="args">
        /// A GridPagerOnDemandTotalRowCountArgs that contains the event data.
        /// </param>
        protected virtual void OnPagingContainerDemandTotalRowCountAvailable(GridPagerOnDemandTotalRowCountArgs args)
        {
            EventHandler<GridPagerOnDemandTotalRowCountArgs> eh = (EventHandler<GridPagerOnDemandTotalRowCountArgs>)Events[EventOnDemandTotalRowCount];
            if (eh != null)
            {
                eh(this, args);
            }

            this._totalRowCount = args.TotalRowCount;
        }

        #region DataBinding

        /// <summary>
        /// Raises the System.Web.UI.WebControls.DataBoundControl.DataBinding event.
        /// </summary>
        /// <param name="data">Data source</param>
        /// <remarks>An XmlDataSource control is taken as the data source itself; otherwise the
        /// retrieved data is assigned when it is not null or binding to null is required.</remarks>
        protected override void PerformDataBinding(IEnumerable data)
        {
            IDataSource ds = this.GetDataSource();
            if (ds is System.Web.UI.WebControls.XmlDataSource)
            {
                this.DataSource = ds;
                return;
            }

            if (data != null || m_bRequiresBindToNull)
            {
                this.DataSource = data;
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Raises the GridGroupingControl.BeforeRender event.
        /// </summary>
        /// <param name="e">
        /// A GridGroupingControl.BeforeRenderEventArgs that contains the event data.
        /// </param>
        protected virtual void OnBeforeRender(EventArgs e)
        {
            if (beforeRender != null)
                beforeRender(this, e);
        }

        /// <summary>
        /// Overrides the Control.EnsureDataBound method.
        /// </summary>
        protected override void EnsureDataBound()
        {
            this.inEnsureDataBound = true;
            base.EnsureDataBound();
            this.inEnsureDataBound = false;
        }

        /// <summary>
        /// Raises the System.Web.UI.Control.PreRender event.
        /// </summary>
        /// <param name="e">
        /// An System.EventArgs that contains the event data.
        /// </param>
        protected override void OnPreRender(EventArgs e)
        {
            if (ScriptManager.GetCurrent(this.Page) == null)
            {
                throw new System.InvalidOperationException("The control with ID " + this.ID + " requires a ScriptManager on the page");
            }

            if (this.EnableAjaxMode && !this.DesignTime)
            {
                #region Ajax Mode
                OnAJAXPreRender(e);
                this.RequiresDataBinding = false;
                base.OnPreRender(e);

                if (!this.EnableViewState && this.DataSourceCachingMode == Common.DataSourceCachingMode.Session)
                {
                    this.SaveDataSource();
                    this.SaveSourceListSet();
                }
                #endregion
            }
            else
            {

                if (this.SelectArguments.TotalRowCount != -1)
                {
                    if (this.RequiresDataBinding)
                        this.DataBind();
                    this.Table.ExpandAllGroups();
                }

                this.ResolveResourceFiles();

                if (this.IsPropertiesChanged || this.DesignMode)
                {
                    if (this.Scripter != null)
                        this.Scripter.Clear();
                    this.RecreateControlHierarchy();
                }
                this.EnsureSelectionBeforeRender();
                this.Page.ClientScript.GetPostBackEventReference(this, string.Empty);
                if (!this.DesignTime)
                {
                    this.RegisterClientSideProp();
                }
                if (this.DataSource == null)
                {
                    this.Page.PreRenderComplete += (sender, args) => this.RegisterResourceFiles(true);
                }
                else
                {
                    this.RegisterResourceFiles(true);
                }

                this.RequiresDataBinding = false;
                base.OnPreRender(e);

                if (!this.EnableViewState && this.DataSourceCachingMode == Common.DataSourceCachingMode.Session)
                {
                    this.SaveDataSource();
                    this.SaveSourceListSet();
                }

                if (
#pragma warning disable 618
                    TableDescriptor.TopLevelGroupOptions.ShowFilterBarTextCell 
#pragma warning restore 618
                    && !DesignMode)
                {
                    // Create the client side context menu with the required controls
                    this.AddContextMenu();
                }
            }
        }

        private static SortingOrder ToSortingOrder(ListSortDirection lsd)
        {
            if (lsd == ListSortDirection.Ascending) return SortingOrder.Ascending;
            return SortingOrder.Descending;

        }

        private static ListSortDirection ToListSortDirection(SortingOrder sortingOrder)
        {
            if (sortingOrder == SortingOrder.Descending) return ListSortDirection.Descending;
            return ListSortDirection.Ascending;
        }
        #endregion

        private void ResolveResourceFiles()
        {
        }

        #endregion
    }
}
