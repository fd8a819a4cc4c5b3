/*
 * Verifies that the configured SQL Server database is reachable, holds a SYSOPTS row and passes
 * PelrobexDatabaseUtilities.EnsureSupportedDatabase. Version errors are rethrown as they are, and
 * any other failure is reported as an InvalidOperationException.
 */
using System;
using System.Data.SqlClient;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.Data {
	public sealed class SqlDatabaseReadinessValidator : IDatabaseReadinessValidator {
		private readonly string _connectionString;

		public SqlDatabaseReadinessValidator(IConfigurationProvider config) {
			if (config == null) {
				throw new ArgumentNullException(nameof(config));
			}

			// Decrypted once here and reused by every EnsureReady call.
			_connectionString = Encryption.DecryptString(config.DBConnectionStringDotNet, string.Empty);
		}

		public void EnsureReady() {
			try {
				using (var connection = new SqlConnection(_connectionString)) {
					connection.Open();
					using (var command = new SqlCommand("SELECT TOP 1 ID FROM SYSOPTS", connection)) {
						var result = command.ExecuteScalar();
						if (result == null || ReferenceEquals(result, DBNull.Value)) {
							throw new InvalidOperationException("Unable to determine database state.");
						}

						PelrobexDatabaseUtilities.EnsureSupportedDatabase(connection);
					}
				}
			}
			catch (IManDatabaseVersionException) {
				throw;
			}
			catch (Exception ex) {
				// Also catches the InvalidOperationException thrown above; only the original
				// message text carries over.
				throw new InvalidOperationException("Database is not ready.\r\nError - " + ex.Message);
			}
		}
	}
}
