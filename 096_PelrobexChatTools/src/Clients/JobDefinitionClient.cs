/*
 * Wraps the JobDefinition web service for the chat tools. Each public method builds a URL from one
 * of the controller roots that the constructor derives once, sends a query string or a body
 * through the shared ApiClient, and returns the typed reply or, for a few calls, the reply
 * re-serialised to a JSON string. Several methods read or save whatever integration the service
 * currently has loaded, so an integration has to be loaded first, for example through
 * LoadIntegrationAsync. ValidateTransformAsync is the one multi-step flow: it joins a data-preview
 * hub group for the loaded integration, starts a preview run over HTTP, then waits for the hub to
 * report the outcome.
 */
using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.JobDefinition.TransactionProvider;
using ApiClient = Pelrobex.InternalServices.Client.ApiClient;
using ReaderSetup = Pelrobex.JobDefinition.Model.ReaderSetup;
using WriterSetup = Pelrobex.JobDefinition.Model.WriterSetup;
using TransformSystemConnector = Pelrobex.JobDefinition.Model.TransformSystemConnector;
using ScriptEvaluator = Pelrobex.JobDefinition.Model.ScriptEvaluator;
using PathValidator = Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// JobDefinition-service client. Add / delete transforms (the diagramming API), connect / remove
/// connections, read and write properties (the per-transform setup controllers), create and save
/// integrations; and, picking up integration-authoring work from the data-mapping agent,
/// align a reader or writer with its connection (updateiocontroller), edit a writer's records,
/// and read and write a writer's record settings.
/// The preview / re-validation call chain uses a data-preview hub connection from the
/// optional hub connection factory.
/// </summary>
public class JobDefinitionClient : IJobDefinitionClient
{
    /// <summary>The time <see cref="ValidateTransformAsync"/> waits for the service-reported
    /// transform result before reporting a timeout.</summary>
    static readonly TimeSpan PREVIEW_TIMEOUT = TimeSpan.FromSeconds(30);

    // --- integration listing / save ---------------------------------------
    const string LIST_INTEGRATIONS_PATH = "/integrationList";
    /// <summary>
    /// These integration routes are appended to the JobDefinition base URL itself, unlike the
    /// diagramming and setup routes, which go to sibling controller roots.
    /// </summary>
    const string ADD_INTEGRATION_PATH = "/addIntegration";
    const string LOAD_INTEGRATION_PATH = "/loadIntegration";
    const string GET_LOADED_INTEGRATION_PATH = "/getLoadedIntegration";
    const string SAVE_INTEGRATION_PATH = "/saveIntegration";
    const string DELETE_INTEGRATION_PATH = "/deleteIntegration";

    /// <summary><c>SaveIntegrationModel.SaveType</c> of 1 — save the integration to the data store.</summary>
    const int SAVE_TYPE_SAVED = 1;

    // --- diagramming ---------------------------------------------------------
    const string ADD_ENTRY_NODE_PATH = "/addentrynode";
    /// <summary>
    /// The diagramming routes are appended to the diagramming root, which the constructor derives
    /// as the API root plus "/diagramming".
    /// </summary>
    const string DELETE_NODES_PATH = "/deletenodes";
    const string CONNECT_NODE_PATH = "/connectnode";
    const string REMOVE_CONNECTION_PATH = "/removeconnection";

    // --- transform setup -----------------------------------------------------
    const string SET_PROPERTIES_PATH = "/setProperties";
    /// <summary>
    /// The preview route is posted by ValidateTransformAsync. Its HTTP reply is discarded, because
    /// the validation result arrives over the hub instead.
    /// </summary>
    const string PREVIEW_PATH = "/preview";
    /// <summary>
    /// Appended to the transformvalidation root, not the transformsetup root, by
    /// RefreshReaderSchemaAsync.
    /// </summary>
    const string REFRESH_READER_SCHEMA_PATH = "/refreshReaderSchema";
    /// <summary>
    /// Posted by NodeExistsAsync, which reads only the IsOK flag from the reply.
    /// </summary>
    const string GET_NODE_INFO_PATH = "/getnodeinfo";

    // --- reader / writer setup -----------------------------------------------
    const string UPDATE_IO_CONTROLLER_PATH = "/updateiocontroller";
    /// <summary>
    /// Ends in an open query parameter, so callers append the escaped transform hash directly. It
    /// is shared by the readersetup, writersetup, flattentransform and transformsetup roots. For
    /// example, hash "a b" on the reader root gives ".../readersetup/getsetup?transformHash=a%20b".
    /// </summary>
    const string GET_SETUP_PATH = "/getsetup?transformHash=";
    const string UPDATE_RECORD_PATH = "/updaterecord";
    /// <summary>
    /// Also ends in an open query parameter. The escaped hash is appended by GetFilterAsync on the
    /// filtertransform root.
    /// </summary>
    const string GET_FILTER_PATH = "/getfilter?transformHash=";
    const string UPDATE_FILTER_PATH = "/updatefilter";
    /// <summary>
    /// Despite its name, this route is used against both the systemconnector root and the
    /// hierarchyfieldmap root. The escaped hash is appended.
    /// </summary>
    const string SYSTEM_CONNECTOR_SETUP_PATH = "/setup?transformHash=";
    const string CHECK_SYNTAX_PATH = "/checkSyntax";
    /// <summary>
    /// Used when no transform or record context is sent, so the check runs on the expression alone.
    /// </summary>
    const string CHECK_SYNTAX_STANDALONE_PATH = "/checkSyntaxStandalone";
    const string VALIDATE_JSON_PATH = "/validatejson";
    const string VALIDATE_XML_PATH = "/validatexml";
    /// <summary>
    /// Chosen by ValidatePathAsync only for XML requests that carry at least one namespace.
    /// </summary>
    const string VALIDATE_XML_NAMESPACED_PATH = "/validatexmlnamespaced";

    // --- hierarchy field map editing -----------------------------------------
    const string VALIDATE_TRANSFORM_ID_PATH = "/validatetransformid";
    /// <summary>
    /// These hierarchy-editing routes are split across roots: the id, audit and priority routes go
    /// to transformsetup, and renamerecord goes to hierarchyfieldmap.
    /// </summary>
    const string UPDATE_TRANSFORM_ID_PATH = "/updateTransformId";
    const string RENAME_RECORD_PATH = "/renamerecord";
    const string UPDATE_AUDIT_PATH = "/updateaudit";
    const string UPDATE_PRIORITY_PATH = "/updatepriority";

    // --- datastore task setups (the investigate surface) --------------------
    /// <summary>The JobDefinition route (appended to the service root) for each task setup-read,
    /// keyed by the transform type the task reports — which is what identifies the task kind.</summary>
    static readonly Dictionary<int, string> TASK_SETUP_PATHS = new()
    {
        [100] = "/emailtask/getemailtask?transformHash=",
        [101] = "/ftptask/getftptask?transformHash=",
        [102] = "/filetask/getfiletask?transformHash=",
        [103] = "/scripttask/getscripttask?transformHash=",
        [104] = "/processtask/getprocesstask?transformHash="
    };

