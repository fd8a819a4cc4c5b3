// Missing class (the instance admin's report-table button names it, nothing declares it): creates a table in the
// product database shaped like a DataTable (its name, columns and rows), for reports over a workflow instance.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Pelrobex.IManWebUI.Workflow
{
    public class SqlTableCreator
    {
        public SqlConnection Connection { get; set; }

        /// <summary>Drops a table of the same name first; otherwise creating over an existing table fails.</summary>
        public bool DropExistingTable { get; set; }

        public void CreateFromDataTable(DataTable table)
        {
            string tableName = Quote(table.TableName);
            if (DropExistingTable)
            {
                Execute("DROP TABLE IF EXISTS " + tableName, null);
            }
            Execute("CREATE TABLE " + tableName + " (" +
                string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName) + " " + SqlType(c.DataType) + " NULL")) + ")", null);

            string insert = "INSERT INTO " + tableName + " (" + string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))) +
                ") VALUES (" + string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal)) + ")";
            foreach (DataRow row in table.Rows)
            {
                Execute(insert, table.Columns.Cast<DataColumn>().Select(c => new SqlParameter("@p" + c.Ordinal, row[c] ?? DBNull.Value)));
            }
        }

        private void Execute(string sql, IEnumerable<SqlParameter> parameters)
        {
            using (var command = new SqlCommand(sql, Connection))
            {
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters.ToArray());
                }
                command.ExecuteNonQuery();
            }
        }

        private static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string SqlType(Type type)
        {
            if (type == typeof(bool)) return "BIT";
            if (type == typeof(int)) return "INT";
            if (type == typeof(long)) return "BIGINT";
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) return "DECIMAL(28, 8)";
            if (type == typeof(DateTime)) return "DATETIME2";
            return "NVARCHAR(MAX)";
        }
    }
}
