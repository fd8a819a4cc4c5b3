/*
 * Fluxor effects for a flatten transform: loading its setup and changing which record it flattens
 * to or how it joins. Each change is posted to the design service. After a successful post the
 * effects dispatch fresh load actions, so the setup is fetched again instead of being patched
 * locally; a flatten-to change also reloads the field map. Failures of the change itself come back
 * as the matching failure action, while failures of the follow-up reloads are reported by those
 * loads' own failure actions.
 */
using System.Net.Http.Json;
using Fluxor;
using Pelrobex.JobDefinition.Model;
using FieldMapUseCase = Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase;

public partial class FlattenEffects
{
    private const string GET_SETUP_URL = "integration/flattentransform/getsetup";
    private const string CHANGE_FLATTEN_TO_URL = "integration/flattentransform/changeflattento";
    private const string CHANGE_JOIN_TYPE_URL = "integration/flattentransform/changejointype";

    private readonly IHttpClientFactory _httpClientFactory;

    public FlattenEffects(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>The design service is called through the proxy with the signed-in session.</summary>
    private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

    [EffectMethod]
    public async Task LoadSetup(LoadFlattenSetupAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            var setup = await http.GetFromJsonAsync<FlattenSetupDto>($"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");

            dispatcher.Dispatch(new LoadFlattenSetupSuccessAction(action.TransformHash, setup));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new LoadFlattenSetupFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task ChangeFlattenTo(ChangeFlattenToAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            var request = new ChangeFlattenToRequest { TransformHash = action.TransformHash, FlattenToRecordId = action.FlattenToRecordId };
            var response = await http.PostAsJsonAsync(CHANGE_FLATTEN_TO_URL, request);

            response.EnsureSuccessStatusCode();

            // The success action goes out before the reloads. The reloads run as separate effects,
            // LoadSetup here and LoadFieldMap in the field map effects, and each settles on its
            // own.
            dispatcher.Dispatch(new ChangeFlattenToSuccessAction(action.TransformHash));
            dispatcher.Dispatch(new LoadFlattenSetupAction(action.TransformHash));
            // Only the flatten-to change is followed by a field map reload; the join type change
            // below reloads just the setup.
            dispatcher.Dispatch(new FieldMapUseCase.LoadFieldMapAction(action.TransformHash));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new ChangeFlattenToFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task ChangeJoinType(ChangeFlattenJoinTypeAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            var request = new ChangeFlattenJoinTypeRequest { TransformHash = action.TransformHash, JoinType = action.JoinType };
            var response = await http.PostAsJsonAsync(CHANGE_JOIN_TYPE_URL, request);

            response.EnsureSuccessStatusCode();

            dispatcher.Dispatch(new ChangeFlattenJoinTypeSuccessAction(action.TransformHash));
            dispatcher.Dispatch(new LoadFlattenSetupAction(action.TransformHash));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new ChangeFlattenJoinTypeFailureAction(action.TransformHash, ex.Message));
        }
    }
}
