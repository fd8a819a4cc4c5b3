/*
 * Fluxor effects that load and save the field map of one transform through the design service over
 * HTTP. Loading hands the transform hash to a fetch helper and dispatches success or failure.
 * Saving posts the edited records together with the definition token already held in the editor
 * state for that transform. Every outcome, thrown exceptions included, ends as a dispatched action
 * keyed by the transform hash, so reducers can match each result to the transform that asked for
 * it.
 */
using System.Net.Http.Json;
using Fluxor;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

public partial class FieldMapEffects
{
    private const string GET_FIELD_MAP_URL = "integration/fieldmap/get";
    private const string UPDATE_FIELD_MAP_URL = "integration/fieldmap/update";
    private const string EMPTY_RESPONSE_MESSAGE = "The field map save returned an empty response.";

    private readonly IHttpClientFactory _httpClientFactory;
    /// <summary>
    /// Read at save time to get the definition token of the field map most recently loaded into the
    /// editor state.
    /// </summary>
    private readonly IState<JobDefinitionEditorState> _state;

    public FieldMapEffects(IHttpClientFactory httpClientFactory, IState<JobDefinitionEditorState> state)
    {
        _httpClientFactory = httpClientFactory;
        _state = state;
    }

    /// <summary>The design service is called through the proxy with the signed-in session.</summary>
    private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

    [EffectMethod]
    public async Task LoadFieldMap(LoadFieldMapAction action, IDispatcher dispatcher)
    {
        try
        {
            var fieldMap = await FetchFieldMapAsync(CreateClient(), action.TransformHash);

            dispatcher.Dispatch(new LoadFieldMapSuccessAction(action.TransformHash, fieldMap));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new LoadFieldMapFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task SaveFieldMap(UpdateFieldMapAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            // If no field map has been loaded for this transform, the null-conditional yields a
            // null token and the request is still sent.
            var definitionToken = _state.Value.ForTransform(action.TransformHash).FieldMap.FieldMap?.DefinitionToken;
            var request = new UpdateFieldMapRequest
            {
                TransformHash = action.TransformHash,
                DefinitionToken = definitionToken,
                Records = action.Records
            };
            var response = await http.PostAsJsonAsync(UPDATE_FIELD_MAP_URL, request);

            if (!response.IsSuccessStatusCode)
            {
                // The response body is used as the error text, and only an empty body falls back
                // to the HTTP reason phrase.
                var content = await response.Content.ReadAsStringAsync();
                dispatcher.Dispatch(new FieldMapSaveFailureAction(
                    action.TransformHash,
                    string.IsNullOrEmpty(content) ? response.ReasonPhrase : content));

                return;
            }

            // A body that deserializes to null, such as the JSON literal null, is reported as a
            // failure with the fixed empty-response message.
            var updated = await response.Content.ReadFromJsonAsync<UpdateFieldMapResponse>();
            if (updated == null)
            {
                dispatcher.Dispatch(new FieldMapSaveFailureAction(action.TransformHash, EMPTY_RESPONSE_MESSAGE));
                return;
            }

            dispatcher.Dispatch(new FieldMapUpdatedAction(action.TransformHash, updated.FieldMap, updated.ChildTransformHashes));
            // Other transforms are told their upstream model changed only when the service names
            // at least one child; a null or empty list dispatches just the update.
            if (updated.ChildTransformHashes != null && updated.ChildTransformHashes.Count > 0)
            {
                dispatcher.Dispatch(new UpstreamModelChangedAction(action.TransformHash, updated.ChildTransformHashes));
            }
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new FieldMapSaveFailureAction(action.TransformHash, ex.Message));
        }
    }
}
