/*
 * Adds the grid's AJAX-mode behaviour: stylesheet links, applying client-posted actions, restoring
 * column layout from a posted JSON field, event keys, data-source editing and script references. A
 * client action arrives as a dictionary in ProcessAJAXClientEvents, which edits the live
 * GroupedColumns, SortedColumns and RecordFilters collections of TableDescriptor and resets
 * CurrentPage. LoadAjaxViewState separately applies column widths and moves posted under ClientID
 * + "_ViewState". UpdateHelper sends an edited or added record to a DataSourceView between "ing"
 * and "ed" events. It keeps the keys and values in fields from the Update or Insert call until its
 * callback, which republishes them and clears them.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Linq;
    using System.Security.Permissions;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Syncfusion.Web.UI.WebControls.Shared.Common;
    using Syncfusion.Grouping;
    using Table = Syncfusion.Grouping.Table;
    using Syncfusion.Web.UI.WebControls.Grid;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;

    public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer,IPageableItemContainer,IImagePropertiesOwner,IPropertiesCollectionOwner,IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget,IScriptProviderService, IScriptControl
    {        
        /// <summary>
        /// Adds two link elements as child controls: the core stylesheet first, then a skin
        /// stylesheet whose resource name is built from CssClass. For example, CssClass "Blue"
        /// gives "...Skins.CSS.Blue.css". Because the skin link is added after the core one, it
        /// renders after it in the page. A CssClass with no matching embedded resource still
        /// produces a link.
        /// </summary>
        internal void RegisterCSSfiles()
        {
            HtmlLink coreLink = new HtmlLink();
            
            coreLink.Attributes.Add("type", "text/css");
            coreLink.Attributes.Add("href", this.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl),
                    "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.CSS.GridCore.css"));

            coreLink.Attributes.Add("rel", "stylesheet");
            this.Controls.Add(coreLink);
            HtmlLink link = new HtmlLink();

            link.Attributes.Add("type", "text/css");
            link.Attributes.Add("href", this.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.CSS."+CssClass+".css"));

            link.Attributes.Add("rel", "stylesheet");
            this.Controls.Add(link);
        }        

        #region INTERNAL AJAX MODE RELATED CODE.

        /// <summary>
        /// Thin accessor so internal helpers can read the control's protected ViewState bag; it
        /// returns null for a key that was never stored.
        /// </summary>
        internal object GetViewState(string Key)
        {
            return ViewState[Key];
        }

        /// <summary>
        /// Counterpart of GetViewState; it writes straight into ViewState, so the value persists
        /// across postbacks like any other view-state entry.
        /// </summary>
        internal void SetViewState(string Key, object value)
        {
            ViewState[Key] = value;
        }

        /// <summary>
        /// Reads dict["Action"] and applies one client action. GROUP, UNGROUP and SORT look the
        /// column up by name and do nothing when Find returns -1. GROUPEXPAND, PAGING and FILTERING
        /// read their own keys. An action not listed falls through the switch unchanged. After any
        /// action, when isPassThrough is set and at least one column is grouped, every group is
        /// expanded again.
        /// </summary>
        public void ProcessAJAXClientEvents(Dictionary<string, object> dict)
        {
            string fieldName = "";
            int c = -1;
            // These are the descriptor's own collections, not copies, so every Add, Remove or
            // Clear below changes the grid's grouping and sorting directly.
            SortColumnDescriptorCollection gcd = this.TableDescriptor.GroupedColumns;
            SortColumnDescriptorCollection scd = this.TableDescriptor.SortedColumns;
            switch (dict["Action"].ToString())
            {
                case "GROUP":
                    fieldName = dict["ColumnName"].ToString();
                    c = TableDescriptor.Columns.Find(fieldName);
                    if (c == -1)
                        break;
                    var groupargs = new ProcessClientEventArgs(ClientEventAction.GROUP, this.Table, this.TableDescriptor.Columns[c]);
                    RaiseOnProcessClientEvent();
                    if (groupargs.Handled)
                    {
                        // In the handled branch the column is only made a sort column; grouping is
                        // left out and the page goes back to 1.
                        if (!scd.Contains(fieldName))
                        {
                            scd.Add(fieldName);
                        }
                        CurrentPage = 1;
                        break;
                    }
                    else
                    {
                        // A column that is not yet sorted is added to both collections and groups
                        // ascending by default. An already sorted column keeps its direction for
                        // the group: a column sorted descending becomes a descending group.
                        Table.ExpandAllGroups();
                        ListSortDirection sd = ListSortDirection.Ascending;
                        if (!scd.Contains(fieldName))
                        {
                            scd.Add(fieldName);
                            gcd.Add(fieldName);
                        }
                        else
                        {
                            sd = this.Table.TableDescriptor.SortedColumns[fieldName].SortDirection;
                            gcd.Add(fieldName, sd);
                        }
                        // With on-demand paging the current page is left as is; otherwise it goes
                        // to 1 when paging is on, or 0 when it is off.
                        if (PageManager.EnableOnDemandPaging)
                            break;
                        CurrentPage = IsPagingOn() ? 1 : 0;
                        break;
                    }
                case "UNGROUP":
                    fieldName = dict["ColumnName"].ToString();
                    c = TableDescriptor.Columns.Find(fieldName);
                    if (c == -1)
                        break;
                    var ungroupargs = new ProcessClientEventArgs(ClientEventAction.UNGROUP, this.Table, this.TableDescriptor.Columns[c]);
                    RaiseOnProcessClientEvent();
                    if (ungroupargs.Handled)
                    {
                        // The handled branch clears every sorted column, not only the ungrouped
                        // one.
                        scd.Clear();
                        CurrentPage = 1;
                        break;
                    }
                    else
                    {
                        // Removes the column's sort entry too, since grouping added one, and then
                        // removes its group entry.
                        if (scd.Contains(fieldName))
                        {
                            scd.Remove(fieldName);
                        }
                        gcd.Remove(fieldName);
                        if (PageManager.EnableOnDemandPaging)
                            break;
                        CurrentPage = IsPagingOn() ? 1 : 0;
                        break;
                    }
                case "GROUPEXPAND":
                    // GroupKey is a colon-separated path of group indexes, read from its last
                    // entry to its first, so the last entry indexes the top-level groups. For
                    // example, "2:0" gives ["2","0"]: the first step picks top-level group 0, and
                    // the next picks its child group 2. An empty key leaves cr null, and nothing
                    // is toggled.
                    var expandargs = dict["GroupKey"].ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    GroupsInDetailsCollection gc = ((Group)Table.TopLevelGroup).Groups;
                    Group cr = null;
                    // The loop has an empty body: the increment clause picks the group, steps i
                    // down and moves gc to that group's children. The condition stops the walk
                    // when the path ends or a group has no child collection.
                    for (int i = expandargs.Length - 1; i > -1 && gc != null; cr = gc[Convert.ToInt32(expandargs[i])], i--, gc = cr.Groups) ;
                    if (cr == null)
                        break;
                    // Toggles rather than sets, so the same key posted twice restores the original
                    // state.
                    cr.IsExpanded = !cr.IsExpanded;
                    break;
                case "PAGING":
                    this.CurrentPage = Convert.ToInt32(dict["Page"]);
                    // For on-demand paging, the load event is raised after CurrentPage changes, so
                    // handlers see the new page number.
                    if (PageManager.EnableOnDemandPaging)
                        PageManager.RaiseDataSourceLoadEvent();
                    break;
                case "SORT":
                    fieldName = dict["ColumnName"].ToString();
                    c = TableDescriptor.Columns.Find(fieldName);
                    if (c == -1)
                        break;
                    // The flag is compared as the string "False"; any other text selects
                    // multi-column sorting. The handled branch forces single-column mode and
                    // resets to page 1.
                    string multiCol = dict["MultiColumn"].ToString();
                    var sortargs = new ProcessClientEventArgs(ClientEventAction.SORT, this.Table, this.TableDescriptor.Columns[c]);
                    RaiseOnProcessClientEvent();
                    if (sortargs.Handled)
                    {
                        multiCol = "False";
                        CurrentPage = 1;
                    }
                    ListSortDirection sortOrder = ((ListSortDirection)dict["SortDirection"]);
                    // In single-column mode with no groups, the sort list is replaced by this one
                    // column. With groups, sorts not tied to a grouped column are dropped first,
                    // because grouped columns need their sort entries. For example, sorted
                    // [Country, Name] with grouped [Country], then sorting City, gives [Country,
                    // City].
                    if (multiCol == "False")
                    {
                        if (gcd.Count == 0)
                        {
                            scd.Clear();
                            scd.Add(fieldName, sortOrder);
                            break;
                        }
                        removeSortedColumns(scd, gcd);
                        // For a grouped column, the direction is set on both the group entry and
                        // its matching sort entry so the two stay in agreement.
                        if (gcd.Contains(fieldName))
                        {
                            gcd[fieldName].SortDirection = sortOrder;
                            scd[fieldName].SortDirection = sortOrder;
                            break;
                        }
                        scd.Add(fieldName, sortOrder);
                        break;
                    }
                    // In multi-column mode an existing sort column only changes direction and
                    // keeps its place; a new one is appended as the lowest-priority sort.
                    if (scd.Contains(fieldName))
                    {
                        scd[fieldName].SortDirection = sortOrder;
                        break;
                    }
                    scd.Add(fieldName, sortOrder);
                    break;
                case "FILTERING":
                    // FilterInputText carries the typed FilterText and ColumnName. FilterObject is
                    // an array of condition dictionaries with Column, Predicate, Operator and
                    // Value.
                    var fi = ((Dictionary<string, object>)dict["FilterInputText"]);
                    RecordFilterDescriptor flterDescriptor = new RecordFilterDescriptor();
                    // Non-empty text builds or replaces conditions. Empty text removes the
                    // column's filter and its saved text if one exists; otherwise nothing changes.
                    if (fi["FilterText"].ToString() != string.Empty)
                    {
                        // The text counts as compound when it contains '|', '&', or "or" or "and"
                        // in any case, anywhere in the string, including inside a word. Only then
                        // is every FilterObject entry read; otherwise only the first entry is
                        // used.
                        if (fi["FilterText"].ToString().Contains('|') || fi["FilterText"].ToString().Contains('&') ||
                            fi["FilterText"].ToString().ToLower().Contains("or") ||
                            fi["FilterText"].ToString().ToLower().Contains("and"))
                        {
                            var msgCollection = (object[])dict["FilterObject"];
                            bool firstIteration = true;
                            // An existing filter for the column is reused, and its conditions are
                            // cleared only on the first entry, so later entries append to it. A
                            // column without a filter just names the descriptor built above.
                            foreach (Dictionary<string, object> item in msgCollection)
                            {                      
                                if (TableDescriptor.RecordFilters.Contains(item["Column"].ToString()))
                                {
                                    flterDescriptor = TableDescriptor.RecordFilters[item["Column"].ToString()];
                                    if(firstIteration)
                                        flterDescriptor.Conditions.Clear();
                                }
                                else
                                    flterDescriptor.Name = item["Column"].ToString();
                                // Predicate 0 selects Or and any other number selects And. A null
                                // predicate leaves the descriptor's current logical operator.
                                if (item["Predicate"] != null)
                                {
                                    int predicateInt = Convert.ToInt32(item["Predicate"]);
                                    if (predicateInt == 0)
                                        flterDescriptor.LogicalOperator = FilterLogicalOperator.Or;
                                    else flterDescriptor.LogicalOperator = FilterLogicalOperator.And;
                                }
                                // Operators 6, 7 and 8 all map to Like, and the value gets '*'
                                // wildcards: 6 appends one (starts with), 7 prefixes one (ends
                                // with), 8 does both (contains). For example, value "ab" with
                                // operator 8 becomes "*ab*".
                                FilterCompareOperator filterop = GetFilterOperator(Convert.ToInt32(item["Operator"]));
                                if ((Convert.ToInt32(item["Operator"])) == 6)
                                    flterDescriptor.Conditions.Add(filterop, (string)item["Value"] + '*');
                                else if ((Convert.ToInt32(item["Operator"])) == 7)
                                    flterDescriptor.Conditions.Add(filterop, '*' + (string)item["Value"]);
                                else if ((Convert.ToInt32(item["Operator"])) == 8)
                                    flterDescriptor.Conditions.Add(filterop, '*' + (string)item["Value"] + '*');
                                else
                                    flterDescriptor.Conditions.Add(filterop, (string)item["Value"]);
                                firstIteration = false;
                            }
                        }
                        else
                        {
                            // Only the first FilterObject entry is used here. Clearing an existing
                            // filter's conditions makes the new condition replace, not extend, the
                            // old one.
                            var item = ((object[])dict["FilterObject"]);
                            var test = new ArrayList((object[])dict["FilterObject"]);
                            object tet = null;
                            if (test.Count > 0)
                                tet = item[0];
                            var data = ((Dictionary<string, object>)tet);
                            if (TableDescriptor.RecordFilters.Contains(data["Column"].ToString()))
                            {
                                flterDescriptor = TableDescriptor.RecordFilters[data["Column"].ToString()];
                                flterDescriptor.Conditions.Clear();
                            }
                            else
                                flterDescriptor.Name = data["Column"].ToString();
                            FilterCompareOperator filterop = GetFilterOperator(Convert.ToInt32(data["Operator"]));
                            if ((Convert.ToInt32(data["Operator"])) == 6)
                                flterDescriptor.Conditions.Add(filterop, (string)data["Value"] + '*');
                            else if ((Convert.ToInt32(data["Operator"])) == 7)
                                flterDescriptor.Conditions.Add(filterop, '*' + (string)data["Value"]);
                            else if ((Convert.ToInt32(data["Operator"])) == 8)
                                flterDescriptor.Conditions.Add(filterop, '*' + (string)data["Value"] + '*');
                            else
                                flterDescriptor.Conditions.Add(filterop, (string)data["Value"]);
                        }
                        // Reused descriptors are already in RecordFilters, so only a newly named
                        // one is added. The text is then recorded under the column name with an
                        // empty third argument.
                        if (!TableDescriptor.RecordFilters.Contains(flterDescriptor.Name))
                            TableDescriptor.RecordFilters.Add(flterDescriptor);
                        AddSavedFilterData(fi["ColumnName"].ToString(), fi["FilterText"].ToString(),"");
                    }
                    else if (TableDescriptor.RecordFilters.Contains(fi["ColumnName"].ToString()))
                    {
                        // The filter and its saved text are both removed, so a later render does
                        // not show stale text for a column with no filter.
                        TableDescriptor.RecordFilters.Remove(fi["ColumnName"].ToString());
                        SavedFilterText.Remove(fi["ColumnName"].ToString());
                    }
                    break;
            }
            if (isPassThrough && TableDescriptor.GroupedColumns.Count > 0)
            {
                Table.ExpandAllGroups();
            }
        }

        /// <summary>
        /// Maps the client's operator number to a comparison. 0 to 5 go from LessThan to
        /// GreaterThan, and 6 to 8 are all Like; the wildcard placement that tells them apart is
        /// added by the caller. Any other number falls back to Like.
        /// </summary>
        FilterCompareOperator GetFilterOperator(int val)
        {
            FilterCompareOperator op = FilterCompareOperator.Like;
            switch (val)
            {
                case 0: op = FilterCompareOperator.LessThan;
                    break;
                case 1: op = FilterCompareOperator.LessThanOrEqualTo;
                    break;
                case 2: op = FilterCompareOperator.Equals;
                    break;
                case 3: op = FilterCompareOperator.NotEquals;
                    break;
                case 4: op = FilterCompareOperator.GreaterThanOrEqualTo;
                    break;
                case 5: op = FilterCompareOperator.GreaterThan;
                    break;
                case 6: op = FilterCompareOperator.Like;
                    break;
                case 7: op = FilterCompareOperator.Like;
                    break;
                case 8: op = FilterCompareOperator.Like;
                    break;
            }
            return op;
        }

        /// <summary>
        /// Keeps only the sort entries whose name matches a grouped column, removing the rest in
        /// place. It walks backwards so each removal shifts only entries already checked. For
        /// example, sorted [A, B, C] with grouped [B] leaves [B]. An empty grouped collection would
        /// remove every sort.
        /// </summary>
        internal void removeSortedColumns(SortColumnDescriptorCollection scd, SortColumnDescriptorCollection gcd)
        {
            for (int i = scd.Count - 1; i >= 0; i--)
            {
                bool isGroupedColumn = false;
                for (int j = 0; j < gcd.Count; j++)
                {
                    if (scd[i].Name == gcd[j].Name)
                        isGroupedColumn = true;
                }
                if (!isGroupedColumn)
                    scd.Remove(scd[i]);
            }
        }

        /// <summary>
        /// Reads the posted field ClientID + "_ViewState" as a JSON object holding two arrays.
        /// "Resize" holds {Name, Width} entries whose width is set on the named column. "Moved"
        /// holds "from:to" strings.
        /// </summary>
        internal void LoadAjaxViewState()
        {
            string data = this.Page.Request.Params[ClientID + "_ViewState"];
            if (data == string.Empty) return;

            Dictionary<string, object> evntData = JSerializer.DeserializeObject(data) as Dictionary<string, object>;
            System.Array arr = evntData["Resize"] as System.Array;
            foreach (object o in arr)
            {
                Dictionary<string, object> dict = o as Dictionary<string, object>;
                this.TableDescriptor.Columns[dict["Name"].ToString()].Width = Convert.ToInt32(dict["Width"]);
            }
            arr = evntData["Moved"] as System.Array;
            // Moves are applied in posted order, so each pair indexes the column order left by the
            // previous moves. "0:2", for example, moves the first column to position 2.
            foreach (string s in arr)
            {
                var val = s.Split(new char[] { ':' });
                this.TableDescriptor.Columns.Move(Convert.ToInt32(val[0]), Convert.ToInt32(val[1]));
            }
        }
        #endregion
        #region AJAX MODE EVENTS
        /// <summary>
        /// Each object serves only as a unique key compared by reference; being static readonly,
        /// one instance is shared by every control in the AppDomain.
        /// </summary>
        static readonly object EventBarCreated = new object();
        static readonly object EventBarDataBound = new object();
        static readonly object EventPageSizeChanging = new object();
        static readonly object EventPageSizeChanged = new object();
        static readonly object EventRowDataBound = new object();
        static readonly object EventBarButtonItemClicked = new object();
        static readonly object EventTemplateCommand = new object();
        static readonly object EventEditingChanged = new object();
        #endregion

        /// <summary>
        /// Fixed strings used as client-side procedure names for the pager bar's buttons and edit
        /// boxes. They are static readonly, so they are set once and shared by all controls.
        /// </summary>
        internal static readonly string ProcNameBBFirst = "OnBBFirstCl";
        internal static readonly string ProcNameBBPrevPage = "OnBBPrevPageCl";
        internal static readonly string ProcNameBBPrev = "OnBBPrevCl";
        internal static readonly string ProcNameBBChangePageSize = "OnBBChPSCl";
        internal static readonly string ProcNameBBChangePageSizeEditKeyPress = "OnEChPgSzKPrs";
        internal static readonly string ProcNameBBNext = "OnBBNextCl";
        internal static readonly string ProcNameBBNextPage = "OnBBNextPageCl";
        internal static readonly string ProcNameBBLast = "OnBBLastCl";
        internal static readonly string ProcNameBBEdit = "OnBBEditCl";
        internal static readonly string ProcNameBBDel = "OnBBDelCl";
        internal static readonly string ProcNameBBPrint = "OnBBPrintCl";
        internal static readonly string ProcNameBBRefresh = "OnBBRefreshCl";
        internal static readonly string ProcNameBBOk = "OnBBOkCl";
        internal static readonly string ProcNameBBCancel = "OnBBCancelCl";
        internal static readonly string ProcNameBBGoToPage = "OnBBGoToPageCl";
        internal static readonly string ProcNameBBGoToPageEditKeyPress = "OnEGoToPgKPrs";
        internal static readonly string ProcNameBBPageIndex = "OnBBGoToPageIndCl";
        internal static readonly string ProcNameBBSelectPage = "OnBBSelPgCh";
        internal static readonly string ProcNameBBCustom = "OnBBCustom";

        /// <summary>
        /// More reference-identity keys, of the same kind as the event keys above.
        /// </summary>
        static readonly object EventPageableTotalRowCountAvailable = new object();
        static readonly object EventTotalRowCountAvailable = new object();
        static readonly object EventOnDemandDataSource = new object();
        static readonly object EventOnDemandTotalRowCount = new object();
        static readonly object FilterTextKey = new object();
        private static readonly object ProcessClientKey = new object();
        private static readonly object DragDropKey = new object();


        private partial class UpdateHelper : IRecordUpdateHelper  
        {
            /// <summary>
            /// The grid whose events are raised and whose data source is written to.
            /// </summary>
            GridGroupingControl ggc;
            /// <summary>
            /// updateKeys, updateNewValues and updateOldValues hold the values from dsv.Update
            /// until HandleSaveCallback publishes them and sets them back to null.
            /// </summary>
            IOrderedDictionary updateKeys;
            IOrderedDictionary updateNewValues;
            IOrderedDictionary updateOldValues;

            int deletedRowIndex;
            IOrderedDictionary deleteKeys;
            IOrderedDictionary deleteValues;

            /// <summary>
            /// addedValues holds the inserted values for HandleAddCallback. addSuccessful is set by
            /// that callback or by a handled cancel. AddRecord reads it right after Insert and
            /// resets it to false so the next add starts from false.
            /// </summary>
            IOrderedDictionary addedValues;
            bool addSuccessful;

            /// <summary>
            /// The current table's descriptor name, used to look the table up in the source-list
            /// sets. The cast expects a SourceListDescriptor.
            /// </summary>
            string tName
            {
                get
                {
                    return ((SourceListDescriptor)ggc.CurrentTable.TableDescriptor).Name;
                }
            }

            public UpdateHelper(GridGroupingControl ggc)
            {
                this.ggc = ggc;
            }  

            /// <summary>
            /// Returns true when the grid is bound through DataSourceID, when either source-list
            /// set has the table's name, or when the item is a DataRowView. It also returns true
            /// when the engine's set has an entry with an empty name.
            /// </summary>
            public bool CanSaveRecord(object item)
            {
                if (this.ggc.IsBoundUsingDataSourceID || this.ggc.SourceListSet.Contains(tName) ||
                    this.ggc.Engine.SourceListSet.Contains(tName) || item is DataRowView)
                {
                    return true;
                }

                // ggc.SourceListSet may not account for DAL objects
                if (ggc.Engine.SourceListSet.Contains(""))
                    return true;
                return false;
            }

            /// <summary>
            /// Has two paths. A DataRowView in edit mode is written through the DataSourceView, and
            /// a DataRowView not in edit mode is left alone. Any other item is written only for a
            /// top-level table, which has no parent descriptor. Child tables only get the change
            /// notification at the end.
            /// </summary>
            public void SaveRecord(object item, Table table)
            {
                if (item is DataRowView)
                {
                    var row = item as DataRowView;
                    if (row.IsEdit)
                    {
                        DataSourceView dsv = GetDSV();
                        if (dsv == null)
                        {
                            throw new HttpException(ggc.TableDescriptor.Localization.GetDataException);
                        }

                        // The row index is the row's position in the underlying DataTable, not in
                        // the view or grid.
                        var rea =
                            new GridDataSourceControlRowUpdateEventArgs(row.DataView.Table.Rows.IndexOf(row.Row));

                        var gt = table as GridTable;
                        // Non-key columns go to NewValues as current values and to OldValues as
                        // the Original row version. Keys are filled separately from
                        // PrimaryKeyColumns, so a key column is never also sent as an updatable
                        // value.
                        foreach (DataColumn c in row.DataView.Table.Columns)
                        {
                            if (!gt.TableDescriptor.PrimaryKeyColumns.Contains(c.ColumnName))
                            {
                                rea.NewValues.Add(c.ColumnName, row[c.ColumnName]);
                                rea.OldValues.Add(c.ColumnName, row.Row[c.ColumnName, DataRowVersion.Original]);
                            }
                        }
                        foreach (SortColumnDescriptor scd in table.TableDescriptor.PrimaryKeyColumns)
                        {
                            rea.Keys.Add(scd.Name, row.Row[scd.Name]);
                        }

                        // Update runs only if no Updating handler cancelled. RequiresDataBinding
                        // is captured before the call and restored after, undoing any change the
                        // update makes to it. The row's changes are accepted once Update has been
                        // called.
                        ggc.OnDataSourceControlRowUpdating(rea);
                        if (!rea.Cancel)
                        {
                            this.updateKeys = rea.Keys;
                            this.updateOldValues = rea.OldValues;
                            this.updateNewValues = rea.NewValues;
                            bool isDataBinding = ggc.RequiresDataBinding;
                            dsv.Update(rea.Keys, rea.NewValues, rea.OldValues, HandleSaveCallback);
                            row.Row.AcceptChanges();
                            ggc.RequiresDataBinding = isDataBinding;
                        }
                        else
                        {
                            // On cancel, a handler that set Handled keeps the edit as accepted;
                            // otherwise the row goes back to its original values.
                            if (rea.Handled)
                                row.Row.AcceptChanges();
                            else
                                row.Row.RejectChanges();
                        }

                        return;
                    }
                }
                else
                {
                    var gt = (GridTable)table;
                    if (gt.TableDescriptor.ParentTableDescriptor == null)
                    {
                        // The event's row index comes from the current record's element position.
                        var rea = new GridDataSourceControlRowUpdateEventArgs(((Element)table.CurrentRecord).GetRowIndex());
                        DataSourceView dsv = GetDSV();
                        // Values come from the current record: current values for new and stored
                        // old values by field index, except for primary-key fields.
                        foreach (FieldDescriptor field in ggc.TableDescriptor.Fields)
                        {
                            if (!gt.TableDescriptor.PrimaryKeyColumns.Contains(field.Name))
                            {
                                rea.NewValues.Add(field.Name, gt.CurrentRecord.GetValue(field));
                                rea.OldValues.Add(field.Name, gt.CurrentRecord.GetOldValue(field.Collection.IndexOf(field)));
                            }
                        }

                        foreach (SortColumnDescriptor scd in table.TableDescriptor.PrimaryKeyColumns)
                        {
                            rea.Keys.Add(scd.Name, gt.CurrentRecord.GetValue(scd));
                        }

                        ggc.OnDataSourceControlRowUpdating(rea);
                        if (!rea.Cancel)
                        {
                            this.updateKeys = rea.Keys;
                            this.updateOldValues = rea.OldValues;
                            this.updateNewValues = rea.NewValues;
                            bool isDataBinding = ggc.RequiresDataBinding;
                            dsv.Update(rea.Keys, rea.NewValues, rea.OldValues, HandleSaveCallback);
                            ggc.RequiresDataBinding = isDataBinding;
                        }
                        else if (!rea.Handled)
                        {
                            // Cancelled and not handled: each non-key, writable field is rolled
                            // back to its old value in the record. It is also copied onto the
                            // bound item through the property whose name matches the field's
                            // MappingName, if there is one.
                            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);

                            foreach (FieldDescriptor field in ggc.TableDescriptor.Fields)
                            {
                                if (!gt.TableDescriptor.PrimaryKeyColumns.Contains(field.Name) && !field.ReadOnly)
                                {
                                    gt.CurrentRecord.SetValue(field, gt.CurrentRecord.GetOldValue(field.Collection.IndexOf(field)));
                                    PropertyDescriptor pd = props.Find(field.MappingName, false);
                                    if (pd != null)
                                    {
                                        pd.SetValue(item, gt.CurrentRecord.GetValue(field));
                                    }
                                }
                            }
                        }
                    }

                    // When this helper has a SourceList, the engine is sent an Edit change for the
                    // current record, with -1 for both indexes.
                    if (this.SourceList != null)
                    {
                        RecordChangedEventArgs rcea = new RecordChangedEventArgs(gt.CurrentRecord,
                                                                                 RecordChangedType.Edit, -1, -1);
                        ggc.Engine.OnSourceListRecordChanged(rcea);
                    }
                }
            }

            /// <summary>
            /// Republishes the saved keys and values in the Updated event, then clears them so they
            /// cannot leak into a later update. The return value tells the data source view whether
            /// an exception was handled. It is false only when there was an exception and no
            /// handler set ExceptionHandled.
            /// </summary>
            bool HandleSaveCallback(int affectedRows, Exception ex)
            {
                GridDataSourceControlRowUpdatedEventArgs rea =
                    new GridDataSourceControlRowUpdatedEventArgs(affectedRows, ex);
                rea.SetKeys(this.updateKeys);
                rea.SetOldValues(this.updateOldValues);
                rea.SetNewValues(this.updateNewValues);

                ggc.OnDataSourceControlRowUpdated(rea);

                this.updateKeys = null;
                this.updateOldValues = null;
                this.updateNewValues = null;
                if (ex != null && !rea.ExceptionHandled)
                    return false;
                return true;
            }

            /// <summary>
            /// Mirrors SaveRecord for inserts, with two differences. The view comes from
            /// ggc.GetData(), and every column or field, keys included, goes into NewValues. A
            /// DataRowView that is not new is ignored.
            /// </summary>
            public void AddRecord(object item, Table table)
            {
                if (item is DataRowView)
                {
                    var row = item as DataRowView;
                    if (row.IsNew)
                    {
                        DataSourceView dsv = this.ggc.GetData();
                        if (dsv == null)
                        {
                            throw new HttpException(ggc.TableDescriptor.Localization.GetDataException);
                        }

                        GridDataSourceControlRowAddingEventArgs rea = new GridDataSourceControlRowAddingEventArgs();
                        var gt = table as GridTable;
                        foreach (DataColumn c in row.DataView.Table.Columns)
                        {
                            object val = row[c.ColumnName];
                            // DBNull in a DateTime column is sent as null rather than DBNull.
                            if (val == DBNull.Value && c.DataType == typeof (DateTime))
                            {
                                val = null;
                            }
                            rea.NewValues.Add(c.ColumnName, val);
                        }

                        ggc.OnDataSourceControlRowAdding(rea);
                        addSuccessful = false;
                        if (!rea.Cancel)
                        {
                            addedValues = rea.NewValues;
                            bool isDataBinding = ggc.RequiresDataBinding;
                            dsv.Insert(rea.NewValues, HandleAddCallback);
                            ggc.RequiresDataBinding = isDataBinding;
                        }
                        else if (rea.Handled)
                        {
                            addSuccessful = true;
                        }

                        // On failure, a row still detached from its table is reverted and deleted,
                        // and the grid table reloads. On success, the edit is ended and committed
                        // so the row state becomes Unchanged.
                        if (!addSuccessful)
                        {
                            if (row.Row.RowState == DataRowState.Detached)
                            {
                                row.Row.RejectChanges();
                                row.Delete();
                            }
                            gt.Reload();
                        }
                        else
                        {
                            row.EndEdit();
                            row.Row.AcceptChanges();
                        }

                        addSuccessful = false;

                        return;
                    }
                }
                else
                {
                    var gt = (GridTable)table;
                    if (gt.TableDescriptor.ParentTableDescriptor == null)
                    {
                        DataSourceView dsv = this.ggc.GetData();
                        if (dsv == null)
                        {
                            throw new HttpException(ggc.TableDescriptor.Localization.GetDataException);
                        }
                        GridDataSourceControlRowAddingEventArgs rea = new GridDataSourceControlRowAddingEventArgs();

                        // All field values of the current record are sent, with no key columns
                        // left out as in updates.
                        foreach (FieldDescriptor field in ggc.TableDescriptor.Fields)
                        {
                            object val = gt.CurrentRecord.GetValue(field);
                            rea.NewValues.Add(field.Name, val);
                        }

                        ggc.OnDataSourceControlRowAdding(rea);
                        addSuccessful = false;
                        if (!rea.Cancel)
                        {
                            addedValues = rea.NewValues;
                            bool isDataBinding = ggc.RequiresDataBinding;
                            dsv.Insert(rea.NewValues, HandleAddCallback);
                            ggc.RequiresDataBinding = isDataBinding;
                        }
                        else if (rea.Handled)
                        {
                            addSuccessful = true;
                        }

                        // On failure the grid table reloads. On success the item is appended to
                        // the grid table's source list.
                        if (!addSuccessful)
                        {
                            gt.Reload();
                        }
                        else
                        {
                            gt.SourceList.Add(item);
                        }

                        addSuccessful = false;
                    }
                    // The engine receives an Add change whenever this helper has a SourceList.
                    // Child tables, which skip the data-source insert, get the item added to their
                    // source list here instead.
                    if (this.SourceList != null)
                    {
                        RecordChangedEventArgs rcea = new RecordChangedEventArgs(gt.CurrentRecord,
                                                                                 RecordChangedType.Add, -1, -1);
                        ggc.Engine.OnSourceListRecordChanged(rcea);
                        if (gt.SourceList != null && gt.TableDescriptor.ParentTableDescriptor != null)
                            gt.SourceList.Add(item);
                    }
                }
            }

            /// <summary>
            /// Publishes the inserted values in the Added event and clears them. Success is
            /// recorded only when there was no exception or a handler marked it handled, and the
            /// same result is returned to the data source view.
            /// </summary>
            bool HandleAddCallback(int affectedRows, Exception ex)
            {
                GridDataSourceControlRowAddedEventArgs rea =
                    new GridDataSourceControlRowAddedEventArgs(affectedRows, ex);
                rea.SetNewValues(this.addedValues);
                ggc.OnDataSourceControlRowAdded(rea);
                this.addedValues = null;
                if (ex != null && !rea.ExceptionHandled)
                    return false;
                this.addSuccessful = true;
                return true;
            }
        }

        #region Ajax ScriptManager

        /// <summary>
        /// True when the page has a ScriptManager registered.
        /// </summary>
        private bool IsScriptManagerPresent
        {
            get
            {
                return (ScriptManager.GetCurrent(this.Page) == null ? false : true);
            }
        }

        /// <summary>
        /// Supplies no script descriptors; the iterator ends at once, so no client component is
        /// created through them.
        /// </summary>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            yield break;
        }

        /// <summary>
        /// Three core scripts are always listed first. The filtering, JSON templating, column
        /// resizing, column drag-and-drop and pager scripts are added only when their feature is
        /// enabled. The pager script needs both paging and AJAX paging turned on.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            List<ScriptReference> refs= new List<ScriptReference>();

            refs.Add(new ScriptReference(GetScripts("GridJsonMode.js")));

            refs.Add(new ScriptReference(GetScripts("EssentialGridJQObject.js")));

            refs.Add(new ScriptReference(GetScripts("SelectionManagerScript.js")));

            if (TableDescriptor.AllowFilter)
            {
                refs.Add(new ScriptReference(GetScripts("GridFiltering.js")));
            }

            if (AjaxActionMode == ActionMode.Json)
            {
                refs.Add(new ScriptReference(GetScripts("jquery.tmpl.js")));
                refs.Add(new ScriptReference(GetScripts("jquery.tmplPlus.js")));
            }
            if (TableDescriptor.AllowColumnResize)
            {
                refs.Add(new ScriptReference(GetScripts("ColumnResizingScript.js")));
            }
            if (this.TableOptions.AllowDragColumns)
            {
                refs.Add(new ScriptReference(GetScripts("ColumnDragnDropScript.js")));
            }
            if (IsPagingOn() && EnableAjaxPaging)
            {
                refs.Add(new ScriptReference(GetScripts("PagerScript.js")));
            }
            return refs;

        }

        /// <summary>
        /// Turns a script file name into its embedded web resource URL under the Resources.Scripts
        /// namespace. For example, "PagerScript.js" becomes the URL for
        /// "...Grouping.Resources.Scripts.PagerScript.js".
        /// </summary>
        private string GetScripts(string resourceName)
        {
            return this.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl),
                                                               "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Scripts." + resourceName);
        }
        #endregion
    }
}
