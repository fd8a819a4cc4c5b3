/*
 * Fluxor effects that call the custom reader integration endpoints over an authorized HTTP client
 * and turn each response into dispatched actions keyed by the transform hash. Most effects post
 * through PostForSetupAsync, which dispatches either the returned setup or a failure message and
 * hands back the setup, or null on failure, so the caller can decide on follow-up actions.
 * SelectSystems can dispatch a set-import action, which Fluxor routes to SelectImport, so one
 * system change can lead to two posts. Record toggling reads its own response type, which also
 * lists child transforms touched by the change.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model.CustomReader;
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase
{
    public partial class CustomReaderEffects
    {
        /// <summary>
        /// Relative paths, so every request depends on the base address configured for the named
        /// client.
        /// </summary>
        private const string GET_SETUP_URL = "integration/customreader/getsetup";
        private const string GET_SYSTEMS_URL = "integration/customreader/systems";
        private const string SET_SYSTEMS_URL = "integration/customreader/setsystems";
        private const string SET_IMPORT_URL = "integration/customreader/setimport";
        private const string REFRESH_METADATA_URL = "integration/customreader/refreshmetadata";
        private const string UPDATE_OPTIONS_URL = "integration/customreader/updateoptions";
        private const string CHECK_CHANGED_URL = "integration/customreader/checkchanged";

        private readonly IHttpClientFactory _httpClientFactory;

        public CustomReaderEffects(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>The design service is called through the proxy with the signed-in session.</summary>
        private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

        /// <summary>
        /// On a non-success status the response body is preferred as the error text, falling back
        /// to the reason phrase, e.g. a 500 with an empty body reports the status's reason phrase.
        /// Any exception, including a JSON read failure, also becomes a failure action. Returning
        /// null on every failure path tells callers to skip their follow-up steps.
        /// </summary>
        private async Task<CustomReaderSetupDto?> PostForSetupAsync<TRequest>(
            string url, TRequest request, string transformHash, IDispatcher dispatcher)
        {
            try
            {
                var client = CreateClient();
                var response = await client.PostAsJsonAsync(url, request);
                if (!response.IsSuccessStatusCode)
                {
                    var errorBody = await response.Content.ReadAsStringAsync();
                    dispatcher.Dispatch(new CustomReaderFailureAction(
                        transformHash,
                        string.IsNullOrEmpty(errorBody) ? response.ReasonPhrase : errorBody));
                    return null;
                }
                var dto = await response.Content.ReadFromJsonAsync<CustomReaderSetupDto>();
                dispatcher.Dispatch(new CustomReaderSetupReceivedAction(transformHash, dto));
                return dto;
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new CustomReaderFailureAction(transformHash, ex.Message));
                return null;
            }
        }

        /// <summary>
        /// The hash is escaped for the query string and null becomes an empty value, since
        /// Uri.EscapeDataString rejects null; for example a hash of "a b" is sent as
        /// transformHash=a%20b.
        /// </summary>
        [EffectMethod]
        public async Task LoadSetup(LoadCustomReaderSetupAction action, IDispatcher dispatcher)
        {
            try
            {
                var client = CreateClient();
                var dto = await client.GetFromJsonAsync<CustomReaderSetupDto>(
                    $"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");
                dispatcher.Dispatch(new CustomReaderSetupReceivedAction(action.TransformHash, dto));
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new CustomReaderFailureAction(action.TransformHash, ex.Message));
            }
        }

        /// <summary>
        /// No follow-up here; the returned setup is already dispatched by PostForSetupAsync.
        /// </summary>
        [EffectMethod]
        public async Task RefreshMetadata(RefreshCustomReaderMetadataAction action, IDispatcher dispatcher)
        {
            await PostForSetupAsync(REFRESH_METADATA_URL, new RefreshCustomReaderMetadataRequest
            {
                TransformHash = action.TransformHash
            }, action.TransformHash, dispatcher);
        }

        /// <summary>
        /// Unlike the other effects, an exception here ends the call without dispatching any
        /// action, and a null body becomes an empty list so the refreshed action always carries a
        /// list.
        /// </summary>
        [EffectMethod]
        public async Task RefreshSystems(RefreshCustomReaderSystemsAction action, IDispatcher dispatcher)
        {
            try
            {
                var client = CreateClient();
                var systems = await client.GetFromJsonAsync<List<CustomReaderSystemDto>>(
                    $"{GET_SYSTEMS_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");
                dispatcher.Dispatch(new CustomReaderSystemsRefreshedAction(
                    action.TransformHash,
                    systems ?? new List<CustomReaderSystemDto>()));
            }
            catch (Exception)
            {
            }
        }

        [EffectMethod]
        public async Task SelectSystems(SetCustomReaderSystemsAction action, IDispatcher dispatcher)
        {
            // The returned setup is needed to check the import selection; on failure it is null
            // and no import is picked.
            var dto = await PostForSetupAsync(
                SET_SYSTEMS_URL,
                new SetCustomReaderSystemsRequest { TransformHash = action.TransformHash, SystemIds = action.SystemIds },
                action.TransformHash,
                dispatcher);

            // When no import is selected, select the first one if any exist.
            if (dto != null && string.IsNullOrEmpty(dto.SelectedImportId) && dto.Imports?.Count > 0)
            {
                // Dispatching this starts SelectImport, which posts the first import's id and, if
                // the server accepts it, triggers the editor reloads.
                dispatcher.Dispatch(new SetCustomReaderImportAction(action.TransformHash, dto.Imports[0].Id));
            }
        }

        [EffectMethod]
        public async Task SelectImport(SetCustomReaderImportAction action, IDispatcher dispatcher)
        {
            var dto = await PostForSetupAsync(
                SET_IMPORT_URL,
                new SetCustomReaderImportRequest { TransformHash = action.TransformHash, ImportId = action.ImportId },
                action.TransformHash,
                dispatcher);

            // Reloads are dispatched only after the import was accepted; on failure
            // PostForSetupAsync has already dispatched the error.
            if (dto != null)
            {
                DispatchEditorReloads(action.TransformHash, dispatcher);
            }
        }

        /// <summary>
        /// Handles the reply itself instead of using PostForSetupAsync, because the response wraps
        /// the setup together with a list of child transform hashes.
        /// </summary>
        [EffectMethod]
        public async Task ToggleRecord(ToggleCustomReaderRecordAction action, IDispatcher dispatcher)
        {
            HttpResponseMessage? response = null;
            try
            {
                var client = CreateClient();
                response = await client.PostAsJsonAsync(CHECK_CHANGED_URL, new CustomReaderCheckChangedRequest
                {
                    TransformHash = action.TransformHash,
                    RecordId = action.RecordId,
                    Checked = action.IsChecked
                });
                // Same error text rule as PostForSetupAsync: the body if non-empty, otherwise the
                // reason phrase; returning here skips the setup update and reloads.
                if (!response.IsSuccessStatusCode)
                {
                    var errorBody = await response.Content.ReadAsStringAsync();
                    dispatcher.Dispatch(new CustomReaderFailureAction(
                        action.TransformHash,
                        string.IsNullOrEmpty(errorBody) ? response.ReasonPhrase : errorBody));
                    return;
                }

                var result = await response.Content.ReadFromJsonAsync<CustomReaderCheckChangedResponse>();
                dispatcher.Dispatch(new CustomReaderSetupReceivedAction(action.TransformHash, result.Setup));

                DispatchEditorReloads(action.TransformHash, dispatcher);

                // The upstream-change action is sent only when at least one child transform hash
                // came back; a null or empty list ends the effect after the reloads.
                if (result.ChildTransformHashes != null && result.ChildTransformHashes.Count > 0)
                {
                    dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase.UpstreamModelChangedAction(
                        action.TransformHash, result.ChildTransformHashes));
                }
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new CustomReaderFailureAction(action.TransformHash, ex.Message));
            }
        }

        /// <summary>
        /// Relies on PostForSetupAsync alone for the setup update or error; no follow-up action is
        /// dispatched.
        /// </summary>
        [EffectMethod]
        public async Task UpdateOption(UpdateCustomReaderOptionsAction action, IDispatcher dispatcher)
        {
            await PostForSetupAsync(UPDATE_OPTIONS_URL, new UpdateCustomReaderOptionsRequest
            {
                TransformHash = action.TransformHash,
                Values = action.Values
            }, action.TransformHash, dispatcher);
        }
    }
}
