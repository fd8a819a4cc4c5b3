/*
 * Extension methods that page, sort, group, filter and summarise an IQueryable for the grid's Ajax
 * mode. Most work through name-based LINQ helpers. The Table variants handle DataRow sources by
 * building DataRowExtensions.Field<T>(row, name) calls, with T supplied by GetColumnType.
 * Filtering runs through Where: it groups descriptors by column, uses GetFilterOperator and
 * GetFilterValue to read each descriptor's operator and wildcards, builds an expression with
 * TablePredicate or Predicate, joins the expressions and applies them as one lambda. The summary
 * helpers return anonymous objects and fall back to zeros when a query throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using System.Collections;
using System.Reflection;
using System.Data;
using Syncfusion.Linq;
using Syncfusion.Data;
using System.Globalization;
using Syncfusion.Data.Extensions;
using Syncfusion.Collections;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Controls.AjaxMode
{
    /// <summary>
    /// Defines the Syncfusion.Web.UI.WebControls.Grid.Grouping.Controls.AjaxMode.IQueryableExtentions.
    /// </summary>
    public static class IQueryableExtentions
    {
        #region IQueryableExtensions Methods

        /// <summary>
        /// Do paging for the records
        /// </summary>
        /// <param name="datasource">Pass the data source</param>
        /// <param name="pageSize">Pass the page size</param>
        /// <param name="currentIndex">Pass the current index</param>
        /// <returns>Return the Iqueryable collection for the paging</returns>
        public static IQueryable DoPaging(this IQueryable datasource, int pageSize, int currentIndex)
        {            
            IQueryable filteredSource = System.Linq.Queryable.AsQueryable(datasource);            
            // currentIndex is a record offset passed straight to Skip. It is applied only when it
            // lies inside the data; an offset at or past the end is ignored and the page starts
            // from the first record. With 25 records and pageSize 10, offset 20 leaves the last 5,
            // while offset 30 skips nothing and the Take below returns records 1 to 10.
            if (currentIndex > 0 && filteredSource.Count() > currentIndex)
            {
                filteredSource = filteredSource.Skip(currentIndex);
            }

            // Take runs only when at least a full page remains, so a short last page (5 of 10
            // above) or a pageSize larger than the data is returned whole. Each Count() call
            // executes the query again.
            if (filteredSource.Count() > 0 && filteredSource.Count() >= pageSize ) 
            {
                filteredSource = filteredSource.Take(pageSize);
            }
            return filteredSource;            
        }
        
        /// <summary>
        /// Do sorting for the binding collection
        /// </summary>
        /// <param name="datasource">Pass the data source</param>
        /// <param name="sortdescriptors"> Pass the column sorting descriptions</param>        
        /// <returns>Return the Iqueryable collection for the sorting</returns>
        public static IQueryable Sort(this IQueryable datasource, IEnumerable<SortColumnDescriptor> sortdescriptors)
        {
            // Descriptor 0 starts the ordering with OrderBy; each later one uses ThenBy so earlier
            // columns stay the primary keys. Columns are found by the descriptor's Name, and an
            // empty descriptor list returns datasource unchanged.
            sortdescriptors.IterateIndex((i,s) =>
            {
                if (s.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                {
                    if (i == 0) datasource = datasource.OrderBy(s.Name);
                    else datasource = datasource.ThenBy(s.Name);
                }
                else
                {
                    if (i == 0) datasource = datasource.OrderByDescending(s.Name);
                    else datasource = datasource.ThenByDescending(s.Name);
                }
            });
            return datasource;
        }

        private static Type GetColumnType(this IQueryable data, string ColumnName)
        {            
            // The column's Type is read from DataTableSerialize's result, keyed by column name.
            return data.DataTableSerialize()[ColumnName];    
        }

        private static MethodCallExpression GetFieldCallExpression(Expression memExp, Type ColumnType,string ColumnName)
        {
            // Reflection picks the generic DataRowExtensions.Field<T> overload whose two
            // parameters end in a string, that is Field<T>(DataRow, string); T is filled in with
            // the column type below.
            MethodInfo method = typeof(DataRowExtensions).GetMethods().Where(m => m.Name == "Field" && m.IsGenericMethod == true &&
                 m.GetParameters().Count() == 2 &&
                 m.GetParameters()[1].ParameterType == typeof(string)).FirstOrDefault();
            MethodInfo generic = method.MakeGenericMethod(ColumnType);
            // Produces the expression Field<ColumnType>(row, "ColumnName"), used as a sort key or
            // as the left side of a filter comparison.
            return Expression.Call(null, generic, memExp, Expression.Constant(ColumnName, ColumnName.GetType()));
        }
        /// <summary>
        /// Do sorting for the binding collection
        /// </summary>
        /// <param name="datasource">Pass the data source</param>
        /// <param name="sortdescriptors"> Pass the column sorting descriptions</param>        
        /// <returns>Return the Iqueryable collection for the sorting</returns>
        public static IQueryable TableSort(this IQueryable data, IEnumerable<SortColumnDescriptor> sortdescriptors)
        {
            var sourceType = data.ElementType;
            // One parameter, named after the element type, is shared by every key lambda built
            // below, as the OrderBy/ThenBy overloads need the same parameter the Field call uses.
            ParameterExpression paramExpression = Expression.Parameter(sourceType, sourceType.Name);
            sortdescriptors.IterateIndex((i, s) =>
            {
                // The column type is read from the first row only (Take(1)) and is looked up again
                // for each descriptor.
                Type columnType = GetColumnType(data.Take(1), s.Name);
                if (s.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                {
                    // As in Sort, index 0 uses OrderBy and later descriptors use ThenBy, but each
                    // key is the typed Field call rather than a property name.
                    if (i == 0) data = data.OrderBy(paramExpression, GetFieldCallExpression(paramExpression,columnType,s.Name));
                    else data = data.ThenBy(paramExpression, GetFieldCallExpression(paramExpression,columnType,s.Name));
                }
                else
                {
                    if (i == 0) data = data.OrderByDescending(paramExpression, GetFieldCallExpression(paramExpression,columnType,s.Name));
                    else data = data.ThenByDescending(paramExpression, GetFieldCallExpression(paramExpression,columnType,s.Name));
                }
            });
            return data;
        }

        /// <summary>
        /// Do sorting for the binding collection
        /// </summary>
        /// <param name="dataSource">Pass the data source</param>
        /// <param name="sortedColumns"> Pass the column sorting descriptions</param>
        /// <param name="sortedDirection">Pass the sorted direction</param>
        /// <returns>Return the Iqueryable collection for the sorting</returns>
        internal static IQueryable DoSortColumns(this IQueryable dataSource, String[] sortedColumns, String[] sortedDirection)
        {
            // Iterate through the sortedColumnsArray to apply multiple level sorting in data source
            for (int i = 0; i < sortedColumns.Count(); i++)
            {
                // sortedDirection must hold at least as many entries as sortedColumns, matched by
                // index. Only the exact strings "Ascending" and "Descending" sort; any other value
                // leaves that column out.
                var item = sortedColumns[i];
                if (sortedDirection[i] == "Ascending")
                {
                    if (i == 0) dataSource = dataSource.OrderBy(item);
                    else dataSource = dataSource.ThenBy(item);
                }
                else if (sortedDirection[i] == "Descending")
                {
                    if (i == 0) dataSource = dataSource.OrderByDescending(item);
                    else dataSource = dataSource.ThenByDescending(item);
                }
            }
            return dataSource;
        }

        /// <summary>
        /// Do grouping for the data source
        /// </summary>
        /// <param name="datasource">Pass the data source to group its values</param>
        /// <param name="groupedColumns"> Pass the grouped columns names</param> 
        /// <param name="isTable">Pass the flag to check whether grouping is for Table Adpter or not.</param>
        /// <returns>Return the grouped Iqueryable collection</returns>
        internal static IQueryable DoGrouping(this IQueryable datasource, List<string> groupedColumns, bool isTable)
        {
            IQueryable filteredSource = datasource;

            string[] groupedColumnNames = groupedColumns.ToArray();
            // DataRow sources are first copied into a new DataTable with CopyToDataTable, which
            // throws InvalidOperationException when there are no rows; other sources are grouped
            // directly. In both cases GroupByMany's GroupResult sequence is wrapped as an
            // IQueryable.
            if (isTable)
                filteredSource = System.Linq.Queryable.AsQueryable<GroupResult>(datasource.Cast<DataRow>().CopyToDataTable<DataRow>().GroupByMany(groupedColumnNames));
            else
                filteredSource = System.Linq.Queryable.AsQueryable<GroupResult>(datasource.GroupByMany(groupedColumnNames));
            return filteredSource;            
        }

        private static MethodCallExpression GetToLowerMethodCallExpression(Expression memExp)
        {
            // Builds memExp.ToLower() for case-insensitive comparisons, using the first String
            // method named ToLower that reflection reports.
            MethodInfo method = typeof(string).GetMethods().Where(m => m.Name == "ToLower").FirstOrDefault();
            return Expression.Call(memExp, method);
        }

        private static Expression TablePredicate(this IQueryable source, ParameterExpression paramExpression, string propertyName, object constValue, FilterType filterType, FilterBehavior filteBehaviour, bool isCaseSensitive, Type sourceType)
        {
            // The left side is Field<T>(row, propertyName), with T the column type looked up over
            // the whole source. propType is that T, and tempPropType removes Nullable so the
            // constant converts to the underlying type.
            Expression expression = GetFieldCallExpression(paramExpression, GetColumnType(source, propertyName), propertyName);
            var propType = expression.Type;

            var tempPropType = propType;
            if (NullableHelperInternal.IsNullableType(propType))
                tempPropType = NullableHelperInternal.GetUnderlyingType(propType);

            constValue = NullableHelperInternal.FixDbNUllasNull(constValue, propType);

            // Fix to make the boolean values to be compared properly with the nummericals and strings
            if (constValue != null)
            {
                // Boolean filter text becomes "1" or "0" when its lower-cased form is a substring
                // of "true" or "false": "TRUE" and "t" become "1", "F" becomes "0". It is then
                // converted to the column type like any other value.
                if (propType.Name == "Boolean")
                {
                    if ("true".Contains(constValue.ToString().ToLower()))
                        constValue = "1";
                    else if ("false".Contains(constValue.ToString().ToLower()))
                        constValue = "0";
                }
                // The conversion uses the current culture, so text such as "12,5" or "12.5" parses
                // by that culture's number rules.
                constValue = Syncfusion.Styles.ValueConvert.ChangeType(constValue, tempPropType, CultureInfo.CurrentCulture);
            }

            #region Comparison Type Filters
            // Comparison filters compare the field with a constant typed as propType. Equals and
            // NotEquals on string columns lower-case both sides unless isCaseSensitive, so "US"
            // matches "us"; the ordering operators compare directly.
            if (filterType == FilterType.Equals || filterType == FilterType.NotEquals || filterType == FilterType.LessThan || filterType == FilterType.LessThanOrEquals || filterType == FilterType.GreaterThan || filterType == FilterType.GreaterThanOrEquals)
            {
                Expression operatorExpString = null;
                switch (filterType)
                {
                    case FilterType.Equals:
                        if (tempPropType != typeof(string))
                        {
                            operatorExpString = Expression.Equal(expression, Expression.Constant(constValue, propType));
                        }
                        else
                        {
                            if (isCaseSensitive)
                                operatorExpString = Expression.Equal(expression, Expression.Constant(constValue, propType));
                            else
                            {
                                MethodCallExpression callExpression = GetToLowerMethodCallExpression(expression);
                                operatorExpString = Expression.Equal(callExpression, Expression.Constant(constValue.ToString().ToLower(), expression.Type));
                            }
                        }
                        break;
                    case FilterType.NotEquals:
                        if (tempPropType != typeof(string))
                        {                            
                            operatorExpString = Expression.NotEqual(expression, Expression.Constant(constValue, propType));
                        }
                        else
                        {
                            if (isCaseSensitive)
                                operatorExpString = Expression.NotEqual(expression, Expression.Constant(constValue, propType));
                            else
                            {
                                MethodCallExpression callExpression = GetToLowerMethodCallExpression(expression);
                                operatorExpString = Expression.NotEqual(callExpression, Expression.Constant(constValue.ToString().ToLower(), propType));
                            }
                        }
                        break;
                    case FilterType.LessThan:
                        operatorExpString = Expression.LessThan(expression, Expression.Constant(constValue, propType));
                        break;
                    case FilterType.LessThanOrEquals:
                        {
                            operatorExpString = Expression.LessThanOrEqual(expression, Expression.Constant(constValue, propType));
                        }
                        break;
                    case FilterType.GreaterThan:
                        operatorExpString = Expression.GreaterThan(expression, Expression.Constant(constValue, propType));
                        break;
                    case FilterType.GreaterThanOrEquals:
                        {
                            operatorExpString = Expression.GreaterThanOrEqual(expression, Expression.Constant(constValue, propType));
                        }
                        break;
                }

                return operatorExpString;
            }
            #endregion
            #region String Filters
            else
            {
                // Text filters cover every other FilterType. With StringTyped behaviour a
                // non-string field is first turned into text by the first method named ToString on
                // its type, so a number column can be matched with StartsWith.
                if (tempPropType != typeof(string) && filteBehaviour == FilterBehavior.StringTyped)
                {
                    MethodInfo methodInfo = expression.Type.GetMethods().Where(d => d.Name == "ToString").FirstOrDefault();
                    expression = Expression.Call(expression, methodInfo);
                }
                if (tempPropType == typeof(string) || filteBehaviour == FilterBehavior.StringTyped)
                {
                    // Assign Empty String("") if the left expression is null
                    var nullReferenceExp = Expression.Coalesce(expression, Expression.Constant(string.Empty));

                    // The String method is chosen by the FilterType's name, so FilterType.Contains
                    // calls string.Contains and StartsWith calls string.StartsWith. In
                    // case-insensitive mode both the field and the constant are lower-cased first.
                    MethodInfo methodInfo = typeof(string).GetMethods().Where(m => m.Name == filterType.ToString()).FirstOrDefault();
                    if (isCaseSensitive)
                    {
                        return Expression.Call(nullReferenceExp, methodInfo, Expression.Constant(constValue, typeof(string)));
                    }
                    else
                    {
                        MethodCallExpression callExpression = GetToLowerMethodCallExpression(nullReferenceExp);
                        return Expression.Call((Expression)callExpression, methodInfo, Expression.Constant(constValue.ToString().ToLower(), typeof(string)));
                    }
                }
                else
                {
                    // Reached for a non-string field without StringTyped behaviour; such a field
                    // gets no predicate and null is returned.
                    if (tempPropType != typeof(string) || filteBehaviour == FilterBehavior.Strict)
                        return null;
                    else
                        throw new InvalidOperationException("Underlying type is not a string");
                }
            }
            #endregion
        }

        /// <summary>
        /// Do filtering for the FilterDescriptions
        /// </summary>
        /// <param name="source">Pass the data source to filter using given filter description.</param>
        /// <param name="filterConditionCollection">Pass the Filter descriptions to filter the data source.</param>
        /// <returns>Filtered Iqueryable collection</returns>
        public static IQueryable Where(this IQueryable source, List<RecordFilterDescriptor> filterConditionCollection)
        {
            return source.Where(filterConditionCollection, false);
        }

        /// <summary>
        /// Do filtering for the FilterDescriptions
        /// </summary>
        /// <param name="source">Pass the data source to filter using given filter description.</param>
        /// <param name="filterConditionCollection">Pass the Filter descriptions to filter the data source.</param>
        /// <param name="isTable">is Dataset</param>
        /// <returns>Filtered Iqueryable collection</returns>
        public static IQueryable Where(this IQueryable source, List<RecordFilterDescriptor> filterConditionCollection, bool isTable)
        {
            // Conditions are grouped by MappingName. Within a group the first condition starts the
            // predicate and each later one is joined by its own LogicalOperator, then the groups
            // are joined with And. Only Conditions[0] of each descriptor is read, and the field
            // comes from its Name. Example: Country = US Or Country = UK, plus Age > 30, becomes
            // (Country is US or UK) and Age > 30.
            List<RecordFilterDescriptor> filterConditions = filterConditionCollection.ToList();

            Expression exp = null;
            Expression predicate = null;

            var GroupedColumns = from f in filterConditions
                                 group f by f.MappingName;


            ParameterExpression paramExpression = source.ElementType.Parameter();

            bool isFirst = false;
            foreach (var filterColumnCol in GroupedColumns)
            {
                var propname = filterColumnCol.Key;
                IEnumerable<RecordFilterDescriptor> sameColFilters = ((IEnumerable)filterColumnCol).Cast<RecordFilterDescriptor>();
                foreach (var filtercondition in sameColFilters)
                {
                    // The first condition of a group ignores its LogicalOperator. Table sources go
                    // through TablePredicate with StringTyped and case-insensitive matching.
                    if (!isFirst)
                    {
                        if (isTable)
                            predicate = source.TablePredicate(paramExpression, filtercondition.Name, GetFilterValue(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), GetFilterOperator(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), FilterBehavior.StringTyped,false,source.ElementType);
                        else
                            predicate = source.Predicate(paramExpression, filtercondition.Name, GetFilterValue(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), GetFilterOperator(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator),false,source.ElementType);
                        isFirst = true;
                    }
                    else
                    {
                        // A condition whose LogicalOperator is neither And nor Or is not added.
                        if (filtercondition.LogicalOperator == FilterLogicalOperator.And)
                        {
                            if (isTable)
                                predicate = predicate.AndPredicate(source.TablePredicate(paramExpression, filtercondition.Name, GetFilterValue(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), GetFilterOperator(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), FilterBehavior.StringTyped,false,source.ElementType), source.ElementType);
                            else
                                predicate = predicate.AndPredicate(source.Predicate(paramExpression, filtercondition.Name, GetFilterValue(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), GetFilterOperator(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator),false,source.ElementType), source.ElementType);
                        }
                        else if (filtercondition.LogicalOperator == FilterLogicalOperator.Or)
                        {
                            if(isTable)
                                predicate = predicate.OrPredicate(source.TablePredicate(paramExpression, filtercondition.Name, GetFilterValue(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), GetFilterOperator(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), FilterBehavior.StringTyped,false,source.ElementType), source.ElementType);
                            else
                                predicate = predicate.OrPredicate(source.Predicate(paramExpression, filtercondition.Name, GetFilterValue(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator), GetFilterOperator(filtercondition.Conditions[0].CompareValue, filtercondition.Conditions[0].CompareOperator),false,source.ElementType), source.ElementType);
                        }
                    }
                }
                if (exp == null)
                {
                    exp = predicate;
                }
                else
                {
                    exp = exp.AndPredicate(predicate);
                }
                // Resetting predicate and isFirst makes the next column start its own group.
                predicate = null;
                isFirst = false;
            }

            // With no conditions exp stays null and the source is returned unfiltered; otherwise
            // the combined expression is applied over the shared parameter.
            if (paramExpression != null && exp != null)
            {
                var lambda = Expression.Lambda(exp, new ParameterExpression[] { paramExpression });
                return source.Where(paramExpression, exp);
            }
            return source;
        }


        /// <summary>
        /// Get FilterType from the compare value and operator
        /// </summary>
        /// <param name="compareval">Pass the compare object to decide the filtertype</param>
        /// <param name="opr">Pass the comparing operator to decide the filtertype</param>
        /// <returns>Returns converted filtertype from the compare value and operator</returns>
        public static FilterType GetFilterOperator(object compareval, FilterCompareOperator opr)
        {
            // Comparison operators map one to one. Wildcard decides by asterisks at the ends of
            // the compare value: "*abc*" gives Contains, "*abc" EndsWith, "abc*" StartsWith. A
            // value with no edge asterisk falls through to Equals, as do unlisted operators.
            // compareval must be non-null for Wildcard.
            switch (opr)
            {
                case FilterCompareOperator.Equals:
                    return FilterType.Equals;
                case FilterCompareOperator.NotEquals:
                    return FilterType.NotEquals;
                case FilterCompareOperator.LessThan:
                    return FilterType.LessThan;
                case FilterCompareOperator.LessThanOrEqual:
                    return FilterType.LessThanOrEquals;
                case FilterCompareOperator.GreaterThan:
                    return FilterType.GreaterThan;
                case FilterCompareOperator.GreaterThanOrEqual:
                    return FilterType.GreaterThanOrEquals;
                case FilterCompareOperator.Wildcard:
                    if(compareval.ToString().StartsWith("*") && compareval.ToString().EndsWith("*"))
                        return FilterType.Contains;
                    else if (compareval.ToString().StartsWith("*"))
                        return FilterType.EndsWith;
                    else if (compareval.ToString().EndsWith("*"))
                        return FilterType.StartsWith;
                    break;
            }
            return FilterType.Equals;
        }

        /// <summary>
        /// Get the filter values from the comapre value and operator
        /// </summary>
        /// <param name="compareval">Pass the compare object to decide the value</param>
        /// <param name="opr">Pass the operator to decide the value</param>
        /// <returns>Return converted filter value from the compare value and operator</returns>
        public static object GetFilterValue(object compareval, FilterCompareOperator opr)
        {
            // Only Wildcard values change: every asterisk on the side that chose the FilterType is
            // trimmed, so "*abc*" becomes "abc" and "**abc" becomes "abc"; other values pass
            // through as given.
            object value = compareval;
            if (opr == FilterCompareOperator.Wildcard)
            {
                if (compareval.ToString().StartsWith("*") && compareval.ToString().EndsWith("*"))
                {
                    value = compareval.ToString().TrimStart(new char[] { '*' });
                    value = value.ToString().TrimEnd(new char[] { '*' });
                }
                else if (compareval.ToString().StartsWith("*"))
                    value = compareval.ToString().TrimStart(new char[] { '*' });
                else if (compareval.ToString().EndsWith("*"))
                    value = compareval.ToString().TrimEnd(new char[] { '*' });
            }
            return value;
        }

        /// <summary>
        /// Calls LINQ count method based on the column name.
        /// </summary>
        /// <param name="source">Source data.</param>
        /// <returns>Summary Value.</returns>
        internal static object CountSummary(this IQueryable source)
        {
            var filteredSource = source;
            try
            {
                // The count is wrapped in an anonymous object with a single sum member; any
                // exception from the query gives sum = 0.
                int recordcount = Convert.ToInt32(filteredSource.Count());
                return new { sum = recordcount };
            }
            catch
            {
                return new { sum=0 };
            }
        }

        /// <summary>
        /// Calls LINQ aggregate methods based on the column name.
        /// </summary>
        /// <param name="source">Source data.</param>
        /// <param name="columnName">Pass the column name.</param>
        /// <returns>Summary Value.</returns>
        internal static object DoubleAggregateSummary(this IQueryable source, string columnName)
        {
            var filteredSource = source;
            try
            {
                // Max, Min, Sum and Average of the named column each run as a separate query and
                // are converted to double; if any of them throws, all four are reported as 0.
                return new
                {
                    max = Convert.ToDouble(filteredSource.Max(columnName)),
                    min = Convert.ToDouble(filteredSource.Min(columnName)),
                    sum = Convert.ToDouble(filteredSource.Sum(columnName)),
                    average = Convert.ToDouble(filteredSource.Average(columnName))
                };
            }
            catch
            {
                return new { max = 0d, min = 0d, sum = 0d, average = 0d };
            }
        }
        /// <summary>
        /// Calls LINQ aggregate methods based on the column name.
        /// </summary>
        /// <param name="source">Source data.</param>
        /// <param name="columnName">Pass the column name.</param>
        /// <returns>Summary Value.</returns>
        internal static object Int32AggregateSummary(this IQueryable source, string columnName)
        {
            var filteredSource = source;
            try
            {
                // Same as the double version but with Convert.ToInt32, which rounds the average to
                // the nearest integer with halves going to even: 2.5 gives 2 and 3.5 gives 4.
                return new
                {
                    max = Convert.ToInt32(filteredSource.Max(columnName)),
                    min = Convert.ToInt32(filteredSource.Min(columnName)),
                    sum = Convert.ToInt32(filteredSource.Sum(columnName)),
                    average = Convert.ToInt32(filteredSource.Average(columnName))
                };
            }
            catch
            {
                return new { max = 0, min = 0, sum = 0, average = 0 };
            }
        }

        /// <summary>
        /// Calls LINQ count methods based on the column name.
        /// </summary>
        /// <param name="source">Source data.</param>
        /// <param name="columnName">Pass the column name.</param>
        /// <returns>Summary Value.</returns>
        internal static object BooleanAggregateSummary(this IQueryable source, string columnName)
        {
            var filteredSource = source;
            try
            {
                int recordcount = Convert.ToInt32(filteredSource.Count());
                // False and true counts are separate filtered queries over the same source, while
                // count is the total of all records.
                int falsecount = filteredSource.Where(columnName, false, FilterType.Equals).Count();
                int truecount = filteredSource.Where(columnName, true, FilterType.Equals).Count();
                return new { count = recordcount, falsecount, truecount };
            }
            catch
            {
                // On failure the result has only a sum member, not count, falsecount and
                // truecount, so callers get a different shape.
                return new { sum = 0 };
            }
        }
        #endregion
    }
}
