/*
 * Reads system connector records through MediatR and shapes them for callers. They come back as a
 * SystemId-to-Description dictionary, optionally filtered by connector assembly, or as a single
 * DTO by id. Each public method blocks on the asynchronous mediator request through
 * AsyncHelpers.RunSync, so callers get synchronous results.
 */
using MediatR;
using Pelrobex.Data.Repository.SystemConnection;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.DTO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Pelrobex.Connectors
{
    [DataContract]
    public class SystemConnectorFactory
    {
        private readonly IMediator _mediator;
        public SystemConnectorFactory(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// Returns an entry for each connector the GetAllRequest yields, with no filtering.
        /// Dictionary.Add throws ArgumentException if two connectors share a SystemId.
        /// </summary>
        public Dictionary<string, string> GetSystemConnectors(eSystemTypeEnum systemType)
        {
            var results = GetAllRequest();
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach(var system in results)
            {
                result.Add(system.SystemId, system.Description);
            }

            return result;
        }

        public Dictionary<string, string> GetSystemConnectors(ConnectorEssence connectorEssence)
        {
            var results = GetAllRequest();
            Dictionary<string, string> result = new Dictionary<string, string>();

            // An empty shortened name means no filter, so a connector essence without an assembly
            // returns every connector.
            string connectorEssenceShortenedName = string.Empty;
            if (!string.IsNullOrEmpty(connectorEssence.Assembly))
            {
                connectorEssenceShortenedName = new ConnectorAssemblyName(connectorEssence.Assembly, true).ShortenedAssemblyName;
            }

            foreach (var system in results)
            {
                TryAddSystemConnector(result, connectorEssenceShortenedName, system);
            }


            return result;
        }

        /// <summary>
        /// Given a specific system id, will return a <see cref="SystemConnectorDTO"/>
        /// </summary>
        /// <param name="systemId">The system id to look for e.g. SAGE300</param>
        /// <returns>The relevant <see cref="SystemConnectorDTO"/>or <see langword="null"/> if not found</returns>
        public SystemConnectorDTO GetSystemConnector(string systemId)
        {
            return GetSystemsById(systemId);
        }

        private static void TryAddSystemConnector(Dictionary<string, string> result, string connectorEssenceShortenedName, SystemConnectorDTO system)
        {
            try
            {
                // A connector is kept when no filter is set or when its shortened assembly name
                // equals the essence's. A connector whose assembly string fails to parse is
                // skipped by the empty catch rather than ending the whole listing.
                if (string.IsNullOrEmpty(connectorEssenceShortenedName) || 
                    new ConnectorAssemblyName(system.Assembly, true).ShortenedAssemblyName == connectorEssenceShortenedName)
                {
                    // Only the format exception is caught, so a duplicate SystemId still throws to
                    // the caller.
                    result.Add(system.SystemId, system.Description);
                }
            }
            catch (ConnectorAssemblyNameFormatException)
            {}
        }

        private SystemConnectorDTO GetSystemsById(string systemId)
        {
            // Runs the mediator request synchronously and returns whatever the GetByIdRequest
            // handler produces for the id.
            return AsyncHelpers.RunSync(async () => await GetSystemsByIdRequest(systemId));
        }

        private async Task<SystemConnectorDTO> GetSystemsByIdRequest(string systemId)
        {
            return await _mediator.Send(new GetByIdRequest(systemId));
        }

        private IEnumerable<SystemConnectorDTO> GetAllRequest()
        {
            return AsyncHelpers.RunSync(async () => await GetAllSystemConnectorsRequest());
        }

        private async Task<IEnumerable<SystemConnectorDTO>> GetAllSystemConnectorsRequest()
        {
            return await _mediator.Send(new GetAllRequest());
        }
    }
}
