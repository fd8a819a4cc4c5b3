/*
 * Performs list, get, create-or-update and delete for file system records over HTTP through a
 * shared ApiClient. Every route is derived from one slash-trimmed base URL. Collection-level calls
 * (list, create-or-update) target the base, and item-level calls (get, delete) go through
 * BuildIdUrl. Each method with an argument validates it before building a URL. Only ListAsync is
 * async, so validation failures in the others throw at the call rather than on the returned task.
 */
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceFileSystemClient"/> wrapping HTTP calls
/// to the FileSystem CRUD surface.
/// </summary>
public class EntityPersistenceFileSystemClient : IEntityPersistenceFileSystemClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceFileSystemClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<FileSystemDto>> ListAsync(CancellationToken ct = default)
    {
        // A missing body maps to an empty list rather than null.
        return await _apiClient.Get<List<FileSystemDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<FileSystemDto>();
    }

    public Task<FileSystemDto?> GetAsync(string fileSystemId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(fileSystemId))
            throw new ArgumentException("fileSystemId must be non-empty.", nameof(fileSystemId));
        return _apiClient.Get<FileSystemDto>(BuildIdUrl(fileSystemId));
    }

    public Task<FileSystemDto?> AddOrUpdateAsync(FileSystemDto fileSystem, CancellationToken ct = default)
    {
        if (fileSystem is null) throw new ArgumentNullException(nameof(fileSystem));
        return _apiClient.Post<FileSystemDto, FileSystemDto>(_baseUrl, fileSystem);
    }

    public Task<bool> DeleteAsync(string fileSystemId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(fileSystemId))
            throw new ArgumentException("fileSystemId must be non-empty.", nameof(fileSystemId));
        return _apiClient.Delete<bool>(BuildIdUrl(fileSystemId));
    }

    /// <summary>
    /// Uri.EscapeDataString encodes '/' and spaces, so an id like "x/y" becomes "x%2Fy" and stays a
    /// single segment.
    /// </summary>
    private string BuildIdUrl(string id) => $"{_baseUrl}/{Uri.EscapeDataString(id)}";
}
