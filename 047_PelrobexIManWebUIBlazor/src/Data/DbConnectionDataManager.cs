/*
 * Specialises the notifying grid manager for database connections: the base gets the resource
 * name, dispatcher and setup entity, and IdOf supplies each record's key.
 */
using Fluxor;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the database connections (entityPersistence/DatabaseConnection).
    /// </summary>
    public class DbConnectionDataManager : NotifyingDataManager<DbConnectionDto>
    {
        public DbConnectionDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher)
            : base("DatabaseConnection", httpClientFactory, dispatcher, SetupEntity.DatabaseConnection)
        {
        }

        /// <summary>
        /// A null record or one of another type gives a null id, not an exception.
        /// </summary>
        protected override string IdOf(object record) => (record as DbConnectionDto)?.Id;
    }
}
