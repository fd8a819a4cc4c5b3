/*
 * Supplies the gateway URL: the one passed to the constructor, or Constants.BASE_URL when that was
 * null.
 */
namespace Pelrobex.Connectors.Intacct
{
    internal class BaseUrlProvider : IBaseUrlProvider
    {
        private string _baseUrl;

        public BaseUrlProvider(string baseUrl = null)
        {
            _baseUrl = baseUrl;
        }

        public string Url
        {
            get { return _baseUrl ?? Constants.BASE_URL; }
        }
    }
}
