using System;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Pop
{
    /// <summary>
    /// Links a POP add or update to the authorisation id. Both values are set once.
    /// </summary>
    public class PopAddUpdateWithAuthRequest
    {
        public PopAddUpdateWithAuthRequest(PopEssenceDto popEssenceDto, Guid authorisationId)
        {
            PopEssenceDto = popEssenceDto;
            AuthorisationId = authorisationId;
        }

        public Guid AuthorisationId { get; }
        public PopEssenceDto PopEssenceDto { get; }
    }
    /// <summary>
    /// The full stored mail server record. Unlike the essence, it holds separate flags for SPA, SSL
    /// and TLS, plus the token state.
    /// </summary>
    public class PopDto
    {
        public string Id { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// IMAP or POP3
        /// </summary>
        public EMailServerType Type { get; set; }

        /// <summary>
        /// The server hostname
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// No default here. PopEssenceDto defaults to 110.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// User name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Whether to use secure password authentication
        /// </summary>
        public bool SPA { get; set; }

        /// <summary>
        /// Whether SSl
        /// </summary>
        public bool SSL { get; set; }

        /// <summary>
        /// Whether TLS
        /// </summary>
        public bool TLS { get; set; }

        /// <summary>
        /// The connection timeout
        /// </summary>
        public int ConnectTimeout { get; set; }

        /// <summary>
        /// The read timeout period
        /// </summary>
        public int ReadTimeout { get; set; }

        /// <summary>
        /// The fields from ClientId to TokenExpiry hold the OAuth state of the server. The expiry
        /// is kept as text.
        /// </summary>
        public PopServerAuthType ServerAuthenticationType { get; set; }

        public string ClientId { get; set; }

        public string AzureTenantId { get; set; }

        public string RefreshToken { get; set; }

        public string AccessToken { get; set; }

        public string TokenExpiry { get; set; }
    }

    /// <summary>
    /// The editable part of a mail server. A single Protocol value replaces the separate SSL and
    /// TLS flags, and it carries no tokens.
    /// </summary>
    public class PopEssenceDto
    {
        /// <summary>
        /// Null for a new server that has no id yet.
        /// </summary>
        public string? Id { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// IMAP or POP3
        /// </summary>
        public EMailServerType Type { get; set; } = EMailServerType.POP3;

        /// <summary>
        /// The server hostname
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// 110 is the standard POP3 port and matches the POP3 default type. Change both together
        /// when switching to IMAP.
        /// </summary>
        public int Port { get; set; } = 110;

        /// <summary>
        /// User name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Starts unsecured, to pair with port 110.
        /// </summary>
        public PopServerProtocol Protocol { get; set; } = PopServerProtocol.Unsecured;

        /// <summary>
        /// The connection timeout
        /// </summary>
        public int ConnectTimeout { get; set; }

        /// <summary>
        /// The read timeout period
        /// </summary>
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Basic authentication by default. ClientId and AzureTenantId apply to other
        /// authentication types.
        /// </summary>
        public PopServerAuthType ServerAuthenticationType { get; set; } = PopServerAuthType.POPAuth;

        public string ClientId { get; set; }

        public string AzureTenantId { get; set; }
    }
}
