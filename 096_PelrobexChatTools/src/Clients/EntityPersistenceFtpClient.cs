/*
 * Stores and retrieves FTP server records over HTTP through a shared ApiClient, with all routes
 * rooted at a base URL trimmed of trailing slashes. Listing and create-or-update use the base URL,
 * while get and delete append the escaped id. Blank ids and null DTOs are rejected with argument
 * exceptions before any request.
 */
using Pelrobex.Data.Model.Ftp;
using Pelrobex.InternalServices.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityPersistenceFtpClient"/> wrapping HTTP calls to
/// the FTP CRUD surface.
/// </summary>
public class EntityPersistenceFtpClient : IEntityPersistenceFtpClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityPersistenceFtpClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public async Task<IReadOnlyList<FtpDto>> ListAsync(CancellationToken ct = default)
    {
        // Returns an empty list instead of null when the GET yields no body, so callers can
        // enumerate directly.
        return await _apiClient.Get<List<FtpDto>>(_baseUrl).ConfigureAwait(false)
               ?? new List<FtpDto>();
    }

    public Task<FtpDto?> GetAsync(string ftpId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(ftpId))
            throw new ArgumentException("ftpId must be non-empty.", nameof(ftpId));
        return _apiClient.Get<FtpDto>(BuildIdUrl(ftpId));
    }

    public Task<FtpDto?> AddOrUpdateAsync(FtpDto ftp, CancellationToken ct = default)
    {
        if (ftp is null) throw new ArgumentNullException(nameof(ftp));
        return _apiClient.Post<FtpDto, FtpDto>(_baseUrl, ftp);
    }

    public Task<bool> DeleteAsync(string ftpId, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(ftpId))
            throw new ArgumentException("ftpId must be non-empty.", nameof(ftpId));
        // The result is the bool read from the delete response to the escaped-id route.
        return _apiClient.Delete<bool>(BuildIdUrl(ftpId));
    }

    private string BuildIdUrl(string id) => $"{_baseUrl}/{Uri.EscapeDataString(id)}";
}
