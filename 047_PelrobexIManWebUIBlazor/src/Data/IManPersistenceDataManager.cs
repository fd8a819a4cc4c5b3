/*
 * Fixes a BaseDataManager's base path under integration/, so a subclass passing controller path c
 * works on integration/c.
 */
namespace Pelrobex.IManWebUI.Blazor.Data
{
    using System.Net.Http;

    public abstract class IManPersistenceDataManager<TRequest> : BaseDataManager<TRequest>
    {
        protected IManPersistenceDataManager(string controllerPath, IHttpClientFactory httpClientFactory)
            : base($"integration/{controllerPath}", httpClientFactory)
        {
        }
    }
}
