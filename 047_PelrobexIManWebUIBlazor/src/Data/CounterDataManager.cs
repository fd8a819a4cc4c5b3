using Pelrobex.Data.Model.Counters;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the counters (entityPersistence/Counters, 062's CountersController).
    /// </summary>
    public class CounterDataManager : EntityPersistenceDataManager<CounterDto>
    {
        public CounterDataManager(IHttpClientFactory httpClientFactory)
            : base("Counters", httpClientFactory)
        {
        }
    }
}
