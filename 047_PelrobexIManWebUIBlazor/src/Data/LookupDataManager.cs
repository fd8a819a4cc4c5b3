using Pelrobex.Data.Model.Lookups;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the lookups (entityPersistence/Lookup, 062's LookupController).
    /// </summary>
    public class LookupDataManager : EntityPersistenceDataManager<LookupDto>
    {
        public LookupDataManager(IHttpClientFactory httpClientFactory)
            : base("Lookup", httpClientFactory)
        {
        }
    }
}
