/*
 * Holds the constants for the authorisation proxy service: a function code and the service base
 * URI.
 */
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    public class AuthProxyServiceModel
    {
        public const string FUNCTION_CODE = "YOUR_FUNCTION_CODE";
        public const string AUTH_SVC_BASE_URI = "https://authorisation.example";
    }
}
