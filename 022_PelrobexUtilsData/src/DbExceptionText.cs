using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;

namespace Pelrobex.Utils.Data {
    // Builds readable text from database exceptions raised by SQL Server, OleDb and ODBC providers.
    public static class DbExceptionText {
        // SQL Server's closing message for an abandoned statement.
        public const string STATEMENT_TERMINATED = "The statement has been terminated.";

        // The provider's error messages joined together, with "The statement has been
        // terminated." sent last because it reports the batch being abandoned rather than
        // what went wrong. Falls back to the exception's own message when the provider
        // reports no errors. Empty for a null exception.
        public static string Describe(Exception exception) {
            if (exception == null) { return string.Empty; }
            return Compose(exception.Message, ErrorMessages(exception));
        }

        /// <summary>
        /// Trims blank messages and drops exact duplicates, keeping first-seen order, then joins
        /// them with single spaces and moves every copy of the terminator to the end. Example: "A",
        /// "A ", "The statement has been terminated.", "B" gives "A B The statement has been
        /// terminated.".
        /// </summary>
        public static string Compose(string fallback, IEnumerable<string> errorMessages) {
            List<string> messages = (errorMessages ?? Enumerable.Empty<string>())
                .Where(m => !string.IsNullOrWhiteSpace(m))
                .Select(m => m.Trim())
                .Distinct(StringComparer.Ordinal)
                .ToList();
            // Nothing usable, including a null or all-blank sequence, gives the fallback, or empty
            // when that is null too.
            if (messages.Count == 0) { return fallback ?? string.Empty; }

            // The terminator closes the batch, so it goes after the errors that caused it.
            List<string> ordered = messages.Where(m => !IsTrailer(m)).ToList();
            ordered.AddRange(messages.Where(IsTrailer));
            return string.Join(" ", ordered);
        }

        /// <summary>
        /// Case-insensitive here, while duplicates are removed by exact match, so terminators
        /// differing only in case stay separate and all go last.
        /// </summary>
        static bool IsTrailer(string message) {
            return string.Equals(message, STATEMENT_TERMINATED, StringComparison.OrdinalIgnoreCase);
        }

        static IEnumerable<string> ErrorMessages(Exception exception) {
            if (exception is OleDbException ole) {
                return ole.Errors.Cast<OleDbError>().Select(e => e.Message);
            }
            if (exception is OdbcException odbc) {
                return odbc.Errors.Cast<OdbcError>().Select(e => e.Message);
            }
            if (exception is SqlException sql) {
                return sql.Errors.Cast<SqlError>().Select(e => e.Message);
            }
            // Any other exception passes its own message, which Compose then returns as the single
            // entry.
            return new[] { exception.Message };
        }
    }
}
