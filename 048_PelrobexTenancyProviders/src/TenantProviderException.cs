using System;
namespace Pelrobex.Tenancy.Providers
{
    /// <summary>
    /// Thrown when no valid tenant can be told for the current caller.
    /// </summary>
    [Serializable]
    public class TenantProviderException : Exception
    {
        public TenantProviderException(string message) : base(message)
        {
        }
    }
}
