/*
 * Supplies an empty string as the authorization header on every read.
 */
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Data.Transform.HttpListener.Providers
{
    internal class DummyClientAuthenticationHeaderProvider : IClientAuthenticationHeaderProvider
    {
        public string AuthorizationHeader => string.Empty;
    }
}
