/*
 * Exposes three POST endpoints that configure a SystemConnector (eCustomConnector) transform
 * inside whichever job definition is currently loaded. Each action validates its request, takes
 * the loaded definition from the manager, finds the transform by hash, checks its type and, where
 * needed, picks either the top record or one chosen by hash. InitialiseRecords builds records from
 * the parent transform and registers the import with the metadata client. AssignView stores a view
 * id as the record's id, and SaveFieldMappings checks the pairs against the generated field-map
 * table and the view's field descriptors before writing them back. Changes that would lose
 * mappings use a two-step handshake: the first call returns DestructiveChanges without changing
 * anything, and a retry with ConfirmDestructive applies the change, after which AutoSaveDefinition
 * persists the definition that was changed in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model.TransformSystemConnector;
using Pelrobex.Resources;
using Shared = Pelrobex.Resources.GlobalResources;

namespace Pelrobex.InternalServices.Integration.Design
{
    /// <summary>
    /// Design-time tool controller for configuring a Transform in SystemConnector mode.
    /// Points a Transform at a connected system's view rather than at a Table or
    /// XML-Field-Builder configuration.
    ///
    /// Field mappings are written back through SaveFieldMapTableToTransform after the
    /// generated field-map table has been populated from the connector's view descriptor.
    /// Changes that would drop existing mappings are reported as DestructiveChanges and are
    /// only applied once the caller confirms.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Route("integration-api/transformsystemconnector")]
    [ServiceFilter(typeof(LoadedDefinitionGateFilter))]
    public class TransformSystemConnectorController : ControllerBase
    {
        /// <summary>
        /// Source of the shared job definition; every action changes the object returned by
        /// GetLoadedState in place and then persists it through the loader.
        /// </summary>
        private readonly ILoadedJobDefinitionManager _loadedJobDefinitionManager;
        /// <summary>
        /// Used only for AutoSaveDefinition, which runs after in-memory changes so that the saved
        /// definition includes them.
        /// </summary>
        private readonly IJobDefinitionLoader _jobDefinitionLoader;
        /// <summary>
        /// Instance used for SaveFieldMapTableToTransform; table generation goes through the static
        /// TableTransformAdapter.GenerateTable instead.
        /// </summary>
        private readonly TableTransformAdapter _tableTransformAdapter;
        /// <summary>
        /// Gives the per-transform adapter, which must be the same one passed to both GenerateTable
        /// and SaveFieldMapTableToTransform for a given save.
        /// </summary>
        private readonly ITableAdapterFactory _tableAdapterFactory;
        /// <summary>
        /// Metadata client; LoadPresenter is always awaited before GetFieldDescriptions or
        /// SetImport in this controller.
        /// </summary>
        private readonly IMetaDataClient _metaDataClient;

        /// <summary>
        /// Stores the injected services without checking them for null.
        /// </summary>
        public TransformSystemConnectorController(
            ILoadedJobDefinitionManager loadedJobDefinitionManager,
            IJobDefinitionLoader jobDefinitionLoader,
            TableTransformAdapter tableTransformAdapter,
            ITableAdapterFactory tableAdapterFactory,
            IMetaDataClient metaDataClient)
        {
            _loadedJobDefinitionManager = loadedJobDefinitionManager;
            _jobDefinitionLoader = jobDefinitionLoader;
            _tableTransformAdapter = tableTransformAdapter;
            _tableAdapterFactory = tableAdapterFactory;
            _metaDataClient = metaDataClient;
        }

        /// <summary>
        /// Assign a connector view to a Transform's target record.
        /// The record's id is set to the chosen view and the definition is persisted through
        /// AutoSaveDefinition. When the record already has fields, the assignment is destructive
        /// and is only applied with ConfirmDestructive.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpPost("assignView")]
        public async Task<AssignViewResult> AssignView([FromBody] AssignViewRequest request)
        {
            // Any exception, including one from the autosave or metadata calls, is caught below
            // and returned as a Fail result carrying its message, so callers must inspect Success
            // rather than rely on an HTTP error status.
            try
            {
                // The null-request check comes first so that every later line can read request
                // members directly.
                if (request == null || string.IsNullOrWhiteSpace(request.TransformHash))
                    return Fail(null, "TransformHash is required.");
                if (string.IsNullOrWhiteSpace(request.ViewId))
                    return Fail(request.TransformHash, "ViewId is required.");

                // Null means nothing is loaded; every later lookup depends on this definition.
                var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                if (jobDef == null)
                    return Fail(request.TransformHash, "No integration is currently loaded.");

                if (!jobDef.HasTransformByHash(request.TransformHash))
                    return Fail(request.TransformHash, "Transform not found.");

                JobDefinition.TransformDefinition tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
                // Only connector transforms are accepted; other transform types are rejected
                // before any record is touched.
                if (tfmDef.TransformType != TransformTypes.eCustomConnector)
                    return Fail(request.TransformHash, "Tool only applies to SystemConnector transforms.");

                TransformRecordDefinition record;
                // A blank RecordHash selects the top record; an unknown hash fails with the list
                // of record ids so the caller can correct the request.
                if (string.IsNullOrWhiteSpace(request.RecordHash))
                {
                    record = tfmDef.TopRecordDefinition;
                    if (record == null)
                        return Fail(request.TransformHash, "Transform has no records.");
                }
                else
                {
                    if (!tfmDef.HasRecordByHash(request.RecordHash))
                        return Fail(request.TransformHash,
                            $"Record not found for RecordHash '{request.RecordHash}'. " +
                            $"Available record ids: [{string.Join(", ", tfmDef.RecordIdList())}].");
                    record = tfmDef.RecordDefByHash(request.RecordHash);
                }

                string oldViewId = record.RecordId;
                // The trimmed value is both compared and stored, so a request for " V1 " on a
                // record whose id is "V1" is a no-op.
                string newViewId = request.ViewId.Trim();

                // Idempotent: assignment to the same view is a no-op.
                if (string.Equals(oldViewId, newViewId, StringComparison.Ordinal))
                    return Ok(tfmDef.HashCode, false, new List<string>());

                // Assignment can clear field mappings — destructive even though it's metadata.
                // On destructive change without confirmation, return DestructiveChanges=true and DO NOT mutate.
                List<string> mappedFields = record.FieldIds();
                // Any existing field makes the change destructive, whether or not those fields
                // would suit the new view. Example: a record with fields A and B returns
                // Success=false, DestructiveChanges=true, FieldsCleared=[A,B]; a retry with
                // ConfirmDestructive clears both.
                bool destructive = mappedFields.Count > 0;
                if (destructive && !request.ConfirmDestructive)
                {
                    // Nothing has changed at this point, so the caller can show FieldsCleared and
                    // decide whether to retry.
                    return new AssignViewResult
                    {
                        Success = false,
                        DestructiveChanges = true,
                        FieldsCleared = mappedFields,
                        TransformHash = tfmDef.HashCode
                    };
                }

                // When clearing, regenerate a fresh table, blank every field's IMPORT_FLAG and
                // write those rows back through SaveFieldMapTableToTransform.
                if (destructive)
                {
                    // The field map is generated and saved for the record as it stands, before its
                    // id is changed below.
                    var adapter = _tableAdapterFactory.Get(tfmDef);
                    DataTable fieldMap = TableTransformAdapter.GenerateTable(tfmDef, adapter, record, record.HashCode);
                    foreach (DataRow row in fieldMap.Rows)
                    {
                        // Clearing the import flag on every row is how the mappings are dropped;
                        // the rows stay in the table.
                        row[Shared.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD] = false;
                    }
                    _tableTransformAdapter.SaveFieldMapTableToTransform(tfmDef, adapter, fieldMap, true);
                }

                // Persist the new view assignment as the record's id.
                record.RecordId = newViewId;

                // Runs after both the field-map save and the id change, so a single save covers
                // both; an exception here comes back through the catch as a Fail result.
                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

                // The cleared field list is returned only when fields were actually cleared.
                return Ok(tfmDef.HashCode, destructive, destructive ? mappedFields : new List<string>());
            }
            catch (Exception ex)
            {
                // The null-conditional handles an exception thrown before the request was found to
                // be non-null.
                return Fail(request?.TransformHash, ex.Message);
            }
        }

        /// <summary>
        /// Success result; ErrorMessage is left unset.
        /// </summary>
        private static AssignViewResult Ok(string transformHash, bool destructive, List<string> fieldsCleared)
        {
            return new AssignViewResult
            {
                Success = true,
                DestructiveChanges = destructive,
                FieldsCleared = fieldsCleared,
                TransformHash = transformHash
            };
        }

        /// <summary>
        /// Failure results always have DestructiveChanges=false and an empty list, so callers can
        /// tell a validation error apart from a confirmation prompt (Success=false,
        /// DestructiveChanges=true).
        /// </summary>
        private static AssignViewResult Fail(string transformHash, string error)
        {
            return new AssignViewResult
            {
                Success = false,
                DestructiveChanges = false,
                FieldsCleared = new List<string>(),
                TransformHash = transformHash,
                ErrorMessage = error
            };
        }

        /// <summary>
        /// Persist operator-authored field mappings between the parent Transform's output rows
        /// (Source) and the connector's view fields (Destination). Writes the mappings into the
        /// generated field-map table, saves it to the Transform and autosaves the definition.
        ///
        /// Destructive when a previously-mapped pair is not in the incoming set: the call is
        /// rejected with DestructiveChanges=true so the operator can confirm, then retry with
        /// ConfirmDestructive=true.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpPost("saveFieldMappings")]
        public async Task<SaveFieldMappingsResult> SaveFieldMappings([FromBody] SaveFieldMappingsRequest request)
        {
            // Same pattern as AssignView: exceptions become a FailMappings result.
            try
            {
                if (request == null || string.IsNullOrWhiteSpace(request.TransformHash))
                    return FailMappings(null, "TransformHash is required.");
                // An empty set is rejected rather than treated as "clear everything", so this
                // endpoint cannot remove all mappings at once.
                if (request.Mappings == null || request.Mappings.Count == 0)
                    return FailMappings(request.TransformHash, "At least one mapping is required.");

                // Payload-shape validation: each row must carry both halves, and neither side
                // may appear twice (a source feeding two destinations or vice-versa is ambiguous).
                var cleanMappings = new List<FieldMapping>();
                // Comparisons are ordinal and made on trimmed ids, so "a" and "A" are different
                // fields but "a " and "a" are the same.
                var seenSources = new HashSet<string>(StringComparer.Ordinal);
                var seenDestinations = new HashSet<string>(StringComparer.Ordinal);
                foreach (FieldMapping m in request.Mappings)
                {
                    // A null entry gives null for both sides and fails the check below instead of
                    // throwing.
                    string src = m?.SourceFieldId?.Trim();
                    string dst = m?.DestinationFieldId?.Trim();
                    if (string.IsNullOrWhiteSpace(src) || string.IsNullOrWhiteSpace(dst))
                        return FailMappings(request.TransformHash,
                            "Each mapping requires both a SourceFieldId and a DestinationFieldId.");
                    // HashSet.Add returns false for a repeat. Example: [a→X, b→X] passes the
                    // source check for b but fails on X as a repeated destination.
                    if (!seenSources.Add(src))
                        return FailMappings(request.TransformHash,
                            $"Source field '{src}' is mapped more than once. Each source field maps to a single destination.");
                    if (!seenDestinations.Add(dst))
                        return FailMappings(request.TransformHash,
                            $"Destination field '{dst}' is mapped more than once. Each destination field is fed by a single source.");
                    // Trimmed copies are collected, so the incoming objects are never changed and
                    // later steps see only clean ids.
                    cleanMappings.Add(new FieldMapping { SourceFieldId = src, DestinationFieldId = dst });
                }

                // Shape validation runs before the definition is read, so malformed payloads are
                // rejected even when nothing is loaded.
                var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                if (jobDef == null)
                    return FailMappings(request.TransformHash, "No integration is currently loaded.");

                if (!jobDef.HasTransformByHash(request.TransformHash))
                    return FailMappings(request.TransformHash, "Transform not found.");

                JobDefinition.TransformDefinition tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
                if (tfmDef.TransformType != TransformTypes.eCustomConnector)
                    return FailMappings(request.TransformHash, "Tool only applies to SystemConnector transforms.");

                TransformRecordDefinition record;
                if (string.IsNullOrWhiteSpace(request.RecordHash))
                {
                    record = tfmDef.TopRecordDefinition;
                    if (record == null)
                        return FailMappings(request.TransformHash, "Transform has no records.");
                }
                else
                {
                    if (!tfmDef.HasRecordByHash(request.RecordHash))
                        return FailMappings(request.TransformHash,
                            $"Record not found for RecordHash '{request.RecordHash}'. " +
                            $"Available record ids: [{string.Join(", ", tfmDef.RecordIdList())}].");
                    record = tfmDef.RecordDefByHash(request.RecordHash);
                }

                // A record whose id is empty or still equals its import-id attribute has not had
                // a view assigned via AssignView.
                string activeAttr = record.Attributes.AttributeByName(Shared.XML_GENERIC_IMPORT_ID_ATTR);
                // The record's id is the view id stored by AssignView.
                string viewId = record.RecordId;
                // An empty id, or one that still equals the import-id attribute, means no view has
                // been assigned yet.
                if (string.IsNullOrWhiteSpace(viewId) || string.Equals(viewId, activeAttr, StringComparison.Ordinal))
                    return FailMappings(request.TransformHash,
                        "View not assigned. Call AssignView to select the connector view before mapping fields.");

                var tableAdapter = _tableAdapterFactory.Get(tfmDef);
                // The generated table serves two purposes: its rows define the valid source names,
                // and it is the table that is later changed and saved.
                DataTable fieldMap = TableTransformAdapter.GenerateTable(tfmDef, tableAdapter, record, record.HashCode);

                // Valid-source check: every SourceFieldId must appear in the parent's output (it's
                // an XML_FLD_NAME row already there).
                var validSources = new HashSet<string>(StringComparer.Ordinal);
                foreach (DataRow r in fieldMap.Rows)
                    validSources.Add(r[Shared.XML_ATTR_IMPORT_FLD_NAME] as string ?? string.Empty);
                foreach (FieldMapping m in cleanMappings)
                {
                    if (!validSources.Contains(m.SourceFieldId))
                        return FailMappings(request.TransformHash,
                            $"Source field '{m.SourceFieldId}' does not exist in the parent's output. " +
                            $"Available source fields: [{string.Join(", ", validSources.Where(s => !string.IsNullOrEmpty(s)))}].");
                }

                // Build the current/incoming pairs and diff for destructive detection.
                var currentKeys = new HashSet<string>(StringComparer.Ordinal);
                var currentPairs = new List<KeyValuePair<string, string>>();
                // Current pairs come from the record's existing fields: the source is the field's
                // import-field-name attribute (empty if missing) and the destination is the field
                // id.
                foreach (string fldId in record.FieldIds())
                {
                    var f = record.FieldByName(fldId);
                    string src = f.AttributeByName(Shared.XML_ATTR_IMPORT_FLD_NAME) ?? string.Empty;
                    currentPairs.Add(new KeyValuePair<string, string>(src, fldId));
                    currentKeys.Add(PairKey(src, fldId));
                }
                // Incoming pairs use the same key format, so the two sets can be compared
                // directly.
                var incomingKeys = new HashSet<string>(cleanMappings.Select(m => PairKey(m.SourceFieldId, m.DestinationFieldId)), StringComparer.Ordinal);

                // Order does not matter: if current {(a,X),(b,Y)} equals incoming {(b,Y),(a,X)},
                // the call succeeds without metadata calls or a save.
                if (currentKeys.SetEquals(incomingKeys))
                    return OkMappings(tfmDef.HashCode, false, new List<string>());

                // The connector's systemId and import type are needed to look up the destination descriptor.
                string systemId = tfmDef.Options.GetProperty(Shared.SYS_CONNECT_SYSID_OPT);
                if (string.IsNullOrWhiteSpace(systemId))
                    return FailMappings(request.TransformHash,
                        "Connector systemId not configured — call SetProperties before SaveFieldMappings.");

                // The presenter is loaded first, following the same order as
                // RegisterMetaDataImport, before field descriptors are requested.
                await _metaDataClient.LoadPresenter(new LoadMetaPresenterRequest
                {
                    JobId = jobDef.JobId,
                    HashCode = tfmDef.HashCode,
                    SystemId = systemId
                });
                // Descriptors are requested for the connector's import type option and the
                // assigned view id.
                RecordAttributes viewDescriptor = await _metaDataClient.GetFieldDescriptions(jobDef.JobId, tfmDef.HashCode,
                    tfmDef.Options.GetProperty<string>(Shared.SYS_CONNECT_TRAN_TYPE_OPT), viewId);
                if (viewDescriptor == null)
                    return FailMappings(request.TransformHash,
                        $"Could not resolve field descriptors for connector view '{viewId}'.");

                // Valid-destination check: every DestinationFieldId must appear in the destination descriptor.
                foreach (FieldMapping m in cleanMappings)
                {
                    // Every destination is checked by id before any change is made, so a bad id
                    // leaves the definition untouched.
                    if (!viewDescriptor.Contains(m.DestinationFieldId))
                        return FailMappings(request.TransformHash,
                            $"Destination field '{m.DestinationFieldId}' does not exist in connector view '{viewId}'. " +
                            $"Available destination fields: [{string.Join(", ", viewDescriptor.Fields.Select(f => f.Id))}].");
                }

                // Lists destination ids of current pairs missing from the incoming set. Example:
                // current (a,X),(b,Y) and incoming (a,X),(c,Y) give FieldsCleared=[Y], even though
                // Y stays mapped from c. Adding pairs alone is not destructive.
                var fieldsCleared = currentPairs
                    .Where(cp => !incomingKeys.Contains(PairKey(cp.Key, cp.Value)))
                    .Select(cp => cp.Value)
                    .Distinct()
                    .ToList();
                bool destructive = fieldsCleared.Count > 0;
                // All validation has passed by now, so a confirmed retry with the same payload
                // reaches the write path unless the definition has changed in the meantime.
                if (destructive && !request.ConfirmDestructive)
                {
                    return new SaveFieldMappingsResult
                    {
                        Success = false,
                        DestructiveChanges = true,
                        FieldsCleared = fieldsCleared,
                        TransformHash = tfmDef.HashCode
                    };
                }

                // Changes the table, saves it to the transform, then autosaves the definition, in
                // that order.
                ApplyMappingsToFieldMap(fieldMap, cleanMappings, viewDescriptor);
                _tableTransformAdapter.SaveFieldMapTableToTransform(tfmDef, tableAdapter, fieldMap, true);
                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

                return OkMappings(tfmDef.HashCode, destructive, destructive ? fieldsCleared : new List<string>());
            }
            catch (Exception ex)
            {
                return FailMappings(request?.TransformHash, ex.Message);
            }
        }

        /// <summary>
        /// Reshape the freshly-generated field-map table so that every row corresponding to a
        /// mapped pair is fully populated (IMPORT_FLAG=true, IMPORT_ID set, destination
        /// field_type + XML attributes copied from the connector view's descriptor), and every
        /// other row has IMPORT_FLAG=false so it's treated as "no destination — skip".
        /// The descriptor's attributes are also copied onto the table's ExtendedProperties.
        /// </summary>
        private static void ApplyMappingsToFieldMap(
            DataTable fieldMap,
            List<FieldMapping> mappings,
            RecordAttributes viewDescriptor)
        {
            // Sync table-level ExtendedProperties from the descriptor before the per-row mutation,
            // skipping the generic identity attributes.
            foreach (string key in viewDescriptor.Attributes.Keys)
            {
                // These four identity attributes are never copied; any other descriptor attribute
                // overwrites a table property with the same key.
                if (key == Shared.XML_GENERIC_IMPORT_ID_ATTR
                    || key == Shared.XML_GENERIC_HASHCODE_ID
                    || key == Shared.XML_GENERIC_ID_ATTR
                    || key == Shared.XML_GENERIC_PARENT_ATTR)
                    continue;
                fieldMap.ExtendedProperties[key] = viewDescriptor.Attributes[key];
            }

            // ToDictionary would throw on a repeated source, but sources were already made unique
            // in SaveFieldMappings.
            var bySource = mappings.ToDictionary(m => m.SourceFieldId, m => m, StringComparer.Ordinal);

            foreach (DataRow row in fieldMap.Rows)
            {
                // Rows are matched on the import-field name, the same column used to build the set
                // of valid sources.
                string sourceFldName = row[Shared.XML_ATTR_IMPORT_FLD_NAME] as string ?? string.Empty;
                if (bySource.TryGetValue(sourceFldName, out FieldMapping mapping))
                {
                    // The indexer lookup relies on the destination having passed the Contains
                    // check in SaveFieldMappings.
                    var destDesc = viewDescriptor[mapping.DestinationFieldId];
                    row[Shared.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD] = true;
                    row[Shared.TFM_SETUP_ERP_MAP_TO_ID_FLD] = mapping.DestinationFieldId;
                    // For connector rows the field name holds the destination field.
                    row[Shared.XML_ATTR_FLD_NAME] = mapping.DestinationFieldId;
                    // The descriptor's field type is stored in its string form.
                    row[Shared.XML_GENERIC_TYPE_ATTR] = ResourceEnumConverter.ConvertToString(destDesc.FieldType);
                    // The description column is optional, so it is written only when the table has
                    // it.
                    if (fieldMap.Columns.Contains(Shared.TFM_SETUP_ERP_MAP_TO_DESC_FLD))
                        row[Shared.TFM_SETUP_ERP_MAP_TO_DESC_FLD] = destDesc.Description ?? string.Empty;
                    // Descriptor attributes are copied only where a column with that key exists;
                    // one that shares a key with a column written above replaces that value.
                    foreach (var kvp in destDesc.Attributes)
                    {
                        if (fieldMap.Columns.Contains(kvp.Key))
                            row[kvp.Key] = kvp.Value;
                    }
                }
                else
                {
                    // Rows with no mapping are switched off, which drops any earlier mapping that
                    // is not in the new set.
                    row[Shared.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD] = false;
                }
            }
        }

        /// <summary>
        /// Joins source and destination with a control-character separator, so ("a","bc") and
        /// ("ab","c") produce different keys; nulls count as empty strings.
        /// </summary>
        private static string PairKey(string source, string destination) =>
            (source ?? string.Empty) + "\x01" + (destination ?? string.Empty);

        /// <summary>
        /// Success result for SaveFieldMappings; ErrorMessage is left unset.
        /// </summary>
        private static SaveFieldMappingsResult OkMappings(string transformHash, bool destructive, List<string> fieldsCleared)
        {
            return new SaveFieldMappingsResult
            {
                Success = true,
                DestructiveChanges = destructive,
                FieldsCleared = fieldsCleared,
                TransformHash = transformHash
            };
        }

        /// <summary>
        /// Failure result with DestructiveChanges=false and an empty list, matching Fail.
        /// </summary>
        private static SaveFieldMappingsResult FailMappings(string transformHash, string error)
        {
            return new SaveFieldMappingsResult
            {
                Success = false,
                DestructiveChanges = false,
                FieldsCleared = new List<string>(),
                TransformHash = transformHash,
                ErrorMessage = error
            };
        }

        /// <summary>
        /// Create the initial records of a SystemConnector transform from its parent transform,
        /// persist the definition and register the transform's import with the metadata service.
        /// When records already exist they are kept and only the metadata registration is repeated.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpPost("initialiseRecords")]
        public async Task<InitialiseRecordsResult> InitialiseRecords([FromBody] InitialiseRecordsRequest request)
        {
            // Exceptions are returned as FailInit results with their message.
            try
            {
                if (request == null || string.IsNullOrWhiteSpace(request.TransformHash))
                    return FailInit(null, "TransformHash is required.");

                var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                if (jobDef == null)
                    return FailInit(request.TransformHash, "No integration is currently loaded.");

                if (!jobDef.HasTransformByHash(request.TransformHash))
                    return FailInit(request.TransformHash, "Transform not found.");

                var tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
                if (tfmDef.TransformType != TransformTypes.eCustomConnector)
                    return FailInit(request.TransformHash, "Tool only applies to SystemConnector transforms.");

                // Records are built from the parent transform, so a connector without a parent
                // cannot be initialised.
                var parent = tfmDef.ParentTransform;
                if (parent == null)
                    return FailInit(request.TransformHash,
                        "Connector must have a parent transform with records — chain it off a Map or similar.");

                string importType = tfmDef.Options.GetProperty(Shared.SYS_CONNECT_TRAN_TYPE_OPT);
                // Both an empty value and "0" count as unset.
                if (string.IsNullOrEmpty(importType) || importType == "0")
                    return FailInit(request.TransformHash,
                        "Import type not set — call SetProperties with SystemId and ImportId before InitialiseConnectorRecords.");

                // systemId is not validated here and is passed to the metadata client as read,
                // even if empty.
                string systemId = tfmDef.Options.GetProperty(Shared.SYS_CONNECT_SYSID_OPT);

                // If a scaffold already exists, preserve it and just reseat MetaData.
                int existingRecordCount = tfmDef.TransformRecordCount();
                // Existing records are kept unchanged; only the metadata registration is repeated,
                // and the existing count is returned.
                if (existingRecordCount > 0)
                {
                    await RegisterMetaDataImport(jobDef.JobId, tfmDef.HashCode, systemId, importType);
                    return OkInit(tfmDef.HashCode, existingRecordCount);
                }

                // The setup creates the connector's records from the parent's records.
                ITransformSetup setup = new CustomConnectorTransformSetup();
                setup.InitialiseTransform(tfmDef, parent);

                // The definition is saved before the metadata registration, so if registration
                // throws, the new records are already persisted but the result still reports
                // failure.
                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

                await RegisterMetaDataImport(jobDef.JobId, tfmDef.HashCode, systemId, importType);

                // The count is read again after setup, so it reflects the records setup created.
                int recordCount = tfmDef.TransformRecordCount();
                return OkInit(tfmDef.HashCode, recordCount);
            }
            catch (Exception ex)
            {
                return FailInit(request?.TransformHash, ex.Message);
            }
        }

        /// <summary>
        /// Loads the presenter for the system, then sets the import type; both calls are awaited
        /// one after the other.
        /// </summary>
        private async Task RegisterMetaDataImport(string jobId, string hashCode, string systemId, string importType)
        {
            await _metaDataClient.LoadPresenter(new LoadMetaPresenterRequest
            {
                JobId = jobId,
                HashCode = hashCode,
                SystemId = systemId
            });
            await _metaDataClient.SetImport(jobId, hashCode, importType);
        }

        /// <summary>
        /// Success result with the record count.
        /// </summary>
        private static InitialiseRecordsResult OkInit(string transformHash, int recordCount)
        {
            return new InitialiseRecordsResult
            {
                Success = true,
                RecordCount = recordCount,
                TransformHash = transformHash
            };
        }

        /// <summary>
        /// Failure result reports RecordCount=0 whatever the transform holds.
        /// </summary>
        private static InitialiseRecordsResult FailInit(string transformHash, string error)
        {
            return new InitialiseRecordsResult
            {
                Success = false,
                RecordCount = 0,
                TransformHash = transformHash,
                ErrorMessage = error
            };
        }
    }
}
