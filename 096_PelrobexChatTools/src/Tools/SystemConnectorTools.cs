/*
 * Returns the system connector records from the persistence client as JSON, either all of them or
 * one by id. Both paths reduce each record with ToSafeShape before serializing. GetSystemConnector
 * turns a blank id, a missing record or a thrown exception into a JSON object with a single error
 * property, so that method yields JSON on every path; ListSystemConnectors lets client exceptions
 * propagate.
 */
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Pelrobex system connectors configured for this tenant — the
    /// per-source-system and per-destination-system binding records
    /// that wire a JobDefinition's source/target adapter to a real
    /// connector assembly with the right options + authorisation entry.
    /// </summary>
    public class SystemConnectorTools
    {
        private readonly IEntityPersistenceSystemConnectorClient _client;

        public SystemConnectorTools(IEntityPersistenceSystemConnectorClient client)
        {
            _client = client;
        }

        public async Task<string> ListSystemConnectors()
        {
            var rows  = await _client.ListAsync();
            var shape = rows.Select(ToSafeShape).ToArray();
            return JsonSerializer.Serialize(shape);
        }

        public async Task<string> GetSystemConnector(string systemConnectorId)
        {
            // Whitespace-only ids count as empty and never reach the client.
            if (string.IsNullOrWhiteSpace(systemConnectorId))
            {
                return "{\"error\":\"systemConnectorId must be non-empty.\"}";
            }

            try
            {
                var dto = await _client.GetAsync(systemConnectorId);
                if (dto is null)
                {
                    return $"{{\"error\":\"System connector '{systemConnectorId}' not found.\"}}";
                }
                return JsonSerializer.Serialize(ToSafeShape(dto));
            }
            catch (System.Exception ex)
            {
                // Only the exception message is returned, not its stack trace or type.
                return JsonSerializer.Serialize(new { error = ex.Message });
            }
        }

        /// <summary>
        /// Assembly is renamed to assemblyName in the output; options and authorisationId pass
        /// through unchanged, serialized according to whatever type they have.
        /// </summary>
        private static object ToSafeShape(SystemConnectorDTO dto) => new
        {
            systemId           = dto.SystemId,
            description        = dto.Description,
            userId             = dto.UserId,
            company            = dto.Company,
            systemType         = dto.SystemType,
            assemblyName       = dto.Assembly,
            connectorVersion   = dto.ConnectorVersion,
            options            = dto.Options,
            authorisationId    = dto.AuthorisationId
        };
    }
}
