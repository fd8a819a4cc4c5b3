/*
 * Exposes one read-only string, Url, for callers to read a base address from.
 */
namespace Pelrobex.Utils.Model {
    public interface IBaseUrlProvider {
        string Url { get; }
    }
}
