/*
 * Carries a ConnectorLoadLogDto through MediatR as a persistable request whose answer is a
 * ConnectorLoadLogDto.
 */
using MediatR;
using Pelrobex.Data.Model.ConnectorLoadLog;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.Data.Repository.ConnectorLoadLog
{
    public class AddCommand : IRequest<ConnectorLoadLogDto>, IPersistableRequest
    {
        public AddCommand( ConnectorLoadLogDto connectorLoadLogDto) {
            ConnectorLoadLogDto = connectorLoadLogDto;
        }

        public ConnectorLoadLogDto ConnectorLoadLogDto { get; }
    }
}
