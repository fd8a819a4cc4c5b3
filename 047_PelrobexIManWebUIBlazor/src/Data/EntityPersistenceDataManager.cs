/*
 * Fixes a BaseDataManager's base path under entityPersistence/, so a subclass passing controller
 * path c works on entityPersistence/c.
 */
namespace Pelrobex.IManWebUI.Blazor.Data
{
    using System.Net.Http;

    public abstract class EntityPersistenceDataManager<TRequest> : BaseDataManager<TRequest>
    {
        protected EntityPersistenceDataManager(string controllerPath, IHttpClientFactory httpClientFactory)
            : base($"entityPersistence/{controllerPath}", httpClientFactory)
        {
        }
    }
}
