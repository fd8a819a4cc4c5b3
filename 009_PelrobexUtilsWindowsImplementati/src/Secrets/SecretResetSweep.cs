using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Pelrobex.Utils.Secrets;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// One line of a reset's report: how many secret values a column lost.
    /// 
    /// The count is of the rows whose ciphertext was blanked. A column that lost nothing is not
    /// reported.
    /// </summary>
    public sealed class SecretResetReportLine
    {
        public SecretResetReportLine(string table, string column, int blanked)
        {
            Table = table;
            Column = column;
            Blanked = blanked;
        }

        public string Table { get; }
        public string Column { get; }
        public int Blanked { get; }

        public override string ToString()
        {
            return Table + "." + Column + ": " + Blanked;
        }
    }

    /// <summary>
    /// Destroys every stored secret ciphertext, leaving the databases decryptable by nothing.
    /// 
    /// Textual columns holding a ciphertext are set to an empty string; binary columns holding an
    /// envelope are set to NULL. Values that are not ciphertext are left untouched.
    /// </summary>
    public static class SecretResetSweep
    {
        /// <summary>
        /// The first four bytes of every binary envelope; binary values without this prefix are not
        /// treated as ciphertext.
        /// </summary>
        private const string ENVELOPE_MAGIC_HEX = "0x52494531"; // 'R','I','E','1'

        public static string BlankStatement(SecretColumn column)
        {
            // Brackets are doubled so a name containing "]" stays one quoted identifier.
            string table = "[" + column.Table.Replace("]", "]]") + "]";
            string col = "[" + column.Column.Replace("]", "]]") + "]";

            // Binary ciphertext becomes NULL, text ciphertext becomes an empty string; the binary
            // test also requires non-NULL so SUBSTRING is never compared on NULL.
            return column.IsBinary
                ? "UPDATE " + table + " SET " + col + " = NULL WHERE " + col + " IS NOT NULL "
                    + "AND SUBSTRING(" + col + ", 1, 4) = " + ENVELOPE_MAGIC_HEX + ";"
                // The prefix test is the whole guard: blanking an unencrypted value would destroy
                // data that was not lost.
                : "UPDATE " + table + " SET " + col + " = N'' WHERE " + col + " LIKE N'v1.%';";
        }

        public static IReadOnlyList<SecretResetReportLine> Run(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();

                // All columns are blanked in one transaction: an exception before Commit rolls
                // back every column, so a reset is never half done.
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    IReadOnlyList<SecretResetReportLine> report = Run(connection, transaction);

                    transaction.Commit();

                    return report;
                }
            }
        }

        public static IReadOnlyList<SecretResetReportLine> Run(SqlConnection connection, SqlTransaction transaction)
        {
            List<SecretResetReportLine> report = new List<SecretResetReportLine>();

            foreach (SecretColumn column in SecretManifest.Columns)
            {
                using (SqlCommand command = new SqlCommand(BlankStatement(column), connection, transaction))
                {
                    // The affected-row count is the report figure; columns with zero are omitted
                    // from the report.
                    int blanked = command.ExecuteNonQuery();

                    if (blanked > 0)
                    {
                        report.Add(new SecretResetReportLine(column.Table, column.Column, blanked));
                    }
                }
            }

            return report;
        }
    }
}
