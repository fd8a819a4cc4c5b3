/*
 * Reads, writes and deletes counters over HTTP through a shared ApiClient rooted at a
 * slash-trimmed base URL. Listing hits the base and turns a null body into an empty list. Single
 * lookups and deletes append the escaped id as one path segment. GetAsync maps a response body
 * that fails JSON parsing to null.
 */
using Pelrobex.Data.Model.Counters;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceCountersClient"/> wrapping HTTP calls
/// to the Counters surface. Mirrors EntityPersistenceFileSystemClient.
/// </summary>
public class EntityPersistenceCountersClient : IEntityPersistenceCountersClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceCountersClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<CounterDto>> ListAsync(CancellationToken ct = default)
    {
        return await _apiClient.Get<List<CounterDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<CounterDto>();
    }

    public async Task<CounterDto?> GetAsync(string counterId, CancellationToken ct = default)
    {
        try
        {
            // Only JsonException is caught, so transport and other errors from Get still
            // propagate. The id is escaped, so "a b/c" becomes "a%20b%2Fc".
            return await _apiClient.Get<CounterDto>($"{_baseUrl}/{Uri.EscapeDataString(counterId)}").ConfigureAwait(false);
        }
        catch (JsonException)
        {
            // A response body that cannot be parsed as a Counter is treated as not-found.
            return null;
        }
    }

    public Task<CounterDto?> AddOrUpdateAsync(CounterDto counter, CancellationToken ct = default)
        => _apiClient.Post<CounterDto, CounterDto>(_baseUrl, counter);

    public Task<bool> DeleteAsync(string counterId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(counterId))
            throw new ArgumentException("counterId must be non-empty.", nameof(counterId));
        // The result is the bool read from the delete response, and the id is escaped into a
        // single segment.
        return _apiClient.Delete<bool>($"{_baseUrl}/{Uri.EscapeDataString(counterId)}");
    }
}
