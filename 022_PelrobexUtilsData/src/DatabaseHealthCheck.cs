/*
 * Checks that a SQL Server database is reachable by opening a connection and running SELECT 1; any
 * failure surfaces as an exception.
 */
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using Pelrobex.Resources;

[assembly: InternalsVisibleTo ("UtilsTests")]

namespace Pelrobex.Utils.Data {
	public static class DatabaseHealthCheck {
		public static void VerifyDatabaseAvailable (string connectionString) {
			using (var connection = new SqlConnection (connectionString)) {
				connection.Open ();

				using (var command = new SqlCommand ("SELECT 1", connection)) {
					command.ExecuteScalar ();
				}
			}
		}
	}
}
