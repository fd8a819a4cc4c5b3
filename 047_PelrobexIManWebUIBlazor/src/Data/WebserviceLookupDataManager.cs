using Pelrobex.Data.Model.WebserviceLookup;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the webservice lookups (entityPersistence/WebserviceLookup, 062's WebserviceLookupController).
    /// </summary>
    public class WebserviceLookupDataManager : EntityPersistenceDataManager<WebserviceLookupDto>
    {
        public WebserviceLookupDataManager(IHttpClientFactory httpClientFactory)
            : base("WebserviceLookup", httpClientFactory)
        {
        }
    }
}
