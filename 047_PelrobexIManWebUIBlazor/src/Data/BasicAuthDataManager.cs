using Pelrobex.Data.Model.BasicAuth;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the basic authorisations (entityPersistence/BasicAuth, 062's BasicAuthController).
    /// </summary>
    public class BasicAuthDataManager : EntityPersistenceDataManager<BasicAuthDto>
    {
        public BasicAuthDataManager(IHttpClientFactory httpClientFactory)
            : base("BasicAuth", httpClientFactory)
        {
        }
    }
}
