#region USING STATEMENTS

using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.GridHelperClasses;
using Syncfusion.Grouping;
using System.Security.Permissions;

using Syncfusion.Runtime.Serialization;
using Syncfusion.JSONSerializerUtils;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Web.Configuration;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion;
using Syncfusion.InternalWeb;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using Syncfusion.CollectionsUtils;
using System.Linq.Expressions;
using System.Web.Hosting;
using System.IO.Compression;
using Contents = Syncfusion.Web.UI.WebControls.Grid.Grouping.Contents;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Load;
using System.Drawing.Design;
using System.Security.Cryptography;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;


#endregion

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    #region GridGroupingControl

    public partial class GridGroupingControl : DataBoundControl, Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the current page.
        /// </summary>
        /// <value>The current page. The default value is 1.</value>       
        /// <remarks>
        /// <para class="TextBody">
        /// Using the value 0 to forbid the paging.
        /// </para>
        /// </remarks>
        [DefaultValue(1)]
        [Description("Specifies the current page to be shown. Specify 0 to turn off paging.")]
        [Category("Layout")]
        public int CurrentPage
        {
            get
            {
                if (ViewState["CurrentPage"] != null)
                    return (int)ViewState["CurrentPage"];
                else
                    return 1;
            }
            set
            {
                object objValue = ViewState["CurrentPage"];
                // The page counts as changed only when the new value differs from the effective
                // old value. An absent entry stands for 1, so setting 1 on a fresh control leaves
                // IsPropertiesChanged untouched.
                if ((objValue != null && value != (int)objValue) || (objValue == null && value != 1))
                    IsPropertiesChanged = true;

                // Any page assignment, even one that repeats the current value, stops the scroll
                // position from being restored.
                this.m_bShouldRestoreScrollPosition = false;

                // Page 1 is stored by removing the key rather than writing it, which keeps the
                // default out of view state. The getter maps the missing key back to 1, so both
                // paths must agree on 1 as the default.
                if (value == 1)
                    ViewState.Remove("CurrentPage");
                else
                    ViewState["CurrentPage"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page. The default value is 12.</value>
        [DefaultValue(12)]
        [Description("Specifies the number of rows to display within a single page of the grid control.")]
        [Bindable(true)]
        [Category("Layout")]
        public int PageSize
        {
            get
            {
                object objValue = ViewState["PageSize"];
                // In Ajax mode without Ajax paging, the reported size is 0 whatever was stored, so
                // a stored 12 reads back as 0 there. Outside Ajax mode, a missing entry reads as
                // the default 12.
                if (this.EnableAjaxMode)
                {
                    if (this.EnableAjaxPaging)
                    {
                        if (objValue == null)
                            return 12;
                        return (int)objValue;
                    }
                    else
                        return 0;
                }
                else
                {
                    if (objValue == null)
                        return 12;
                    return (int)objValue;
                }
            }
            set
            {
                // Storage is left to SetPageSize, so the getter depends on it using the "PageSize"
                // view state key and on int values.
                SetPageSize(value);   
            }
        }

        /// <summary>
        /// Gets the information about the current cell which is edited.
        /// </summary>
        /// <value>Information about the current cell which is edited.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GridFormEditCell FormEditCell
        {
            get
            {
                return curFormEditCell;
            }

        }

        /// <summary>
        /// Gets the source list data source.
        /// </summary>
        /// <value>The source list data source.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SourceListDataSource SourceListSet
        {
            get
            {
                // The data source is created on first access and then reused for the life of this
                // control instance.
                if (m_slds == null)
                    m_slds = new SourceListDataSource(this);
                return m_slds;
            }
        }

        internal IPassThroughGroupingControl PassThroughGroupingControl { get; set; }

        internal ButtonBar NavigatorBar
        {
            get
            {
                return navigatorBar;
            }
            set
            {
                navigatorBar = value;
            }
        }

        internal string GetActualClientObjectIdInternal()
        {
            return this.ClientID;
        }

        internal ButtonBar PagerBar
        {
            get
            {
                return pagerBar;
            }
            set
            {
                pagerBar = value;
            }
        }
        #endregion

        #region Internal & Private Methods

        internal bool GetButtonVisibility(ButtonBar bar, ButtonBarItemType buttonType)
        {
            // Only the first item of the given type decides the answer. When the bar has no such
            // item, the button counts as hidden.
            foreach (ButtonBarItem buttonBarItem in (ArrayList)bar.BarItems)
            {
                if (buttonBarItem.ButtonBarItemType == buttonType)
                    return buttonBarItem.Visible;
            }
            return false;
        }

        internal void SetButtonVisibility(ButtonBar bar, ButtonBarItemType buttonType, bool value)
        {
            // Unlike the getter, this sets every item of the given type, so duplicates stay in
            // step.
            foreach (ButtonBarItem buttonBarItem in (ArrayList)bar.BarItems)
            {
                if (buttonBarItem.ButtonBarItemType == buttonType)
                    buttonBarItem.Visible = value;
            }
        }

        private ButtonBarItem ParseBarButtonID(string barButtonID)
        {
            char[] splitsymbols = new char[] { '~' };
            string[] contents = barButtonID.Split(splitsymbols);
            // The ID must have exactly two '~'-separated parts, bar index then item index, so
            // "1~3" is item 3 of bar 1. Any other shape returns null, but non-numeric parts make
            // Convert.ToInt32 throw, and out-of-range indexes throw from the ArrayList indexers.
            if (contents != null && contents.Length == 2)
            {
                int barIndex = Convert.ToInt32(contents[0]);
                int barItemIndex = Convert.ToInt32(contents[1]);
                return ((ArrayList)((ButtonBar)((ArrayList)ButtonBars)[barIndex]).BarItems)[barItemIndex] as ButtonBarItem;
            }
            else
                return null;
        }
        private void AddButtonBarRow(System.Web.UI.WebControls.Table table, ButtonBar bar)
        {
            GridPagerOnDemandTotalRowCountArgs pcargs = new GridPagerOnDemandTotalRowCountArgs();
            // The total row count is requested before the bar row is built, presumably so paging
            // buttons can rely on it while binding.
            OnPagingContainerDemandTotalRowCountAvailable(pcargs);

            //add indent after navigator
            if ((bar.RelativePosition == RelativePosition.BelowGrid) && !bar.VerticalIndent.IsEmpty)
                RenderUtils.CreateIndentBetweenRows(table, bar.VerticalIndent);

            // Order matters: an indent before the row applies to bars below the grid, and an
            // indent after it applies to bars above, so the gap always falls between the bar and
            // the grid.
            TableRow row = new TableRow();
            table.Rows.Add(row);

            System.Web.UI.WebControls.Table barTable = RenderUtils.CreateTableInsideRow(row);
            ButtonBarRow barRow = new ButtonBarRow(bar, this);
            barTable.Rows.Add(barRow);
            BarEventArgs barEventArgs = new BarEventArgs(barRow);
            // BarCreated fires before DataBind and BarDataBound fires after it, with the same args
            // object. Handlers changing the row in the first event affect what gets bound.
            OnBarCreated(barEventArgs);
            barRow.DataBind();

            OnBarDataBound(barEventArgs);

            if (bar.RelativePosition == RelativePosition.AboveGrid && !bar.VerticalIndent.IsEmpty)
                RenderUtils.CreateIndentBetweenRows(table, bar.VerticalIndent);
        }


        private void PropertyChanged(object sender, MemberDescriptor property, object oldValue, object newValue)
        {
            // Change notifications are sent only in the designer. At run time the call does
            // nothing, and the cast of the service result is assumed not to be null while
            // designing.
            if (DesignTime)
            {
                IComponentChangeService componentChangeService = Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                componentChangeService.OnComponentChanged(sender, property, oldValue, newValue);
            }
        }

        #endregion

        #region Internal Properties
        internal bool DesignTime
        {
            // This counts as design time only when the control is sited and the site reports
            // design mode. Unsited controls are treated as run time.
            get { return (Site != null) && Site.DesignMode; }
        }

        internal string RenderID
        {
            get { return ClientID; }
        }

        internal int SortImgWidth
        {
            get { return sortImgWidth; }
        }

        internal int GroupImgWidth
        {
            get { return groupImgWidth; }
        }

        #endregion

        #region Events

        #region Public events

        /// <summary>
        /// Fires when the engine is applied.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Lets you specify a custom GridEngine instance with the grid control.")]
        [Category("Engine")]
        public event CreateEngineEventHandler CreateEngine
        {
            add { createEngine += value; }
            remove { createEngine -= value; }
        }

        /// <summary>
        /// Throws the <see cref="E:CreateEngine"/> event.
        /// </summary>
        protected virtual void OnCreateEngine(CreateEngineEventArgs e)
        {
            if (this.createEngine != null)
                this.createEngine(this, e);
            // A handler may supply its own engine. If none does, or there are no handlers, the
            // default factory engine is used, so GridEngine is never null after this call.
            if (e.GridEngine == null)
                e.GridEngine = GridEngineFactory.CreateEngine();
        }

        /// <summary>
        /// Fires when it is necessary to get the Value for a GridField from outside.
        /// </summary>
        [Category("Data")]
        [Description("Lets you provide data for cells before render.")]
        public event FieldValueEventHandler QueryValue
        {
            add { queryValue += value; }
            remove { queryValue -= value; }
        }

        /// <summary>
        /// Throws QueryValue event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.FieldValueEventArgs"/> instance containing the event data.</param>
        protected virtual void OnQueryValue(FieldValueEventArgs e)
        {
            if (this.queryValue != null)
                this.queryValue(this, e);
        }

        /// <summary>
        /// Raises the query value.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.FieldValueEventArgs"/> instance containing the event data.</param>
        public void RaiseQueryValue(FieldValueEventArgs e)
        {
            this.OnQueryValue(e);
        }

        /// <summary>
        /// Fires when it is necessary to save the Value for a GridField from outside.
        /// </summary>
        [Browsable(false)]
        public event FieldValueEventHandler SaveValue
        {
            add { saveValue += value; }
            remove { saveValue -= value; }
        }

        /// <summary>
        /// Throws SaveValue event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.FieldValueEventArgs"/> instance containing the event data.</param>
        protected virtual void OnSaveValue(FieldValueEventArgs e)
        {
            if (this.saveValue != null)
                this.saveValue(this, e);
        }

        /// <summary>
        /// Raises the save value.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.FieldValueEventArgs"/> instance containing the event data.</param>
        public void RaiseSaveValue(FieldValueEventArgs e)
        {
            this.OnSaveValue(e);
        }

        #endregion

        #region ITableEventsTarget Members

        /// <summary>
        /// Gets or sets the forward table events target.
        /// </summary>
        /// <value>The forward table events target.</value>
        [Browsable(false)]
        [XmlIgnore, EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITableEventsTarget ForwardTableEvents
        {
            get { return tableEventsTarget; }
            set { tableEventsTarget = value; }
        }

        /// <summary>
        /// Fires when a new group is added in a table after the table was categorized and when a record is changed.
        /// </summary>
        [Category("Table")]
        [Description("Occurs when a new group is added in a table after the table was categorized and when a record is changed.")]
        public event GroupEventHandler GroupAdded
        {
            add { groupAdded += value; }
            remove { groupAdded -= value; }
        }

        /// <summary>
        /// Throws GroupAdded event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.GroupEventArgs"/> instance containing the event data.</param>
        protected virtual void OnGroupAdded(GroupEventArgs e)
        {
            if (this.groupAdded != null)
                this.groupAdded(this, e);
        }

        /// <summary>
        /// Each explicit table event handler first hands the event to ForwardTableEvents, when set,
        /// and then raises the control's own event. The forward target therefore sees every event
        /// before this control's subscribers do.
        /// </summary>
        void ITableEventsTarget.OnGroupAdded(GroupEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnGroupAdded(e);
            this.OnGroupAdded(e);
        }

        /// <summary>
        /// Fires when a group is removed from a table after the table was categorized and when a record is changed.
        /// </summary>
        [Category("Table")]
        [Description("Occurs when a group is removed from a table after the table was categorized and when a record is changed.")]
        public event GroupEventHandler GroupRemoving
        {
            add { groupRemoving += value; }
            remove { groupRemoving -= value; }
        }

        /// <summary>
        /// Throws GroupRemoving event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.GroupEventArgs"/> instance containing the event data.</param>
        protected virtual void OnGroupRemoving(GroupEventArgs e)
        {
            if (this.groupRemoving != null)
                this.groupRemoving(this, e);
        }

        /// <summary>
        /// The event is forwarded first, then raised locally, as with the other table events.
        /// </summary>
        void ITableEventsTarget.OnGroupRemoving(GroupEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnGroupRemoving(e);
            this.OnGroupRemoving(e);
        }

        /// <summary>
        /// Fires when the _Reset_ method of the _CurrentRecordManager_ is called.
        /// </summary>
        [Category("Table")]
        [Description("Occurs when the CurrentRecordManager.Reset method of the CurrentRecordManager is called.")]
        public event TableEventHandler CurrentRecordManagerReset
        {
            add { currentRecordManagerReset += value; }
            remove { currentRecordManagerReset -= value; }
        }

        /// <summary>
        /// Throws CurrentRecordManagerReset event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.TableEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCurrentRecordManagerReset(TableEventArgs e)
        {
            if (this.currentRecordManagerReset != null)
                this.currentRecordManagerReset(this, e);
        }

        /// <summary>
        /// The event is forwarded first, then raised locally. The same args object is shared, so
        /// changes made by the forward target are visible to local handlers.
        /// </summary>
        void ITableEventsTarget.OnCurrentRecordManagerReset(TableEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnCurrentRecordManagerReset(e);
            this.OnCurrentRecordManagerReset(e);
        }

        /// <summary>
        /// Fires before a group is collapsed.
        /// </summary>
        [Description("Occurs before a group is collapsed.")]
        [Category("Table")]
        public event GroupEventHandler GroupCollapsing
        {
            add { groupCollapsing += value; }
            remove { groupCollapsing -= value; }
        }

        /// <summary>
        /// Throws GroupCollapsing event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.GroupEventArgs"/> instance containing the event data.</param>
        protected virtual void OnGroupCollapsing(GroupEventArgs e)
        {
            if (this.groupCollapsing != null)
                this.groupCollapsing(this, e);
        }

        /// <summary>
        /// Both listeners receive the same args before the group collapses, so either can act on
        /// it.
        /// </summary>
        void ITableEventsTarget.OnGroupCollapsing(GroupEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnGroupCollapsing(e);
            this.OnGroupCollapsing(e);
        }

        /// <summary>
        /// Fires when the _DisplayElement_ of some GridLine will be changed.
        /// </summary>
        [Browsable(false)]
        public event DisplayElementChangedEventHandler DisplayElementChanged
        {
            add { displayElementChanged += value; }
            remove { displayElementChanged -= value; }
        }

        /// <summary>
        /// Throws DisplayElementChanged event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.DisplayElementChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnDisplayElementChanged(DisplayElementChangedEventArgs e)
        {
            if (this.displayElementChanged != null)
                this.displayElementChanged(this, e);
        }

        /// <summary>
        /// The event is forwarded first, then raised locally.
        /// </summary>
        void ITableEventsTarget.OnDisplayElementChanged(DisplayElementChangedEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnDisplayElementChanged(e);
            this.OnDisplayElementChanged(e);
        }

        /// <summary>
        /// Fires after the Table processes the IBindingList.ListChanged event.
        /// </summary>
        [Description("Occurs after the Table processes the IBindingList.ListChanged event.")]
        [Category("Table")]
        public event TableListChangedEventHandler SourceListListChangedCompleted
        {
            add { sourceListListChangedCompleted += value; }
            remove { sourceListListChangedCompleted -= value; }
        }

        /// <summary>
        /// Throws SourceListListChangedCompleted event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.TableListChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnSourceListListChangedCompleted(TableListChangedEventArgs e)
        {
            if (this.sourceListListChangedCompleted != null)
                this.sourceListListChangedCompleted(this, e);
        }

        /// <summary>
        /// The event is forwarded first, then raised locally.
        /// </summary>
        void ITableEventsTarget.OnSourceListListChangedCompleted(TableListChangedEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnSourceListListChangedCompleted(e);
            this.OnSourceListListChangedCompleted(e);
        }

        /// <summary>
        /// Fires when a record is Double clicked by the user.
        /// </summary>
        [Description("Occurs when a record is Double clicked by the user.")]
        [Category("User Action")]
        public event EventHandler<RecordDoubleClickEventArgs> RecordDoubleClicked
        {
            add { recordDoubleClicked += value; }
            remove { recordDoubleClicked -= value; }
        }

        /// <summary>
        /// Throws RecordDoubleClicked event.
        /// </summary>
        /// <param name="e">The <see cref="RecordDoubleClickEventArgs"/> instance containing the event data.</param>
        protected virtual void OnRecordDoubleClicked(RecordDoubleClickEventArgs e)
        {
            // This event has no ITableEventsTarget counterpart, so it is never forwarded.
            if (this.recordDoubleClicked != null)
                this.recordDoubleClicked(this, e);
        }

        /// <summary>
        /// Fires when new records were selected by the user.
        /// </summary>
        [Description("Occurs when new records were selected by the user.")]
        [Category("User Action")]
        public event SelectedRecordsChangedEventHandler SelectedRecordsChanged
        {
            add { selectedRecordsChanged += value; }
            remove { selectedRecordsChanged -= value; }
        }

        /// <summary>
        /// Throws <see cref="E:SelectedRecordsChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.SelectedRecordsChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnSelectedRecordsChanged(SelectedRecordsChangedEventArgs e)
        {
            if (this.selectedRecordsChanged != null)
                this.selectedRecordsChanged(this, e);
        }

        void ITableEventsTarget.OnSelectedRecordsChanged(SelectedRecordsChangedEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnSelectedRecordsChanged(e);
            // Handlers of SelectedRecordsChanged run only on a postback and not while isOnLoad is
            // set, so selections restored or applied during the initial load reach none of them.
            // The forward target above still receives every selection change, so the two listeners
            // can see different sequences.
            if (!this.isOnLoad && Page.IsPostBack)
                this.OnSelectedRecordsChanged(e);
        }

        /// <summary>
        /// Fires before a record in the underlying datasource is added, removed or changed.
        /// </summary>
        [Category("Table")]
        public event RecordChangedEventHandler SourceListRecordChanging
        {
            add { sourceListRecordChanging += value; }
            remove { sourceListRecordChanging -= value; }
        }

        /// <summary>
        /// Throws SourceListRecordChanging event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.RecordChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnSourceListRecordChanging(RecordChangedEventArgs e)
        {
            if (this.sourceListRecordChanging != null)
                this.sourceListRecordChanging(this, e);
        }

        /// <summary>
        /// The change is forwarded first, then raised locally, before the source record changes.
        /// </summary>
        void ITableEventsTarget.OnSourceListRecordChanging(RecordChangedEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnSourceListRecordChanging(e);
            this.OnSourceListRecordChanging(e);
        }

        /// <summary>
        /// Fires before a record with nested tables is expanded.
        /// </summary>
        [Description("Occurs before a record with nested tables is expanded.")]
        [Category("Table")]
        public event RecordEventHandler RecordExpanding
        {
            add { recordExpanding += value; }
            remove { recordExpanding -= value; }
        }

        /// <summary>
        /// Throws RecordExpanding event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.RecordEventArgs"/> instance containing the event data.</param>
        protected virtual void OnRecordExpanding(RecordEventArgs e)
        {
            if (this.recordExpanding != null)
                this.recordExpanding(this, e);
        }

        /// <summary>
        /// The event is forwarded first, then raised locally, before the record expands.
        /// </summary>
        void ITableEventsTarget.OnRecordExpanding(RecordEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnRecordExpanding(e);
            this.OnRecordExpanding(e);
        }

        /// <summary>
        /// Fires when a record in the underlying datasource is added, removed or changed and the table was updated.
        /// </summary>
        [Category("Table")]
        [Description("Occurs when a record in the underlying datasource is added, removed, or changed and the table was updated.")]
        public event RecordChangedEventHandler SourceListRecordChanged
        {
            add { sourceListRecordChanged += value; }
            remove { sourceListRecordChanged -= value; }
        }

        /// <summary>
        /// Throws SourceListRecordChanged event.
        /// </summary>
        /// <param name="e">The <see cref="Syncfusion.Grouping.RecordChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnSourceListRecordChanged(RecordChangedEventArgs e)
        {
            if (this.sourceListRecordChanged != null)
                this.sourceListRecordChanged(this, e);
        }

        /// <summary>
        /// The event is forwarded first, then raised locally, after the table was updated.
        /// </summary>
        void ITableEventsTarget.OnSourceListRecordChanged(RecordChangedEventArgs e)
        {
            if (this.ForwardTableEvents != null)
                this.ForwardTableEvents.OnSourceListRecordChanged(e);
            this.OnSourceListRecordChanged(e);
        }

        #endregion
        #endregion
    }

    #endregion
}
