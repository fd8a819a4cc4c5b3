/*
 * Specialises the notifying grid manager for email groups, handing the base the resource name,
 * dispatcher and setup entity and keying records by Id.
 */
using Fluxor;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the email groups (entityPersistence/EmailGroup).
    /// </summary>
    public class EmailGroupDataManager : NotifyingDataManager<SimpleEmailGroupDto>
    {
        public EmailGroupDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher)
            : base("EmailGroup", httpClientFactory, dispatcher, SetupEntity.EmailGroup)
        {
        }

        /// <summary>
        /// A null record or one of another type yields null.
        /// </summary>
        protected override string IdOf(object record) => (record as SimpleEmailGroupDto)?.Id;
    }
}
