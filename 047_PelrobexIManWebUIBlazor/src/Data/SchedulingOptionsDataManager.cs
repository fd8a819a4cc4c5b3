/*
 * Fetches the scheduling options from the resource's base path without using any id, and turns an
 * unsuccessful response into an ApiException carrying the server's error body.
 */
using System.Net.Http.Json;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Pelrobex.Data.Model.SchedulingOptions;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Net.Http.Headers;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class SchedulingOptionsDataManager : EntityPersistenceDataManager<SchedulingOptionsDto>
{

    public SchedulingOptionsDataManager(IHttpClientFactory httpClientFactory)
        : base("SchedulingOptions", httpClientFactory)
    {
    }

    public override async Task<SchedulingOptionsDto> ReadAsync(string id)
    {
        // Note: id parameter is here to match base class signature, but is not required
        var response = await GetHttpClient().GetAsync(_basePath);
        
        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync();
            throw new ApiException($"Failed to get scheduling options: {error}");
        }

        // Reached only on a success status; deserialising the body is left to the base class's
        // ProcessResponse.
        return await ProcessResponse<SchedulingOptionsDto>(response);
    }
} 
