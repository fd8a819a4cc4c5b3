/*
 * Exposes a single base URL for its consumers to read.
 */
namespace Pelrobex.IManWebUI.Blazor;

public interface IUrlProvider
{
    string BaseUrl { get; }
}
