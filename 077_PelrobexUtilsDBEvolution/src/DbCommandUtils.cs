/*
 * Loads a tab-separated UTF-8 file into a table. LoadData reads the header line and gets the
 * table's column types from ColumnTypes. It then builds one INSERT statement with a parameter for
 * each header column and runs it once per non-empty line. All inserts share one transaction, which
 * is committed only after the last line. ColumnTypes runs its query before BeginTransaction, on
 * the same connection, with a command that has no transaction attached.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Pelrobex.Utils.DBEvolution
{
    /// <summary>
    /// Loads a data file into a table. The file is UTF-8 text separated by tabs: its first line
    /// names the columns, each further line is one row, and an empty value is NULL.
    /// </summary>
    internal static class DbCommandUtils
    {
        private const char SEPARATOR = '\t';

        /// <summary>
        /// Inserts every row in one transaction, each value converted to the type of its column.
        /// </summary>
        internal static void LoadData(SqlConnection connection, Stream data, string tableName)
        {
            using (StreamReader reader = new StreamReader(data, Encoding.UTF8))
            {
                // Header names go inside square brackets exactly as written, and position i in
                // this array pairs with parameter @pi on every row.
                string[] columns = reader.ReadLine().Split(SEPARATOR);
                // Lookups by header name ignore case, so a header "id" finds a column named "Id".
                Dictionary<string, Type> columnTypes = ColumnTypes(connection, tableName);
                // For example, header "Id\tName" and table T give INSERT INTO [T] ([Id], [Name])
                // VALUES (@p0, @p1).
                string insert = string.Format("INSERT INTO [{0}] ([{1}]) VALUES ({2})", tableName, string.Join("], [", columns),
                    string.Join(", ", columns.Select((column, index) => "@p" + index)));

                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Blank lines are skipped, so a trailing newline does not insert a row of
                        // NULLs.
                        if (line.Length == 0)
                        {
                            continue;
                        }
                        string[] values = line.Split(SEPARATOR);
                        using (SqlCommand command = new SqlCommand(insert, connection, transaction))
                        {
                            for (int index = 0; index < columns.Length; index++)
                            {
                                // A short line gets empty values for its missing trailing columns,
                                // and those become DBNull, while values past the header's column
                                // count are ignored; with three header columns, "5\tx" sends
                                // DBNull as @p2.
                                string value = index < values.Length ? values[index] : string.Empty;
                                // The invariant culture makes parsing independent of the machine's
                                // culture, so "1.5" reads the same everywhere; a header name the
                                // table lacks throws KeyNotFoundException here.
                                command.Parameters.AddWithValue("@p" + index, value.Length == 0
                                    ? DBNull.Value
                                    : Convert.ChangeType(value, columnTypes[columns[index]], CultureInfo.InvariantCulture));
                            }
                            command.ExecuteNonQuery();
                        }
                    }
                    // If any insert throws, Commit is skipped and disposing the transaction rolls
                    // it back, so no row from the file is kept.
                    transaction.Commit();
                }
            }
        }

        private static Dictionary<string, Type> ColumnTypes(SqlConnection connection, string tableName)
        {
            // TOP 0 returns no rows, but the reader still reports every column's name and CLR
            // type.
            using (SqlCommand command = new SqlCommand(string.Format("SELECT TOP 0 * FROM [{0}]", tableName), connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                for (int index = 0; index < reader.FieldCount; index++)
                {
                    types[reader.GetName(index)] = reader.GetFieldType(index);
                }
                return types;
            }
        }
    }
}
