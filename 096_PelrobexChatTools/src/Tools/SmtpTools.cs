/*
 * Lists the configured SMTP email servers as a JSON array: every row returned by the persistence
 * client is reduced by ToSafeShape to the fields it names, then serialized; exceptions from the
 * client are not caught here.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Pelrobex SMTP destination email servers configured for this
    /// user.
    /// </summary>
    public class SmtpTools
    {
        private readonly IEntityPersistenceSmtpClient _client;

        public SmtpTools(IEntityPersistenceSmtpClient client)
        {
            _client = client;
        }

        public async Task<string> ListSmtpServers()
        {
            var rows  = await _client.ListAsync();
            var shape = rows.Select(ToSafeShape).ToArray();
            return JsonSerializer.Serialize(shape);
        }

        /// <summary>
        /// The server id is exposed as emailId, matching the DTO's EmailId property; no timeout
        /// settings are copied.
        /// </summary>
        private static object ToSafeShape(SmtpEssenceDto dto) => new
        {
            emailId     = dto.EmailId,
            description = dto.Description,
            type        = dto.Type,
            host        = dto.Host,
            userName    = dto.UserName,
            protocol    = dto.Protocol,
            port        = dto.Port
            // password deliberately omitted — encrypted-at-rest credential.
        };
    }
}
