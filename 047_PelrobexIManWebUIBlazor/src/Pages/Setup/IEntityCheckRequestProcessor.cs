/*
 * Sends an entity check request to a check URI, optionally returning a typed result.
 */
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public interface IEntityCheckRequestProcessor
{
    Task Process<TRequest>(TRequest request, string checkUri);

    Task<TResult> Process<TRequest, TResult>(TRequest request, string checkUri);
}
