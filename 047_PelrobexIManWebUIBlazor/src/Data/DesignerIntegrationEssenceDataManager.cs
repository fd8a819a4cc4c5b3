using Fluxor;
using Pelrobex.Data.Model.Integration;
using Pelrobex.IManWebUI.Blazor.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    public class DesignerIntegrationEssenceDataManager : IManPersistenceDataManager<IntegrationEssenceDto>, IDisposable
    {
        private List<IntegrationEssenceDto>? _cachedItems;
        private readonly IActionSubscriber _actionSubscriber;

        public async override Task<IEnumerable<IntegrationEssenceDto>> BeforeProcessDataReadingAsync(string method, string additionalParam = "")
        {
            // The cache is filled once and never cleared in this class, so later reads keep
            // returning the first result.
            if (_cachedItems != null)
            {
                return _cachedItems;
            }

            // The "as" cast gives null when the base returns a different collection type, which
            // would fail in the loop below.
            var items = await base.BeforeProcessDataReadingAsync(method, additionalParam) as List<IntegrationEssenceDto>;

            foreach (var item in items)
            {
                // Prefixing happens once before caching, so cached items are not prefixed again on
                // later reads.
                item.Description = $"{item.IntegrationId} - {item.Description}";
            }
            _cachedItems = items;

            return items;
        }
    }
}