    /// <summary>
    /// The factory is optional. Without it every method works except ValidateTransformAsync, which
    /// throws when it is called.
    /// </summary>
    public JobDefinitionClient(
        Pelrobex.InternalServices.Client.ApiClient apiClient,
        string baseUrl,
        Pelrobex.InternalServices.DataService.Client.IHubConnectionFactory? previewHubConnectionFactory = null)
    {
        // Both arguments are checked before any field is set, so a failed construction leaves no
        // partly built client.
        if (apiClient == null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl)) throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _previewHubConnectionFactory = previewHubConnectionFactory;
        // Trimming the trailing slash lets "/svc/api/jobdefinition/" and "/svc/api/jobdefinition"
        // give the same roots. Without the trim, the last '/' would be the trailing one and the
        // derived API root would wrongly include "jobdefinition".
        _baseUrl = baseUrl.TrimEnd('/');

        // The site serves each service under its own controller root beside the jobdefinition
        // root. Derive the roots from the JobDefinition base URL (its last path segment is the
        // controller name).
        int controllerSeparator = _baseUrl.LastIndexOf('/');
        // This needs a '/' somewhere after the first character. A value with no slash (-1) or
        // whose only slash is at the start (0) is rejected, because no root could be cut off in
        // front of a controller segment.
        if (controllerSeparator <= 0)
            throw new ArgumentException(
                "Base URL must include the controller segment (e.g. /api/jobdefinition).",
                nameof(baseUrl));

