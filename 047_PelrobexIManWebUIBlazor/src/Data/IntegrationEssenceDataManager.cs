/*
 * Client-side data manager for integration records, working against an HTTP API whose base path is
 * set up with "IntegrationEssence". Besides the inherited reads, it offers a typed read of
 * integration instances and intercepts grid updates of schedule-state records, posting them to a
 * dedicated endpoint while any other record falls back to the inherited update. Both custom calls
 * turn any failure, a non-success status code included, into an ApiException that carries only a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class IntegrationEssenceDataManager : EntityPersistenceDataManager<IntegrationEssenceDto>
{

    public IntegrationEssenceDataManager(IHttpClientFactory httpClientFactory)
        : base("IntegrationEssence", httpClientFactory)
    {
    }

    /// <summary>Every integration (id and description).</summary>
    public Task<IEnumerable<IntegrationEssenceDto>> GetAllIntegrationsAsync() => Get(string.Empty);

    /// <summary>
    /// Issues a GET on the base path itself; a JSON body of null yields an empty list rather than
    /// null.
    /// </summary>
    public async Task<List<IntegrationInstanceDto>> GetIntegrationInstanceList()
    {
        try
        {
            var response = await GetHttpClient().GetAsync(_basePath);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content
                    .ReadFromJsonAsync<List<IntegrationInstanceDto>>()
                    ?? [];
            }

            var responseString = await response.Content.ReadAsStringAsync();
            // This exception is caught by the handler below and rewrapped, so the caller still
            // gets an ApiException with this text as its message.
            throw new ApiException($"Server returned {response.StatusCode}: {responseString}");
        }
        catch (Exception e)
        {
            // Rewrapping keeps only the message; the inner exception and its stack trace are
            // dropped.
            throw new ApiException(e.Message);
        }
    }

    public override async Task<object> Update(Syncfusion.Blazor.DataManager dataManager, object record, string primaryColumnName, string additionalParam)
    {
        // Only schedule-state records take this route, and primaryColumnName and additionalParam
        // go unused on it.
        if (record is IntegrationScheduleStateDto scheduleState)
        {
            try
            {
                var response = await GetHttpClient()
                    .PostAsJsonAsync($"{_basePath}/UpdateScheduleState", scheduleState);

                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    // The body is expected to be a bare JSON boolean such as true; a naming policy
                    // only affects object property names.
                    return JsonSerializer.Deserialize<bool>(json, new JsonSerializerOptions
                    {
                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                    });
                }

                var responseString = await response.Content.ReadAsStringAsync();
                throw new ApiException($"Server returned {response.StatusCode}: {responseString}");
            }
            catch (Exception e)
            {
                throw new ApiException(e.Message);
            }
        }

        return await base.Update(dataManager, record, primaryColumnName, additionalParam);
    }
}
