/*
 * Reads and updates the global sign-in policy through the "authorizedClient" HTTP client. Each
 * public method only picks a server method name and, for updates, a query string. GetAsync and
 * PostAsync build the path under BASE_PATH, send the request, turn a non-success status into an
 * ApiException with the status code, and parse the JSON body. Nothing is cached between calls.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// The global sign-in policy of the authorisation service (manage/GlobalSettings): MFA, default password
    /// length and password rotation. The setters send their value as a query parameter and answer true.
    /// </summary>
    public class SecuritySettingsDataManager
    {
        /// <summary>
        /// Every request path is this prefix, a slash and the method name, e.g.
        /// manage/GlobalSettings/mfapolicy.
        /// </summary>
        private const string BASE_PATH = "manage/GlobalSettings";

        private readonly IHttpClientFactory _httpClientFactory;

        public SecuritySettingsDataManager(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public Task<bool> GetMfaPolicyAsync() => GetAsync<bool>("mfapolicy");

        public Task<int> GetDefaultPasswordLengthAsync() => GetAsync<int>("defaultpasswordlength");

        public Task<bool> GetPasswordRotationEnabledAsync() => GetAsync<bool>("passwordrotationenabled");

        public Task<int> GetPasswordExpirationDaysAsync() => GetAsync<int>("passwordexpirationdays");

        /// <summary>
        /// Interpolation writes a bool as True or False, e.g. addmfapolicy?twoFactorEnabled=True.
        /// </summary>
        public Task<bool> UpdateMfaPolicyAsync(bool enforceMfa) => PostAsync($"addmfapolicy?twoFactorEnabled={enforceMfa}");

        public Task<bool> UpdateDefaultPasswordLengthAsync(int passwordLength) => PostAsync($"updateDefaultPasswordLength?defaultPasswordLength={passwordLength}");

        public Task<bool> UpdatePasswordExpirationDaysAsync(int expirationDays) => PostAsync($"updatePasswordExpirationDays?passwordExpirationDays={expirationDays}");

        public Task<bool> UpdatePasswordRotationEnabledAsync(bool rotationEnabled) => PostAsync($"updatePasswordRotationEnabled?passwordRotationEnabled={rotationEnabled}");

        private async Task<T> GetAsync<T>(string method)
        {
            // A client is taken from the factory on each call, and the path is relative, so it
            // relies on the named client's base address.
            var response = await _httpClientFactory.CreateClient("authorizedClient").GetAsync($"{BASE_PATH}/{method}");
            if (!response.IsSuccessStatusCode)
            {
                // The message names the method and carries the server's body, while Status keeps
                // the HTTP code for callers.
                throw new ApiException($"Failed to get {method}: {await response.Content.ReadAsStringAsync()}") { Status = (int)response.StatusCode };
            }
            return await response.Content.ReadFromJsonAsync<T>();
        }

        private async Task<bool> PostAsync(string methodAndQuery)
        {
            // No body is posted, so all input travels in the query string.
            var response = await _httpClientFactory.CreateClient("authorizedClient").PostAsync($"{BASE_PATH}/{methodAndQuery}", null);
            if (!response.IsSuccessStatusCode)
            {
                // The server's refusal (e.g. an expiry outside its range) is shown to the user.
                throw new ApiException(await response.Content.ReadAsStringAsync()) { Status = (int)response.StatusCode };
            }
            // The returned bool is whatever the server's JSON body says.
            return await response.Content.ReadFromJsonAsync<bool>();
        }
    }
}
