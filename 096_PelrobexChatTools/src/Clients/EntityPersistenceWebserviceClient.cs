/*
 * Exposes web-behaviour records over a REST resource through a shared ApiClient: list, read by id,
 * create or update by posting the DTO, and delete by id. Each call builds its URL from the base
 * URL trimmed once in the constructor. Id calls add one escaped segment through BuildIdUrl.
 */
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Direct REST client for the web-behaviour CRUD controller.
    /// </summary>
    public class EntityPersistenceWebserviceClient : IEntityPersistenceWebserviceClient
    {
        private readonly ApiClient _apiClient;
        private readonly string _baseUrl;

        public EntityPersistenceWebserviceClient(ApiClient apiClient, string baseUrl)
        {
            if (apiClient == null) throw new System.ArgumentNullException(nameof(apiClient));
            // Whitespace-only base URLs are rejected as well, because IsNullOrWhiteSpace treats
            // them as empty.
            if (string.IsNullOrWhiteSpace(baseUrl)) throw new System.ArgumentException("Base URL must be non-empty.", nameof(baseUrl));

            _apiClient = apiClient;
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<WebBehaviourDto>> ListAsync(
            System.Threading.CancellationToken ct = default)
        {
            var list = await _apiClient.Get<System.Collections.Generic.List<WebBehaviourDto>>(_baseUrl)
                .ConfigureAwait(false);
            // A missing list comes back as an empty list, so callers can iterate without checking
            // for null.
            return list ?? new System.Collections.Generic.List<WebBehaviourDto>();
        }

        public System.Threading.Tasks.Task<WebBehaviourDto?> GetAsync(
            string behaviourId, System.Threading.CancellationToken ct = default)
        {
            // This non-async method throws synchronously, before ApiClient is called, rather than
            // through the returned task.
            if (string.IsNullOrWhiteSpace(behaviourId))
                throw new System.ArgumentException("behaviourId must be non-empty.", nameof(behaviourId));

            return _apiClient.Get<WebBehaviourDto?>(BuildIdUrl(behaviourId));
        }

        public System.Threading.Tasks.Task<WebBehaviourDto> CreateOrUpdateAsync(
            WebBehaviourDto dto, System.Threading.CancellationToken ct = default)
        {
            if (dto == null) throw new System.ArgumentNullException(nameof(dto));

            return _apiClient.Post<WebBehaviourDto, WebBehaviourDto>(_baseUrl, dto);
        }

        public System.Threading.Tasks.Task<bool> DeleteAsync(
            string behaviourId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(behaviourId))
                throw new System.ArgumentException("behaviourId must be non-empty.", nameof(behaviourId));

            // The returned bool is whatever ApiClient deserialises from the delete response, and
            // this method adds no interpretation of it.
            return _apiClient.Delete<bool>(BuildIdUrl(behaviourId));
        }

        private string BuildIdUrl(string id)
            => $"{_baseUrl}/{System.Uri.EscapeDataString(id)}";
    }
}
