/*
 * Holds the Azure client credentials and token state that AzureAuthRequester reads and overwrites
 * in place when refreshing; TokenExpiry is kept as a string and parsed there.
 */
using Newtonsoft.Json;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Services.MailSend.Model;
using Pelrobex.Utils.Net;

namespace Pelrobex.Utils.Mail
{
    internal class AzureAuthModel
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TennantId { get; set; }
        public string RefreshToken { get; set; }
        public string AccessToken { get; set; }
        public string TokenExpiry { get; set; }
    }
}
