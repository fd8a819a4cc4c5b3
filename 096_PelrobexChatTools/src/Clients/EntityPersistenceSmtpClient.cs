/*
 * Moves SMTP-server records to and from a REST resource through a shared ApiClient. It supports
 * listing, add-or-update by posting the DTO to the collection URL, and deletion at the collection
 * URL plus an escaped id, with no single-record read. Its only state is the ApiClient and the
 * trimmed base URL set in the constructor.
 */
using Pelrobex.Data.Model.Smtp;
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Direct REST client for the EntityPersistence SMTP-server CRUD
    /// controller.
    /// </summary>
    public class EntityPersistenceSmtpClient : IEntityPersistenceSmtpClient
    {
        private readonly ApiClient _apiClient;
        private readonly string _baseUrl;

        public EntityPersistenceSmtpClient(ApiClient apiClient, string baseUrl)
        {
            if (apiClient == null) throw new System.ArgumentNullException(nameof(apiClient));
            if (string.IsNullOrWhiteSpace(baseUrl)) throw new System.ArgumentException("Base URL must be non-empty.", nameof(baseUrl));

            _apiClient = apiClient;
            // Trimming trailing slashes keeps BuildIdUrl from producing a double slash such as
            // "smtp//id".
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<SmtpEssenceDto>> ListAsync(
            System.Threading.CancellationToken ct = default)
        {
            var list = await _apiClient.Get<System.Collections.Generic.List<SmtpEssenceDto>>(_baseUrl)
                .ConfigureAwait(false);
            return list ?? new System.Collections.Generic.List<SmtpEssenceDto>();
        }

        public System.Threading.Tasks.Task<SmtpEssenceDto> AddOrUpdateAsync(
            SmtpEssenceDto smtpServer, System.Threading.CancellationToken ct = default)
        {
            if (smtpServer == null) throw new System.ArgumentNullException(nameof(smtpServer));

            // The argument is sent as the request body, and the returned object is the one
            // deserialised from the response, not the argument itself.
            return _apiClient.Post<SmtpEssenceDto, SmtpEssenceDto>(_baseUrl, smtpServer);
        }

        public System.Threading.Tasks.Task<bool> DeleteAsync(
            string smtpServerId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(smtpServerId))
                throw new System.ArgumentException("smtpServerId must be non-empty.", nameof(smtpServerId));

            return _apiClient.Delete<bool>(BuildIdUrl(smtpServerId));
        }

        /// <summary>
        /// EscapeDataString percent-encodes reserved characters, so an id "a/b" stays one segment
        /// and the URL becomes the base plus "/a%2Fb".
        /// </summary>
        private string BuildIdUrl(string id)
            => $"{_baseUrl}/{System.Uri.EscapeDataString(id)}";
    }
}
