/*
 * Exposes one read-only base URL for connector authorisation requests.
 */
namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public interface IConnectorAuthRequestUrlProvider
    {
        string BaseUrl { get; }
    }
}
