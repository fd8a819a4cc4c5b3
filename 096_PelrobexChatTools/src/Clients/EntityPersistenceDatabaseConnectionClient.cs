/*
 * Manages database connection records, keyed by data server id, over HTTP through a shared
 * ApiClient. All routes share a base URL with trailing slashes trimmed. The collection route
 * serves listing and create-or-update, and BuildIdUrl adds the escaped id for get and delete. Null
 * or blank arguments throw ArgumentNullException or ArgumentException at the call, before any
 * request is made.
 */
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceDatabaseConnectionClient"/> wrapping
/// HTTP calls to the DatabaseConnection CRUD surface. Mirrors
/// EntityPersistenceFileSystemClient.
/// </summary>
public class EntityPersistenceDatabaseConnectionClient : IEntityPersistenceDatabaseConnectionClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceDatabaseConnectionClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<DbConnectionDto>> ListAsync(CancellationToken ct = default)
    {
        // A null body becomes an empty list, so callers can enumerate without a null check.
        return await _apiClient.Get<List<DbConnectionDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<DbConnectionDto>();
    }

    public Task<DbConnectionDto?> GetAsync(string dataServerId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(dataServerId))
            throw new ArgumentException("dataServerId must be non-empty.", nameof(dataServerId));
        return _apiClient.Get<DbConnectionDto>(BuildIdUrl(dataServerId));
    }

    public Task<DbConnectionDto?> AddOrUpdateAsync(DbConnectionDto connection, CancellationToken ct = default)
    {
        if (connection is null) throw new ArgumentNullException(nameof(connection));
        return _apiClient.Post<DbConnectionDto, DbConnectionDto>(_baseUrl, connection);
    }

    public Task<bool> DeleteAsync(string dataServerId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(dataServerId))
            throw new ArgumentException("dataServerId must be non-empty.", nameof(dataServerId));
        // Returns the bool deserialized from the delete response.
        return _apiClient.Delete<bool>(BuildIdUrl(dataServerId));
    }

    private string BuildIdUrl(string id) => $"{_baseUrl}/{Uri.EscapeDataString(id)}";
}
