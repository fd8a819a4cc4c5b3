/*
 * An asynchronous contract for editing job definitions: integrations, the nodes in their diagram,
 * and the transforms inside those nodes. Integrations are created, loaded, read, changed and
 * saved. Diagram nodes, addressed by hash strings, are added, connected, disconnected and deleted.
 * Transforms, also addressed by hash, expose reader, writer, filter, hierarchy, aggregate,
 * field-map, audit and script setups, and each has matching get and update calls. The load,
 * get-loaded, update-loaded and save-loaded methods share one current integration that the
 * interface itself never names.
 */
using System.Text.Json;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.JobDefinition.Model.ReaderSetup;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using Pelrobex.JobDefinition.Model.TransformSystemConnector;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Every method has an optional CancellationToken. Defaults declared here apply when the call
    /// is bound through this interface. A different default on an implementing class is used only
    /// when the call is made through that class type.
    /// </summary>
    public interface IJobDefinitionClient
    {
        /// <summary>
        /// Deletes several nodes at once and returns one result for the whole list, not one result
        /// per hash.
        /// </summary>
        Task<GenericResult> DeleteNodesAsync(IReadOnlyList<string> nodeHashes, CancellationToken ct = default);
        /// <summary>
        /// confirmFieldChanges has no default, so every caller must decide whether a connection
        /// that changes fields is confirmed.
        /// </summary>
        Task<ConnectNodesResponse> ConnectNodeAsync(string parentNodeHash, string childNodeHash, bool confirmFieldChanges, CancellationToken ct = default);
        Task<DisconnectNodesResponse> RemoveConnectionAsync(string nodeHash, CancellationToken ct = default);
        /// <summary>
        /// The nullable int means a transform type may be absent. Callers must handle null before
        /// using the value as a transform type.
        /// </summary>
        Task<int?> GetTransformTypeAsync(string transformHash, CancellationToken ct = default);
        Task<FilterDefinitionDto> GetFilterAsync(string transformHash, CancellationToken ct = default);
        Task<UpdateTransformResult> UpdateFilterAsync(string transformHash, FilterDefinitionDto filter, CancellationToken ct = default);
        Task<UpdateTransformResult> ChangeFlattenToAsync(string transformHash, string flattenToRecordId, CancellationToken ct = default);
        /// <summary>
        /// Integrations come back as a raw string, not as a typed list, so the caller must parse
        /// it.
        /// </summary>
        Task<string> ListIntegrationsAsync(CancellationToken ct = default);
        Task<AddIntegrationResult> CreateIntegrationAsync(string integrationId, CancellationToken ct = default);
        Task<DeleteIntegrationResult> DeleteIntegrationAsync(string integrationId, CancellationToken ct = default);
        Task<LoadIntegrationResult> LoadIntegrationAsync(string integrationId, CancellationToken ct = default);
        Task<JobDefinitionModel> GetLoadedIntegrationAsync(CancellationToken ct = default);
        Task<SaveLoadedIntegrationOutcome> SaveLoadedIntegrationAsync(CancellationToken ct = default);
        /// <summary>
        /// The delegate gets the loaded JobDefinitionModel and returns nothing, so all changes must
        /// be made by mutating that instance. It returns the same outcome type as
        /// SaveLoadedIntegrationAsync.
        /// </summary>
        Task<SaveLoadedIntegrationOutcome> UpdateLoadedIntegrationAsync(Action<JobDefinitionModel> apply, CancellationToken ct = default);
        Task<TransformFieldsDto> GetTransformFieldsAsync(string transformHash, CancellationToken ct = default);
        Task<ReaderSchemaDto> DetectReaderSchemaAsync(string transformHash, CancellationToken ct = default);
        /// <summary>
        /// This call takes a definition token and the accepted fingerprints, but it has no
        /// override, force or dry-run options.
        /// </summary>
        Task<ApplyReaderSchemaResponse> ApplyReaderSchemaAsync(string transformHash, string definitionToken, List<string> acceptedFingerprints, CancellationToken ct = default);
        /// <summary>
        /// This is the wider form of ApplyReaderSchemaAsync. It adds shape overrides plus force and
        /// dryRun flags, and none of them has a default, so every caller must pass all three.
        /// </summary>
        Task<ApplyReaderSchemaResponse> ApplyReaderSchemaWithOverridesAsync(string transformHash, string definitionToken, List<string> acceptedFingerprints, List<ReaderSchemaShapeOverrideDto> shapeOverrides, bool force, bool dryRun, CancellationToken ct = default);
        /// <summary>
        /// Placement takes integer x and y values and a parent node hash. The result is a plain
        /// string, not a DTO.
        /// </summary>
        Task<string> AddTransformAsync(int transformType, int subType, string connectorAssembly, int x, int y, string parentNodeHash, CancellationToken ct = default);
        Task<bool> NodeExistsAsync(string nodeHash, CancellationToken ct = default);
        Task<string> SetPropertiesAsync(string nodeHash, string target, Dictionary<string, string> properties, CancellationToken ct = default);
        Task<ReaderSetupDto> GetReaderSetupAsync(string transformHash, CancellationToken ct = default);
        Task<FlattenSetupDto> GetFlattenSetupAsync(string transformHash, CancellationToken ct = default);
        /// <summary>
        /// This is the only setup getter that returns untyped JSON. It is chosen by the int
        /// transformType, so callers must read the JsonElement themselves.
        /// </summary>
        Task<JsonElement> GetTaskSetupAsync(int transformType, string transformHash, CancellationToken ct = default);
        Task<SystemConnectorSetupDto> GetSystemConnectorSetupAsync(string transformHash, CancellationToken ct = default);
        /// <summary>
        /// Writes a reader IO controller as an int type plus string properties. The plain Task
        /// carries no result back to the caller.
        /// </summary>
        Task UpdateReaderIOControllerAsync(string transformHash, int controllerType, Dictionary<string, string> properties, CancellationToken ct = default);
        Task UpdateWriterIOControllerAsync(string transformHash, int controllerType, Dictionary<string, string> properties, CancellationToken ct = default);
        /// <summary>
        /// One getter serves both reader and writer controllers, and isWriter chooses which one.
        /// </summary>
        Task<IOControllerDto> GetIOControllerAsync(bool isWriter, string transformHash, CancellationToken ct = default);
        Task<WriterSetupDto> GetWriterSetupAsync(string transformHash, CancellationToken ct = default);
        Task<WriterSetupDto> UpdateWriterRecordAsync(string transformHash, string recordHash, Dictionary<string, string> attributes, CancellationToken ct = default);
        Task<DbWriterTablesResponse> GetDbWriterTablesAsync(string transformHash, CancellationToken ct = default);
        Task<DbWriterColumnsResponse> GetDbWriterColumnsAsync(string transformHash, string table, CancellationToken ct = default);
        Task<GenericResult> ResetDbWriterPresenterAsync(string transformHash, CancellationToken ct = default);
        Task<HierarchySetupDto> GetHierarchySetupAsync(string transformHash, CancellationToken ct = default);
        Task<HierarchySetupDto> UpdateHierarchySetupAsync(string transformHash, string hierarchyFromRecordId, string copyChildrenToRecordId, CancellationToken ct = default);
        Task<HierarchySetupDto> AddHierarchyRecordAsync(string transformHash, string recordId, string parentRecordId, CancellationToken ct = default);
        Task<HierarchySetupDto> ReparentHierarchyRecordAsync(string transformHash, string recordId, string newParentRecordId, CancellationToken ct = default);
        Task<AggregateDefinitionDto> GetAggregateAsync(string transformHash, CancellationToken ct = default);
        Task<AggregateUpdateResponse> CreateAggregateCalcRecordAsync(string transformHash, string recordHash, string description, string condition, CancellationToken ct = default);
        Task<AggregateUpdateResponse> UpdateAggregateCalcRecordAsync(string transformHash, string recordHash, string calcRecordId, string description, string condition, List<FieldMapFieldDto> fields, CancellationToken ct = default);
        Task<TransformSetupModel> GetTransformSetupAsync(string transformHash, CancellationToken ct = default);
        Task<UpdateTransformResult> UpdateTransformPriorityAsync(string transformHash, int priority, CancellationToken ct = default);
        Task<UpdateTransformResult> UpdateTransformAuditAsync(string transformHash, AuditDefinitionDto audit, CancellationToken ct = default);
        Task<AggregateUpdateResponse> DeleteAggregateCalcRecordAsync(string transformHash, string recordHash, string calcRecordId, CancellationToken ct = default);
        Task<AggregateUpdateResponse> SetAggregateDeleteDetailsAsync(string transformHash, string recordHash, bool deleteChildRecords, CancellationToken ct = default);
        Task<FieldMapDto> GetFieldMapAsync(string transformHash, CancellationToken ct = default);
        Task<UpdateFieldMapResponse> UpdateFieldMapAsync(string transformHash, string definitionToken, List<FieldMapRecordDto> records, CancellationToken ct = default);
        Task<ValidateTransformResult> ValidateTransformAsync(string transformHash, CancellationToken ct = default);
        Task<string> RefreshReaderSchemaAsync(string transformHash, CancellationToken ct = default);
        Task<TransformEditResult> SaveFieldExpressionAsync(string transformHash, string recordId, string fieldId, bool enableScript, string fieldExpression, CancellationToken ct = default);
        Task<TransformEditResult> AddFieldAsync(string transformHash, string recordId, string newFieldId, int fieldType, bool enableScript, string fieldExpression, CancellationToken ct = default);
        /// <summary>
        /// recordHash is optional and comes before ct, so a caller passing a token by position must
        /// also pass recordHash, or else name the ct argument.
        /// </summary>
        Task<AssignViewResult> AssignViewAsync(string transformHash, string viewId, bool confirmDestructive, string recordHash = null, CancellationToken ct = default);
        Task<SaveFieldMappingsResult> SaveFieldMappingsAsync(string transformHash, List<FieldMapping> mappings, bool confirmDestructive, string recordHash = null, CancellationToken ct = default);
        Task<InitialiseRecordsResult> InitialiseConnectorRecordsAsync(string transformHash, CancellationToken ct = default);
        Task<ScriptResult> CheckSyntaxAsync(string transformHash, string recordId, string expression, CancellationToken ct = default);
        /// <summary>
        /// Checks an expression with no transform or record, unlike CheckSyntaxAsync, which is tied
        /// to a transform hash and record id.
        /// </summary>
        Task<ScriptResult> CheckSyntaxStandaloneAsync(string expression, CancellationToken ct = default);
        Task<ValidationResult> ValidatePathAsync(PathValidationSyntax syntax, ValidatePathRequest request, CancellationToken ct = default);
        Task<ValidateTransformIdResult> ValidateTransformIdAsync(string transformHash, string transformId, CancellationToken ct = default);
        Task<UpdateTransformResult> UpdateTransformIdAsync(string transformHash, string newTransformId, CancellationToken ct = default);
        /// <summary>
        /// Renaming a record returns the hierarchy setup, the same type the other hierarchy calls
        /// above return.
        /// </summary>
        Task<HierarchySetupDto> RenameRecordAsync(string transformHash, string recordId, string newRecordId, CancellationToken ct = default);
    }
}
