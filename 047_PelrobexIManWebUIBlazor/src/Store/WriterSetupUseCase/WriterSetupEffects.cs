/*
 * Sends writer-setup changes to the service and turns each outcome into a dispatched action.
 * PostAsync posts the request as JSON through a client created from the factory. A success status
 * yields a WriterSetupDto that goes out in WriterSetupUpdatedAction, and any other status ends in
 * WriterSetupSaveFailureAction for the same transform hash. Exceptions raised inside the try are
 * caught rather than rethrown, so callers learn the result only through the dispatcher.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    public partial class WriterSetupEffects
    {
        /// <summary>
        /// These are relative paths, resolved against the named client's base address.
        /// </summary>
        private const string GET_SETUP_URL = "integration/writersetup/getsetup";
        private const string UPDATE_URL = "integration/writersetup/update";
        private const string UPDATE_IOCONTROLLER_URL = "integration/writersetup/updateiocontroller";
        private const string UPDATE_RECORD_URL = "integration/writersetup/updaterecord";
        private readonly IHttpClientFactory _httpClientFactory;

        public WriterSetupEffects(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>The design service is called through the proxy with the signed-in session.</summary>
        private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

        private async Task PostAsync<TRequest>(string url, TRequest request, string transformHash, IDispatcher dispatcher)
        {
            try
            {
                HttpResponseMessage response = await CreateClient().PostAsJsonAsync(url, request);

                if (!response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    // An empty error body falls back to the response's reason phrase.
                    dispatcher.Dispatch(new WriterSetupSaveFailureAction(
                        transformHash,
                        string.IsNullOrEmpty(body) ? response.ReasonPhrase : body));
                    return;
                }

                WriterSetupDto updated = await response.Content.ReadFromJsonAsync<WriterSetupDto>();

                dispatcher.Dispatch(new WriterSetupUpdatedAction(transformHash, updated));
            }
            catch (Exception ex)
            {
                // Also catches a success body that can't be read as WriterSetupDto, and a throw
                // while dispatching the update.
                dispatcher.Dispatch(new WriterSetupSaveFailureAction(transformHash, ex.Message));
            }
        }
    }
}
