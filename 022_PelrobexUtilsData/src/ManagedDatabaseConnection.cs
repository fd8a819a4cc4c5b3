/*
 * Wraps a connection string that is either used as is or, when it starts with the managed-ID
 * prefix, names a stored connection to look up. The lookup sends a GetByIdRequest through the
 * mediator, blocks until it completes and caches the returned record, so the stored string and
 * description share one fetch.
 */
using System;
using System.Threading.Tasks;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Repository.DbConnection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.Utils.Data {
	public class ManagedDatabaseConnection {
		readonly string _connectionString;
		readonly MediatR.IMediator _mediator;
		DbConnectionDto _dbConnection;

		internal ManagedDatabaseConnection (string connectionString, MediatR.IMediator mediatr) {
			_connectionString = connectionString;
			_mediator = mediatr;
		}

		public bool IsManaged {
			get { return _connectionString.StartsWith (DataConstants.MANAGED_ID_PFX); }
		}

		public string ManagedConnectionId {
			get {
				// "ManagedId=42" yields "42"; a plain connection string yields an empty string.
				return IsManaged ? _connectionString.Substring (DataConstants.MANAGED_ID_PFX.Length) : string.Empty;
			}
		}

		public string ManagedConnectionString () {
			return IsManaged ? GetDbConnection ().ConnectionString : string.Empty;
		}

		public string ManagedConnectionDescription () {
			return IsManaged ? GetDbConnection ().Description : string.Empty;
		}

		public string WrappedConnectionString () {
			return _connectionString;
		}

		public string GetUnwrappedConnectionString () {
			return IsManaged ? ManagedConnectionString () : _connectionString;
		}

		DbConnectionDto GetDbConnection () {
			// Only a successful lookup is cached; a failed one throws and is tried again on the
			// next call.
			if (_dbConnection == null) {
				_dbConnection =
					AsyncHelpers.RunSync (async () => await GetDbConnectionDto ());
			}

			return _dbConnection;
		}

		async Task<DbConnectionDto> GetDbConnectionDto () {
			try {
				return await _mediator.Send (new GetByIdRequest (ManagedConnectionId));
			} catch (NoMatchingEntityException) {
				// A missing record becomes a DataException naming the ID; other failures pass
				// through unchanged.
				throw new DataException (string.Format (UtilDataRsrc.MANAGED_DB_DOES_NOT_EXIST, ManagedConnectionId));
			}
		}
	}
}
