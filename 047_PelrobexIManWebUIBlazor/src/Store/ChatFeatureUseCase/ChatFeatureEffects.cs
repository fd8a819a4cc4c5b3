/*
 * Answers a load action by asking the server whether chat is enabled, then reports the outcome
 * back to the Fluxor store only through dispatched actions. It checks the current feature state
 * first, so the HTTP call happens only while the state is not yet loaded.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ChatFeatureUseCase
{
    public class ChatFeatureEffects
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IState<ChatFeatureState> _chatFeatureState;

        public ChatFeatureEffects(IHttpClientFactory httpClientFactory, IState<ChatFeatureState> chatFeatureState)
        {
            _httpClientFactory = httpClientFactory;
            _chatFeatureState = chatFeatureState;
        }

        [EffectMethod]
        public async Task HandleLoadChatFeatureAction(LoadChatFeatureAction action, IDispatcher dispatcher)
        {
            // Returns without dispatching anything once loaded, so repeated load actions send no
            // further request.
            if (_chatFeatureState.Value.IsLoaded) return;
            try
            {
                var requestUri = "/integration/features/chat-enabled";
                var response = await _httpClientFactory.CreateClient("authorizedClient").GetAsync(requestUri);

                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    // Case-insensitive matching lets keys such as enabled or Enabled bind alike.
                    var options = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true };
                    var dto = JsonSerializer.Deserialize<ChatFeatureDto>(json, options);
                    // A body of JSON null gives a null dto, which counts as disabled rather than
                    // failure.
                    dispatcher.Dispatch(new LoadChatFeatureSuccessAction(dto?.Enabled ?? false));
                }
                else
                {
                    dispatcher.Dispatch(new LoadChatFeatureFailureAction());
                }
            }
            catch (Exception)
            {
                // Network errors and malformed JSON land here and are reported like a non-success
                // status.
                dispatcher.Dispatch(new LoadChatFeatureFailureAction());
            }
        }
    }
}
