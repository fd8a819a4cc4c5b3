/*
 * Supplies the token text that ApiClient sends as a bearer Authorization header.
 */
namespace Pelrobex.InternalServices.Client
{
    public interface IClientAuthenticationHeaderProvider
    {
        string AuthorizationHeader { get; }
    }
}
