using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Resources;
using System.Text.Json.Serialization;

namespace Pelrobex.Data.Model.WebUsers
{
    /// <summary>
    /// Web user data sent over the API. The OAuth2 fields are left out of the JSON when they are
    /// null.
    /// </summary>
    public class WebUserDto
    {
        /// <summary>
        /// Null until the user is stored.
        /// </summary>
        public string WebUserId { get; set; } = null;

        /// <summary>
        ///     The User token of the user/api partner
        /// </summary>
        public string UserToken { get; set; }

        /// <summary>
        ///     The type of authenticationused by the web user for accessing reports
        /// </summary>
        public HttpAuthenticationType HttpAuthenticationType { get; set; }

        /// <summary>
        ///     What throttle has been set for this web user
        /// </summary>
        public HttpThrottle HttpThrottleType { get; set; }

        /// <summary>
        ///     If request per second throttling - how many requests per second
        /// </summary>
        public int? RequestPerSecond { get; set; } = null;

        /// <summary>
        ///     Whether the user is active
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        ///     User's username for BasicAuth type
        /// </summary>
        public string? Username { get; set; }

        /// <summary>
        ///     User's password for BasicAuth type
        /// </summary>
        public string? Password { get; set; }

        /// <summary>
        ///     User's OAuth2 full credentials for OAuth2 type
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public HttpListenerPartnerCredentialsResponse? OAuth2Credentials { get; set; } = null;

        /// <summary>
        /// Error message if there has been any issues provisioning KL auth Oauth2 apiKey and apiSecret
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? OAuth2ProvisionError { get; set; } = null;
    }
}
