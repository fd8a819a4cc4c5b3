/*
 * Lists, creates or updates, and deletes simple email groups over HTTP through a shared ApiClient
 * at a slash-trimmed base URL. Unlike the sibling clients it has no single-item get and no
 * BuildIdUrl helper, so the delete route is built inline. Arguments are validated before any
 * request, so bad input throws at the call.
 */
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceEmailGroupClient"/> wrapping HTTP calls
/// to the EmailGroup CRUD surface. Mirrors EntityPersistenceFileSystemClient.
/// </summary>
public class EntityPersistenceEmailGroupClient : IEntityPersistenceEmailGroupClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceEmailGroupClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<SimpleEmailGroupDto>> ListAsync(CancellationToken ct = default)
    {
        // A null body is replaced by an empty list, so the result is never null.
        return await _apiClient.Get<List<SimpleEmailGroupDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<SimpleEmailGroupDto>();
    }

    public Task<SimpleEmailGroupDto?> AddOrUpdateAsync(SimpleEmailGroupDto emailGroup, CancellationToken ct = default)
    {
        if (emailGroup is null) throw new ArgumentNullException(nameof(emailGroup));
        return _apiClient.Post<SimpleEmailGroupDto, SimpleEmailGroupDto>(_baseUrl, emailGroup);
    }

    public Task<bool> DeleteAsync(string emailGroupId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(emailGroupId))
            throw new ArgumentException("emailGroupId must be non-empty.", nameof(emailGroupId));
        // The id is escaped into one path segment, so "grp 1" becomes ".../grp%201".
        return _apiClient.Delete<bool>($"{_baseUrl}/{Uri.EscapeDataString(emailGroupId)}");
    }
}
