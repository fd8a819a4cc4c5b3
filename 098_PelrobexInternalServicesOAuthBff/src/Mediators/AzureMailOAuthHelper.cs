/*
 * Builds the provider authorisation URL for Azure mail connectors. The POP3 and SMTP mediators
 * hand their connector's scope and credentials to this helper, and those credentials travel in the
 * state string.
 */
using Microsoft.Extensions.Configuration;

using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.InternalServices.OAuthBff.Mediators
{
    /// <summary>
    /// Provides OAuth mediation for Azure Mail
    /// </summary>
    public class AzureMailOAuthHelper
    {
        public static string AuthoriseUrl(ConfigurationServices configurationServices, Guid requestId, string requestScope, string clientId, string clientSecret, string azureTenantId)
        {

            // State is packed as key=value pairs joined by '&', in the same layout as a query
            // string.
            var state =
                 $"client_id={clientId}&client_secret={clientSecret}&tennant_id={azureTenantId}";

            return ConnectorAuthRequester.AuthoriseUrl(requestId.ToString(), requestScope,
                state, configurationServices);
        }
    }
}
