using System.Net.Http.Json;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

public partial class FieldMapEffects
{
    /// <summary>The transform's field map from the design service; the hash is escaped into the query.</summary>
    internal static Task<FieldMapDto> FetchFieldMapAsync(HttpClient http, string transformHash) =>
        http.GetFromJsonAsync<FieldMapDto>($"{GET_FIELD_MAP_URL}?transformHash={Uri.EscapeDataString(transformHash ?? string.Empty)}");
}
