/*
 * Maps OAuth configuration records onto a REST resource through a shared ApiClient. Listing uses
 * the collection URL, reading and deleting use the collection URL plus an escaped id, and create
 * or update posts the DTO to the collection URL. The two read-only fields, set once in the
 * constructor, are all the state the methods share.
 */
using Pelrobex.Data.Model.OAuth;
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Direct REST client for the OAuth configuration CRUD controller.
    /// </summary>
    public class EntityPersistenceOAuthClient : IEntityPersistenceOAuthClient
    {
        private readonly ApiClient _apiClient;
        private readonly string _baseUrl;

        public EntityPersistenceOAuthClient(ApiClient apiClient, string baseUrl)
        {
            if (apiClient == null) throw new System.ArgumentNullException(nameof(apiClient));
            if (string.IsNullOrWhiteSpace(baseUrl)) throw new System.ArgumentException("Base URL must be non-empty.", nameof(baseUrl));

            _apiClient = apiClient;
            // Trailing slashes are dropped so that the id URLs built below join with a single
            // slash.
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<OAuthViewModelDto>> ListAsync(
            System.Threading.CancellationToken ct = default)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronisation context, and only the null check follows it.
            var list = await _apiClient.Get<System.Collections.Generic.List<OAuthViewModelDto>>(_baseUrl)
                .ConfigureAwait(false);
            return list ?? new System.Collections.Generic.List<OAuthViewModelDto>();
        }

        public System.Threading.Tasks.Task<OAuthViewModelDto?> GetAsync(
            string oauthId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(oauthId))
                throw new System.ArgumentException("oauthId must be non-empty.", nameof(oauthId));

            // The id is escaped inline rather than through a helper, so an id "x y" becomes the
            // base plus "/x%20y".
            return _apiClient.Get<OAuthViewModelDto?>($"{_baseUrl}/{System.Uri.EscapeDataString(oauthId)}");
        }

        public System.Threading.Tasks.Task<OAuthViewModelDto> CreateOrUpdateAsync(
            OAuthViewModelDto dto, System.Threading.CancellationToken ct = default)
        {
            if (dto == null) throw new System.ArgumentNullException(nameof(dto));

            // No id goes in the URL here: the whole DTO is the request body, and the returned DTO
            // is whatever ApiClient deserialises from the reply.
            return _apiClient.Post<OAuthViewModelDto, OAuthViewModelDto>(_baseUrl, dto);
        }

        public System.Threading.Tasks.Task<bool> DeleteAsync(
            string oauthId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(oauthId))
                throw new System.ArgumentException("oauthId must be non-empty.", nameof(oauthId));

            return _apiClient.Delete<bool>($"{_baseUrl}/{System.Uri.EscapeDataString(oauthId)}");
        }
    }
}
