/*
 * Records one connector load attempt by sending an AddCommand through MediatR, carrying the
 * assembly name, the error message and the current UTC time.
 */
using MediatR;
using Pelrobex.Data.Model.ConnectorLoadLog;
using Pelrobex.Data.Repository.ConnectorLoadLog;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Runtime
{
    /// <inheritdoc />
    public class ConnectorLoadLogger : IConnectorLoadLogger
    {
        private readonly IMediator _mediator;

        /// <summary>
        /// Constructs an instance of the <see cref="IConnectorLoadLogger"/> class
        /// </summary>
        /// <param name="mediator">The mediatr dispatching object</param>
        public ConnectorLoadLogger(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <inheritdoc />
        public async Task LogConnectorLoad(string assembly, string errorMessage)
        {
            // The timestamp is taken here in UTC, so it marks when the log entry was built, not
            // when the load began.
            var cmd = new AddCommand(new ConnectorLoadLogDto
            {
                Assembly = assembly,
                Error = errorMessage,
                Timestamp = DateTime.UtcNow
            });
            await _mediator.Send(cmd);
        }
    }
}
