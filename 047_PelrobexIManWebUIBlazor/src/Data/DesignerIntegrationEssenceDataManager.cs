/*
 * Supplies the integration list from the "jobdefinition/integrationList" endpoint and keeps it in
 * memory after the first read. Fluxor actions for completed integration additions, deletions and
 * security updates clear that cache, so the next read fetches again. Dispose removes those
 * subscriptions.
 */
using Fluxor;
using Pelrobex.Data.Model.Integration;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    public class DesignerIntegrationEssenceDataManager : IManPersistenceDataManager<IntegrationEssenceDto>, IDisposable
    {
        private List<IntegrationEssenceDto>? _cachedItems;
        private readonly IActionSubscriber _actionSubscriber;

        /// <summary>
        /// Reads the integration list of the design service; the cache is dropped whenever an integration is
        /// added, deleted or saved.
        /// </summary>
        public DesignerIntegrationEssenceDataManager(IHttpClientFactory httpClientFactory, IActionSubscriber actionSubscriber)
            : base("jobdefinition/integrationList", httpClientFactory)
        {
            _actionSubscriber = actionSubscriber;
            // Each subscription is registered with this instance as the subscriber, which lets
            // Dispose remove all three with one call.
            _actionSubscriber.SubscribeToAction<AddIntegrationCompleteAction>(this, _ => ClearCache());
            _actionSubscriber.SubscribeToAction<DeleteIntegrationCompleteAction>(this, _ => ClearCache());
            _actionSubscriber.SubscribeToAction<UpdateIntegrationSecuritiesCompleteAction>(this, _ => ClearCache());
        }

        public void ClearCache()
        {
            _cachedItems = null;
        }

        public void Dispose()
        {
            _actionSubscriber.UnsubscribeFromAllActions(this);
        }

        public async override Task<IEnumerable<IntegrationEssenceDto>> BeforeProcessDataReadingAsync(string method, string additionalParam = "")
        {
            // The cached list is returned whatever method or additionalParam is passed.
            if (_cachedItems != null)
            {
                return _cachedItems;
            }

            var items = await base.BeforeProcessDataReadingAsync(method, additionalParam) as List<IntegrationEssenceDto>;

            foreach (var item in items)
            {
                // Each fetched description gets its id as a prefix, so id 7 with "Payroll" becomes
                // "7 - Payroll". Cached items are returned unchanged, so the prefix is added only
                // once per fetch.
                item.Description = $"{item.IntegrationId} - {item.Description}";
            }
            _cachedItems = items;

            return items;
        }
    }
}
