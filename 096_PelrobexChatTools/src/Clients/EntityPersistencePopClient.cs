/*
 * Moves POP-server records to and from a REST resource through a shared ApiClient. It offers
 * listing, add-or-update by posting the DTO, and deletion by id, but no single-record read. Every
 * call derives its URL from the base URL normalised in the constructor, which is the only state
 * the class holds.
 */
using Pelrobex.Data.Model.Pop;
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Direct REST client for the EntityPersistence POP-server CRUD
    /// controller.
    /// </summary>
    public class EntityPersistencePopClient : IEntityPersistencePopClient
    {
        private readonly ApiClient _apiClient;
        private readonly string _baseUrl;

        public EntityPersistencePopClient(ApiClient apiClient, string baseUrl)
        {
            if (apiClient == null) throw new System.ArgumentNullException(nameof(apiClient));
            // A null or whitespace base URL fails here, so later calls never build a URL from an
            // empty base.
            if (string.IsNullOrWhiteSpace(baseUrl)) throw new System.ArgumentException("Base URL must be non-empty.", nameof(baseUrl));

            _apiClient = apiClient;
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<PopEssenceDto>> ListAsync(
            System.Threading.CancellationToken ct = default)
        {
            var list = await _apiClient.Get<System.Collections.Generic.List<PopEssenceDto>>(_baseUrl)
                .ConfigureAwait(false);
            // An absent list from the server is reported as an empty list rather than null.
            return list ?? new System.Collections.Generic.List<PopEssenceDto>();
        }

        public System.Threading.Tasks.Task<PopEssenceDto> AddOrUpdateAsync(
            PopEssenceDto popServer, System.Threading.CancellationToken ct = default)
        {
            if (popServer == null) throw new System.ArgumentNullException(nameof(popServer));

            return _apiClient.Post<PopEssenceDto, PopEssenceDto>(_baseUrl, popServer);
        }

        public System.Threading.Tasks.Task<bool> DeleteAsync(
            string popServerId, System.Threading.CancellationToken ct = default)
        {
            // The id check runs synchronously before any request is made, because the method
            // returns ApiClient's task directly instead of awaiting it.
            if (string.IsNullOrWhiteSpace(popServerId))
                throw new System.ArgumentException("popServerId must be non-empty.", nameof(popServerId));

            return _apiClient.Delete<bool>(BuildIdUrl(popServerId));
        }

        private string BuildIdUrl(string id)
            => $"{_baseUrl}/{System.Uri.EscapeDataString(id)}";
    }
}
