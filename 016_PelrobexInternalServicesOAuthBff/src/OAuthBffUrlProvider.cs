/*
 * Holds a base URL, set once at construction, for building request addresses.
 */
namespace Pelrobex.InternalServices.OAuthBff.Client
{
    public class OAuthBffUrlProvider
    {
        public OAuthBffUrlProvider(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }
    }
}
