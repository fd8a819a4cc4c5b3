/*
 * Exposes the configured FTP connections as JSON strings: ListFtpConnections returns every row
 * from the persistence client, and GetFtpConnection returns one by id. Both pass each record
 * through ToSafeShape, so callers only see the fields it copies. GetFtpConnection reports bad
 * input, a missing record or a thrown exception as a JSON object with an error property instead of
 * throwing.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Pelrobex FTP source connections configured for this tenant /
    /// user.
    /// </summary>
    public class FtpTools
    {
        private readonly IEntityPersistenceFtpClient _client;

        public FtpTools(IEntityPersistenceFtpClient client)
        {
            _client = client;
        }

        public async Task<string> ListFtpConnections()
        {
            var rows  = await _client.ListAsync();
            var shape = rows.Select(ToSafeShape).ToArray();
            return JsonSerializer.Serialize(shape);
        }

        public async Task<string> GetFtpConnection(string ftpId)
        {
            // Blank or whitespace-only ids are rejected before any client call is made.
            if (string.IsNullOrWhiteSpace(ftpId))
            {
                return "{\"error\":\"ftpId must be non-empty.\"}";
            }

            try
            {
                var dto = await _client.GetAsync(ftpId);
                if (dto is null)
                {
                    return $"{{\"error\":\"FTP connection '{ftpId}' not found.\"}}";
                }
                return JsonSerializer.Serialize(ToSafeShape(dto));
            }
            catch (System.Exception ex)
            {
                // Any exception from the client becomes its message inside an error object, so
                // this method returns JSON on every path.
                return JsonSerializer.Serialize(new { error = ex.Message });
            }
        }

        /// <summary>
        /// The anonymous type's member names become the JSON property names exactly as written,
        /// e.g. ftpId rather than FTPId.
        /// </summary>
        private static object ToSafeShape(FtpDto dto) => new
        {
            ftpId             = dto.FTPId,
            description       = dto.Description,
            address           = dto.Address,
            userName          = dto.UserName,
            connectionType    = dto.ConnectionType,
            ssl               = dto.SSL,
            implicitSsl       = dto.ImplicitSSL,
            ssh               = dto.SSH,
            port              = dto.Port,
            connectTimeOut    = dto.ConnectTimeOut,
            idleTimeOut       = dto.IdleTimeOut
            // password deliberately omitted — encrypted-at-rest credential.
        };
    }
}
