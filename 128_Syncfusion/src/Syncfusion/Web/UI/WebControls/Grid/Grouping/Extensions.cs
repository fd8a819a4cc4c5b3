/*
 * Non-generic IQueryable helpers that apply grid sort descriptors and page windows through
 * Syncfusion.Linq's QueryableExtensions. SortBy makes the first column the primary ordering with
 * OrderBy and chains each later column with ThenBy. GotoPage cuts out one page with Skip and Take.
 * Each call passes the source's ElementType, because the query's element type is known only at run
 * time.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Syncfusion.Grouping;
using Syncfusion.Linq;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public static class Extensions
    {
        /// <summary>
        /// Starts a new ordering on the named column, choosing the ascending or descending call
        /// from the direction; the ordered query is returned, not stored.
        /// </summary>
        internal static IQueryable OrderBy(this IQueryable dataSource, string columnName, ListSortDirection direction)
        {
            if (direction == ListSortDirection.Ascending)
            {
                dataSource = QueryableExtensions.OrderBy(dataSource, columnName, dataSource.ElementType);
            }
            else
            {
                dataSource = QueryableExtensions.OrderByDescending(dataSource, columnName, dataSource.ElementType);
            }

            return dataSource;
        }

        /// <summary>
        /// Adds a secondary key to an ordering already started by OrderBy, so it must follow an
        /// OrderBy call on the same query.
        /// </summary>
        internal static IQueryable ThenBy(this IQueryable dataSource, string columnName, ListSortDirection direction)
        {
            if (direction == ListSortDirection.Ascending)
            {
                dataSource = QueryableExtensions.ThenBy(dataSource, columnName, dataSource.ElementType);
            }
            else
            {
                dataSource = QueryableExtensions.ThenByDescending(dataSource, columnName, dataSource.ElementType);
            }

            return dataSource;
        }

        internal static IQueryable SortBy(this IQueryable dataSource, SortColumnDescriptorCollection sortedColumns)
        {
            // An empty collection returns the source unchanged, with no ordering added.
            if (sortedColumns.Count > 0)
            {
                dataSource = dataSource.OrderBy(sortedColumns[0].Name, sortedColumns[0].SortDirection);
                // Columns after the first only break ties in the ones before them, so the
                // collection order sets the key priority.
                for (int i = 1; i < sortedColumns.Count; i++)
                {
                    dataSource = dataSource.ThenBy(sortedColumns[i].Name, sortedColumns[i].SortDirection);
                }
            }

            return dataSource;
        }

        /// <summary>
        /// Skips startIndex rows and takes PageSize rows; for example, startIndex 20 and PageSize
        /// 10 give zero-based rows 20 to 29, and fewer rows when the source runs out.
        /// </summary>
        internal static IQueryable GotoPage(this IQueryable dataSource, int startIndex, int PageSize)
        {
            Type resultElementType = dataSource.ElementType;

            return QueryableExtensions.Take(QueryableExtensions.Skip(dataSource, startIndex, resultElementType), PageSize, resultElementType);
        }
    }
}
