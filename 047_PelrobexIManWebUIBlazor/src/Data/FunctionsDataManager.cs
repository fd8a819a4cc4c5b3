using Pelrobex.Data.Model.Function;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the common (custom) functions (entityPersistence/Functions, 062's FunctionsController).
    /// </summary>
    public class FunctionsDataManager : EntityPersistenceDataManager<FunctionsDto>
    {
        public FunctionsDataManager(IHttpClientFactory httpClientFactory)
            : base("Functions", httpClientFactory)
        {
        }
    }
}
