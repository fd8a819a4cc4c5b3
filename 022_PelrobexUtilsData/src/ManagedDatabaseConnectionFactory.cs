/*
 * Builds ManagedDatabaseConnection instances that share one mediator; GetManagedDatabaseConnection
 * prefixes an ID, so "7" becomes "ManagedId=7" and later resolves by lookup.
 */
using MediatR;

namespace Pelrobex.Utils.Data {
	public class ManagedDatabaseConnectionFactory : IManagedDatabaseConnectionFactory {
		readonly IMediator _mediator;

		public ManagedDatabaseConnectionFactory (IMediator mediator) {
			_mediator = mediator;
		}

		public ManagedDatabaseConnection GetDatabaseConnection (string connectionString) {
			return new ManagedDatabaseConnection (connectionString, _mediator);
		}

		public ManagedDatabaseConnection GetManagedDatabaseConnection (string managedDbId) {
			return new ManagedDatabaseConnection (DataConstants.MANAGED_ID_PFX + managedDbId, _mediator);
		}
	}
}
