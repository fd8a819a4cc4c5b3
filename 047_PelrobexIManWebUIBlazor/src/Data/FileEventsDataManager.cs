using Pelrobex.Data.Model.FileEvents;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the file events (entityPersistence/FileEvent).
    /// </summary>
    public class FileEventsDataManager : EntityPersistenceDataManager<FileEventsDto>
    {
        public FileEventsDataManager(IHttpClientFactory httpClientFactory)
            : base("FileEvent", httpClientFactory)
        {
        }
    }
}
