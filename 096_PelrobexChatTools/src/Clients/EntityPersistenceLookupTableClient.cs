/*
 * Wraps a REST resource for lookup tables in typed calls through a shared ApiClient: listing,
 * fetching by id, posting a table to add or update it, and deleting by id. The constructor
 * normalises the base URL once. After that, each call targets either that collection URL or, for
 * id-based calls, the URL built by BuildIdUrl.
 */
using Pelrobex.Data.Model.Lookups;
using Pelrobex.InternalServices.Client;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Direct REST client for the lookup table CRUD controller.
    /// </summary>
    public class EntityPersistenceLookupTableClient : IEntityPersistenceLookupTableClient
    {
        private readonly ApiClient _apiClient;
        private readonly string _baseUrl;

        public EntityPersistenceLookupTableClient(ApiClient apiClient, string baseUrl)
        {
            if (apiClient == null) throw new System.ArgumentNullException(nameof(apiClient));
            if (string.IsNullOrWhiteSpace(baseUrl)) throw new System.ArgumentException("Base URL must be non-empty.", nameof(baseUrl));

            _apiClient = apiClient;
            // Every trailing slash is trimmed, so "tables//" becomes "tables", and BuildIdUrl then
            // adds exactly one separator before the id.
            _baseUrl = baseUrl.TrimEnd('/');
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<LookupTableDto>> ListAsync(
            System.Threading.CancellationToken ct = default)
        {
            var list = await _apiClient.Get<System.Collections.Generic.List<LookupTableDto>>(_baseUrl)
                .ConfigureAwait(false);
            // A null body from ApiClient becomes an empty list, so callers can enumerate the
            // result without a null check.
            return list ?? new System.Collections.Generic.List<LookupTableDto>();
        }

        public System.Threading.Tasks.Task<LookupTableDto?> GetAsync(
            string lookupTableId, System.Threading.CancellationToken ct = default)
        {
            // Because this method is not async, the ArgumentException is thrown at call time
            // rather than stored in the returned task.
            if (string.IsNullOrWhiteSpace(lookupTableId))
                throw new System.ArgumentException("lookupTableId must be non-empty.", nameof(lookupTableId));

            return _apiClient.Get<LookupTableDto?>(BuildIdUrl(lookupTableId));
        }

        public System.Threading.Tasks.Task<LookupTableDto> AddOrUpdateAsync(
            LookupTableDto dto, System.Threading.CancellationToken ct = default)
        {
            if (dto == null) throw new System.ArgumentNullException(nameof(dto));

            return _apiClient.Post<LookupTableDto, LookupTableDto>(_baseUrl, dto);
        }

        public System.Threading.Tasks.Task<bool> DeleteAsync(
            string lookupTableId, System.Threading.CancellationToken ct = default)
        {
            if (string.IsNullOrWhiteSpace(lookupTableId))
                throw new System.ArgumentException("lookupTableId must be non-empty.", nameof(lookupTableId));

            return _apiClient.Delete<bool>(BuildIdUrl(lookupTableId));
        }

        /// <summary>
        /// The id is escaped with Uri.EscapeDataString, so an id "a b/c" yields "tables/a%20b%2Fc"
        /// and cannot add extra path segments.
        /// </summary>
        private string BuildIdUrl(string id)
            => $"{_baseUrl}/{System.Uri.EscapeDataString(id)}";
    }
}
