/*
 * Fetches license information from the integration service and publishes it as success or failure
 * actions. The initial load action fetches only while state holds neither a license type nor an
 * error message. Retry, refresh and integration log changes always fetch again. All four handlers
 * share FetchLicenseInfo, which maps a non-success status to a failure carrying the reason phrase
 * and maps an exception to a failure carrying its message.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase
{
    public class LicenseInfoEffects
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IState<LicenseInfoState> _licenseInfoState;

        public LicenseInfoEffects(IHttpClientFactory httpClientFactory, IState<LicenseInfoState> licenseInfoState)
        {
            _httpClientFactory = httpClientFactory;
            _licenseInfoState = licenseInfoState;
        }

        [EffectMethod]
        public async Task HandleLoadLicenseInfoAction(LoadLicenseInfoAction action, IDispatcher dispatcher)
        {
            // Once reducers have stored a license type or an error message, further load actions
            // do nothing; after a failure, only a retry or refresh fetches again.
            if (string.IsNullOrEmpty(_licenseInfoState.Value.LicenseType) && string.IsNullOrEmpty(_licenseInfoState.Value.ErrorMessage))
            {
                await FetchLicenseInfo(dispatcher);
            }
        }

        [EffectMethod]
        public async Task HandleRetryLoadLicenseInfoAction(RetryLoadLicenseInfoAction action, IDispatcher dispatcher)
        {
            await FetchLicenseInfo(dispatcher);
        }

        [EffectMethod]
        public async Task HandleRefreshLicenseInfoAction(RefreshLicenseInfoAction action, IDispatcher dispatcher)
        {
            await FetchLicenseInfo(dispatcher);
        }

        /// <summary>
        /// The typed attribute form lets the handler run for this action without taking the action
        /// as a parameter.
        /// </summary>
        [EffectMethod(typeof(IntegrationLogChangedAction))]
        public async Task HandleIntegrationLogEntryAddedAction(IDispatcher dispatcher)
        {
            await FetchLicenseInfo(dispatcher);
        }


        private async Task FetchLicenseInfo(IDispatcher dispatcher)
        {
            // The leading slash resolves against the host root of the client's base address and
            // drops any path in it, unlike the relative FTP task paths.
            string url = "/integration/licenseInfo/licensingInfo";
            try
            {
                var client = _httpClientFactory.CreateClient("authorizedClient");
                var response = await client.GetAsync(url);

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();

                    // Case-insensitive matching accepts either camel-case or Pascal-case property
                    // names in the response.
                    var options = new JsonSerializerOptions
                    {
                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                        PropertyNameCaseInsensitive = true
                    };

                    // A JSON null body yields null here, and that null is still dispatched as a
                    // success.
                    var licenseInfo = JsonSerializer.Deserialize<LicenseInfoDto>(content, options);

                    dispatcher.Dispatch(new LoadLicenseInfoSuccessAction(licenseInfo));
                }
                else
                {
                    dispatcher.Dispatch(new LoadLicenseInfoFailureAction($"Error response from server: {response.ReasonPhrase}"));
                }
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new LoadLicenseInfoFailureAction(ex.Message));
            }
        }
    }
}
