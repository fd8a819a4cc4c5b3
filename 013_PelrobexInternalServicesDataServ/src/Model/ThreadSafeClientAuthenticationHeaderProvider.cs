/*
 * Holds one authorization header string fixed at construction and exposes it read-only, with
 * nothing that can change it afterwards.
 */
using Pelrobex.InternalServices.Client;

namespace Pelrobex.InternalServices.DataService.Model
{
    public class ThreadSafeClientAuthenticationHeaderProvider : IClientAuthenticationHeaderProvider
    {
        public ThreadSafeClientAuthenticationHeaderProvider(string authenticationHeader)
        {
            AuthorizationHeader = authenticationHeader;
        }

        public string AuthorizationHeader { get; }
    }
}
