/*
 * Wraps one connector settings lookup entry as a MediatR request that returns a connector settings
 * lookup entry and carries the IPersistableRequest marker.
 */
using Pelrobex.Connectors;

namespace Pelrobex.Data.Repository.Lookups
{
    using MediatR;

    public class ConnectorSettingsEntryUpdateCommand : IRequest<ConnectorSettingsLookupEntry>, IPersistableRequest
    {
        public ConnectorSettingsEntryUpdateCommand(ConnectorSettingsLookupEntry connectorSettingsLookupEntry)
        {
            this.ConnectorSettingsLookupEntry = connectorSettingsLookupEntry;
        }

        public ConnectorSettingsLookupEntry ConnectorSettingsLookupEntry { get; }
    }
}