        // Everything before the last segment becomes the shared root. For "/svc/api/jobdefinition"
        // the root is "/svc/api", so the diagramming root below is "/svc/api/diagramming".
        _apiRootUrl = _baseUrl[..controllerSeparator];
        _diagrammingBaseUrl = _apiRootUrl + "/diagramming";
        _transformSetupBaseUrl = _apiRootUrl + "/transformsetup";
        _transformValidationBaseUrl = _apiRootUrl + "/transformvalidation";
        _readerSetupBaseUrl = _apiRootUrl + "/readersetup";
        _writerSetupBaseUrl = _apiRootUrl + "/writersetup";
        _transformFieldsBaseUrl = _apiRootUrl + "/transformfields";
        _readerSchemaBaseUrl = _apiRootUrl + "/readerschema";
        _filterTransformBaseUrl = _apiRootUrl + "/filtertransform";
        _fieldMapBaseUrl = _apiRootUrl + "/fieldmap";
        _aggregateTransformBaseUrl = _apiRootUrl + "/aggregatetransform";
        _dbWriterBaseUrl = _apiRootUrl + "/dbwriter";
        _hierarchyFieldMapBaseUrl = _apiRootUrl + "/hierarchyfieldmap";
        _flattenTransformBaseUrl = _apiRootUrl + "/flattentransform";
        _systemConnectorBaseUrl = _apiRootUrl + "/systemconnector";
        _scriptEvaluatorBaseUrl = _apiRootUrl + "/scriptEvaluator";
        _pathValidatorBaseUrl = _apiRootUrl + "/pathvalidator";
        // The map and system-connector editing surface lives on the jobdefinition service under
        // /api/transformmap and /api/transformsystemconnector, not under the controller the
        // jobdefinition base URL points at. Derive those two roots rewriting the tail; keep the
        // same-root derivation when the base URL is not /api/jobdefinition.
        int jobDefinitionSegment = _baseUrl.LastIndexOf("api/jobdefinition", StringComparison.OrdinalIgnoreCase);
        // When the base contains "api/jobdefinition", the match is found case-insensitively and
        // the root is rebuilt from the text in front of it. For example,
        // "/svc/api/jobdefinition/v2" gives "/svc/api/transformmap", not
        // "/svc/api/jobdefinition/transformmap". Otherwise the slice after the last '/' leaves
        // "transformmap", which lands on the shared root.
        _transformMapBaseUrl = jobDefinitionSegment >= 0
            ? _baseUrl[..jobDefinitionSegment] + "api/transformmap"
            : _baseUrl[..controllerSeparator] + "/" + "api/transformmap"[("api/transformmap".LastIndexOf('/') + 1)..];
        // This follows the same two cases as the transform-map root. For "/svc/api/jobdefinition"
        // it gives "/svc/api/transformsystemconnector", and with no "api/jobdefinition" in the
        // base it gives the API root plus "/transformsystemconnector".
        _transformSystemConnectorBaseUrl = jobDefinitionSegment >= 0
            ? _baseUrl[..jobDefinitionSegment] + "api/transformsystemconnector"
            : _baseUrl[..controllerSeparator] + "/"
              + "api/transformsystemconnector"[("api/transformsystemconnector".LastIndexOf('/') + 1)..];
    }

    /// <summary>
    /// All of these fields are fixed by the constructor and never reassigned, so one instance can
    /// serve concurrent calls without changing its own state.
    /// </summary>
    readonly ApiClient _apiClient;
    /// <summary>
    /// When this is null, ValidateTransformAsync throws InvalidOperationException before touching
    /// the service.
    /// </summary>
    readonly IHubConnectionFactory? _previewHubConnectionFactory;
    readonly string _baseUrl;
    readonly string _aggregateTransformBaseUrl;
    readonly string _diagrammingBaseUrl;
    readonly string _transformSetupBaseUrl;
    readonly string _transformValidationBaseUrl;
    /// <summary>
    /// This root and the system-connector root below are not always equal to the API root plus a
    /// suffix; see how the constructor rewrites the "api/jobdefinition" tail.
    /// </summary>
    readonly string _transformMapBaseUrl;
    readonly string _transformSystemConnectorBaseUrl;
    readonly string _readerSetupBaseUrl;
    readonly string _writerSetupBaseUrl;
    readonly string _transformFieldsBaseUrl;
    readonly string _readerSchemaBaseUrl;
    readonly string _filterTransformBaseUrl;
    readonly string _fieldMapBaseUrl;
    readonly string _dbWriterBaseUrl;
    readonly string _hierarchyFieldMapBaseUrl;
    readonly string _flattenTransformBaseUrl;
    readonly string _systemConnectorBaseUrl;
    readonly string _apiRootUrl;
    readonly string _scriptEvaluatorBaseUrl;
    readonly string _pathValidatorBaseUrl;

    // --- integrations ---------------------------------------------------------

    /// <remarks>
    /// Raw projection: the model's shape isn't mirrored, so this deserialises the body to a
    /// generic object and re-serialises it for the chat tool to echo.
    /// </remarks>
    public async Task<string> ListIntegrationsAsync(CancellationToken ct = default)
    {
        // Reading into object keeps the service's JSON shape whatever it is, and the serializer
        // writes it back out unchanged in structure.
        var json = await _apiClient.Get<object>($"{_baseUrl}{LIST_INTEGRATIONS_PATH}")
            .ConfigureAwait(false);
        return JsonSerializer.Serialize(json);
    }

    /// <summary>
    /// Delete an integration from the service. <c>AreYouSure</c> must be
    /// <c>DELETE</c> — the service's confirm-you-really-meant-it gate.
    /// </summary>
    public Task<DeleteIntegrationResult> DeleteIntegrationAsync(
        string integrationId, CancellationToken ct = default)
    {
        // A blank or whitespace-only id is rejected locally, so no request is sent for it.
        if (string.IsNullOrWhiteSpace(integrationId))
            throw new ArgumentException("integrationId must be non-empty.", nameof(integrationId));

        // The id is trimmed before sending, so " abc " deletes "abc". The confirmation word is
        // always filled in here, so callers never supply it.
        var request = new DeleteIntegrationRequest
        {
            IntegrationId = integrationId.Trim(),
            AreYouSure = "DELETE"
        };
        // The service's DeleteIntegrationResult is returned as is. Whether the delete succeeded
        // has to be read from that result, because no local check follows.
        return _apiClient.Post<DeleteIntegrationRequest, DeleteIntegrationResult>(
            $"{_baseUrl}{DELETE_INTEGRATION_PATH}", request);
    }

    /// <summary>
    /// Create a new integration, saved under <paramref name="integrationId"/> (addIntegration).
    /// </summary>
    public async Task<AddIntegrationResult> CreateIntegrationAsync(
        string integrationId, CancellationToken ct = default)
    {
        // Unlike the delete call, the id is sent untrimmed.
        if (string.IsNullOrWhiteSpace(integrationId))
            throw new ArgumentException("integrationId must be non-empty.", nameof(integrationId));

        // Version and DataHubId are fixed literals here, and LoadIntegrationAsync sends the same
        // pair.
        var body = new { IntegrationId = integrationId, Version = 1, DataHubId = 2 };
        return await _apiClient.Post<object, AddIntegrationResult>($"{_baseUrl}{ADD_INTEGRATION_PATH}", body)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Load an integration into the service's session without changing anything
    /// (loadIntegration) — the state <see cref="GetLoadedIntegrationAsync"/> reports.
    /// </summary>
    public async Task<LoadIntegrationResult> LoadIntegrationAsync(
        string integrationId, CancellationToken ct = default)
    {
        // Blank ids are rejected before the post, the same as in CreateIntegrationAsync.
        if (string.IsNullOrWhiteSpace(integrationId))
            throw new ArgumentException("integrationId must be non-empty.", nameof(integrationId));

        // The body has the same shape and fixed Version and DataHubId values as the create call.
        // Only the route differs.
        var body = new { IntegrationId = integrationId, Version = 1, DataHubId = 2 };
        return await _apiClient.Post<object, LoadIntegrationResult>($"{_baseUrl}{LOAD_INTEGRATION_PATH}", body)
            .ConfigureAwait(false);
    }

    /// <summary>Read the loaded integration model without saving it — the bare getLoadedIntegration.</summary>
    public Task<JobDefinitionModel> GetLoadedIntegrationAsync(CancellationToken ct = default)
        => _apiClient.Get<JobDefinitionModel>($"{_baseUrl}{GET_LOADED_INTEGRATION_PATH}");

    /// <summary>
    /// Save the integration the service has loaded: read its model, then post it back to
    /// saveIntegration (SaveType 1 = save the integration to the data store).
    /// </summary>
    public async Task<SaveLoadedIntegrationOutcome> SaveLoadedIntegrationAsync(CancellationToken ct = default)
    {
        // The model is fetched fresh on every call, so this method owns the instance it mutates
        // below.
        var model = await GetLoadedIntegrationAsync(ct).ConfigureAwait(false);
        // A null model, or one without an id, means nothing is loaded. The method then returns a
        // null id with a false flag and posts nothing.
        if (string.IsNullOrEmpty(model?.IntegrationId))
        {
            // Callers tell "nothing loaded" apart from "save rejected" by the null id in the
            // outcome.
            return new SaveLoadedIntegrationOutcome(null, false);
        }

        // Post the model without its diagram model.
        model.DiagramModel = null;

        // The body wraps the model with SaveType 1. The diagram model was nulled just before, so
        // only the integration model itself is posted.
        var body = new { Model = model, SaveType = SAVE_TYPE_SAVED };
        var response = await _apiClient.Post<object, SaveIntegrationResult>($"{_baseUrl}{SAVE_INTEGRATION_PATH}", body);
        // A null reply or a reply with Success not true both report false, while the id is still
        // returned so the caller knows what was attempted.
        return new SaveLoadedIntegrationOutcome(model.IntegrationId, response?.Success == true);
    }

    /// <summary>
    /// Re-read the loaded integration, let <paramref name="apply"/> change only the named parts,
    /// then save the whole back: fetch the service's current model, change it, send it back to
    /// saveIntegration — never building a fresh model from a request object.
    /// </summary>
    public async Task<SaveLoadedIntegrationOutcome> UpdateLoadedIntegrationAsync(
        Action<JobDefinitionModel> apply, CancellationToken ct = default)
    {
        // The same fetch-check-post sequence as SaveLoadedIntegrationAsync, with the caller's edit
        // in between.
        var model = await GetLoadedIntegrationAsync(ct).ConfigureAwait(false);
        // When nothing is loaded, apply is never invoked, so callers cannot rely on their callback
        // having run.
        if (string.IsNullOrEmpty(model?.IntegrationId))
        {
            return new SaveLoadedIntegrationOutcome(null, false);
        }

        // The callback runs before the diagram model is cleared, so any edit it makes to
        // DiagramModel is dropped from the post. If it throws, the exception propagates and
        // nothing is saved.
        apply(model);

        // Post the model without its diagram model.
        model.DiagramModel = null;

        // The edited model is posted whole with SaveType 1, which replaces the service's copy
        // rather than sending a partial change.
        var body = new { Model = model, SaveType = SAVE_TYPE_SAVED };
        var response = await _apiClient.Post<object, SaveIntegrationResult>($"{_baseUrl}{SAVE_INTEGRATION_PATH}", body);
        return new SaveLoadedIntegrationOutcome(model.IntegrationId, response?.Success == true);
    }

    // --- diagramming -----------------------------------------------------------

    /// <remarks>
    /// Raw projection: the producer's shape isn't mirrored, so the body is deserialised to a
    /// generic object and re-serialised for the chat tool to echo.
    /// </remarks>
    public async Task<string> AddTransformAsync(
        int transformType, int subType, string? connectorAssembly, int x, int y,
        string parentNodeHash, CancellationToken ct = default)
    {
        // The service places the new node at X,Y under the given parent. A null connector assembly
        // name is sent as is.
        var body = new
        {
            ParentNodeHash = parentNodeHash,
            TransformType = transformType,
            SubType = subType,
            ConnectorAssemblyName = connectorAssembly,
            X = x,
            Y = y
        };
        // The reply shape is not modelled, so it is read as object and re-serialised for the tool
        // to echo.
        var json = await _apiClient.Post<object, object>($"{_diagrammingBaseUrl}{ADD_ENTRY_NODE_PATH}", body)
            .ConfigureAwait(false);
        return JsonSerializer.Serialize(json);
    }

    /// <summary>
    /// The whole list goes in one request, so the service decides whether a partial failure affects
    /// the other hashes.
    /// </summary>
    public Task<GenericResult> DeleteNodesAsync(IReadOnlyList<string> nodeHashes, CancellationToken ct = default)
    {
        var body = new { NodeHashes = nodeHashes };
        return _apiClient.Post<object, GenericResult>($"{_diagrammingBaseUrl}{DELETE_NODES_PATH}", body);
    }

    public Task<ConnectNodesResponse> ConnectNodeAsync(
        string parentNodeHash, string childNodeHash, bool confirmFieldChanges, CancellationToken ct = default)
    {
        // ConnectOnly + ForceClear together are the data-mapping agent's confirmed flow.
        var body = new { ParentNodeHash = parentNodeHash, ChildNodeHash = childNodeHash, ConnectOnly = confirmFieldChanges, ForceClear = confirmFieldChanges };
        return _apiClient.Post<object, ConnectNodesResponse>($"{_diagrammingBaseUrl}{CONNECT_NODE_PATH}", body);
    }

    /// <summary>
    /// Only the one node hash is sent, so the service determines which connection of that node is
    /// removed.
    /// </summary>
    public Task<DisconnectNodesResponse> RemoveConnectionAsync(string nodeHash, CancellationToken ct = default)
    {
        var body = new { NodeHash = nodeHash };
        return _apiClient.Post<object, DisconnectNodesResponse>($"{_diagrammingBaseUrl}{REMOVE_CONNECTION_PATH}", body);
    }

    /// <summary>True when a node with <paramref name="nodeHash"/> exists in the loaded integration.</summary>
    public async Task<bool> NodeExistsAsync(string nodeHash, CancellationToken ct = default)
    {
        // A blank hash answers false locally, without a round trip.
        if (string.IsNullOrWhiteSpace(nodeHash)) return false;
        var body = new { NodeHash = nodeHash };
        var response = await _apiClient.Post<object, NodeInfoResponse>($"{_diagrammingBaseUrl}{GET_NODE_INFO_PATH}", body)
            .ConfigureAwait(false);
        // A null reply or IsOK false both count as absent, so service errors that still return a
        // body read as "not found".
        return response?.IsOK == true;
    }

    /// <remarks>
    /// Raw projection: the producer's shape isn't mirrored, so the body is deserialised to a
    /// generic object and re-serialised for the chat tool to echo.
    /// </remarks>
    public async Task<string> SetPropertiesAsync(
        string nodeHash, string target, Dictionary<string, string> properties, CancellationToken ct = default)
    {
        // The target and property map are forwarded untouched, and no key or value checks are made
        // here.
        var body = new { NodeHash = nodeHash, Target = target, Properties = properties };
        var json = await _apiClient.Post<object, object>($"{_transformSetupBaseUrl}{SET_PROPERTIES_PATH}", body)
            .ConfigureAwait(false);
        return JsonSerializer.Serialize(json);
    }

    // --- reader / writer setup ------------------------------------------------

    public Task<ReaderSetup.ReaderSetupDto?> GetReaderSetupAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<ReaderSetup.ReaderSetupDto>(
            $"{_readerSetupBaseUrl}{GET_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The flatten setup uses the shared getsetup route on the flattentransform root.
    /// </summary>
    public Task<FlattenSetupDto?> GetFlattenSetupAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<FlattenSetupDto>(
            $"{_flattenTransformBaseUrl}{GET_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The transform type picks the route. Callers can get the type from GetTransformTypeAsync
    /// first.
    /// </summary>
    public Task<JsonElement> GetTaskSetupAsync(int transformType, string transformHash, CancellationToken ct = default)
    {
        // Only the five keyed types are tasks. Any other value, for example 5, throws
        // ArgumentException before a request is made.
        if (!TASK_SETUP_PATHS.TryGetValue(transformType, out var route))
            throw new ArgumentException($"Transform type {transformType} is not a task.", nameof(transformType));

        // The route is appended to the API root, not to a controller root. For example, type 102
        // with hash "h1" gives ".../api/filetask/getfiletask?transformHash=h1". The reply stays a
        // raw JsonElement because each task kind has its own shape.
        return _apiClient.Get<JsonElement>($"{_apiRootUrl}{route}{Uri.EscapeDataString(transformHash)}");
    }

    /// <summary>
    /// This is the same setup route string that GetHierarchySetupAsync uses, here sent to the
    /// systemconnector root.
    /// </summary>
    public Task<SystemConnectorSetupDto?> GetSystemConnectorSetupAsync(
        string transformHash, CancellationToken ct = default)
        => _apiClient.Get<SystemConnectorSetupDto>(
            $"{_systemConnectorBaseUrl}{SYSTEM_CONNECTOR_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The reader and writer variants differ only in the setup root they pass to the shared helper.
    /// </summary>
    public Task UpdateReaderIOControllerAsync(
        string transformHash, int controllerType, Dictionary<string, string> properties, CancellationToken ct = default)
        => UpdateIOControllerAsync(_readerSetupBaseUrl, transformHash, controllerType, properties);

    public Task UpdateWriterIOControllerAsync(
        string transformHash, int controllerType, Dictionary<string, string> properties, CancellationToken ct = default)
        => UpdateIOControllerAsync(_writerSetupBaseUrl, transformHash, controllerType, properties);

    /// <summary>
    /// The reply is read as object and then ignored, so callers learn of a failure only through
    /// exceptions the ApiClient raises.
    /// </summary>
    async Task UpdateIOControllerAsync(
        string setupBaseUrl, string transformHash, int controllerType, Dictionary<string, string> properties)
    {
        var body = new { TransformHash = transformHash, ControllerType = controllerType, Properties = properties };
        await _apiClient.Post<object, object>($"{setupBaseUrl}{UPDATE_IO_CONTROLLER_PATH}", body).ConfigureAwait(false);
    }

    /// <summary>
    /// The IOController of a reader or writer setup response. The key is named differently per
    /// response: reader setup gives "iOController" (capital O), writer setup gives "ioController".
    /// </summary>
    public async Task<WriterSetup.IOControllerDto?> GetIOControllerAsync(
        bool isWriter, string transformHash, CancellationToken ct = default)
    {
        // The flag only picks the root. The route and the projection are the same for readers and
        // writers.
        var baseUrl = isWriter ? _writerSetupBaseUrl : _readerSetupBaseUrl;
        var setup = await _apiClient.Get<SetupIOControllerProjection>(
            $"{baseUrl}{GET_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");
        // Reading into the one-property projection ignores the rest of the setup body. A null
        // reply or missing controller gives null.
        return setup?.IOController;
    }

    /// <summary>
    /// This reads the full writer setup, as opposed to GetIOControllerAsync, which keeps only its
    /// controller.
    /// </summary>
    public Task<WriterSetup.WriterSetupDto?> GetWriterSetupAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<WriterSetup.WriterSetupDto>(
            $"{_writerSetupBaseUrl}{GET_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The service returns the updated writer setup, so callers need no separate re-read after
    /// editing a record.
    /// </summary>
    public Task<WriterSetup.WriterSetupDto> UpdateWriterRecordAsync(
        string transformHash, string recordHash, Dictionary<string, string> attributes, CancellationToken ct = default)
    {
        var body = new { TransformHash = transformHash, RecordHash = recordHash, Attributes = attributes };
        return _apiClient.Post<object, WriterSetup.WriterSetupDto>($"{_writerSetupBaseUrl}{UPDATE_RECORD_PATH}", body);
    }

    /// <summary>
    /// Acting transform's field definitions (transformfields).
    /// </summary>
    public async Task<TransformFieldsDto?> GetTransformFieldsAsync(
        string transformHash, CancellationToken ct = default) =>
        await _apiClient.Get<TransformFieldsDto>(
            $"{_transformFieldsBaseUrl}/get?transformHash={Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// This is a read-only detection on the readerschema root. Applying it is a separate call.
    /// </summary>
    public async Task<ReaderSchemaDto?> DetectReaderSchemaAsync(string transformHash, CancellationToken ct = default) =>
        await _apiClient.Get<ReaderSchemaDto>(
            $"{_readerSchemaBaseUrl}/detect?transformHash={Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// This is the single-pivot path. It always overwrites existing definitions and never forces.
    /// </summary>
    public async Task<ApplyReaderSchemaResponse?> ApplyReaderSchemaAsync(
        string transformHash, string? definitionToken, List<string> acceptedFingerprints,
        CancellationToken ct = default)
    {
        // OverwriteExisting and Force are fixed here. The override variant below sends Force and
        // DryRun from the caller instead and sends no OverwriteExisting at all.
        var body = new
        {
            TransformHash = transformHash,
            DefinitionToken = definitionToken,
            AcceptedFingerprints = acceptedFingerprints,
            OverwriteExisting = true,
            Force = false
        };
        return await _apiClient.Post<object, ApplyReaderSchemaResponse>(
            $"{_readerSchemaBaseUrl}/apply", body);
    }

    /// <summary>
    /// Variant with proposed-schema shape coercion: the group-mode reconcile path passes
    /// per-accepted-pivot ShapeOverrides sourced from the caller's edited proposed_schema JSON,
    /// letting a multi-table reader resolve shape conflicts.
    /// The single-pivot tool path uses <see cref="ApplyReaderSchemaAsync"/> above.
    /// </summary>
    public Task<ApplyReaderSchemaResponse?> ApplyReaderSchemaWithOverridesAsync(
        string transformHash, string? definitionToken, List<string> acceptedFingerprints,
        List<ReaderSchemaShapeOverrideDto> shapeOverrides, bool force, bool dryRun,
        CancellationToken ct = default)
    {
        // Null lists become empty lists, so the service always receives arrays. Each override is
        // narrowed to MatchKey and PivotCount, and any other members of the DTO are not sent.
        var body = new
        {
            TransformHash = transformHash,
            DefinitionToken = definitionToken,
            AcceptedFingerprints = acceptedFingerprints ?? new List<string>(),
            Force = force,
            DryRun = dryRun,
            ShapeOverrides = (shapeOverrides ?? new List<ReaderSchemaShapeOverrideDto>())
                .Select(o => new { MatchKey = o.MatchKey, PivotCount = o.PivotCount })
                .ToList()
        };
        return _apiClient.Post<object, ApplyReaderSchemaResponse>(
            $"{_readerSchemaBaseUrl}/apply", body);
    }

    /// <summary>
    /// The type is found in the loaded integration's diagram, so it returns null when nothing is
    /// loaded or the hash is not found.
    /// </summary>
    public async Task<int?> GetTransformTypeAsync(string transformHash, CancellationToken ct = default)
    {
        // The loaded integration carries each transform's type: entry transforms nest their
        // downstream set under Children.
        var integration = await GetLoadedIntegrationAsync(ct).ConfigureAwait(false);
        return FindTransformType(integration?.DiagramModel?.Model?.EntryTfms, transformHash);
    }

    /// <summary>
    /// This is a depth-first search in pre-order: each transform is compared before its children,
    /// and the first match anywhere in the tree wins.
    /// </summary>
    static int? FindTransformType(IEnumerable<Transform>? transforms, string transformHash)
    {
        // A null set of transforms or children counts as empty, which also ends the recursion at
        // leaves.
        foreach (var transform in transforms ?? Enumerable.Empty<Transform>())
        {
            // The hash comparison is ordinal, so case must match exactly. For example, entry A
            // with children B and C, searching for C: A fails, then B and B's null children, then
            // C matches and returns its type.
            if (string.Equals(transform.HashCode, transformHash, StringComparison.Ordinal))
                return (int)transform.TransformType;

            // A null from a subtree means the search goes on to the next sibling, while a match
            // returns straight up the recursion.
            var nested = FindTransformType(transform.Children, transformHash);
            if (nested != null) return nested;
        }

        return null;
    }

    /// <summary>
    /// Tables are listed per writer transform. The column call below needs one of these table
    /// names.
    /// </summary>
    public Task<WriterSetup.DbWriterTablesResponse?> GetDbWriterTablesAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<WriterSetup.DbWriterTablesResponse>(
            $"{_dbWriterBaseUrl}/tables?transformHash={Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// Both the hash and the table name are escaped, so a table name with spaces or '&amp;' stays
    /// one query value.
    /// </summary>
    public Task<WriterSetup.DbWriterColumnsResponse?> GetDbWriterColumnsAsync(
        string transformHash, string table, CancellationToken ct = default)
        => _apiClient.Get<WriterSetup.DbWriterColumnsResponse>(
            $"{_dbWriterBaseUrl}/columns?transformHash={Uri.EscapeDataString(transformHash)}&table={Uri.EscapeDataString(table)}");

    /// <summary>
    /// The reset is posted with only the transform hash, and the service's GenericResult is
    /// returned unchanged.
    /// </summary>
    public Task<GenericResult> ResetDbWriterPresenterAsync(string transformHash, CancellationToken ct = default)
    {
        var body = new { TransformHash = transformHash };
        return _apiClient.Post<object, GenericResult>($"{_dbWriterBaseUrl}/reset", body);
    }

    // --- hierarchy field map ---------------------------------------------------

    public Task<HierarchySetupDto?> GetHierarchySetupAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<HierarchySetupDto>(
            $"{_hierarchyFieldMapBaseUrl}{SYSTEM_CONNECTOR_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// This reads the aggregate definition that the calc-record edits below change.
    /// </summary>
    public Task<AggregateDefinitionDto?> GetAggregateAsync(
        string transformHash, CancellationToken ct = default) =>
        _apiClient.Get<AggregateDefinitionDto>(
            $"{_aggregateTransformBaseUrl}/get?transformHash={Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// Description and condition may be null and are sent as null. The record hash names the record
    /// that the new calc record is added to.
    /// </summary>
    public Task<AggregateUpdateResponse> CreateAggregateCalcRecordAsync(
        string transformHash, string recordHash, string? description, string? condition,
        CancellationToken ct = default) =>
        _apiClient.Post<object, AggregateUpdateResponse>(
            $"{_aggregateTransformBaseUrl}/createcalcrecord",
            new { TransformHash = transformHash, RecordHash = recordHash, Description = description, Condition = condition });

    /// <summary>
    /// Fields are sent as the complete list for the calc record, identified by calcRecordId within
    /// the record.
    /// </summary>
    public Task<AggregateUpdateResponse> UpdateAggregateCalcRecordAsync(
        string transformHash, string recordHash, string calcRecordId, string? description, string? condition,
        List<FieldMapFieldDto> fields, CancellationToken ct = default) =>
        _apiClient.Post<object, AggregateUpdateResponse>(
            $"{_aggregateTransformBaseUrl}/updatecalcrecord",
            new
            {
                TransformHash = transformHash,
                RecordHash = recordHash,
                CalcRecordId = calcRecordId,
                Description = description,
                Condition = condition,
                Fields = fields
            });

    /// <summary>
    /// Only the three identifiers are sent. The returned AggregateUpdateResponse carries the
    /// service's outcome.
    /// </summary>
    public Task<AggregateUpdateResponse> DeleteAggregateCalcRecordAsync(
        string transformHash, string recordHash, string calcRecordId, CancellationToken ct = default) =>
        _apiClient.Post<object, AggregateUpdateResponse>(
            $"{_aggregateTransformBaseUrl}/deletecalcrecord",
            new { TransformHash = transformHash, RecordHash = recordHash, CalcRecordId = calcRecordId });

    /// <summary>
    /// The flag is sent as given for the record. This client applies no default.
    /// </summary>
    public Task<AggregateUpdateResponse> SetAggregateDeleteDetailsAsync(
        string transformHash, string recordHash, bool deleteChildRecords, CancellationToken ct = default) =>
        _apiClient.Post<object, AggregateUpdateResponse>(
            $"{_aggregateTransformBaseUrl}/setdeletedetails",
            new { TransformHash = transformHash, RecordHash = recordHash, DeleteChildRecords = deleteChildRecords });

    /// <summary>Move the transform's copy-children root.</summary>
    public Task<HierarchySetupDto?> UpdateHierarchySetupAsync(
        string transformHash, string hierarchyFromRecordId, string copyChildrenToRecordId,
        CancellationToken ct = default)
        => _apiClient.Post<object, HierarchySetupDto>(
            $"{_hierarchyFieldMapBaseUrl}/updatesetup",
            new { TransformHash = transformHash, HierarchyFromRecordId = hierarchyFromRecordId, CopyChildrenToRecordId = copyChildrenToRecordId });

    /// <summary>Add a record under an existing parent.</summary>
    public Task<HierarchySetupDto?> AddHierarchyRecordAsync(
        string transformHash, string recordId, string parentRecordId, CancellationToken ct = default)
        => _apiClient.Post<object, HierarchySetupDto>(
            $"{_hierarchyFieldMapBaseUrl}/addrecord",
            new { TransformHash = transformHash, RecordId = recordId, ParentRecordId = parentRecordId });

    /// <summary>Re-parent a record under a new parent.</summary>
    public Task<HierarchySetupDto?> ReparentHierarchyRecordAsync(
        string transformHash, string recordId, string newParentRecordId, CancellationToken ct = default)
        => _apiClient.Post<object, HierarchySetupDto>(
            $"{_hierarchyFieldMapBaseUrl}/reparent",
            new { TransformHash = transformHash, RecordId = recordId, NewParentRecordId = newParentRecordId });

    // --- fieldmap editing --------------------------------------------------

    public Task<FieldMapDto?> GetFieldMapAsync(string transformHash, CancellationToken ct = default) =>
        _apiClient.Get<FieldMapDto>(
            $"{_fieldMapBaseUrl}/get?transformHash={Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The definition token goes back with the edited records, and the service's
    /// UpdateFieldMapResponse carries its answer.
    /// </summary>
    public Task<UpdateFieldMapResponse?> UpdateFieldMapAsync(string transformHash, string definitionToken,
        List<FieldMapRecordDto> records, CancellationToken ct = default)
    {
        var body = new { TransformHash = transformHash, DefinitionToken = definitionToken, Records = records };
        return _apiClient.Post<object, UpdateFieldMapResponse>($"{_fieldMapBaseUrl}/update", body);
    }

    // --- filters ---------------------------------------------------------------

    public Task<FilterDefinitionDto?> GetFilterAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<FilterDefinitionDto>(
            $"{_filterTransformBaseUrl}{GET_FILTER_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The whole filter DTO is posted. Callers usually start from GetFilterAsync and change it,
    /// rather than build one from scratch.
    /// </summary>
    public Task<UpdateTransformResult> UpdateFilterAsync(
        string transformHash, FilterDefinitionDto filter, CancellationToken ct = default)
    {
        var body = new { TransformHash = transformHash, Filter = filter };
        return _apiClient.Post<object, UpdateTransformResult>($"{_filterTransformBaseUrl}{UPDATE_FILTER_PATH}", body);
    }

    // --- flatten transform ----------------------------------------------------

    public Task<UpdateTransformResult> ChangeFlattenToAsync(
        string transformHash, string flattenToRecordId, CancellationToken ct = default)
    {
        // The flatten target is changed by record id. The current setup can be read with
        // GetFlattenSetupAsync.
        var body = new { TransformHash = transformHash, FlattenToRecordId = flattenToRecordId };
        return _apiClient.Post<object, UpdateTransformResult>(
            $"{_flattenTransformBaseUrl}/changeflattento", body);
    }

    // --- transform validation -------------------------------------------------

    public async Task<ValidateTransformResult> ValidateTransformAsync(
        string transformHash, CancellationToken ct = default)
    {
        // This check comes first, so a client built without a hub factory fails fast with no
        // service calls.
        if (_previewHubConnectionFactory is null)
            throw new InvalidOperationException(
                $"{nameof(ValidateTransformAsync)} needs the Data Preview Service hub, which this client was not given.");

        // The loaded integration's id names the hub group to join. Without a loaded integration,
        // NoResult comes back before any hub connection is made.
        var loaded = await GetLoadedIntegrationAsync(ct).ConfigureAwait(false);
        if (string.IsNullOrEmpty(loaded?.IntegrationId))
            return new ValidateTransformResult
            {
                TransformHash = transformHash,
                Status = ValidateTransformStatus.NoResult,
                Error = "No integration is currently loaded."
            };

        // The collector is keyed to the integration and transform, and the forwarder passes the
        // hub callbacks for this transform into it. WaitForResult later reads from this collector.
        var collector = new ValidationResultCollector(loaded.IntegrationId, transformHash);
        var forwarder = new PreviewStreamForwarder(collector, transformHash);
        // A connection is taken from the factory for this call, and the await-using line that
        // follows disposes of it when the method returns.
        var connection = _previewHubConnectionFactory.Get();
        await using var registration = connection.ConfigureAwait(false);

        // Handlers are registered before the connection starts and the group is joined, so no
        // status, data, trace or audit message sent after the join arrives without a handler.
        connection.On<TransformStatus>("ReceiveTransformStatusFromSignalR", forwarder.OnStatus);
        connection.On<DataServiceResult>("ReceiveDataFromSignalR", forwarder.OnData);
        connection.On<TraceEvent[]>("ReceiveTrace", forwarder.OnTrace);
        connection.On<AuditEventArgs[]>("ReceiveAudit", forwarder.OnAudit);

        // StartAsync leaves the connection unjoined; JoinJob is the handshake the hub requires.
        try
        {
            // The start and the join are both inside the try. A failure in either becomes a
            // ConnectionFailed result carrying the exception message, and no preview is started.
            await connection.StartAsync(ct).ConfigureAwait(false);
            await connection.InvokeAsync("JoinJob", loaded.IntegrationId, ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            return new ValidateTransformResult
            {
                TransformHash = transformHash,
                Status = ValidateTransformStatus.ConnectionFailed,
                Error = ex.Message
            };
        }

        // Time the preview call only, after the hub connection is set up.
        var durationStopwatch = Stopwatch.StartNew();

        // The POST only starts the run. Its reply is not inspected, and an exception from it
        // propagates rather than becoming a result.
        var previewRequest = new PreviewRunRequest { TransformHash = transformHash, Run = true };
        await _apiClient
            .Post<PreviewRunRequest, PreviewRunResult>(
                $"{_transformSetupBaseUrl}{PREVIEW_PATH}", previewRequest)
            .ConfigureAwait(false);

        // This waits up to 30 seconds, or until ct is cancelled, for the collector to produce the
        // result gathered from the hub messages.
        var result = await collector.WaitForResult(PREVIEW_TIMEOUT, ct).ConfigureAwait(false);
        // The elapsed time is set after the wait, so it covers the preview POST plus the wait for
        // the result, and leaves out the hub start and join.
        result.DurationMs = durationStopwatch.ElapsedMilliseconds;
        return result;
    }

    /// <summary>
    /// Refresh the reader's schema. Raw read (shape isn't mirrored; surfaced to the agent as-is
    /// for the operator's review).
    /// </summary>
    public async Task<string> RefreshReaderSchemaAsync(string transformHash, CancellationToken ct = default)
    {
        // Only the transform hash is sent, and the reply is echoed raw like the other untyped
        // calls.
        var body = new { TransformHash = transformHash };
        // This capability lives on transformvalidation, not transformsetup.
        var url = $"{_transformValidationBaseUrl}{REFRESH_READER_SCHEMA_PATH}";
        // The reply is read as object and re-serialised, so whatever the service returns is passed
        // on to the agent as JSON text.
        var json = await _apiClient.Post<object, object>(url, body).ConfigureAwait(false);
        return JsonSerializer.Serialize(json);
    }

    // --- fieldmap / systemconnector editing ---------------------

    public async Task<TransformEditResult> SaveFieldExpressionAsync(
        string transformHash, string recordId, string fieldId, bool enableScript, string fieldExpression,
        CancellationToken ct = default)
    {
        // This targets the transformmap root derived in the constructor, not the API root plus
        // "/fieldmap" that the field-map reads use.
        var body = new { TransformHash = transformHash, RecordId = recordId, FieldId = fieldId, EnableScript = enableScript, FieldExpression = fieldExpression };
        return await _apiClient.Post<object, TransformEditResult>(
            $"{_transformMapBaseUrl}/saveFieldExpression", body);
    }

    /// <summary>
    /// The new field's id, type and optional script expression go in one call. The reply is
    /// TransformEditResult, the same type as the expression save.
    /// </summary>
    public async Task<TransformEditResult> AddFieldAsync(
        string transformHash, string recordId, string newFieldId, int fieldType, bool enableScript, string fieldExpression,
        CancellationToken ct = default)
    {
        var body = new
        {
            TransformHash = transformHash, RecordId = recordId, NewFieldId = newFieldId,
            FieldType = fieldType, EnableScript = enableScript, FieldExpression = fieldExpression
        };
        return await _apiClient.Post<object, TransformEditResult>(
            $"{_transformMapBaseUrl}/addField", body);
    }

    /// <summary>
    /// A null record hash is sent as null, leaving the choice of record to the service. The
    /// destructive-confirmation flag is forwarded as given.
    /// </summary>
    public async Task<TransformSystemConnector.AssignViewResult?> AssignViewAsync(
        string transformHash, string viewId, bool confirmDestructive, string? recordHash = null,
        CancellationToken ct = default)
    {
        // The agent passes the selected record's hash, never a hardcode.
        var body = new { TransformHash = transformHash, ViewId = viewId, ConfirmDestructive = confirmDestructive, RecordHash = recordHash };
        var url = $"{_transformSystemConnectorBaseUrl}/assignView";
        return await _apiClient.Post<object, TransformSystemConnector.AssignViewResult>(url, body);
    }

    /// <summary>
    /// Mappings are sent as a complete list along with the record hash and confirmation flag, to
    /// the transformsystemconnector root.
    /// </summary>
    public async Task<TransformSystemConnector.SaveFieldMappingsResult?> SaveFieldMappingsAsync(
        string transformHash, List<TransformSystemConnector.FieldMapping> mappings, bool confirmDestructive,
        string? recordHash = null, CancellationToken ct = default)
    {
        // The agent passes the selected record's hash, never a hardcode.
        var body = new { TransformHash = transformHash, Mappings = mappings, ConfirmDestructive = confirmDestructive, RecordHash = recordHash };
        var url = $"{_transformSystemConnectorBaseUrl}/saveFieldMappings";
        return await _apiClient.Post<object, TransformSystemConnector.SaveFieldMappingsResult>(url, body);
    }

    /// <summary>
    /// Only the transform hash is sent, and records are initialised for that system-connector
    /// transform on the service.
    /// </summary>
    public async Task<TransformSystemConnector.InitialiseRecordsResult?> InitialiseConnectorRecordsAsync(
        string transformHash, CancellationToken ct = default)
    {
        var body = new { TransformHash = transformHash };
        var url = $"{_transformSystemConnectorBaseUrl}/initialiseRecords";
        return await _apiClient.Post<object, TransformSystemConnector.InitialiseRecordsResult>(url, body);
    }

    // --- script / path validators ------------------------------

    public Task<ScriptEvaluator.ScriptResult?> CheckSyntaxAsync(
        string transformHash, string? recordId, string expression, CancellationToken ct = default)
    {
        // The record id may be null. The expression is sent as FunctionCode so it is checked in
        // this transform's context.
        var body = new ScriptEvaluator.CheckSyntaxRequest { TransformHash = transformHash, RecordId = recordId, FunctionCode = expression };
        return _apiClient.Post<ScriptEvaluator.CheckSyntaxRequest, ScriptEvaluator.ScriptResult>(
            $"{_scriptEvaluatorBaseUrl}{CHECK_SYNTAX_PATH}", body);
    }

    public Task<ScriptEvaluator.ScriptResult?> CheckSyntaxStandaloneAsync(
        string expression, CancellationToken ct = default)
    {
        // No transform hash or record id is set, so the standalone route checks the expression
        // without transform context.
        var body = new ScriptEvaluator.CheckSyntaxRequest { FunctionCode = expression };
        return _apiClient.Post<ScriptEvaluator.CheckSyntaxRequest, ScriptEvaluator.ScriptResult>(
            $"{_scriptEvaluatorBaseUrl}{CHECK_SYNTAX_STANDALONE_PATH}", body);
    }

    public Task<PathValidator.ValidationResult?> ValidatePathAsync(
        PathValidator.PathValidationSyntax syntax, PathValidator.ValidatePathRequest request,
        CancellationToken ct = default)
    {
        // JSON syntax always picks validatejson. Otherwise a non-empty Namespaces array picks the
        // namespaced route, and a null or empty array picks plain validatexml. For example, XML
        // syntax with zero namespaces goes to "/validatexml".
        var path = syntax == PathValidator.PathValidationSyntax.JSON ? VALIDATE_JSON_PATH
            : request.Namespaces != null && request.Namespaces.Length > 0 ? VALIDATE_XML_NAMESPACED_PATH
            : VALIDATE_XML_PATH;
        return _apiClient.Post<PathValidator.ValidatePathRequest, PathValidator.ValidationResult>(
            $"{_pathValidatorBaseUrl}{path}", request);
    }

    // --- hierarchy field map editing ---------------------------

    public Task<ValidateTransformIdResult?> ValidateTransformIdAsync(
        string transformHash, string transformId, CancellationToken ct = default)
    {
        // Read-only duplicate check of the canonical id.
        var body = new ValidateTransformIdRequest { TransformHash = transformHash, TransformId = transformId };
        // This only checks the id through transformsetup. Applying it is the separate
        // UpdateTransformIdAsync call.
        return _apiClient.Post<ValidateTransformIdRequest, ValidateTransformIdResult>(
            $"{_transformSetupBaseUrl}{VALIDATE_TRANSFORM_ID_PATH}", body);
    }

    /// <summary>
    /// Per-transform setup read (transformsetup/getsetup): the transform's current canonical id
    /// and setup status.
    /// </summary>
    public Task<TransformSetupModel?> GetTransformSetupAsync(string transformHash, CancellationToken ct = default)
        => _apiClient.Get<TransformSetupModel>($"{_transformSetupBaseUrl}{GET_SETUP_PATH}{Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// The priority is sent as given, with no range check on this side.
    /// </summary>
    public Task<UpdateTransformResult> UpdateTransformPriorityAsync(
        string transformHash, int priority, CancellationToken ct = default)
    {
        var body = new UpdatePriorityRequest { TransformHash = transformHash, Priority = priority };
        return _apiClient.Post<UpdatePriorityRequest, UpdateTransformResult>(
            $"{_transformSetupBaseUrl}{UPDATE_PRIORITY_PATH}", body);
    }

    /// <summary>
    /// The whole audit DTO is posted with the transform hash.
    /// </summary>
    public Task<UpdateTransformResult> UpdateTransformAuditAsync(
        string transformHash, AuditDefinitionDto audit, CancellationToken ct = default)
    {
        var body = new UpdateAuditRequest { TransformHash = transformHash, Audit = audit };
        return _apiClient.Post<UpdateAuditRequest, UpdateTransformResult>(
            $"{_transformSetupBaseUrl}{UPDATE_AUDIT_PATH}", body);
    }

    /// <summary>
    /// This can be paired with ValidateTransformIdAsync first, because this call changes the
    /// canonical id directly.
    /// </summary>
    public Task<UpdateTransformResult> UpdateTransformIdAsync(
        string transformHash, string newTransformId, CancellationToken ct = default)
    {
        var body = new UpdateTransformIdRequest { TransformHash = transformHash, NewTransformId = newTransformId };
        return _apiClient.Post<UpdateTransformIdRequest, UpdateTransformResult>(
            $"{_transformSetupBaseUrl}{UPDATE_TRANSFORM_ID_PATH}", body);
    }

    /// <summary>
    /// This posts to the hierarchyfieldmap root and returns the updated hierarchy setup.
    /// </summary>
    public Task<HierarchySetupDto?> RenameRecordAsync(
        string transformHash, string recordId, string newRecordId, CancellationToken ct = default)
    {
        var body = new RenameHierarchyRecordRequest
        {
            TransformHash = transformHash,
            RecordId = recordId,
            NewRecordId = newRecordId
        };
        return _apiClient.Post<RenameHierarchyRecordRequest, HierarchySetupDto>(
            $"{_hierarchyFieldMapBaseUrl}{RENAME_RECORD_PATH}", body);
    }

    /// <summary>The OK flag of the getnodeinfo response.</summary>
    sealed class NodeInfoResponse
    {
        /// <summary>
        /// This is the only member read from the getnodeinfo reply. Every other field of that reply
        /// is ignored.
        /// </summary>
        public bool IsOK { get; set; }
    }

    /// <summary>
    /// Both reader and writer setup replies deserialize into this, so GetIOControllerAsync reads
    /// the controller without modelling either full setup.
    /// </summary>
    sealed class SetupIOControllerProjection
    {
        /// <summary>
        /// This stays null when the reply carries no controller under a key that the deserializer
        /// matches to this property.
        /// </summary>
        public WriterSetup.IOControllerDto? IOController { get; set; }
    }
}
