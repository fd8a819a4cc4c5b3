using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Smtp
{
    /// <summary>
    /// The editable part of an SMTP server. A single Protocol value replaces the stored SSL and TLS
    /// flags, and it carries no tokens.
    /// </summary>
    public class SmtpEssenceDto
    {
        public string EmailId { get; set; }

        public string Description { get; set; }

        public SmtpServerType Type { get; set; }

        public string Host { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public SmtpServerProtocol Protocol { get; set; }

        public int Port { get; set; }

        public string ClientId { get; set; }

        public string AzureTenantId { get; set; }
    }
}
