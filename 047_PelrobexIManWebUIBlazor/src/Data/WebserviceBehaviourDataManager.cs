/*
 * Specialises the notifying grid manager for webservice behaviours, handing the base the resource
 * name, dispatcher and setup entity; records are keyed by their BehaviourId.
 */
using Fluxor;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the webservice behaviours (entityPersistence/WebserviceBehaviour, 062's
    /// WebserviceBehaviourController).
    /// </summary>
    public class WebserviceBehaviourDataManager : NotifyingDataManager<WebBehaviourDto>
    {
        public WebserviceBehaviourDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher)
            : base("WebserviceBehaviour", httpClientFactory, dispatcher, SetupEntity.WebserviceBehaviour)
        {
        }

        /// <summary>
        /// The as cast makes a null record or one of another type give a null key instead of
        /// throwing.
        /// </summary>
        protected override string IdOf(object record) => (record as WebBehaviourDto)?.BehaviourId;
    }
}
