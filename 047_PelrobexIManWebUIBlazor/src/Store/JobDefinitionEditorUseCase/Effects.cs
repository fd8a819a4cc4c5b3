/*
 * Fluxor effects for the job definition editor. Each handler reacts to a dispatched action by
 * calling an HTTP API, then dispatches a completion action that carries the server's reply. Edits
 * to report groups, parameters and save settings trigger an autosave that posts the whole current
 * model from the editor state, which relies on Fluxor running reducers before effects so the edit
 * is already in that state. Load and add replies may be flagged as having autosaved work, and then
 * a failure action is dispatched instead of the completion. Every request goes through
 * ProcessResponse, which on a non-success status dispatches an error action and then throws.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public partial class Effects
{
    private readonly IHttpClientFactory _httpClientFactory;
    /// <summary>
    /// Read through Value at the moment each request is built, so save, close, delete and security
    /// calls always send whatever the reducers hold at that time.
    /// </summary>
    private readonly IState<JobDefinitionEditorState> _designerState;
    private readonly NavigationManager _navigationManager;

    public Effects(IHttpClientFactory httpClientFactory, IState<JobDefinitionEditorState> designerState, NavigationManager navigationManager)
    {
        _httpClientFactory = httpClientFactory;
        _designerState = designerState;
        _navigationManager = navigationManager;
    }

    /// <summary>
    /// Each request asks the factory for a client under this name instead of keeping one in a
    /// field.
    /// </summary>
    private HttpClient GetHttpClient() => _httpClientFactory.CreateClient("authorizedClient");

    [EffectMethod]
    public async Task HandleAction(AddIntegrationAction action, IDispatcher dispatcher)
    {
        // Marks the editor as loading before the awaited request. The same dispatch precedes the
        // delete, load and get requests.
        dispatcher.Dispatch(new IntegrationLoadingAction());

        AddIntegrationRequest request = new AddIntegrationRequest
        {
            NewIntegrationId = action.NewIntegrationId,
            OpenFileType = action.JobDefinitionOpenFile,
            LoadedIntegrationSaveOption = action.LoadedIntegrationSaveOption
        };
        var addIntegrationResult = await PostRequest<AddIntegrationRequest, AddIntegrationResult>(request, "addIntegration", dispatcher);
        // If either flag is set, the returned model is discarded and no completion is dispatched.
        // The failure action receives both flags, so the UI can tell which side holds the
        // autosaved copy.
        if (addIntegrationResult.LoadedIntegrationHasAutosaved || addIntegrationResult.RequestedIntegrationHasAutosaved)
        {
            dispatcher.Dispatch(new AddFailedWithAutosavedIntegrationAction(
                addIntegrationResult.LoadedIntegrationHasAutosaved,
                addIntegrationResult.RequestedIntegrationHasAutosaved));
        }
        else
        {
            dispatcher.Dispatch(new AddIntegrationCompleteAction(addIntegrationResult.JobDefinitionModel, addIntegrationResult.Messages));
        }
    }

    [EffectMethod]
    public async Task HandleAction(AddReportGroupAction action, IDispatcher dispatcher)
    {
        await AutoSave(dispatcher);

        // The reducer has already added the new group by the time this runs. If no group's
        // HashCode equals the uuid, Find yields null, and that null is passed on in the completion
        // action.
        var addedReportGroup = _designerState.Value.JobDefinitionModel.ReportGroups.Find(x => x.HashCode == action.NewReportGroupUuid);

        dispatcher.Dispatch(new AddReportGroupCompleteAction(addedReportGroup!));
    }

    [EffectMethod]
    public async Task HandleAction(SaveIntegrationSavedAction action, IDispatcher dispatcher)
    {
        await Save(JobDefinitionOpenFileType.Saved, dispatcher);
    }

    [EffectMethod]
    public async Task HandleAction(DiagramNavigateAwayAction diagramNavigateAway, IDispatcher dispatcher)
    {
        var request = new CloseIntegrationRequest
        {
            JobDefinitionModel = _designerState.Value.JobDefinitionModel,
            SaveType = diagramNavigateAway.SaveChanges ? JobDefinitionOpenFileType.Saved : JobDefinitionOpenFileType.Undefined
        };
        var requestResult = await PostRequest<CloseIntegrationRequest, CloseIntegrationResult>(request, "closeIntegration", dispatcher);
        // Navigation runs only after the close request returns. A failed request throws in
        // ProcessResponse, so the navigation is skipped.
        _navigationManager.NavigateTo(diagramNavigateAway.NavigationTarget);
    }

    [EffectMethod]
    public async Task HandleAction(DeleteIntegrationAction action, IDispatcher dispatcher)
    {
        dispatcher.Dispatch(new IntegrationLoadingAction());

        DeleteIntegrationRequest request = new()
        {
            IntegrationId = _designerState.Value.JobDefinitionModel.IntegrationId,
            AreYouSure = action.DeleteConfirmation
        };
        var deleteResult = await PostRequest<DeleteIntegrationRequest, DeleteIntegrationResult>(request, "deleteIntegration", dispatcher);

        // The completion carries the id that was sent in the request. The deserialized result is
        // not read.
        dispatcher.Dispatch(new DeleteIntegrationCompleteAction(request.IntegrationId));
    }

    [EffectMethod]
    public async Task HandleAction(DeleteReportGroupAction action, IDispatcher dispatcher)
    {
        await AutoSave(dispatcher);

        dispatcher.Dispatch(new DeleteReportGroupCompleteAction());
    }

    [EffectMethod]
    public async Task HandleAction(GetIntegrationAction action, IDispatcher dispatcher)
    {
        dispatcher.Dispatch(new IntegrationLoadingAction());

        // A GET returns only the model, so new() supplies an empty messages value for the
        // completion action.
        JobDefinitionModel jobDefinition = await GetRequest<JobDefinitionModel>("getLoadedIntegration", dispatcher);
        dispatcher.Dispatch(new LoadIntegrationCompleteAction(jobDefinition, new()));
    }

    [EffectMethod]
    public async Task HandleAction(LoadIntegrationAction action, IDispatcher dispatcher)
    {
        dispatcher.Dispatch(new IntegrationLoadingAction());

        LoadIntegrationRequest request = new LoadIntegrationRequest
        {
            IntegrationId = action.IntegrationId,
            OpenFileType = action.JobDefinitionOpenFile,
            LoadedIntegrationSaveOption = action.LoadedIntegrationSaveOption
        };
        var loadIntegrationResult = await PostRequest<LoadIntegrationRequest, LoadIntegrationResult>(request, "loadIntegration", dispatcher);
        if (loadIntegrationResult.LoadedIntegrationHasAutosaved || loadIntegrationResult.RequestedIntegrationHasAutosaved)
        {
            dispatcher.Dispatch(new LoadFailedWithAutosavedIntegrationAction(
                loadIntegrationResult.LoadedIntegrationHasAutosaved,
                loadIntegrationResult.RequestedIntegrationHasAutosaved));
        }
        else
        {
            dispatcher.Dispatch(new LoadIntegrationCompleteAction(loadIntegrationResult.JobDefinitionModel, loadIntegrationResult.Messages));
        }
    }

    [EffectMethod]
    public async Task HandleAction(GetLoadIntegrationDialogDataAction action, IDispatcher dispatcher)
    {
        dispatcher.Dispatch(new IntegrationLoadingAction());

        JobDefinitionModel jobDefinition = await GetRequest<JobDefinitionModel>("getLoadedIntegration", dispatcher);
        dispatcher.Dispatch(new LoadIntegrationCompleteAction(jobDefinition, new()));
    }

    [EffectMethod]
    public async Task HandleAction(UpdateEmailGroupAction action, IDispatcher dispatcher)
    {
        await AutoSave(dispatcher);

        // Both email edits autosave first and then report the same group id, so the completion
        // follows a successful save.
        dispatcher.Dispatch(new UpdateReportGroupValueActionComplete(action.ReportGroupId));
    }

    [EffectMethod]
    public async Task HandleAction(UpdateEmailSubjectAction action, IDispatcher dispatcher)
    {
        await AutoSave(dispatcher);

        dispatcher.Dispatch(new UpdateReportGroupValueActionComplete(action.ReportGroupId));
    }

    [EffectMethod]
    public async Task HandleAction(UpdateIntegrationSecuritiesAction action, IDispatcher dispatcher)
    {
        var request = new UpdateIntegrationSecuritiesRequest
        {
            IntegrationId = _designerState.Value.JobDefinitionModel.IntegrationId,
            AssignedUsers = action.AssignedUserIds,
            SecurityRole = action.SecurityRole
        };
        var requestResult = await PostRequest<UpdateIntegrationSecuritiesRequest, UpdateIntegrationSecuritiesResult>(request, "updateIntegrationSecurity", dispatcher);

        // The security list applied by the reducer comes from the server's reply, not from the ids
        // that were sent.
        dispatcher.Dispatch(new UpdateIntegrationSecuritiesCompleteAction(requestResult.IntegrationSecurities));
    }

    [EffectMethod]
    public async Task HandleAction(UpdateJobDefinitionParameterValuesAction action, IDispatcher dispatcher)
    {
        // These three actions only autosave and dispatch no completion, so their reducers alone
        // update the UI.
        await AutoSave(dispatcher);
    }

    [EffectMethod]
    public async Task HandleAction(UpdateJobDefinitionSaveSettingsAction action, IDispatcher dispatcher)
    {
        await AutoSave(dispatcher);
    }

    [EffectMethod]
    public async Task HandleAction(UpdateReportGroupDocumentDefinitionValuesAction action, IDispatcher dispatcher)
    {
        await AutoSave(dispatcher);
    }

    private async Task AutoSave(IDispatcher dispatcher)
    {
        // Edits are stored with the Autosaved type, while SaveIntegrationSavedAction passes Saved.
        // This is how the server tells an explicit save from an autosave.
        await Save(JobDefinitionOpenFileType.Autosaved, dispatcher);
    }

    private async Task Save(JobDefinitionOpenFileType saveType, IDispatcher dispatcher)
    {
        var request = new SaveIntegrationRequest
        {
            JobDefinitionModel = _designerState.Value.JobDefinitionModel,
            SaveType = saveType
        };
        // The save result is not used. Only a failure matters, and it surfaces as the error action
        // plus a thrown exception.
        await PostRequest<SaveIntegrationRequest, SaveIntegrationResult>(request, "saveIntegration", dispatcher);
    }

    private async Task<TResponse> GetRequest<TResponse>(string apiMethod, IDispatcher dispatcher)
    {
        // Builds the full address from the API method name, then hands the response to the shared
        // status handling.
        string requestUrl = GetApiRequestUrl(apiMethod);
        var response = await GetHttpClient().GetAsync(requestUrl);
        return await ProcessResponse<TResponse>(response, dispatcher);
    }

    private async Task<TResponse> PostRequest<TRequest, TResponse>(TRequest request, string apiMethod, IDispatcher dispatcher)
    {
        string requestUrl = GetApiRequestUrl(apiMethod);
        // The request object is serialized to JSON as the body. For example, a save sends the
        // current model together with its save type.
        var response = await GetHttpClient().PostAsJsonAsync(requestUrl, request);
        return await ProcessResponse<TResponse>(response, dispatcher);
    }

    private static async Task<TResponse> ProcessResponse<TResponse>(HttpResponseMessage response, IDispatcher dispatcher)
    {
        // The body is deserialized only on a success status. A literal null body would give null,
        // which the null-forgiving operator passes on unchecked.
        if (response.IsSuccessStatusCode)
        {
            return (await response.Content.ReadFromJsonAsync<TResponse>())!;
        }

        // A failed response body is expected to be a RequestExceptionModel. The error action is
        // dispatched before throwing so the UI receives the message, and the throw ends the
        // calling handler, so its completion action is never dispatched.
        var requestException = await response.Content.ReadFromJsonAsync<RequestExceptionModel>();
        dispatcher.Dispatch(new ExceptionOccuredAction(requestException!.ExceptionMessage));
        throw new RequestException(requestException);
    }
}
