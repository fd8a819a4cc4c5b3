using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Linq;
using Syncfusion.Linq;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Controls.AjaxMode
{
    /// <summary>
    /// Extension methods for common scenarios which user may face while parsing XML/Excel
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// Column names and types come from the first row only, and the source must contain DataRow
        /// items. CopyToDataTable throws on an empty source.
        /// </summary>
        public static Dictionary<string, Type> DataTableSerialize(this IQueryable datasource)
        {
            // copying the first row into a data table to read its columns
            IEnumerable<DataColumn> columns = Queryable.Cast<DataRow>(QueryableExtensions.Take(datasource, 1)).CopyToDataTable().Columns.Cast<DataColumn>();
            return columns.Select(column => new
            {
                column = column.ColumnName,
                ColumnType = column.DataType
            }).ToDictionary(d => d.column, d => d.ColumnType);
        }

        public static Object GetValue(object data, string columnName)
        {
            if (data is DataRow)
            {
                DataRow row = data as DataRow;
                // The DataRow indexer throws if the column name does not exist; a null database
                // value comes back as DBNull, not null.
                return row[columnName];
            }
            else
            {
                // Non-DataRow items always yield null.
                return null;
            }
        }

    }


    internal class NullableHelperInternal
    {
        /// <summary>
        /// Gets a value indicating whether a <see cref="System.Type"/> is a
        /// <see cref="System.Nullable&lt;T&gt;"/> generic type.
        /// </summary>
        /// <param name="nullableType">Type of the nullable.</param>
        /// <returns>
        /// <c>true</c> if the type represents a <see cref="System.Nullable&lt;T&gt;"/> type,
        /// <c>false</c> otherwise.
        /// </returns>
        public static bool IsNullableType(Type nullableType)
        {
            if (nullableType == null)
            {
                throw new ArgumentNullException("nullableType");
            }

            // the type is a nullablet generic if it's a generic type and the generic
            // type definition is nullable
            bool result = false;
            // An open Nullable<> definition is rejected; only closed types such as int? count.
            if (nullableType.IsGenericType && !nullableType.IsGenericTypeDefinition && nullableType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Gets the underlying implementation of a <see cref="System.Nullable&lt;T&gt;"/> generic
        /// type.
        /// </summary>
        /// <param name="type">The Nullable type from which to get an underlying type.</param>
        /// <returns>
        /// If the <paramref name="type"/> is a <see cref="System.Nullable&lt;T&gt;"/> type, then
        /// the type parameter of the <see cref="System.Nullable&lt;T&gt;"/> is returned.
        /// If the type really isn't a nullable type, then the type itself is returned.
        /// </returns>
        public static Type GetUnderlyingType(Type type)
        {
            if (type != null)
            {
                // Returns null for non-nullable types, not the type itself as the summary says.
                return Nullable.GetUnderlyingType(type);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks the type for nullalbe and nulls the value if DBNull.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static object FixDbNUllasNull(object value, Type type)
        {
            if (type == null)
            {
                return value;
            }

            Type nullableType = Nullable.GetUnderlyingType(type);
            // DBNull becomes null for Nullable<T> and reference types, while a non-nullable value
            // type such as int keeps DBNull.
            if ((nullableType != null) && (value is System.DBNull))
            {
                return null;
            }
            else if (!type.IsValueType && value is System.DBNull)
            {
                return null;
            }
            return value;
        }
    }
}
