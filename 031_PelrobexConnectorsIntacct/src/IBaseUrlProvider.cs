/*
 * Exposes one read-only base URL string for its consumers.
 */
namespace Pelrobex.Connectors.Intacct
{
    public interface IBaseUrlProvider
    {
        string Url { get; }
    }
}
