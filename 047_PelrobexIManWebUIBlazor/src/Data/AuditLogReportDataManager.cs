/*
 * Fetches the audit log entries for one instance id over HTTP and returns them as DTOs. The
 * constructor stores a client factory and a URL provider, and fixes the named client to use. Each
 * call builds an absolute URL from the provider's base URL and sends a GET with a client taken
 * from the factory. A failed response throws ApiException carrying the status and body; otherwise
 * the JSON array is deserialized.
 */
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.IManWebUI.Blazor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Client for retrieving audit logs from Blazor WASM.
    /// </summary>
    public partial class AuditLogReportDataManager
    {
        private const string API_CONTROLLER_PATH = "/api/auditlog";

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAuditLogUrlProvider _urlProvider;
        private readonly string _httpClientName;

        public AuditLogReportDataManager(IHttpClientFactory httpClientFactory, IAuditLogUrlProvider urlProvider)
        {
            _httpClientFactory = httpClientFactory;
            _urlProvider = urlProvider;
            // Audit log calls go through the proxy with the signed-in session.
            _httpClientName = "authorizedClient";
        }

        /// <summary>
        /// Camel-case naming plus case-insensitive matching lets response properties bind whatever
        /// their casing.
        /// </summary>
        private static readonly JsonSerializerOptions JSON_OPTIONS = new()
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true
        };

        private HttpClient GetHttpClient() => _httpClientFactory.CreateClient(_httpClientName);

        public async Task<IEnumerable<AuditLogDto>> GetByInstanceId(long instanceId, string? processId = null)
        {
            // Construct your URL
            var baseUrl = _urlProvider.BaseUrl.TrimEnd('/');
            // processId is always sent, so null gives e.g. ".../instance/42?processId=" rather
            // than leaving the parameter out; escaping stops characters such as & or spaces from
            // breaking the query.
            var url = $"{baseUrl}{API_CONTROLLER_PATH}/instance/{instanceId}?processId={Uri.EscapeDataString(processId ?? string.Empty)}";

            var httpClient = GetHttpClient();
            var response = await httpClient.GetAsync(url);

            if (!response.IsSuccessStatusCode)
            {
                // The body is read before throwing so the exception message carries the server's
                // error detail.
                var errorContent = await response.Content.ReadAsStringAsync();
                throw new ApiException($"Failed to get audit logs: {response.StatusCode} - {errorContent}");
            }

            // Deserialize using the shared DTO
            var auditLogs = await response.Content.ReadFromJsonAsync<IEnumerable<AuditLogDto>>(JSON_OPTIONS);

            // A JSON null body deserializes to null, so callers get an empty sequence instead.
            return auditLogs ?? Enumerable.Empty<AuditLogDto>();
        }
    }
}
