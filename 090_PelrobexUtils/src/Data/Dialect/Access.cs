/*
 * Dialect for ACE drivers, matched by OLE DB or ODBC provider prefix, with no default schema. It
 * reads the new identity with a second query on the insert's connection.
 */
using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    class Access : IDialect
    {
        /// <summary>
        /// Odbc driver provider identifier
        /// </summary>
        private const string ODBC_DRIVER_PROVIDER = "ACEODBC";

        /// <summary>
        /// MS OleDb driver provider identifier
        /// </summary>
        private const string OLE_DB_DRIVER_PROVIDER = "MICROSOFT.ACE.OLEDB";

        /// <summary>
        /// Select operation to get the returned insert identifier
        /// </summary>
		private const string SCOPE_SELECT = "Select @@Identity";

		/// <summary>
		/// Expects the upper-cased driver name from DialectFactory, so "Microsoft.ACE.OLEDB.12.0"
		/// matches as "MICROSOFT.ACE.OLEDB.12.0".
		/// </summary>
		public bool IsDialect(string providerDriver)
		{
			return providerDriver.StartsWith(OLE_DB_DRIVER_PROVIDER) || providerDriver.StartsWith(ODBC_DRIVER_PROVIDER);
		}

		public string DefaultSchema
		{
			get { return String.Empty; }
		}

		public long Insert(DbCommand cmd, string autoIdentityColumn)
		{
			long scopePrimaryKey = 0;
			// The insert always runs first, and its scalar result is discarded.
			cmd.ExecuteScalar();

			// With no identity column, no follow-up query runs and 0 is returned.
			if(String.IsNullOrEmpty(autoIdentityColumn))
			{
				return 0;
			}

			DbCommand newCmd = cmd.Connection.CreateCommand();
			// The follow-up query joins the insert's transaction so @@Identity is read alongside
			// the insert.
			if(cmd.Transaction != null)
			{
				newCmd.Transaction = cmd.Transaction;
			}

            newCmd.CommandText = SCOPE_SELECT;

			object result = newCmd.ExecuteScalar();
			if(result != null)
			{
				// A null or non-numeric result leaves the key at 0.
				long.TryParse(result.ToString(), out scopePrimaryKey);
			}

			return scopePrimaryKey;
		}
    }
}
