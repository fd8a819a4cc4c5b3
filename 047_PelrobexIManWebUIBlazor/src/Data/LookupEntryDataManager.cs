/*
 * Data manager for the entries of one lookup table, where that table is whatever id the shared
 * LookupTableContext holds as current. Reads, adds and deletes all depend on that id: reads return
 * an empty list and deletes return false while it is null or empty, new entries are stamped with
 * it, and deletes put it in the request path. Because the id is read at each call, it must be set
 * on the context before the grid reads, adds or deletes.
 */
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Store;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Model;
using Syncfusion.Blazor;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class LookupEntryDataManager : EntityPersistenceDataManager<LookupEntryDto>
{
    /// <summary>
    /// Shared context whose CurrentLookupId is read at each call, not captured at construction.
    /// </summary>
    private readonly LookupTableContext _context;

    public LookupEntryDataManager(IHttpClientFactory httpClientFactory, LookupTableContext context)
        : base("LookupEntry", httpClientFactory)
    {
        _context = context;
    }
    public async Task<IEnumerable<LookupEntryDto>> GetEntryById(string method)
    {
        try
        {
            // A null or empty id short-circuits to an empty list without any HTTP call.
            if (string.IsNullOrEmpty(_context.CurrentLookupId))
            {
                return new List<LookupEntryDto>();
            }

            // The current lookup id is passed as the extra argument to the inherited authorised
            // read.
            return await base.GetEntryWithAuthorisation(method, _context.CurrentLookupId);
        }
        catch (Exception exp)
        {
            // Any failure, an ApiException from the base read included, becomes a new ApiException
            // with just the message.
            throw new ApiException(exp.Message);
        }
    }

    /// <summary>The grid's rows: the current lookup's entries.</summary>
    public override Task<IEnumerable<LookupEntryDto>> BeforeProcessDataReadingAsync(string method, string additionalParam = "") => GetEntryById(method);

    /// <summary>A new entry belongs to the current lookup.</summary>
    public override Task<object> Add(DataManager dataManager, object record, string additionalParam)
    {
        ((LookupEntryDto)record).LookupId = _context.CurrentLookupId;
        // The entry is stamped with the current lookup id before the base add; a record of another
        // type would already have thrown InvalidCastException on the cast above.
        return base.Add(dataManager, record, additionalParam);
    }

    /// <summary>The grid's delete goes to the current lookup's entry.</summary>
    public override Task<object> Remove(DataManager dataManager, object primaryColumnValue, string primaryColumnName, string additionalParam) => Delete(primaryColumnValue);

    /// <summary>
    /// Deletes by a composite path, so lookup "COLOURS" and key 7 give "{_basePath}/COLOURS/7"; the
    /// result is the server's boolean.
    /// </summary>
    public async Task<object> Delete(object primaryColumnValue)
    {
        try
        {
            if (string.IsNullOrEmpty(_context.CurrentLookupId))
            {
                return false;
            }

            var response = await base.GetHttpClient()
                .DeleteAsync($"{_basePath}/{_context.CurrentLookupId}/{primaryColumnValue}");

            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<bool>(json, new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                });
            }

            // Unlike the integration calls, this message carries only the status code, not the
            // response body.
            throw new ApiException($"Server returned {response.StatusCode}");
        }
        catch (Exception exp)
        {
            throw new ApiException(exp.Message);
        }
    }
}
