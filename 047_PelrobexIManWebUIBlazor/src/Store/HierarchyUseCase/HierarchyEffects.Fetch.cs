using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase
{
    /// <summary>The rest of HierarchyEffects (was missing): the setup's fetch, shared with the reader reload.</summary>
    public partial class HierarchyEffects
    {
        internal static Task<HierarchySetupDto> FetchSetupAsync(HttpClient client, string transformHash) =>
            client.GetFromJsonAsync<HierarchySetupDto>($"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(transformHash ?? string.Empty)}");
    }
}
