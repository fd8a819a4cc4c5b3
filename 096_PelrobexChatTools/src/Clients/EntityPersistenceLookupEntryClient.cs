/*
 * Manages the entries of a lookup over HTTP through a shared ApiClient. Entries are addressed by
 * lookup id, and for deletion by lookup id plus entry key. Listing reads all entries under one
 * lookup, create-or-update posts to the base URL, and delete builds a two-segment route. All
 * arguments are checked before any request is made.
 */
using Pelrobex.Data.Model.Lookups;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceLookupEntryClient"/> wrapping HTTP
/// calls to the LookupEntry CRUD surface.
/// </summary>
public class EntityPersistenceLookupEntryClient : IEntityPersistenceLookupEntryClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceLookupEntryClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<LookupEntryDto>> ListAsync(string lookupId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
            throw new ArgumentException("lookupId must be non-empty.", nameof(lookupId));
        return await _apiClient.Get<List<LookupEntryDto>>(BuildIdUrl(lookupId)).ConfigureAwait(false)
               ?? new List<LookupEntryDto>();
    }

    public Task<LookupEntryDto?> AddOrUpdateAsync(LookupEntryDto dto, CancellationToken ct = default)
    {
        if (dto is null) throw new ArgumentNullException(nameof(dto));
        return _apiClient.Post<LookupEntryDto, LookupEntryDto>(_baseUrl, dto);
    }

    public Task<bool> DeleteAsync(string lookupId, string lookupKey, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
            throw new ArgumentException("lookupId must be non-empty.", nameof(lookupId));
        if (string.IsNullOrWhiteSpace(lookupKey))
            throw new ArgumentException("lookupKey must be non-empty.", nameof(lookupKey));

        // Each part is escaped separately, so a '/' in either stays within its own segment: id
        // "L1" and key "a/b" give ".../L1/a%2Fb".
        var url = $"{_baseUrl}/{Uri.EscapeDataString(lookupId)}/{Uri.EscapeDataString(lookupKey)}";
        return _apiClient.Delete<bool>(url);
    }

    private string BuildIdUrl(string id) => $"{_baseUrl}/{Uri.EscapeDataString(id)}";
}
