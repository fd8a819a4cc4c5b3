/*
 * Chooses an ODBC or OLE DB database wrapper for a connection after resolving any
 * managed-connection reference to its stored connection string. GetDatabase returns a wrapper with
 * no connection of its own. OpenDatabase returns one that holds an already opened connection,
 * which the caller must dispose. Any other detected string type throws
 * ConnectionTypeNotSupportedException.
 */
using Pelrobex.Resources;

namespace Pelrobex.Utils.Data {
	public class DatabaseFactory {

		public static IDatabase GetDatabase (ManagedDatabaseConnection managedDatabaseConnection) {
			// For a managed reference this triggers the lookup of the stored connection string.
			var connectionStringType = PelrobexDatabaseUtilities.DetermineConnectionStringType (managedDatabaseConnection.GetUnwrappedConnectionString ());

			switch (connectionStringType) {

			case ConnectionStringType.OleDb:
				return new OleDbDatabase ();

			case ConnectionStringType.Odbc:
				return new OdbcDatabase ();

			default:
				throw new ConnectionTypeNotSupportedException (UtilsRsrc.CONNECT_STRING_UNDETERMINED_TYPE);
			}
		}

		public static IDatabase OpenDatabase (ManagedDatabaseConnection managedDatabaseConnection) {
			var connectionString = managedDatabaseConnection.GetUnwrappedConnectionString ();

			var connectionStringType = PelrobexDatabaseUtilities.DetermineConnectionStringType (connectionString);

			switch (connectionStringType) {

			case ConnectionStringType.OleDb:
				return new OleDbDatabase (connectionString);

			case ConnectionStringType.Odbc:
				return new OdbcDatabase (connectionString);

			default:
				throw new ConnectionTypeNotSupportedException (UtilsRsrc.CONNECT_STRING_UNDETERMINED_TYPE);
			}
		}
	}
}
