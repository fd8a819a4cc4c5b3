/*
 * Turns postback arguments sent by the grid's client script into server-side changes on the
 * grouping grid. ProcessClientEvent uses ParseEventArgument to split a colon-separated argument
 * into an action, a source type, a target element key and a helper value. It then switches on the
 * action to sort, group, move or resize columns, expand rows, edit, print, filter, search, page,
 * or raise bar-button events. Bar-button branches raise OnBarButtonItemClicked first and skip
 * their default work when a handler sets Handled, and most layout changes end in DoDataBound.
 * ProcessJSONClientEvent handles a JSON-encoded form of the same traffic and can route an embedded
 * plain argument back into ProcessClientEvent.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO.Compression;

using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Syncfusion.Grid.HTMLUI.Localization.Web;
using System.Web.Management;
using Syncfusion.Web.UI.WebControls.Shared.ServiceList;
using System.Web.UI.Design;
using System.Security.Permissions;
using System.Web.Script.Serialization;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Grid.HTMLUI.Renderers;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;

#endregion
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    #region public class GridGroupingControl : System.Web.UI.WebControls.DataBoundControl
    public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, 
        IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, 
        System.ComponentModel.ICustomTypeDescriptor, Syncfusion.Grouping.ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        /// <summary>
        /// Process the events from the client side
        /// </summary>
        /// <param name="eventArgument"></param>
        private void ProcessClientEvent(string eventArgument)
        {
            // Stays -1 unless a paging-on-demand branch runs. Those branches store the zero-based
            // row offset they pass to SetPagingParameters here, before any bar-button handler
            // runs.
            int PagingOnDemandCount = -1;
            string actionID = string.Empty;
            string sourceType = string.Empty;
            string activeElement = string.Empty;
            string assistElement = string.Empty;
            // With the expression filter bar text cell shown, the client appends " FilterText "
            // and the typed text to the argument. The suffix is cut off here, so
            // ParseEventArgument sees only the four colon-separated parts. Example:
            // "FILTER:X:key:val FilterText Price>5" becomes "FILTER:X:key:val", and _filtertext
            // becomes "Price>5".
            if (TopLevelGroupOptions.AllowExpressionFilter && TopLevelGroupOptions.ShowFilterBarTextCell)
            {
                char[] splitChar = new char[] { '@' }; 
                string[] result = eventArgument.Replace(" FilterText ","@").Split(splitChar);
                eventArgument = result[0];
                // When nothing follows the marker, the previous _filtertext is kept rather than
                // cleared.
                if (result.Length > 1 && result[1] != "")
                {
                    _filtertext = result[1];   
                }
            }
            // An argument that does not split into exactly four parts comes back as all-empty
            // strings, so the guard below turns it into a no-op.
            ParseEventArgument(eventArgument, ref actionID, ref sourceType, ref activeElement, ref assistElement);

            // requestType records the raw action, even for an action the switch does not
            // recognize.
            requestType = actionID;
            // Both an action and a target key are required. Without them nothing runs, not even
            // RaiseOnProcessClientEvent or the group expansion at the end.
            if (actionID != string.Empty && activeElement != string.Empty)
            {
                forceFocusOnGrid = true;

                switch (actionID)
                {
                    // activeElement is a column key. The colHeader flag returned with it tells
                    // ChangeSorting whether the click came from a column header (column sorting)
                    // or from a grouped-column header (group sorting).
                    case "SORT":
                        CheckBrowseMode();

                        GridTable table = null;
                        bool colHeader = true;

                        GridColumnDescriptor column = Utils.GetColumnFromKey(activeElement, this.Table, out table, out colHeader);

                        // The check uses the column's own table descriptor, so a nested table can
                        // allow or forbid sorting independently of the top-level table.
                        if (column.TableDescriptor.TableOptions.AllowSortColumns)
                        {
                            ChangeSorting(column, table, colHeader);
                            DoDataBound();
                        }


                        break;

                    // assistElement is the drop position in the group area. A value of -1 means
                    // append after the groups that already exist.
                    case "GROUP":
                        CheckBrowseMode();
                        GridTable gridTable = null;
                        GridColumnDescriptor columnDescr = Utils.GetColumnFromKey(activeElement, this.Table, out gridTable, out _);

                        int newGroupIndex = Convert.ToInt32(assistElement);
                        if (newGroupIndex == -1)
                            newGroupIndex = gridTable.TableDescriptor.GroupedColumns.Count;

                        // if the known SortOrder is "Unsorted" we change it to "Ascending" now.
                        ListSortDirection sortDir = ListSortDirection.Ascending;
                        // A column that is already sorted keeps its direction for the new group.
                        // Otherwise an ascending sort entry is inserted at the same index as the
                        // group, so sort order follows group order.
                        if (gridTable.TableDescriptor.SortedColumns.Contains(columnDescr.MappingName))
                        {
                            sortDir = gridTable.TableDescriptor.SortedColumns[columnDescr.MappingName].SortDirection;
                        }
                        else
                        {
                            SortColumnDescriptor scdTemp = new SortColumnDescriptor(columnDescr.MappingName, sortDir);
                            gridTable.TableDescriptor.SortedColumns.Insert(newGroupIndex, scdTemp);
                        }

                        SortColumnDescriptor scd = new SortColumnDescriptor(columnDescr.MappingName, sortDir);
                        // If the column is already grouped, it is removed and reinserted at the
                        // drop index with its old direction, so dragging within the group area
                        // reorders groups. Example: groups [A, B], drag A to index 1, remove gives
                        // [B], insert gives [B, A].
                        if (gridTable.TableDescriptor.GroupedColumns.IndexOf(columnDescr.MappingName) != -1)
                        {
                            scd.SortDirection = gridTable.TableDescriptor.GroupedColumns[columnDescr.MappingName].SortDirection;

                            gridTable.TableDescriptor.GroupedColumns.Remove(scd.Name);
                        }

                        gridTable.TableDescriptor.GroupedColumns.Insert(newGroupIndex, scd);

                        // Rebinding is skipped while SelectArguments.TotalRowCount is still -1.
                        if (SelectArguments.TotalRowCount != -1)
                            DoDataBound();

                        ensureCurrentRecordVisible = true;
                        break;

                    // UNGROUP: assistElement is the column index where the dropped header lands
                    // back in the grid. A value of -1 means the column stays at its current index.
                    case "UNGROUP":
                        CheckBrowseMode();
                        GridTable ungroupTable = null;
                        GridColumnDescriptor ungroupColumn = Utils.GetColumnFromKey(activeElement, this.Table, out ungroupTable, out _);

                        int ungroupDropIndex = Convert.ToInt32(assistElement);
                        if (ungroupDropIndex == -1)
                        {
                            ungroupDropIndex = ungroupColumn.index;
                        }

                        if (ungroupDropIndex != ungroupColumn.index && ungroupTable.TableOptions.AllowDragColumns)
                        {
                            // Moving right, the later indices shift left by one once the column
                            // leaves its slot, so the target is decremented. Example: the column
                            // at index 1 dropped at 4 becomes Move(1, 3).
                            if (ungroupColumn.index < ungroupDropIndex)
                            {
                                ungroupDropIndex--; 
                            }
                            ungroupTable.TableDescriptor.Columns.Move(ungroupColumn.index, ungroupDropIndex);
                        }

                        // The column's sort entry is removed together with its group, so
                        // ungrouping also drops any sorting on that column.
                        if (ungroupTable.TableDescriptor.SortedColumns.Contains(ungroupColumn.MappingName))
                            ungroupTable.TableDescriptor.SortedColumns.Remove(ungroupColumn.MappingName);

                        ungroupTable.TableDescriptor.GroupedColumns.Remove(ungroupColumn.MappingName);

                        if (SelectArguments.TotalRowCount != -1)
                            DoDataBound();

                        break;
                    // MOVECOLUMN: assistElement indexes the full Columns collection.
                    // VisibleColumns is what gets reordered, so the index is converted first. No
                    // rebind follows this move.
                    case "MOVECOLUMN":
                        GridTable movedTable = null;
                        GridColumnDescriptor movedColumn = Utils.GetColumnFromKey(activeElement, Table, 
                                                                                  out movedTable, out bool _);
                        int newColIndex = Convert.ToInt32(assistElement);

                        int newMovingPos = Utils.ConvertColumnsIndexToVisibleColumnsIndex(newColIndex, 
                                                            movedTable.TableDescriptor);
                        // The old position is looked up by Name among the visible columns, not by
                        // the column's index in Columns.
                        int oldMovingpos = movedTable.TableDescriptor.VisibleColumns.IndexOf(movedColumn.Name);

                        movedTable.TableDescriptor.VisibleColumns.Move(oldMovingpos, newMovingPos);
                        break;

                    case "RESIZECOLUMN":
                        // assistElement carries the new width as an integer string.
                        ResizeColumn(activeElement, assistElement);
                        
                        break;

                    // GROUP_EXPAND toggles a group or a record. A group only flips its state and
                    // does not become current.
                    case "GROUP_EXPAND":
                        object element = Utils.GetTableElement(activeElement, Table);
                        if (element is Group)
                        {
                            ((Group)element).IsExpanded = !((Group)element).IsExpanded;
                            break;
                        }

                        else if (element is Record)
                        {
                            Record record = (Record)element;
                            bool newExpandVal = !record.IsExpanded;
                            record.IsExpanded = newExpandVal;

                            // When a record opens and has exactly one nested table, that nested
                            // table is set collapsed while its child-table group is expanded. With
                            // several nested tables, none of them is touched.
                            if (newExpandVal && record.HasNestedTables)
                            {
                                // Table with nested tables
                                int nTableCount = record.NestedTables.Count;
                                if (nTableCount == 1)
                                {
                                    NestedTable nt = record.NestedTables[0];
                                    nt.IsExpanded = false;
                                    ((Group)nt.ChildTable).IsExpanded = true;
                                }

                            }

                            // Only records become current here. SetCurrentElement also clears all
                            // selected records.
                            SetCurrentElement(element as Element);
                        }
                        break;
                    // START_EDIT: when it comes from a bar button ("BB") with an id, the click
                    // event is raised first, and a handler that sets Handled prevents BeginEdit.
                    // Other sources begin editing directly on CurrentTable.
                    case "START_EDIT":
                        bool startEdit = true;
                        #region BEGIN_EDIT bar button handling
                        if (sourceType == "BB" && assistElement != string.Empty)
                        {
                            ButtonBarItem bi = ParseBarButtonID(assistElement);

                            ButtonBarItemClickEventArgs e = new ButtonBarItemClickEventArgs(bi);
                            OnBarButtonItemClicked(e);
                            startEdit = !e.Handled;
                        }
                        #endregion
                        if (startEdit)
                        {
                            this.CurrentTable.BeginEdit();
                        }
                        break;
                    // PRINT_START saves page size, expanded-row state, height and width in
                    // ViewState so PRINT_END can restore them. It then clears the size, expands
                    // all groups and sets PageSize to -1. Because PageSize is then not positive,
                    // the DoDataBound call that follows does not rebind.
                    case "PRINT_START":
                        bool print = true;
                        #region PRINT_START bar button handling
                        if (sourceType == "BB" && assistElement != string.Empty)
                        {
                            ButtonBarItem bi = ParseBarButtonID(assistElement);

                            ButtonBarItemClickEventArgs e = new ButtonBarItemClickEventArgs(bi);
                            OnBarButtonItemClicked(e);
                            print = !e.Handled;
                        }
                        #endregion

                        if (print)
                        {
                            CheckBrowseMode();
                            ViewState["PageSizeBeforePrint"] = PageSize;
                            ViewState["RowStatesBeforePrint"] = GetExpandedState();
                            ViewState["HeightBeforePrint"] = Height;
                            ViewState["WidthBeforePrint"] = Width;
                            Height = Unit.Empty;
                            Width = Unit.Empty;
                            ((Group)Table.TopLevelGroup).ExpandAllGroups(false);

                            PageSize = -1; // Print complete table
                            m_bIsPrinting = true;
                            string cssClass = CssClass;
                            ggwrmWebResourceManager.GetCommonHtmlWebResourceUrl(default(EResourceHtml));
                            DoDataBound();
                        }
                        break;
                    // PRINT_END restores only if PRINT_START stored a page size; that key acts as
                    // the marker. Clearing all four keys afterwards makes a repeated PRINT_END a
                    // no-op.
                    case "PRINT_END":
                        CheckBrowseMode();
                        if (ViewState["PageSizeBeforePrint"] != null)
                        {
                            PageSize = (int)ViewState["PageSizeBeforePrint"];
                            SetExpandedState(ViewState["RowStatesBeforePrint"]);
                            Height = (Unit)ViewState["HeightBeforePrint"];
                            Width = (Unit)ViewState["WidthBeforePrint"];
                            ViewState["PageSizeBeforePrint"] = null;
                            ViewState["RowStatesBeforePrint"] = null;
                            ViewState["HeightBeforePrint"] = null;
                            ViewState["WidthBeforePrint"] = null;
                        }
                        break;
                    // An unresolved key is ignored. Otherwise the element becomes current and the
                    // selection is cleared.
                    case "MOVETO":
                        object moveToElement = Utils.GetTableElement(activeElement, Table);
                        if (moveToElement == null)
                            break;

                        SetCurrentElement(moveToElement as Element);
                        break;
                    // The "Custom~" prefix marks input from the custom filter dialog, where
                    // assistElement holds condition lines. With the expression text cell on, the
                    // key is also rewritten by the substitutions below so GetTableElement can
                    // resolve it.
                    case "FILTER":
                        CheckBrowseMode();
                        bool isCustomFilter = false;

                        if (activeElement.StartsWith("Custom~"))
                        {
                            if (TopLevelGroupOptions.AllowExpressionFilter && TopLevelGroupOptions.ShowFilterBarTextCell)
                            {
                                activeElement = activeElement.Replace("Custom~",string.Empty).Replace("_ctl","_Customctl").Replace("TOPGROUP__","TOPGROUP_^").Replace("TOPGROUP_$","TOPGROUP_^").Replace("InnerTextBox",string.Empty);
                            }
                            else
                            {
                                activeElement = activeElement.Replace("Custom~",string.Empty);    
                            }                            
                            isCustomFilter = true;
                        }

                        object obj = Utils.GetTableElement(activeElement, Table);

                        // Only keys that resolve to a column descriptor change filters. Any other
                        // element leaves RecordFilters untouched.
                        if (obj is GridColumnDescriptor)
                        {
                            GridColumnDescriptor col = obj as GridColumnDescriptor;

                            if (!isCustomFilter)
                            {
                                // Choosing the localized "All" entry removes the column's filter.
                                // The localized "Empty" entry filters on DBNull. Any other text
                                // becomes an Equals condition on the raw string.
                                if (assistElement != col.TableDescriptor.Localization.FilterBarAll)
                                {
                                    RecordFilterDescriptor recFDCol = col.TableDescriptor.RecordFilters[col.Name];

                                    RecordFilterDescriptor recFDNew;

                                    if (assistElement == col.TableDescriptor.Localization.FilterBarEmpty)
                                    {
                                        recFDNew = new RecordFilterDescriptor(col.Name, new FilterCondition(FilterCompareOperator.Equals, DBNull.Value));
                                    }
                                    else
                                    {
                                        recFDNew = new RecordFilterDescriptor(col.Name, new FilterCondition(FilterCompareOperator.Equals, assistElement));
                                    }
                                    // The compare value is formatted with the new descriptor's
                                    // Format before the column's cell format is copied in. So this
                                    // string is not reformatted with the column format.
                                    recFDNew.Conditions[0].CompareValue = string.Format(("{0:" + recFDNew.Format + "}"), recFDNew.Conditions[0].CompareValue);

                                    if (col.Appearance.AnyCell.Format != null)
                                    {
                                        recFDNew.Format = col.Appearance.AnyCell.Format;
                                    }

                                    // An existing filter with the column's name is updated in
                                    // place through InitializeFrom, so the descriptor already in
                                    // RecordFilters keeps its identity.
                                    if (recFDCol == null)
                                        col.TableDescriptor.RecordFilters.Add(recFDNew);
                                    else
                                        recFDCol.InitializeFrom(recFDNew);
                                }
                                else
                                {
                                    col.TableDescriptor.RecordFilters.Remove(col.Name);
                                }
                            }
                            else
                            {
                                // Each non-empty line is a tab-separated condition handled by
                                // ParseFilterConditionString. All record filters of the table are
                                // cleared first, not just this column's. Splitting on both \r and
                                // \n yields empty entries for CRLF, and the check below skips
                                // them.
                                string[] condition = assistElement.Split('\r', '\n');
                                col.TableDescriptor.RecordFilters.Clear();
                                foreach (string s in condition)
                                {
                                    if(s != string.Empty)
                                    ParseFilterConditionString(s, col);
                                }
                            }

                            // The text captured from the argument suffix is saved with an empty
                            // filter type, whether the dropdown path or the custom path ran.
                            if (TopLevelGroupOptions.AllowExpressionFilter)
                            {
                                AddSavedFilterData(col.Name, _filtertext, "");
                            }
                        }
                        break;
                    // SEARCH builds one filter named "~SearchBox~" whose expression ORs a wildcard
                    // like test of the text against each searchable visible column.
                    case "SEARCH":
                        string filterName = "~SearchBox~";

                        // Search TextBox is enabled only when TopLevelGroupOptions.ShowFilterBar is true, 
                        // therefore filter let's remain in the RecordFilters collection even if ShowFilterBar 
                        // is later set to false.
                        TableDescriptor.RecordFilters.Remove(filterName);

                        // The old search filter is already removed at this point, so a cancelling
                        // handler leaves no search filter and SearchTextBoxValue unchanged. An
                        // empty search text likewise just clears the filter.
                        bool cancel = RaiseOnSearchBoxBeforeUpdatingDataSource(assistElement);
                        if (cancel == false)
                        {
                            SearchTextBoxValue = assistElement;
                            if (!Utilities.IsStringEmpty(assistElement))
                            {
                                RecordFilterDescriptor colRecordFilteredItem = new RecordFilterDescriptor();

                                StringBuilder strFilter = new StringBuilder();
                                foreach (GridVisibleColumnDescriptor cDesc in TableDescriptor.VisibleColumns)
                                {
                                    #region -- Column Sets -------------------------------
                                    // With column sets, each visible entry names a set whose spans
                                    // are searched instead, with templated spans skipped. The
                                    // continue means the set name itself is never added.
                                    if (IsColumnSetsExist())
                                    {
                                        GridColumnSpanDescriptorCollection csdDesc = TableDescriptor.ColumnSets[cDesc.Name].ColumnSpans;
                                        foreach (GridColumnSpanDescriptor gcsDesc in csdDesc)
                                        {
                                            if (!IsTemplatedColumn(gcsDesc.Name))
                                            {
                                                // Skip the templated columns from filter expression.
                                                strFilter.AppendFormat("[{0}] like '*{1}*' OR ", gcsDesc.Name, assistElement.Replace("'", "''"));
                                            }
                                        }
                                        continue;
                                    }
                                    #endregion
                                    // Columns without a FieldDescriptor are left out. A mapping
                                    // name containing a dot is replaced by the column name in the
                                    // expression.
                                    if (TableDescriptor.Columns[cDesc.Name].FieldDescriptor != null)
                                    {
                                        if (TableDescriptor.Columns[cDesc.Name].Name != null &&
                                            !TableDescriptor.Columns[cDesc.Name].MappingName.Contains("."))
                                        {
                                            // Single quotes are doubled so the search text stays
                                            // inside the quoted literal. Example: O'Neil gives
                                            // "[Name] like '*O''Neil*' OR ".
                                            strFilter.AppendFormat("[{0}] like '*{1}*' OR ", TableDescriptor.Columns[cDesc.Name].MappingName, assistElement.Replace("'", "''"));
                                        }
                                        else
                                        {
                                            strFilter.AppendFormat("[{0}] like '*{1}*' OR ", cDesc.Name, assistElement.Replace("'", "''"));
                                        }
                                    }
                                }

                                // Drops the trailing " OR " (four characters). Example: "[A] like
                                // '*x*' OR [B] like '*x*' OR " becomes "[A] like '*x*' OR [B] like
                                // '*x*'".
                                strFilter.Remove(strFilter.Length - 4, 4);
                                colRecordFilteredItem.Expression = strFilter.ToString();
                                colRecordFilteredItem.Name = filterName;

                                TableDescriptor.RecordFilters.Add(colRecordFilteredItem);
                            }
                        }
                        break;
                    // With paging on demand, offset 0 is set before the handler runs. Handled or
                    // _isAlreadyPaged skips the default work, which is to go to page 1 when the
                    // view can page, rebind and move to the first record.
                    case "FIRST":
                        ButtonBarItem firstItem = ParseBarButtonID(assistElement);
                        if (((IPagingContainer)this).IsPagingOnDemand)
                        {
                            PagingOnDemandCount = 0;
                            this.SetPagingParameters(PagingOnDemandCount, this.PageSize, true);
                        }
                        ButtonBarItemClickEventArgs firstArgs = new ButtonBarItemClickEventArgs(firstItem);
                        OnBarButtonItemClicked(firstArgs);
                        if (firstArgs.Handled || this._isAlreadyPaged)
                            break;

                        DataSourceView view = this.GetData();
                        if (view.CanPage)
                        {
                            this.CurrentPage = 1;
                            DoDataBound();
                        }

                        this.CurrentTable.MoveFirst();
                        ensureCurrentRecordVisible = true;
                        break;
                    case "LAST":
                        ButtonBarItem lastItem = ParseBarButtonID(assistElement);
                        if (((IPagingContainer)this).IsPagingOnDemand)
                        {
                            // The offset is the first row of the last page. Example: 5 pages of 10
                            // rows gives (5 - 1) * 10 = 40.
                            PagingOnDemandCount = (this.Pages - 1) * this.PageSize;
                            this.SetPagingParameters(PagingOnDemandCount, this.PageSize, true);
                        }
                        ButtonBarItemClickEventArgs lastArgs = new ButtonBarItemClickEventArgs(lastItem);
                        OnBarButtonItemClicked(lastArgs);
                        if (lastArgs.Handled || this._isAlreadyPaged)
                            break;
                        DataSourceView view1 = this.GetData();
                        if (view1.CanPage)
                        {
                            int nPages = this.Pages;
                            this.CurrentPage = nPages;
                            DoDataBound();
                        }

                        this.CurrentTable.MoveLast();
                        ensureCurrentRecordVisible = true;
                        break;

                    case "PREVPAGE":
                        ButtonBarItem prevPageItem = ParseBarButtonID(assistElement);
                        if (((IPagingContainer)this).IsPagingOnDemand)
                        {
                            // The offset is the first row of the page before the current one.
                            // Example: CurrentPage 3 and PageSize 10 give (3 - 1) * 10 - 10 = 10.
                            // From page 1 the result -10 is clamped to 0.
                            PagingOnDemandCount = (this.CurrentPage - 1) * this.PageSize - this.PageSize;
                            if (PagingOnDemandCount < 0)
                                PagingOnDemandCount = 0;
                            this.SetPagingParameters(PagingOnDemandCount, this.PageSize, true);
                        }
                        ButtonBarItemClickEventArgs prevPageArgs = new ButtonBarItemClickEventArgs(prevPageItem);
                        OnBarButtonItemClicked(prevPageArgs);
                        if (prevPageArgs.Handled || this._isAlreadyPaged)
                            break;

                        MovePreviousPage();
                        DoDataBound();
                        break;

                    case "NEXTPAGE":
                        ButtonBarItem nextPageItem = ParseBarButtonID(assistElement);
                        if (((IPagingContainer)this).IsPagingOnDemand)
                        {
                            // The offset is the first row of the next page. Example: CurrentPage 2
                            // and PageSize 10 give 20. Past the total, it falls back one page size
                            // from the end: 25 rows on page 3 give 30, which becomes 15.
                            PagingOnDemandCount = this.CurrentPage * this.PageSize;
                            if (PagingOnDemandCount > _totalRowCount)
                                PagingOnDemandCount = _totalRowCount - (this.PageSize);
                            SetPagingParameters(PagingOnDemandCount, this.PageSize, true);
                        }
                        ButtonBarItemClickEventArgs nextPageArgs = new ButtonBarItemClickEventArgs(nextPageItem);
                        OnBarButtonItemClicked(nextPageArgs);
                        if (nextPageArgs.Handled || this._isAlreadyPaged)
                            break;

                        MoveNextPage();
                        DoDataBound();
                        break;

                    // PREV and NEXT move the current record by one through the record manager,
                    // with no paging or rebinding. Only a Handled bar-button event stops them.
                    case "PREV":
                        ButtonBarItem prevItem = ParseBarButtonID(assistElement);
                        ButtonBarItemClickEventArgs prevArgs = new ButtonBarItemClickEventArgs(prevItem);
                        OnBarButtonItemClicked(prevArgs);
                        if (prevArgs.Handled)
                            break;

                        this.CurrentTable.CurrentRecordManager.Navigate(-1);
                        ensureCurrentRecordVisible = true;
                        break;

                    case "NEXT":
                        ButtonBarItem nextItem = ParseBarButtonID(assistElement);
                        ButtonBarItemClickEventArgs nextArgs = new ButtonBarItemClickEventArgs(nextItem);
                        OnBarButtonItemClicked(nextArgs);
                        if (nextArgs.Handled)
                            break;

                        this.CurrentTable.CurrentRecordManager.Navigate(1);
                        ensureCurrentRecordVisible = true;
                        break;

                    // GOTOPAGE: activeElement is a one-based page number. Non-numeric text makes
                    // Convert.ToInt32 throw, and values below 1 are ignored. No upper bound is
                    // checked here; DoDataBound decrements a page past the end. Example: page 4
                    // with PageSize 10 sets the on-demand offset to 30.
                    case "GOTOPAGE":
                        switch (activeElement)
                        {
                            case null:
                                break;
                            case "":
                                break;
                            default:

                                int newPageIndex = Convert.ToInt32(activeElement);
                                if (newPageIndex < 1)
                                    break;

                                if (((IPagingContainer)this).IsPagingOnDemand)
                                {
                                    SetPagingParameters(((newPageIndex - 1) * this.PageSize), this.PageSize, true);
                                }
                                ButtonBarItem goToPageItem = ParseBarButtonID(assistElement);
                                ButtonBarItemClickEventArgs goToPageArgs = new ButtonBarItemClickEventArgs(goToPageItem);
                                OnBarButtonItemClicked(goToPageArgs);
                                if (goToPageArgs.Handled || this._isAlreadyPaged)
                                    break;
                                this.CurrentPage = newPageIndex;
                                DoDataBound();
                                break;

                        }
                        break;

                    // Negative sizes are rejected. Zero is accepted, but with PageSize 0
                    // DoDataBound does not rebind.
                    case "CHANGEPAGESIZE":
                        CheckBrowseMode();
                        int newPageSize = Convert.ToInt32(activeElement);
                        if (newPageSize < 0)
                            break;

                        ButtonBarItem pageSizeItem = ParseBarButtonID(assistElement);
                        ButtonBarItemClickEventArgs pageSizeArgs = new ButtonBarItemClickEventArgs(pageSizeItem);
                        OnBarButtonItemClicked(pageSizeArgs);
                        if (pageSizeArgs.Handled)
                            break;

                        PageSize = newPageSize;
                        DoDataBound();
                        break;

                    // Unlike START_EDIT, any "BB" source raises the bar-button event here, even
                    // with an empty assistElement.
                    case "POSTEDIT":
                        bool postEdit = true;
                        #region POSTEDIT bar button handling
                        if (sourceType == "BB")
                        {
                            ButtonBarItem bi = ParseBarButtonID(assistElement);

                            ButtonBarItemClickEventArgs e = new ButtonBarItemClickEventArgs(bi);
                            OnBarButtonItemClicked(e);
                            postEdit = !e.Handled;
                        }
                        #endregion
                        if (postEdit)
                        {
                            CurrentTable.EndEdit();
                            ensureCurrentRecordVisible = true;
                            DoDataBound();
                        }
                        break;
                    case "CANCELEDIT":
                        bool cancelEdit = true;
                        #region CANCELEDIT bar button handling
                        if (sourceType == "BB")
                        {
                            ButtonBarItem bi = ParseBarButtonID(assistElement);

                            ButtonBarItemClickEventArgs e = new ButtonBarItemClickEventArgs(bi);
                            OnBarButtonItemClicked(e);
                            cancelEdit = !e.Handled;
                        }
                        #endregion
                        if (cancelEdit)
                            CurrentTable.CancelEdit();
                        break;



                    // The bar-button event carries a new DeleteRow item instead of one parsed from
                    // the argument. Under DataSourceID binding, deletion goes through the record
                    // manager; otherwise the record deletes itself. The grid rebinds even when
                    // there is no current record.
                    case "DELETE":
                        #region DELETE bar button handling
                        bool deleteRow = true;
                        if (sourceType == "BB")
                        {
                            ButtonBarItem bi = new ButtonBarItem(ButtonBarItemType.DeleteRow);

                            ButtonBarItemClickEventArgs e = new ButtonBarItemClickEventArgs(bi);
                            OnBarButtonItemClicked(e);
                            deleteRow = !e.Handled;
                        }
                        #endregion
                        if (deleteRow)
                        {
                            if (CurrentTable.CurrentRecord != null)
                            {
                                if (CurrentTable.CurrentRecordManager != null)
                                {
                                    if (this.IsBoundUsingDataSourceID)
                                    {
                                        CurrentTable.CurrentRecordManager.DeleteCurrentRecord();
                                    }
                                    else
                                    {
                                        CurrentTable.CurrentRecord.Delete();
                                    }
                                }
                                else
                                {
                                    CurrentTable.CurrentRecord.Delete();
                                }
                            }
                            DoDataBound();
                        }
                        break;

                    // CUSTOM and REFRESH only raise the bar-button event and have no built-in
                    // action.
                    case "CUSTOM":
                        ButtonBarItem customItem = ParseBarButtonID(assistElement);

                        ButtonBarItemClickEventArgs customArgs = new ButtonBarItemClickEventArgs(customItem);
                        OnBarButtonItemClicked(customArgs);
                        break;
                    // assistElement is dash-separated, with the cell index in its second part. The
                    // cell is read from CurrentRow, not from a row named in the argument. Example:
                    // "r-3" raises the event for cell 3 of CurrentRow.
                    case "DBLCLICK":
                        string[] str=assistElement.Split('-');
                        OnRecordDoubleClicked(new RecordDoubleClickEventArgs((GridCell)this.CurrentRow.Cells[Convert.ToInt32(str[1])]));
                        break;
                    case "REFRESH":
                        ButtonBarItem refreshItem = ParseBarButtonID(assistElement);

                        ButtonBarItemClickEventArgs refreshArgs = new ButtonBarItemClickEventArgs(refreshItem);
                        OnBarButtonItemClicked(refreshArgs);
                        break;
                }

                // Raised for every action once the guard passes, recognized or not. The group
                // expansion after it runs after the switch, so it also applies after a
                // GROUP_EXPAND toggle.
                RaiseOnProcessClientEvent();
                if (isPassThrough || SelectArguments.TotalRowCount != -1)
                {
                    if (TableDescriptor.GroupedColumns.Count > 0)
                        Table.ExpandAllGroups();
                }
            }
        }

        /// <summary>
        /// True when the column has an ItemTemplate. Search uses it to leave templated column-set
        /// spans out of its expression.
        /// </summary>
        private bool IsTemplatedColumn(string gcdName)
        {
            return (TableDescriptor.Columns[gcdName].ItemTemplate != null);
        }

        /// <summary>
        /// True when the table descriptor defines any column sets. Search then works span by span
        /// instead of column by column.
        /// </summary>
        private bool IsColumnSetsExist()
        {
            return (TableDescriptor.ColumnSets.Count != 0);
        }

        /// <summary>
        /// A line reads: filter name, "Or" or anything else (meaning And), then operator/value
        /// pairs, all tab-separated. Unknown operator names fall back to Equals. Example:
        /// "F\tOr\tGreaterThan\t5\tLessThan\t10" gives one Or filter named F with two conditions. A
        /// line with fewer than two fields throws at the logical-operator lookup.
        /// </summary>
        private void ParseFilterConditionString(string s,GridColumnDescriptor gcd)
        {
            string[] strTemp = s.Split('\t');
            RecordFilterDescriptor recFDNew = new RecordFilterDescriptor();
            recFDNew.Name = strTemp[0];

            if (strTemp[1] == "Or")
                recFDNew.LogicalOperator = FilterLogicalOperator.Or;
            else
                recFDNew.LogicalOperator = FilterLogicalOperator.And;

            for (int i = 2; i < strTemp.Length; i++)
            {
                FilterCompareOperator compareOperator = FilterCompareOperator.Equals;
                switch (strTemp[i])
                {
                    case "Equals":
                        compareOperator = FilterCompareOperator.Equals;
                        break;
                    case "NotEquals":
                        compareOperator = FilterCompareOperator.NotEquals;
                        break;
                    case "GreaterThan":
                        compareOperator = FilterCompareOperator.GreaterThan;
                        break;
                    case "GreaterThanOrEqualTo":
                        compareOperator = FilterCompareOperator.GreaterThanOrEqualTo;
                        break;
                    case "LessThan":
                        compareOperator = FilterCompareOperator.LessThan;
                        break;
                    case "LessThanOrEqualTo":
                        compareOperator = FilterCompareOperator.LessThanOrEqualTo;
                        break;
                    case "Like":
                        compareOperator = FilterCompareOperator.Like;
                        break;
                    case "Match":
                        compareOperator = FilterCompareOperator.Match;
                        break;

                }
                // The pre-increment consumes the value after each operator, so an odd number of
                // trailing fields throws. The descriptor is added once, after all pairs.
                recFDNew.Conditions.Add(compareOperator, strTemp[++i]);                
                // The column's cell format replaces the descriptor format. It is written once per
                // pair, always with the same value.
                if (gcd.Appearance.AnyCell.Format != null)
                {
                    recFDNew.Format = gcd.Appearance.AnyCell.Format;
                }
            }
            // A line holding only a name and a logical operator adds no filter.
            if (strTemp.Length > 2)
                gcd.TableDescriptor.RecordFilters.Add(recFDNew);
        }

        /// <summary>
        /// Sets a column's width from the client. A key that resolves to no column is ignored. A
        /// non-numeric width makes Convert.ToInt32 throw.
        /// </summary>
        private void ResizeColumn(string activeElement, string assistElement)
        {
            GridTable gridTable = null;
            bool colHeader;
            GridColumnDescriptor columnDescr = Utils.GetColumnFromKey(activeElement, Table, 
                                                            out gridTable, out colHeader);
            if (columnDescr != null)
            {
                int width = Convert.ToInt32(assistElement);
                columnDescr.Width = width;
            }
        }

        /// <summary>
        /// Rebinds the grid when its data can be paged.
        /// </summary>
        private void DoDataBound()
        {
            DataSourceView view = this.GetData();
            if (view.CanPage && PageSize > 0)
            {
                if (CurrentPage > Pages)
                {
                    CurrentPage--;
                }
                else
                {
                    DataBind();
                    TableDescriptor.EnableOneTimePopulate();
                }
            }
        }

        /// <summary>
        /// Sets the current element as a new current element
        /// </summary>
        /// <param name="e">The current element</param>
        private void SetCurrentElement(Element e)
        {
            ClearAllSelectedRecords();
            e.ParentTable.CurrentElement = e;
        }

        /// <summary>
        /// colHeader comes from GetColumnFromKey. True routes to column sorting and false to group
        /// sorting.
        /// </summary>
        private void ChangeSorting(GridColumnDescriptor column, GridTable table, bool colHeader)
        {
            if (colHeader)
                ChangeColumnSorting(column, table);
            else
                ChangeGroupSorting(column, table);
        }

        /// <summary>
        /// Only grouped columns change here; an ungrouped column is left alone. The group's
        /// direction moves to the next sorting order, the column's own sort state is set to match,
        /// and ClearCollectionCaches forces the records to be rebuilt in the new order.
        /// </summary>
        private void ChangeGroupSorting(GridColumnDescriptor column, GridTable table)
        {
            int iIndex = table.TableDescriptor.GroupedColumns.IndexOf(column.MappingName);

            if (iIndex != -1)
            {

                SortingOrder oldSort = ToSortingOrder(table.TableDescriptor.GroupedColumns[iIndex].SortDirection);
                SortingOrder newSort = this.GetNewSortingOrder(oldSort);

                this.SetNewSortingOrder(column, newSort);

                table.TableDescriptor.GroupedColumns[iIndex].SortDirection = ToListSortDirection(newSort);
                table.ClearCollectionCaches(); // to force table.Records to be re-created.
            }
        }


        /// <summary>
        /// A grouped column only gets its group direction cycled, and the method returns, ignoring
        /// Ctrl and Shift. Otherwise, with multi-sorting allowed, Ctrl set to "true" in the request
        /// forces SortingOrder.None. Without multi-sorting, or with neither key reported pressed,
        /// every other sorted, ungrouped column is reset to None before this column's new order is
        /// applied.
        /// </summary>
        private void ChangeColumnSorting(GridColumnDescriptor column, GridTable table)
        {
            // take grouped columns into account
            int ignore = column.TableDescriptor.SortedColumns.IndexOf(column.MappingName);

            bool bMultiSort = this.AllowMultiSorting;


            SortingOrder oldSort = this.GetCurrentSortingOrder(column);
            SortingOrder newSort = this.GetNewSortingOrder(oldSort);

            int iIndex = table.TableDescriptor.GroupedColumns.IndexOf(column.MappingName);

            if (iIndex != -1)
            {

                this.SetNewSortingOrder(column, newSort);

                table.TableDescriptor.GroupedColumns[iIndex].SortDirection = ToListSortDirection(newSort);

                return;
            }


            // The key states arrive as request parameters named RenderID plus "CtrlPressed" or
            // "ShiftPressed", with the values "true" or "false".
            object ctrl = this.Page.Request.Params[this.RenderID + "CtrlPressed"];

            // Allow unsorting when [Ctrl] is pressed down.
            if (bMultiSort && ctrl != null && ctrl as string == "true")
                newSort = SortingOrder.None;

            // When the new order equals the old one, the other columns are left untouched.
            if (newSort != oldSort)
            {
                // If SHIFT and CTRL is not pressed - Reset Sorting for the other columns...
                object shift = this.Page.Request.Params[this.RenderID + "ShiftPressed"];

                if (!bMultiSort || ((shift == null || shift as string == "false")
                                                   && (ctrl == null || ctrl as string == "false")))
                {
                    if (column.TableDescriptor.GroupedColumns.IndexOf(column.MappingName) == -1)
                        for (int i = 0; i < table.TableDescriptor.Columns.Count; ++i)
                        {
                            GridColumnDescriptor col = table.TableDescriptor.Columns[i];

                            if (col != column && table.TableDescriptor.GroupedColumns.IndexOf(col.Name) == -1
                                && this.GetCurrentSortingOrder(col) != SortingOrder.None)
                                this.SetNewSortingOrder(col, SortingOrder.None);
                        }
                }

                this.SetNewSortingOrder(column, newSort);

            }
        }

        /// <summary>
        /// The expected form is action:source:active:assist. A "::" inside the key stands for a
        /// literal colon. It is swapped for "@#" before splitting and restored only in
        /// activeElement, while assistElement carries colons as U+001B. Example: "SORT:X:a::b:0"
        /// gives SORT, X, "a:b" and "0". Any other part count yields all-empty strings.
        /// </summary>
        private void ParseEventArgument(string eventArgument, ref string actionID, ref string sourceType, ref string activeElement, ref string assistElement)
        {
            bool parse = false;
            eventArgument = eventArgument.Replace("::", "@#");

            char[] splitChar = new char[] { ':' };
            string[] result = eventArgument.Split(splitChar);

            if (result.Length == 4)
            {
                actionID = result[0];
                sourceType = result[1];
                activeElement = result[2].Replace("@#", ":");
                assistElement = result[3].Replace('\u001B', ':');
                parse = true;
            }
            if (!parse)
            {
                actionID = string.Empty;
                sourceType = string.Empty;
                activeElement = string.Empty;
                assistElement = string.Empty;
            }
        }

        /// <summary>
        /// Expects a JSON object with a SourceType key. An empty object or an unknown SourceType
        /// does nothing. A missing key makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public virtual void ProcessJSONClientEvent(string eventArgument)
        {
            var javascipt = new JavaScriptSerializer();
            var data = (Dictionary<string, object>)javascipt.DeserializeObject(eventArgument);

            if (data.Count > 0)
            {
                switch (data["SourceType"].ToString())
                {
                    case "FilterText":
                        {
                            // An empty FilterString becomes "Clear". So the non-empty check below
                            // always passes, and the saved filter data is written even when a
                            // handler cancels the change.
                            var filterValue = data["FilterString"].ToString() != string.Empty ? data["FilterString"].ToString() : "Clear";
                            var column = Utils.GetColumn(data["ColumnName"].ToString(),this.Table.TopLevelGroup);
                            var args = new FilterTextChangedEventArgs(filterValue, column, data["FilterType"].ToString());
                            var cancel = RaiseOnFilterTextChangedEvent(args);
                            if (!cancel)
                                ProcessFilters(data["FilterType"].ToString(), filterValue, column);

                            if (filterValue != string.Empty)
                            {
                                AddSavedFilterData(column.Name, filterValue, data["FilterType"].ToString());
                            }
                        }

                        break;
                    // Each entry in Rows is a table element key. Keys that resolve to nothing are
                    // skipped. The handler receives the records and the target HTML element id,
                    // and the grid is rebound afterwards.
                    case "DragDropRows":
                        {
                            var list = new List<Record>();
                            // Retrieve the drag rows
                            foreach (var i in (object[])data["Rows"])
                            {
                                var r = (Record)Utils.GetTableElement(i.ToString(), this.Table);
                                if (r != null)
                                    list.Add(r);
                            }


                            RaiseOnRowsDropped(new GridDragDropEventArgs(list, data["TargetHtmlElement"].ToString()));
                            DoDataBound();
                        }
                        break;
                    // Argument is a plain colon-form event replayed through ProcessClientEvent
                    // unless it is "none". An empty Update counts as "cancel", and only "ok"
                    // applies the edits in List, after the replayed event.
                    case "ExcelEdit":
                        {
                            string cancelupdate = data["Update"].ToString() != string.Empty ? data["Update"].ToString() : "cancel";
                            string request = data["Argument"].ToString();
                            if (request != "none")
                                ProcessClientEvent(request);
                            if (cancelupdate == "ok")
                                ProcessEdit(data["List"].ToString());
                        }
                        break;
                    case "AjaxMode":
                        // The whole dictionary is passed on unchanged.
                        ProcessAJAXClientEvents(data);
                        break;
                }
            }
        }
    }

    #endregion

    #region AJAX-Scrip Providers
    public partial class GridGroupingControl
    {
        /// <summary>
        /// Builds script text that declares attributes, events and objects from the Scripter tables
        /// as JSON, then calls initializeCollection with them in that order.
        /// </summary>
        private string GetAttributesAndEvents()
        {
            JavaScriptSerializer jsscript = new JavaScriptSerializer();
            string script = "var attributes = " + jsscript.Serialize(Scripter.Attributes) + ";\r\n";
            script += "var events = " + jsscript.Serialize(Scripter.Events) + ";\r\n";
            script += "var objects = " + jsscript.Serialize(Scripter.IDList) + ";\r\n";
            script += "\r\n" +
                      "        initializeCollection(objects, attributes, events);\r\n" +
                      "        ";
            return script;
        }

        /// <summary>
        /// Builds script text that declares styles and stobjects from the Scripter style table and
        /// IDList, then calls initializeStyles. IDList is serialized again here, not shared with
        /// the attributes script.
        /// </summary>
        private string GetStyles()
        {
            JavaScriptSerializer jsscript = new JavaScriptSerializer();
            string script = "var styles = " + jsscript.Serialize(Scripter.StyleAttributes) + ";\r\n";
            script += "var stobjects = " + jsscript.Serialize(Scripter.IDList) + ";\r\n";
            script += "initializeStyles(stobjects, styles);";
            return script;
        }
    }
    #endregion
}
