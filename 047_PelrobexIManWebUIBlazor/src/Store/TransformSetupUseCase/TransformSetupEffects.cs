/*
 * Fluxor effects for a transform's setup screen: each handler makes one HTTP call through the
 * named "authorizedClient" and answers with a result action keyed by the transform hash. Loading
 * fetches the whole setup with a GET and fills defaults for anything the reply leaves out. Every
 * update handler posts a request and, once the status is a success, dispatches an action that
 * echoes the submitted value rather than anything read from the reply. Failed updates and
 * validations all go to TransformSetupSaveFailureAction with the exception message, while a failed
 * load has its own action. Transform id and comment changes are also pushed to the optional
 * signaler before the success action.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase;

public partial class TransformSetupEffects
{
    private const string GET_SETUP_URL = "integration/transformsetup/getsetup";
    private const string UPDATE_AUDIT_URL = "integration/transformsetup/updateaudit";
    private const string UPDATE_PRIORITY_URL = "integration/transformsetup/updatepriority";
    private const string VALIDATE_TRANSFORM_ID_URL = "integration/transformsetup/validatetransformid";
    private const string UPDATE_TRANSFORM_ID_URL = "integration/transformsetup/updateTransformId";
    private const string UPDATE_COMMENT_URL = "integration/transformsetup/updateComment";

    private readonly IHttpClientFactory _httpClientFactory;
    /// <summary>
    /// Nullable because a signaler may not be supplied; id and comment updates then skip the signal
    /// but still dispatch success.
    /// </summary>
    private readonly ITransformSignaler? _signaler;

    public TransformSetupEffects(IHttpClientFactory httpClientFactory, ITransformSignaler? signaler)
    {
        _httpClientFactory = httpClientFactory;
        _signaler = signaler;
    }

    /// <summary>The design service is called through the proxy with the signed-in session.</summary>
    private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

    [EffectMethod]
    public async Task HandleLoadTransformSetup(LoadTransformSetupAction action, IDispatcher dispatcher)
    {
        try
        {
            var client = CreateClient();
            // The hash is escaped for the query string, and a null hash is sent as an empty value
            // instead of throwing; for example "a b" is sent as a%20b.
            var response = await client.GetFromJsonAsync<TransformSetupModel>(
                $"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");

            // A null body is not treated as an error: Audit, TransformId and Comment stay null,
            // both lists become empty, and Priority and SiblingCount fall back to 1.
            dispatcher.Dispatch(new LoadTransformSetupSuccessAction(
                action.TransformHash,
                response?.Audit,
                response?.ReportGroups ?? [],
                response?.Priority ?? 1,
                response?.SiblingCount ?? 1,
                response?.TransformId,
                response?.Comment,
                response?.AuditCounters ?? []));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new LoadTransformSetupFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task HandleUpdateAudit(UpdateAuditAction action, IDispatcher dispatcher)
    {
        try
        {
            var client = CreateClient();
            var request = new UpdateAuditRequest { TransformHash = action.TransformHash, Audit = action.Audit };

            var response = await client.PostAsJsonAsync(UPDATE_AUDIT_URL, request);
            response.EnsureSuccessStatusCode();

            // The action carries the audit value that was sent, because the response body is never
            // read.
            dispatcher.Dispatch(new AuditUpdatedAction(action.TransformHash, action.Audit));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new TransformSetupSaveFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task HandleUpdatePriority(UpdatePriorityAction action, IDispatcher dispatcher)
    {
        try
        {
            var client = CreateClient();
            var request = new UpdatePriorityRequest
            {
                TransformHash = action.TransformHash,
                Priority = action.Priority
            };

            var response = await client.PostAsJsonAsync(UPDATE_PRIORITY_URL, request);
            // A non-success status throws here, so PriorityUpdatedAction is skipped and the shared
            // save-failure action is dispatched instead.
            response.EnsureSuccessStatusCode();

            dispatcher.Dispatch(new PriorityUpdatedAction(action.TransformHash, action.Priority));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new TransformSetupSaveFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task HandleValidateTransformId(ValidateTransformIdAction action, IDispatcher dispatcher)
    {
        try
        {
            var client = CreateClient();
            var request = new ValidateTransformIdRequest
            {
                TransformHash = action.TransformHash,
                TransformId = action.TransformId
            };

            var response = await client.PostAsJsonAsync(VALIDATE_TRANSFORM_ID_URL, request);
            response.EnsureSuccessStatusCode();

            var result = await response.Content.ReadFromJsonAsync<ValidateTransformIdResult>();

            // A missing or null result body counts as unique, so an empty reply does not reject
            // the chosen id.
            dispatcher.Dispatch(new TransformIdValidatedAction(action.TransformHash, result?.IsUnique ?? true));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new TransformSetupSaveFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task HandleUpdateTransformId(UpdateTransformIdAction action, IDispatcher dispatcher)
    {
        var transformHash = action.TransformHash;
        try
        {
            var client = CreateClient();
            var request = new UpdateTransformIdRequest
            {
                TransformHash = transformHash,
                NewTransformId = action.TransformId
            };

            var response = await client.PostAsJsonAsync(UPDATE_TRANSFORM_ID_URL, request);
            response.EnsureSuccessStatusCode();

            // The signal is sent only after the server accepted the new id and before the state
            // update. If signaling throws, the catch reports a save failure even though the server
            // has already stored the id.
            if (_signaler is not null)
                await _signaler.SignalTransformIdChangedAsync(transformHash, action.TransformId);

            dispatcher.Dispatch(new TransformIdUpdatedAction(transformHash, action.TransformId));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new TransformSetupSaveFailureAction(transformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task HandleUpdateComment(UpdateCommentAction action, IDispatcher dispatcher)
    {
        var transformHash = action.TransformHash;
        try
        {
            var client = CreateClient();
            var request = new UpdateTransformCommentRequest
            {
                TransformHash = transformHash,
                Comment = action.Comment
            };

            var response = await client.PostAsJsonAsync(UPDATE_COMMENT_URL, request);
            response.EnsureSuccessStatusCode();

            // Same order as the id update: persist on the server, then signal, then dispatch.
            if (_signaler is not null)
                await _signaler.SignalTransformCommentChangedAsync(transformHash, action.Comment);

            dispatcher.Dispatch(new CommentUpdatedAction(transformHash, action.Comment));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new TransformSetupSaveFailureAction(transformHash, ex.Message));
        }
    }
}
