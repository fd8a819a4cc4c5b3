/*
 * Applies a grid request, sent as a flat key/value dictionary, to a data source in a fixed order:
 * sorting, filtering, paging, then grouping. It returns the resulting page. The DataTable entry
 * point sets isTable, so the same pipeline uses the table-specific sort, filter and group
 * extensions. It then turns the resulting DataRows or GroupResult trees into lists of name/value
 * dictionaries. The request dictionary is shared state: paging writes TotalRecordsCount back into
 * it, and the whole dictionary is then echoed to the client in a JsonArgs response header.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Controls.AjaxMode
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Web;
    using Syncfusion.Grouping;
    using Syncfusion.Linq;
    using System.Windows.Forms;
    using System.Collections;
    using System.Data;
    using System.Web.Script.Serialization;

    public class GridJSONAction
    {
        # region Variables
        /// <summary>
        /// Only the DataTable overload sets this, and nothing here resets it. Once that overload
        /// has run on an instance, later calls to the IEnumerable overload on the same instance
        /// also take the table branches.
        /// </summary>
        internal bool isTable = false;
        #endregion

        #region GridActionResult
        public IEnumerable GridActionResult(object args, IEnumerable DataSource)
        {
            // args must be a string-keyed dictionary. The paging step also casts it to the
            // concrete Dictionary type, so other IDictionary implementations fail there.
            IDictionary<string, object> GridAction = (IDictionary<string, object>)args;
            IQueryable data = DataSource.AsQueryable();

            // With an empty source every step is skipped, but the arguments are still echoed in
            // the header below.
            if (data.Count() > 0)
            {

                #region Sorting

                List<SortColumnDescriptor> sorting = new List<SortColumnDescriptor>();
                // Names and directions are paired by position in dictionary enumeration order, so
                // the i-th ColumnName key must match the i-th SortDirection key. If there are
                // fewer directions than names, the indexing throws.
                IEnumerable<KeyValuePair<string, object>> sortColumnName = GridAction.Where(colname => colname.Key.StartsWith("SortDescriptors") && colname.Key.Contains("ColumnName"));
                IEnumerable<KeyValuePair<string, object>> sortDirection = GridAction.Where(sortdir => sortdir.Key.Contains("SortDirection"));

                if (sortDirection.ToList().Count > 0 && sortColumnName.ToList().Count > 0)
                {
                    for (int i = 0; i < sortColumnName.ToList().Count; i++)
                    {
                        SortColumnDescriptor descriptor = new SortColumnDescriptor();
                        descriptor.Name = (string)sortColumnName.ToList()[i].Value;
                        var dir = sortDirection.ToList()[i];
                        // Any text other than "Ascending", including a different casing, sorts
                        // descending.
                        if (dir.Value.ToString() == "Ascending")
                        {
                            descriptor.SortDirection = ListSortDirection.Ascending;
                        }
                        else
                        {
                            descriptor.SortDirection = ListSortDirection.Descending;
                        }
                        sorting.Add(descriptor);
                    }
                    if (isTable == true)
                    {
                        data = data.TableSort(sorting);
                    }
                    else
                    {
                        data = data.Sort(sorting);
                    }
                }
                #endregion

                #region Filtering

                IEnumerable<KeyValuePair<string, object>> filterCount = GridAction.Where(colname => colname.Key.Contains("FilterDescriptorCount"));
                // The request must carry a FilterDescriptorCount entry holding a boxed int, and
                // the first matching key is used. Without one, the indexing throws.
                if ((int)filterCount.ToList()[0].Value > 0)
                {
                    List<RecordFilterDescriptor> filtering = new List<RecordFilterDescriptor>();
                    for (int index = 0; index < (int)(filterCount.ToList()[0].Value); index++)
                    {
                        // Each descriptor's fields are read by position among its matching keys: 0
                        // is the column name, 1 the operator code, 2 the value and 3 the
                        // logical-operator flag. The closing bracket in the pattern keeps index 1
                        // from also matching index 10.
                        IEnumerable<KeyValuePair<string, object>> filterDescriptor = GridAction.Where(colname => colname.Key.Contains("FilterDescriptor[" + index + "]"));

                        RecordFilterDescriptor fdescriptor = new RecordFilterDescriptor();
                        fdescriptor.Name = filterDescriptor.ToList()[0].Value.ToString();
                        // A flag of 1 selects Or and a missing flag selects And. Any other
                        // non-null value leaves the descriptor's default operator.
                        if (filterDescriptor.ToList()[3].Value != null)
                        {
                            var logicalValue = filterDescriptor.ToList()[3];
                            if (Convert.ToInt32(logicalValue.Value) == 1)
                            {
                                fdescriptor.LogicalOperator = FilterLogicalOperator.Or;
                            }
                        }
                        else
                            fdescriptor.LogicalOperator = FilterLogicalOperator.And;
                        var filterType = filterDescriptor.ToList()[1];
                        var typecheck = Convert.ToInt32(filterType.Value);
                        // Codes 6, 7 and 8 become Like patterns. For the value "ab", 6 gives
                        // "*ab", 7 gives "ab*" and 8 gives "*ab*".
                        if (typecheck == 6)
                            fdescriptor.Conditions.Add(GetFilterOperator(typecheck), "*" + filterDescriptor.ToList()[2].Value);
                        else if (typecheck == 7)
                            fdescriptor.Conditions.Add(GetFilterOperator(typecheck), filterDescriptor.ToList()[2].Value + "*");
                        else if (typecheck == 8)
                            fdescriptor.Conditions.Add(GetFilterOperator(typecheck), "*" + filterDescriptor.ToList()[2].Value + "*");
                        else
                            fdescriptor.Conditions.Add(GetFilterOperator(typecheck), filterDescriptor.ToList()[2].Value);
                        // Skips descriptors whose compare value is empty, or is the lone "*" that
                        // code 6 or 7 builds from an empty value, so blank filter inputs do not
                        // restrict the data.
                        if (!string.Empty.Equals(fdescriptor.Conditions[0].CompareValue) && !"*".Equals(fdescriptor.Conditions[0].CompareValue))
                        {
                            filtering.Add(fdescriptor);
                        }
                    }
                    if (isTable == true)
                    {
                        data = data.Where(filtering, isTable);
                    }
                    else
                    {
                        data = data.Where(filtering);
                    }
                }

                #endregion

                #region Paging

                // This is the same object as GridAction, so the TotalRecordsCount written below
                // changes the caller's dictionary and the echoed header.
                var pagingargs = (Dictionary<string, object>)args;

                // The client's TotalRecordsCount is kept only when it was supplied and the
                // filtered count equals PageSize; otherwise the filtered count replaces it.
                // Example: with PageSize 10, 10 filtered rows and a supplied total of 57, the
                // total stays 57; with 8 filtered rows it becomes 8.
                if (!(((int)pagingargs["PageSize"]) == data.Count() && pagingargs.Keys.Contains("TotalRecordsCount")))
                    GridAction["TotalRecordsCount"] = data.Count();
                else
                    GridAction["TotalRecordsCount"] = (int)pagingargs["TotalRecordsCount"];

                int pageSize = Convert.ToInt32(GridAction["PageSize"]);
                // Paging runs after the total is recorded, so the total counts all filtered rows
                // rather than just this page. StartIndex must be a boxed int.
                data = data.DoPaging(pageSize, (int)GridAction["StartIndex"]);

                #endregion

                #region Grouping

                List<string> ls = new List<string>();
                // Each key containing GroupedColumns adds one column name, in enumeration order,
                // to the list passed to DoGrouping. Grouping therefore sees only the rows of the
                // current page.
                IEnumerable<KeyValuePair<string, object>> groupedColumnsCount = GridAction.Where(colname => colname.Key.Contains("GroupedColumns"));
                if (groupedColumnsCount.ToList().Count > 0)
                {
                    for (int index = 0; index < groupedColumnsCount.ToList().Count; index++)
                    {
                        ls.Add((string)groupedColumnsCount.ToList()[index].Value);
                    }
                    data = data.DoGrouping(ls, isTable);
                }
                #endregion
            }
            // Sends the possibly updated request back to the client. This needs a current HTTP
            // context even when the source was empty.
            HttpContext.Current.Response.AddHeader("JsonArgs", new JavaScriptSerializer().Serialize(GridAction));
            return data;
        }
        #endregion
        #region TableSource GridActionResult
        public List<IDictionary<string, object>> GridActionResult(object args, DataTable DataSource)
        {
            // This must be set before delegating, so that sorting, filtering and grouping use the
            // table variants on the DataRow sequence.
            isTable = true;
            IDictionary<string, object> GridAction = (IDictionary<string, object>)args;
            // AsEnumerable yields the table's DataRows, which the JSON builders below cast back to
            // DataRow.
            IEnumerable list = GridActionResult(args, (IEnumerable)DataSource.AsEnumerable());
            return GetJson(GridAction, list);   
        }
        #endregion
        #region GetJson
        private List<IDictionary<string, object>> GetJson(IDictionary<string, object> GridArgs, IEnumerable data)
        {
            object grouping;
            GridArgs.TryGetValue("IsGrouped", out grouping);
            // When present, IsGrouped must be a bool. A missing key falls through to the flat row
            // format.
            if (grouping != null && ((bool)grouping) == true)
            {
                return JsonTemplateWithGrouping(data);
            }
            return  JsonTemplateWithoutGrouping(data);
        }
        #endregion
        #region Jsontemplate

        private List<IDictionary<string, object>> JsonTemplateWithGrouping(IEnumerable DataSource)
        {
            IQueryable data;
            List<IDictionary<string, object>> dictionarylist = new List<IDictionary<string, object>>();
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            data = DataSource.AsQueryable();
            if (data.Count() > 0)
            {
                // Each item must be a GroupResult. It becomes a dictionary of Key, Count, Items
                // and SubGroups, where SubGroups is built by recursion and is null at the leaves.
                var dataenumerable = data.Cast<GroupResult>();
                dataenumerable.ForEach(group =>
                {
                    dictionary.Add("Key", group.Key);
                    dictionary.Add("Count", group.Count);
                    dictionary.Add("Items", GetCurrentGroupContent(group.Items));
                    if (group.SubGroups != null)
                    {
                        dictionary.Add("SubGroups", JsonTemplateWithGrouping(group.SubGroups.AsQueryable()));
                    }
                    else
                        dictionary.Add("SubGroups", null);
                    // The shared dictionary is copied before clearing; otherwise every list entry
                    // would be the same emptied object.
                    dictionarylist.Add(new Dictionary<string, object>(dictionary));
                    dictionary.Clear();
                });
            }
            return dictionarylist;
        }

        private List<IDictionary<string, object>> JsonTemplateWithoutGrouping(IEnumerable DataSource)
        {
            List<IDictionary<string, object>> dictionarylist = new List<IDictionary<string, object>>();
            IDictionary<string, object> dictionary = new Dictionary<string, object>();

            var data = DataSource.AsQueryable();
            if (data.Count() > 0)
            {
                // Column names come from the first row's table, so every row must have that row's
                // columns. CopyToDataTable on a single row keeps the full column set.
                IEnumerable<DataColumn> DataColumns = data.Take(1).Cast<DataRow>().CopyToDataTable().Columns.Cast<DataColumn>();
                ((IEnumerable)data).ForEach<DataRow>(Row =>
                {
                    DataColumns.ForEach(Col =>
                    {
                        // Values are stored as the raw column objects, so null database values
                        // appear as DBNull.Value.
                        dictionary.Add(Col.ColumnName, Row[Col.ColumnName]);
                    });
                    dictionarylist.Add(new Dictionary<string, object>(dictionary));
                    dictionary.Clear();
                });
            }
            return dictionarylist;
        }

        private List<IDictionary<string, object>> GetCurrentGroupContent(IEnumerable data)
        {
            var groups = data.AsQueryable();
            // Columns are read before the count check, and CopyToDataTable throws on an empty
            // sequence, so every group passed here must contain at least one row.
            IEnumerable<DataColumn> DataColumns = groups.Take(1).Cast<DataRow>().CopyToDataTable().Columns.Cast<DataColumn>();
            IDictionary<string, object> dictionary = new Dictionary<string, object>();

            List<IDictionary<string, object>> dictionarylist = new List<IDictionary<string, object>>();
            if (groups.Count() > 0)
            {
                var dataenumerable = groups.Cast<DataRow>();
                dataenumerable.ForEach(Row =>
                {
                    DataColumns.ForEach(Col =>
                    {
                        dictionary.Add(Col.ColumnName, Row[Col.ColumnName]);
                    });
                    dictionarylist.Add(new Dictionary<string, object>(dictionary));
                    dictionary.Clear();
                });
            }

            return dictionarylist;
        }

        #endregion

        #region Custom Filtering
        private FilterCompareOperator GetFilterOperator(int val)
        {
            // Like is the result for codes 6 to 8 and the fallback for any unlisted code, such as
            // 9. For example, code 4 yields GreaterThanOrEqualTo.
            var filteroperator = FilterCompareOperator.Like;
            switch (val)
            {
                case 0:
                    filteroperator = FilterCompareOperator.LessThan;
                    break;
                case 1:
                    filteroperator = FilterCompareOperator.LessThanOrEqualTo;
                    break;
                case 2:
                    filteroperator = FilterCompareOperator.Equals;
                    break;
                case 3:
                    filteroperator = FilterCompareOperator.NotEquals;
                    break;
                case 4:
                    filteroperator = FilterCompareOperator.GreaterThanOrEqualTo;
                    break;
                case 5:
                    filteroperator = FilterCompareOperator.GreaterThan;
                    break;
                case 6:
                case 7:
                case 8:
                    filteroperator = FilterCompareOperator.Like;
                    break;                
            }
            return filteroperator;
        }
        #endregion

    }
}
