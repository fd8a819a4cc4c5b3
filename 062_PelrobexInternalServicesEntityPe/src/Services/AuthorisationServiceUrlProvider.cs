/*
 * Holds the authorisation service base URL, fixed at construction, for injection as a singleton.
 */
namespace Pelrobex.InternalServices.EntityPersistence.Services
{
    public class AuthorisationServiceUrlProvider
    {
        public AuthorisationServiceUrlProvider(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }
    }
}
