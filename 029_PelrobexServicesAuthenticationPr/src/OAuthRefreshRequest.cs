/*
 * Input for an OAuth token refresh; RequestId is a string, unlike the Guid identifiers used
 * elsewhere.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class OAuthRefreshRequest
    {
        public string RequestId { get; set; }
        public string SerialNumber { get; set; }
        public string EntityType { get; set; }
        public string PrivateKey { get; set; }
    }
}
