/*
 * Lists the configured POP email servers as a JSON array, fetching every row from the persistence
 * client and projecting each through ToSafeShape. Unlike the FTP and system connector tools, there
 * is no lookup by id, and exceptions from the client propagate to the caller.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Pelrobex POP source email servers configured for this user.
    /// </summary>
    public class PopTools
    {
        private readonly IEntityPersistencePopClient _client;

        public PopTools(IEntityPersistencePopClient client)
        {
            _client = client;
        }

        public async Task<string> ListPopServers()
        {
            var rows  = await _client.ListAsync();
            var shape = rows.Select(ToSafeShape).ToArray();
            return JsonSerializer.Serialize(shape);
        }

        /// <summary>
        /// Only these fields reach the JSON; names serialize as written, so Id appears as id.
        /// </summary>
        private static object ToSafeShape(PopEssenceDto dto) => new
        {
            id                       = dto.Id,
            description              = dto.Description,
            type                     = dto.Type,
            host                     = dto.Host,
            port                     = dto.Port,
            userName                 = dto.UserName,
            protocol                 = dto.Protocol,
            connectTimeout           = dto.ConnectTimeout,
            readTimeout              = dto.ReadTimeout,
            serverAuthenticationType = dto.ServerAuthenticationType
            // password deliberately omitted — encrypted-at-rest credential.
        };
    }
}
