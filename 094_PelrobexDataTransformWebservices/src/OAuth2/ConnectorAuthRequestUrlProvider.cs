/*
 * Supplies the authorisation proxy base URI from AuthProxyServiceModel to its requesters.
 */
namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public class ConnectorAuthRequestUrlProvider : IConnectorAuthRequestUrlProvider
    {
        public string BaseUrl => AuthProxyServiceModel.AUTH_SVC_BASE_URI;
    }
}
