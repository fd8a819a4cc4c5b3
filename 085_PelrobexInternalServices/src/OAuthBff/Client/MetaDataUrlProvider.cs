/*
 * Holds the base URL whose scheme, host and port the metadata client uses.
 */
namespace Pelrobex.InternalServices.OAuthBff.Client
{
    public class MetaDataUrlProvider
    {
        public MetaDataUrlProvider(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }
    }
}
