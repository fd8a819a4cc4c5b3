/*
 * Feeds a GridGroupingControl one page of a LINQ to SQL table at a time, instead of binding it to
 * the whole table. During init it finds the grid by ID and links the two controls in both
 * directions. DataBind then fires OnDataBinding, which loads the first page and hooks the grid's
 * on-demand paging, group caption and client events. Each load, page request or client event calls
 * SetDataSource, which counts the rows, applies sorting and grouping, cuts out the page, updates
 * the caption and assigns the result to the grid. Paging state lives in a PagingContext kept in
 * view state.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using Syncfusion.Linq;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [Serializable]
    [DefaultProperty("Text")]
    [ToolboxBitmap(typeof(GridGroupingControl), "ToolboxIcons.PassThruGroupingIcon.ico")]
    [Designer(typeof(PassThruGroupingDesigner))]
    public class PassThruGroupingDataSource : Control, IPassThroughGroupingControl
    {
        /// <summary>
        /// Cached table query; it stays null until a context type and a property matching
        /// SelectTable are found.
        /// </summary>
        private IQueryable _querableSourceContext;
        private Type _contextType;

        public PassThruGroupingDataSource()
        {
        }

        public IQueryable QueryableSourceContext
        {
            get
            {
                // When no match is found nothing is cached, so the lookup runs again on the next
                // access.
                if (_querableSourceContext == null)
                {
                    // The type name from SourceContext is resolved in the App_Code assembly, and a
                    // null result leaves the source empty.
                    Type type = System.Type.GetType(SourceContext + ",App_Code");
                    if (type != null)
                    {
                        Func<DataContext> obj = (Func<DataContext>)Common.Utils.CreateNewInstanceConstructor(type, null, typeof(DataContext));
                        object instance = obj();
                        PropertyDescriptorCollection properties =
                            TypeDescriptor.GetProperties(instance);
                        foreach (PropertyDescriptor property in properties)
                        {
                            // Only the first property whose name equals SelectTable is used. Its
                            // value becomes the query, and its first generic argument becomes
                            // ContextType; for a property of type Table<T>, ContextType is T.
                            if (property.Name == SelectTable)
                            {
                                _querableSourceContext =
                                    property.GetValue(instance) as IQueryable;
                                _contextType =
                                    property.PropertyType.GetGenericArguments()[0];
                                break;
                            }
                        }
                    }
                }

                return _querableSourceContext;
            }
        }

        public GridGroupingControl GridGroupingControl { get; internal set; }

        public Type ContextType
        {
            get { return _contextType; }
        }

        [DefaultValue(""), Category("Data"), Bindable(true), Browsable(true)]
        public string GridGroupingControlID
        {
            get { return GetValue<string>("GridGroupingControlID"); }
            set { SetValue("GridGroupingControlID", value); }
        }

        [DefaultValue(""), Category("Data"), Bindable(true), Browsable(true)]
        public string SourceContext
        {
            get { return GetValue<string>("SourceContext"); }
            set { SetValue("SourceContext", value); }
        }

        [DefaultValue(""), Category("Data"), Bindable(true), Browsable(true)]
        public string SelectTable
        {
            get { return GetValue<string>("SelectTable"); }
            set
            {
                SetValue("SelectTable", value);
            }
        }

        [Browsable(false)]
        internal bool DesignTime
        {
            get
            {
                return (Site != null && Site.DesignMode);
            }
        }

        /// <summary>
        /// True when the grid has no grouped columns; this reads the linked grid, so
        /// GridGroupingControl must already be set.
        /// </summary>
        private bool IsNotGrouped
        {
            get
            {
                return GridGroupingControl.TableDescriptor.GroupedColumns.Count == 0;
            }
        }

        public IPagingContext PageContext
        {
            get
            {
                // Null until first read, because the value comes from view state and nothing has
                // stored it yet.
                IPagingContext pagingContext = GetValue<IPagingContext>("PageContext");

                if (pagingContext == null)
                {
                    // A new context takes the grid's page size, starts at row 0, and counts the
                    // whole table, or uses 0 when there is no table; it is then stored so later
                    // postbacks reuse it.
                    pagingContext = new PagingContext();
                    pagingContext.PageSize = GridGroupingControl.PageSize;
                    pagingContext.StartIndex = 0;
                    pagingContext.TotalRecordCount = QueryableSourceContext != null ? QueryableSourceContext.Count() : 0;
                    SetValue("PageContext", pagingContext);
                }
                return pagingContext;
            }
            set
            {
                SetValue("PageContext", value);
            }
        }

        public void WireEvents(GridGroupingControl ggc)
        {
            // Puts the grid in on-demand mode, so it asks this control for the total row count and
            // for each page of rows.
            ggc.isPassThrough = true;
            (ggc as IPagingContainer).IsPagingOnDemand = true;
            ggc.ChildGroupOptions.CaptionText = "{CategoryCaption}: {Category} - {QueryCaptionText} Items";
            (ggc as IPagingContainer).OnDemandTotalRowCount += (sender, args) => { args.TotalRowCount = PageContext.TotalRecordCount; };
            (ggc as IPagingContainer).OnDemandDataSourceLoad += (sender, args) =>
                                                           {
                                                               SetDataSource(args.PagedRows, args.MaximumRows);
                                                           };
            
            ggc.Engine.QueryCaptionText += (sender, args) =>
                    {
                        // The caption count is skipped while the grid is loading.
                        if (!GridGroupingControl.isOnLoad)
                        {
                            IQueryable queryableDataSource = QueryableSourceContext;
                            // Each key of the group's UniqueGroupId is matched with the group that
                            // is i levels up. For keys {a, b}, the query filters the group's own
                            // column equal to a and its parent's column equal to b, then counts
                            // what remains.
                            for (int i = 0; i < ((object[])args.Group.UniqueGroupId).Length; i++)
                            {
                                Group group = (Group)args.Group;

                                for (int j = i; j > 0; j--)
                                {
                                    group = (Group)group.ParentGroup;
                                }

                                queryableDataSource = QueryableExtensions.Where(queryableDataSource, group.Name, ((object[])args.Group.UniqueGroupId)[i], FilterType.Equals, true, queryableDataSource.ElementType);
                            }

                            args.QueryCaptionText = queryableDataSource.Count().ToString();
                        }
                    };

            ggc.OnProcessClientEvent += new EventHandler(ProcessClientEvent);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The paging context is serialized under the name "PagingContext".
            info.AddValue("PagingContext", PageContext);
        }

        internal void SetCaptionText(int startIndex, int pageSize)
        {
            // StartIndex comes from the grid's current page and not from the startIndex argument;
            // for example, page 3 with page size 10 gives 20.
            PageContext.StartIndex = (GridGroupingControl.CurrentPage - 1) * PageContext.PageSize;
            // The end of the range is capped at the total. With startIndex 20, pageSize 10 and 25
            // records, the caption reads "T : 20 - 25 of 25", where T is the element type's name.
            GridGroupingControl.TopLevelGroupOptions.CaptionText = this.ContextType.Name + " : " + startIndex + " - " +
                                                                   ((startIndex + pageSize) > PageContext.TotalRecordCount ? PageContext.TotalRecordCount : (startIndex + pageSize)) + " of " + PageContext.TotalRecordCount;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The page is reloaded on every load so the grid shows the current page and sort, but
            // only after OnInit has linked a grid and the source has resolved.
            if (GridGroupingControl != null && QueryableSourceContext != null && ContextType != null)
                SetDataSource();
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The ID comes from view state and is null when it was never set; in that case no grid
            // is linked and later steps do nothing.
            if (GridGroupingControlID != null)
            {
                GridGroupingControl ggc = PagerUtils.FindControl<GridGroupingControl>(GridGroupingControlID, this);
                if (ggc != null)
                {
                    GridGroupingControl = ggc;
                    GridGroupingControl.PassThroughGroupingControl = this;
                    if (!DesignMode && Page != null)
                        Page.RegisterRequiresControlState(this);
                    // DataBind raises OnDataBinding, which loads the first page and hooks the
                    // grid's events.
                    DataBind();
                }
                else
                {
                    throw new Exception("Unable to set the Component");
                }
            }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // Event wiring happens here, after a data source has been set, and only when a grid, a
            // table and its element type are all present.
            if (GridGroupingControl != null && QueryableSourceContext != null && ContextType != null)
            {
                SetDataSource();
                WireEvents(GridGroupingControl);
            }
        }

        private void SetDataSource()
        {
            // The start row is (CurrentPage - 1) * PageSize; page 1 starts at row 0.
            SetDataSource((GridGroupingControl.CurrentPage - 1) * GridGroupingControl.PageSize, PageContext.PageSize);
        }

        private void SetDataSource(int startIndex, int pageSize)
        {
            IQueryable queryableDataSource = QueryableSourceContext;
            // The total is counted on the unfiltered, unpaged table before sorting.
            PageContext.TotalRecordCount = queryableDataSource.Count();
            queryableDataSource = queryableDataSource.SortBy(GridGroupingControl.TableDescriptor.SortedColumns);
            // Grouped columns are ordered after the sorted columns, so their OrderBy starts a new
            // ordering on top of the earlier one.
            queryableDataSource = queryableDataSource.SortBy(GridGroupingControl.TableDescriptor.GroupedColumns);
            // Paging runs last, after all ordering, so the page is taken from the sorted rows.
            queryableDataSource = queryableDataSource.GotoPage(startIndex, pageSize);
            SetCaptionText(startIndex, pageSize);
            GridGroupingControl.DataSource = queryableDataSource;
        }

        private void ProcessClientEvent(object sender, EventArgs e)
        {
            SetDataSource();
        }

        /// <summary>
        /// Gets the value from the view state, or null if the key does not exist.
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved.</typeparam>
        /// <param name="key">The unique key of the value being retrieved.</param>
        /// <returns>Returns the value from the view state, or null if the key does not exist.</returns>
        private T GetValue<T>(string key)
        {
            return (T)ViewState[key];
        }

        /// <summary>
        /// Sets the value in the view state.
        /// </summary>
        /// <typeparam name="T">The type of object being stored in view state.</typeparam>
        /// <param name="key">The unique key of the value being set.</param>
        /// <param name="value">The value being set.</param>
        private void SetValue<T>(string key, T value)
        {
            ViewState[key] = value;
        }

        private T GetSessionValue<T>(string key)
        {
            // Session keys are prefixed with the grid's ClientID so that values stored for
            // different grids do not collide.
            return (T)Page.Session[GridGroupingControl.ClientID + key];
        }

        private void SetSessionValue<T>(string key, T value)
        {
            Page.Session[GridGroupingControl.ClientID + key] = value;
        }
    }
}
