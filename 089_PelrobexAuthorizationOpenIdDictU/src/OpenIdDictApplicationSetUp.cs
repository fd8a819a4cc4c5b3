/*
 * Carries the settings of one client registration as plain strings: issuer URL, audience, display
 * name, client ID, secret, resource and scope.
 */
namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    public class OpenIdDictApplicationSetUp
    {
        public string Issuer { get; set; }
        public string Audiences { get; set; }

        public string DisplayName { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Resources { get; set; }
        public string Scope { get; set; }
    }
}
