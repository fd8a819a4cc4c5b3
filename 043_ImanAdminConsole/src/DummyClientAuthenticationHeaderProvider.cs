using Pelrobex.InternalServices.Client;

namespace ImanAdminConsole
{
    /// <summary>
    /// A dummy implementation of the IClientAuthenticationHeaderProvider interface used for 
    /// the purpose of connecting to the symbol service.  This use case does not require an authentication header.
    /// </summary>
    class DummyClientAuthenticationHeaderProvider : IClientAuthenticationHeaderProvider
    {
        /// <summary>
        /// Always yields an empty string, so no authorization value is ever sent by callers of this
        /// provider.
        /// </summary>
        public string AuthorizationHeader
        {
            get { return string.Empty; }
        }
    }
}
