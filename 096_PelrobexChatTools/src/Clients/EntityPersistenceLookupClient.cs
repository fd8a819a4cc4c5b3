/*
 * Manages lookup definitions over HTTP through a shared ApiClient. Listing and create-or-update
 * hit the slash-trimmed base URL, while get and delete append the escaped lookup id via
 * BuildIdUrl. The entries inside a lookup are handled by EntityPersistenceLookupEntryClient, which
 * takes its own base URL and uses the same id-segment scheme. Argument checks run before any
 * request.
 */
using Pelrobex.Data.Model.Lookups;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceLookupClient"/> wrapping HTTP calls to
/// the Lookup CRUD surface. Mirrors EntityPersistenceFileSystemClient.
/// </summary>
public class EntityPersistenceLookupClient : IEntityPersistenceLookupClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceLookupClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<LookupDto>> ListAsync(CancellationToken ct = default)
    {
        // A null body becomes an empty list, so the result is never null.
        return await _apiClient.Get<List<LookupDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<LookupDto>();
    }

    public Task<LookupDto?> GetAsync(string lookupId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
            throw new ArgumentException("lookupId must be non-empty.", nameof(lookupId));
        return _apiClient.Get<LookupDto>(BuildIdUrl(lookupId));
    }

    public Task<LookupDto?> AddOrUpdateAsync(LookupDto lookup, CancellationToken ct = default)
    {
        if (lookup is null) throw new ArgumentNullException(nameof(lookup));
        return _apiClient.Post<LookupDto, LookupDto>(_baseUrl, lookup);
    }

    public Task<bool> DeleteAsync(string lookupId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
            throw new ArgumentException("lookupId must be non-empty.", nameof(lookupId));
        return _apiClient.Delete<bool>(BuildIdUrl(lookupId));
    }

    /// <summary>
    /// Escapes the id into one segment, so "a b" gives ".../a%20b".
    /// </summary>
    private string BuildIdUrl(string id) => $"{_baseUrl}/{Uri.EscapeDataString(id)}";
}
