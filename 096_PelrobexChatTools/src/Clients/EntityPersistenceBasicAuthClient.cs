/*
 * Lists, fetches, creates or updates, and deletes basic-auth records over HTTP through a shared
 * ApiClient. All calls are rooted at one base URL, with trailing slashes trimmed in the
 * constructor. List and create-or-update address the base itself, while get and delete append the
 * escaped id via BuildIdUrl. Id and dto arguments are checked before any request, so invalid input
 * throws at the call rather than on the returned task.
 */
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceBasicAuthClient"/> wrapping HTTP calls to
/// the BasicAuth CRUD surface. Mirrors EntityPersistenceFileSystemClient.
/// </summary>
public class EntityPersistenceBasicAuthClient : IEntityPersistenceBasicAuthClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceBasicAuthClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<BasicAuthDto>> ListAsync(CancellationToken ct = default)
    {
        // A null body from the list call is replaced by an empty list, so callers always get a
        // non-null result.
        return await _apiClient.Get<List<BasicAuthDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<BasicAuthDto>();
    }

    public Task<BasicAuthDto?> GetAsync(string basicAuthId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(basicAuthId))
            throw new ArgumentException("basicAuthId must be non-empty.", nameof(basicAuthId));
        return _apiClient.Get<BasicAuthDto>(BuildIdUrl(basicAuthId));
    }

    public Task<BasicAuthDto?> CreateOrUpdateAsync(BasicAuthDto dto, CancellationToken ct = default)
    {
        if (dto is null) throw new ArgumentNullException(nameof(dto));
        return _apiClient.Post<BasicAuthDto, BasicAuthDto>(_baseUrl, dto);
    }

    public Task<bool> DeleteAsync(string basicAuthId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(basicAuthId))
            throw new ArgumentException("basicAuthId must be non-empty.", nameof(basicAuthId));
        return _apiClient.Delete<bool>(BuildIdUrl(basicAuthId));
    }

    /// <summary>
    /// Escaping keeps the id a single path segment: "a b/c" becomes "a%20b%2Fc", giving
    /// ".../a%20b%2Fc".
    /// </summary>
    private string BuildIdUrl(string id) => $"{_baseUrl}/{Uri.EscapeDataString(id)}";
}
