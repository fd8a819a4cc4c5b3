/*
 * Gives typed access to system-connector records over REST through a shared ApiClient, covering
 * list, read by id, add-or-update and delete by id. Collection calls hit the base URL directly. Id
 * calls go through BuildIdUrl, which appends one escaped segment to the trimmed base. The class
 * holds only its two read-only fields, so one instance can serve any sequence of calls.
 */
using Pelrobex.InternalServices.Client;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Direct REST client for the EntityPersistence System-connector
    /// CRUD controller.
    /// </summary>
    public class EntityPersistenceSystemConnectorClient : IEntityPersistenceSystemConnectorClient
    {
        /// <summary>
        /// This is the HTTP helper every call goes through, and because the constructor rejects
        /// null, no method needs its own check.
        /// </summary>
        private readonly ApiClient _apiClient;
        /// <summary>
        /// Stored without trailing slashes, it serves as the collection URL for list and post and
        /// as the prefix for id URLs.
        /// </summary>
        private readonly string _baseUrl;

        public EntityPersistenceSystemConnectorClient(ApiClient apiClient, string baseUrl)
        {
            if (apiClient == null) throw new System.ArgumentNullException(nameof(apiClient));
            if (string.IsNullOrWhiteSpace(baseUrl)) throw new System.ArgumentException("Base URL must be non-empty.", nameof(baseUrl));

            _apiClient = apiClient;
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<SystemConnectorDTO>> ListAsync(
            System.Threading.CancellationToken ct = default)
        {
            var list = await _apiClient.Get<System.Collections.Generic.List<SystemConnectorDTO>>(_baseUrl)
                .ConfigureAwait(false);
            // Null from ApiClient becomes an empty list, so the IReadOnlyList result is never
            // null.
            return list ?? new System.Collections.Generic.List<SystemConnectorDTO>();
        }

        public System.Threading.Tasks.Task<SystemConnectorDTO?> GetAsync(
            string systemConnectorId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(systemConnectorId))
                throw new System.ArgumentException("systemConnectorId must be non-empty.", nameof(systemConnectorId));

            // The result type is nullable, so callers must handle a null connector.
            return _apiClient.Get<SystemConnectorDTO?>(BuildIdUrl(systemConnectorId));
        }

        public System.Threading.Tasks.Task<SystemConnectorDTO> AddOrUpdateAsync(
            SystemConnectorDTO systemConnector, System.Threading.CancellationToken ct = default)
        {
            if (systemConnector == null) throw new System.ArgumentNullException(nameof(systemConnector));

            return _apiClient.Post<SystemConnectorDTO, SystemConnectorDTO>(_baseUrl, systemConnector);
        }

        public System.Threading.Tasks.Task<bool> DeleteAsync(
            string systemConnectorId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(systemConnectorId))
                throw new System.ArgumentException("systemConnectorId must be non-empty.", nameof(systemConnectorId));

            return _apiClient.Delete<bool>(BuildIdUrl(systemConnectorId));
        }

        private string BuildIdUrl(string id)
            => $"{_baseUrl}/{System.Uri.EscapeDataString(id)}";
    }
}
