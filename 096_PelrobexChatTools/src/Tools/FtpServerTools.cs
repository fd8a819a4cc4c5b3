using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Creates an FTP or SFTP server configuration. Each one also appears as a file system 'ftp:&lt;ftpId&gt;', so a job can
    /// read files from it.
    ///
    /// Creation carries no credentials. The server can retrieve files only once the username and password or the SSH
    /// private key is set in Setup &gt; FTP Servers, since those are not accepted as chat input: the user enters them
    /// rather than pasting them into a conversation.
    /// </summary>
    public class FtpServerTools
    {
        private const string CREDENTIAL_ACTION =
            "The user must enter the username and password (or an SSH private key) in Setup > FTP Servers and press TEST before this server will work. Never ask for them in chat.";

        /// <summary>
        /// Each protocol sets three flags and carries its own well-known port, so a separate parameter for either of those
        /// would only be a way to produce a contradictory combination. Passive is in its own parameter because it is
        /// independent of the protocol.
        /// </summary>
        internal static readonly Dictionary<string, FtpProtocol> PROTOCOLS = new(StringComparer.OrdinalIgnoreCase)
        {
            ["ftp"] = new(Ssl: false, ImplicitSsl: false, Ssh: false, DefaultPort: 21),
            ["ftps"] = new(Ssl: true, ImplicitSsl: false, Ssh: false, DefaultPort: 21),
            ["ftps-implicit"] = new(Ssl: true, ImplicitSsl: true, Ssh: false, DefaultPort: 990),
            ["sftp"] = new(Ssl: false, ImplicitSsl: false, Ssh: true, DefaultPort: 22),
        };

        private readonly IEntityPersistenceFtpClient _client;

        public FtpServerTools(IEntityPersistenceFtpClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public async Task<string> CreateFtpServer(string ftpId, string description, string address,
                                                  string protocol = "sftp", int? port = null, bool passive = false)
        {
            if (string.IsNullOrWhiteSpace(ftpId))
                return ToolError.Json("ftpId must be non-empty.");

            string id = ftpId.Trim();
            string? idError = SetupIdPolicy.Check(id, "ftpId") ?? SetupIdPolicy.CheckDescription(description);
            if (idError is not null)
                return idError;

            if (string.IsNullOrWhiteSpace(address))
                return ToolError.Json("address must be non-empty: the server's host name or IP address.");

            // The input is lower-cased, although the dictionary already ignores case. The
            // normalised key is what gets reported back as protocol.
            string protocolKey = (protocol ?? string.Empty).Trim().ToLowerInvariant();
            if (!PROTOCOLS.TryGetValue(protocolKey, out FtpProtocol? chosen))
                return ToolError.Json($"'{protocol}' is not a protocol. Protocols: {string.Join(", ", PROTOCOLS.Keys)}.");

            // An explicit port overrides the protocol default and is range-checked either way. For
            // example, "ftps-implicit" with no port gives 990.
            int effectivePort = port ?? chosen.DefaultPort;
            if (effectivePort < 1 || effectivePort > 65535)
                return ToolError.Json("port must be between 1 and 65535.");

            try
            {
                IReadOnlyList<FtpDto> existing = await _client.ListAsync();
                // Duplicate detection ignores case, so "Box" blocks a new "box".
                if (existing.Any(f => string.Equals(f.FTPId, id, StringComparison.OrdinalIgnoreCase)))
                {
                    // Saving an existing FTP server through AddOrUpdate would drop its stored credentials, so do not overwrite.
                    return ToolError.Json($"An FTP server '{id}' already exists. Change it in Setup > FTP Servers: creating it again would clear its saved credentials.");
                }

                FtpDto stored = await _client.AddOrUpdateAsync(new FtpDto
                {
                    FTPId          = id,
                    Description    = description ?? string.Empty,
                    Address        = address.Trim(),
                    SSL            = chosen.Ssl,
                    ImplicitSSL    = chosen.ImplicitSsl,
                    SSH            = chosen.Ssh,
                    Port           = effectivePort,
                    ConnectionType = passive ? FTPConnectionType.Passive : FTPConnectionType.Active,
                });

                return JsonSerializer.Serialize(new
                {
                    ftpId = stored?.FTPId ?? id,
                    description = stored?.Description ?? description,
                    address = stored?.Address ?? address.Trim(),
                    protocol = protocolKey,
                    port = effectivePort,
                    passive = passive,
                    credentialsRequired = true,
                    nextAction = CREDENTIAL_ACTION,
                });
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        /// <summary>The protocol name a stored definition corresponds to, for reporting.</summary>
        internal static string ProtocolName(FtpDto ftp)
            => PROTOCOLS.First(p => p.Value.Ssl == ftp.SSL && p.Value.ImplicitSsl == ftp.ImplicitSSL && p.Value.Ssh == ftp.SSH).Key;

        internal sealed record FtpProtocol(bool Ssl, bool ImplicitSsl, bool Ssh, int DefaultPort);
    }
}
