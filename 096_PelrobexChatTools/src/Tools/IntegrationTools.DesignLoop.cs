/*
 * Tool entry points that edit, run and inspect an integration design through a remote client,
 * answering each call with a JSON string. Bad arguments, unknown transforms and exceptions raised
 * inside the main try blocks come back as error replies rather than propagating. The
 * field-selection and key methods follow one pattern. They read the transform's whole field map
 * and resolve each requested record and field case-insensitively. They gather every naming
 * problem, and only when there is none do they write the changed records back with the token the
 * map was read with. The other methods wrap single client calls with their own checks and reply
 * shaping.
 */
using Pelrobex.Chat.Tools.Artifacts;
using Pelrobex.Connectors;
using Pelrobex.Data.Model.EntityDTO;
using Pelrobex.InternalServices.DataService.Client.Model;
using Pelrobex.InternalServices.MetaData.Client.Model.Call;
using Pelrobex.InternalServices.MetaData.Client.Model.Object;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Utils.DTO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// The integration design and run loop: writer field selection, hierarchy keys and parents,
    /// system connector nodes, validation of a transform, schema refresh and a node's properties.
    /// </summary>
    public partial class IntegrationTools
    {
        /// <summary>
        /// Sets which fields of each named writer record are exported; fieldsJson maps record ids
        /// to field names, e.g. {"Order":["Id","Total"]}. Every field of a named record is flagged,
        /// so a field left out of its list is switched off, while records not named keep their
        /// flags. Nothing is sent to the server unless every record and field name resolves.
        /// </summary>
        public async Task<string> SelectWriterFields(string transformHash, string fieldsJson)
        {
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(fieldsJson))
            {
                return ToolError.Json("transformHash and fieldsJson must be non-empty.");
            }

            Dictionary<string, List<string>>? requested;
            try
            {
                // A JSON null literal deserializes to null and is rejected just below. A record
                // mapped to null, as in {"Order":null}, reaches the field loop as an empty list
                // and turns off every field of that record.
                requested = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(fieldsJson);
            }
            catch (JsonException ex)
            {
                return ToolError.Json("fieldsJson is not a valid JSON object of recordId to field-name arrays: " + ex.Message);
            }

            if (requested is null || requested.Count == 0)
            {
                return ToolError.Json("fieldsJson names no records.");
            }

            try
            {
                string hash = transformHash.Trim();

                // A non-null result is already a finished error reply for an unknown hash, so it
                // is returned unchanged.
                var notFound = await UnknownTransformErrorAsync(hash, nameof(transformHash));
                if (notFound is not null)
                {
                    return notFound;
                }

                // Read the full field map, set the export flags, and write the changed records back.
                var setup = await _client.GetWriterSetupAsync(hash);
                // A null writer setup is how a non-writer transform shows up here, so the request
                // is refused before the field map is read.
                if (setup is null)
                {
                    return ToolError.Json("SelectWriterFields applies to writers; this transform has no writer setup.");
                }

                // A database writer maps its fields to columns, not to exported fields.
                if (setup.WriterType == (int)eOutputWriterType.eDBWriter)
                {
                    return ToolError.Json("This is a database writer - its fields write to columns, not exported fields. Use MapWriterColumns instead.");
                }

                var fieldMap = await _client.GetFieldMapAsync(hash);
                // When the field map is null the record list is empty, so every requested record
                // is reported missing and the method returns early; the fieldMap! dereference at
                // the update is therefore only reached with a map that was read.
                var allRecords = fieldMap?.Records ?? [];

                var changed = new List<FieldMapRecordDto>();
                var problems = new List<string>();
                var exported = new Dictionary<string, List<string>>();

                foreach (var entry in requested)
                {
                    // Ids are matched ignoring case and the first match wins. Two JSON keys that
                    // differ only in case resolve to the same record, which is then processed
                    // twice; the later entry's flags and echo overwrite the earlier one's.
                    var record = allRecords.FirstOrDefault(r =>
                        string.Equals(r.RecordId, entry.Key, StringComparison.OrdinalIgnoreCase));
                    if (record is null)
                    {
                        problems.Add(
                            $"'{entry.Key}' is not a record of this writer. Records: {string.Join(", ", allRecords.Select(r => r.RecordId))}.");
                        continue;
                    }

                    var allFields = record.Fields ?? [];
                    var resolved = new List<string>();
                    foreach (var wanted in entry.Value ?? [])
                    {
                        var field = allFields.FirstOrDefault(f =>
                            string.Equals(f.FieldName, wanted, StringComparison.OrdinalIgnoreCase));
                        if (field is null)
                        {
                            problems.Add(
                                $"'{wanted}' is not a field of record '{record.RecordId}'. Fields: {string.Join(", ", allFields.Select(f => f.FieldName))}.");
                            continue;
                        }
                        // The record's own spelling of the field name is stored, not the requested
                        // one, so the exact ordinal comparison in the flag loop below still
                        // matches after a case-insensitive lookup.
                        resolved.Add(field.FieldName);
                    }

                    // A wrong record or field name is reported as an error rather than dropped.
                    if (problems.Count > 0)
                    {
                        // The problem list is shared by all records, so once any name fails, every
                        // later record is skipped here as well. Its names are still checked,
                        // though, so a single reply lists all bad names across the request.
                        continue;
                    }

                    foreach (var field in allFields)
                    {
                        var export = resolved.Any(n => string.Equals(n, field.FieldName, StringComparison.Ordinal));
                        // Unselected fields get the literal "False"; selected ones get
                        // DEFAULT_CALC_RECORD_CONDITION rather than a plain true value.
                        field.Values[GlobalResources.XML_ATTR_WRITER_EXPORT_FLD] = export ? DEFAULT_CALC_RECORD_CONDITION : "False";

                        // An exported field with an empty read path takes its own field name as the path.
                        if (export
                            && field.Values.TryGetValue(GlobalResources.XML_ATTR_XML_READ_XPATH, out var path)
                            && string.IsNullOrEmpty(path))
                        {
                            // Only an existing but empty read-path value is filled in; a field
                            // with no read-path entry at all is left without one.
                            field.Values[GlobalResources.XML_ATTR_XML_READ_XPATH] = field.FieldName;
                        }
                    }

                    changed.Add(record);
                    // The echo holds the resolved names in request order, with duplicates kept.
                    // For ["id","ID"] both resolve to the stored "Id", so the echo shows it twice
                    // while the field is simply exported.
                    exported[record.RecordId] = resolved;
                }

                if (problems.Count > 0)
                {
                    return ToolError.Json(string.Join(" ", problems));
                }

                // Only the records touched in this call are sent, together with the definition
                // token that came with the field map read above.
                var applied = await _client.UpdateFieldMapAsync(hash, fieldMap!.DefinitionToken, changed);
                if (applied is null)
                {
                    return ToolError.Json(
                        $"The server did not confirm the field selection on transform '{hash}'.");
                }

                // A nested record with an empty xpath emits nothing.
                var warnings = new List<string>();
                // The warnings use the writer setup read before the update. Depth 0 records are
                // skipped, and so are records not named in this request.
                foreach (var record in setup.Records ?? [])
                {
                    if (!exported.ContainsKey(record.RecordId) || record.Depth == 0)
                    {
                        continue;
                    }

                    // A missing "xpath" attribute leaves recordPath null, which is treated the
                    // same as an empty one.
                    record.Attributes.TryGetValue("xpath", out var recordPath);
                    if (string.IsNullOrEmpty(recordPath))
                    {
                        // The doubled braces print literal braces, so for record Order the hint
                        // reads {"xpath":"Order[]"}.
                        warnings.Add($"Record '{record.RecordId}' has an empty xpath and will emit NOTHING - set it with SetWriterRecordOptions (e.g. '{{\"xpath\":\"{record.RecordId}[]\"}}').");
                    }
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash = hash,
                    changed = exported, // echoed, so the caller can compare it with the request
                    warnings = warnings.Count > 0 ? warnings : null,
                    synced = true
                });
            }
            catch (Exception ex)
            {
                // An exception thrown after the update call leaves the server-side change in place
                // even though the reply is an error.
                return ToolError.Json(ex.Message);
            }
        }

        /// <summary>
        /// Sets the ordered hierarchy key fields of each named record; keysJson maps a record id to
        /// field names in key order. Unlike SelectWriterFields there is no writer check, but every
        /// key field must already be selected on its record. Records that are not named keep their
        /// key numbers.
        /// </summary>
        public async Task<string> SetHierarchyKeys(string transformHash, string keysJson)
        {
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(keysJson))
            {
                return ToolError.Json("transformHash and keysJson must be non-empty.");
            }

            Dictionary<string, List<string>>? requested;
            try
            {
                requested = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(keysJson);
            }
            catch (JsonException ex)
            {
                return ToolError.Json("keysJson is not a valid JSON object of recordId to ordered field-name arrays: " + ex.Message);
            }

            if (requested is null || requested.Count == 0)
            {
                return ToolError.Json("keysJson names no records.");
            }

            try
            {
                string hash = transformHash.Trim();

                var notFound = await UnknownTransformErrorAsync(hash, nameof(transformHash));
                if (notFound is not null)
                {
                    return notFound;
                }

                var fieldMap = await _client.GetFieldMapAsync(hash);
                var allRecords = fieldMap?.Records ?? [];

                var changed = new List<FieldMapRecordDto>();
                var problems = new List<string>();
                var applied = new Dictionary<string, List<string>>();

                foreach (var entry in requested)
                {
                    var record = allRecords.FirstOrDefault(r =>
                        string.Equals(r.RecordId, entry.Key, StringComparison.OrdinalIgnoreCase));
                    if (record is null)
                    {
                        // The message names the existing records and how to add a missing one, so
                        // the caller can correct the request without another lookup.
                        problems.Add(
                            $"'{entry.Key}' is not a record of this transform. Records: {string.Join(", ", allRecords.Select(r => r.RecordId))}. " +
                            $"Add it first with AddHierarchyRecord(hash, '{entry.Key}', parentRecordId), then set its keys.");
                        continue;
                    }

                    var allFields = record.Fields ?? [];
                    var keyed = new List<string>();
                    // A record mapped to null or to an empty array clears its keys: every field
                    // then gets "0" in the numbering loop.
                    foreach (var wanted in entry.Value ?? new List<string>())
                    {
                        var field = allFields.FirstOrDefault(f =>
                            string.Equals(f.FieldName, wanted, StringComparison.OrdinalIgnoreCase));
                        if (field is null)
                        {
                            problems.Add(
                                $"'{wanted}' is not a field of record '{record.RecordId}'. Fields: {string.Join(", ", allFields.Select(f => f.FieldName))}.");
                            continue;
                        }
                        // Key fields must already be selected. The check runs after the name
                        // lookup, so a misspelt field reports "not a field" rather than "not
                        // selected".
                        if (!field.Selected)
                        {
                            // A key on an unselected field would be dropped.
                            problems.Add(
                                $"'{wanted}' is not selected on record '{record.RecordId}', so a key on it would be dropped. Call SelectRecordFields first.");
                            continue;
                        }
                        keyed.Add(field.FieldName);
                    }

                    // A wrong name is reported as an error rather than dropped from the key list.
                    if (problems.Count > 0)
                    {
                        continue;
                    }

                    // The key's number is its position in the ordered list; a field not in the list gets 0.
                    foreach (var field in allFields)
                    {
                        // FindIndex is zero-based, so adding one gives the key number and turns
                        // "not found" (-1) into 0. For ["B","A"] on fields A, B and C, B gets "1",
                        // A gets "2" and C gets "0". A name listed twice keeps the position of its
                        // first occurrence.
                        var position = keyed.FindIndex(n => string.Equals(n, field.FieldName, StringComparison.Ordinal)) + 1;
                        field.Values[GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID] = position > 0 ? position.ToString() : "0";
                    }

                    changed.Add(record);
                    applied[record.RecordId] = keyed;
                }

                if (problems.Count > 0)
                {
                    return ToolError.Json(string.Join(" ", problems));
                }

                // As in SelectWriterFields, a null field map means every record failed the lookup
                // and the method returned earlier, so fieldMap is non-null here.
                var updated = await _client.UpdateFieldMapAsync(hash, fieldMap!.DefinitionToken, changed);
                if (updated is null)
                {
                    return ToolError.Json(
                        $"The server did not confirm the key update on transform '{hash}'.");
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash = hash,
                    keys = applied, // echoed: positions are array order, so the caller sees what the service was sent
                    synced = true
                });
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }
        /// <summary>
        /// Moves one hierarchy record under a different parent and returns the resulting hierarchy setup.
        /// </summary>
        public async Task<string> ReparentHierarchyRecord(string transformHash, string recordId, string newParentRecordId)
        {
            // All three ids are required; they are trimmed before the transform check and before
            // the client call.
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId) || string.IsNullOrWhiteSpace(newParentRecordId))
            {
                return ToolError.Json("transformHash, recordId and newParentRecordId must be non-empty.");
            }

            try
            {
                string hash = transformHash.Trim();

                var notFound = await UnknownTransformErrorAsync(hash, nameof(transformHash));
                if (notFound is not null)
                {
                    return notFound;
                }

                // The client's result is passed straight to SerializeHierarchySetup, which turns a
                // null into an error reply.
                return SerializeHierarchySetup(await _client.ReparentHierarchyRecordAsync(hash, recordId.Trim(), newParentRecordId.Trim()));
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }
        /// <summary>
        /// The hierarchy-editor state as JSON.
        /// </summary>
        private static string SerializeHierarchySetup(HierarchySetupDto? setup)
        {
            // Shared by the hierarchy-editing tools. A null setup becomes an error reply, and a
            // null record list becomes an empty array in the output.
            if (setup is null)
            {
                return ToolError.Json("The server did not return the hierarchy setup.");
            }

            return JsonSerializer.Serialize(new
            {
                transformHash = setup.TransformHash,
                hierarchyFromRecordId = setup.HierarchyFromRecordId,
                copyChildrenToRecordId = setup.CopyChildrenToRecordId,
                canChangeHierarchyFrom = setup.CanChangeHierarchyFrom,
                records = (setup.Records ?? []).Select(r => new
                {
                    recordId = r.RecordId,
                    parentRecordId = r.ParentRecordId,
                    isParentSourced = r.IsParentSourced,
                    isInherited = r.IsInherited
                }),
                reparentTargets = setup.ReparentTargets,
                synced = true
            });
        }

        /// <summary>
        /// Adds a system-connector transform node. When an import is named, its import properties
        /// are set and, under a parent, the connector's records are initialised from that parent.
        /// </summary>
        public async Task<string> AddSystemConnector(string systemId, string? parentTransformHash = null, string? importId = null, int updateOperation = 1)
        {
            // Only systemId is checked up front; the other arguments are optional, and
            // updateOperation is forwarded as a string, 1 by default.
            if (string.IsNullOrWhiteSpace(systemId))
            {
                return ToolError.Json("systemId must be non-empty.");
            }

            try
            {
                // The connector catalogue is fetched fresh on every call. The trimmed id is
                // matched ignoring case, and the replies carry the catalogue's spelling,
                // match.SystemId.
                IReadOnlyList<SystemConnectorDTO> catalogue = await _systemConnectorClient.ListAsync();
                var match = catalogue.FirstOrDefault(c =>
                    string.Equals(c.SystemId, systemId.Trim(), StringComparison.OrdinalIgnoreCase));
                if (match is null)
                {
                    var available = string.Join(", ", catalogue.Select(c => $"'{c.SystemId}'"));
                    // These errors are built directly as an object with an error property rather
                    // than through ToolError, and they list every registered id so the caller can
                    // choose one.
                    return JsonSerializer.Serialize(new
                    {
                        error = $"systemId '{systemId}' does not match any registered system connector. Available systemIds: [{available}]."
                    });
                }

                // An empty parent means an entry node.
                string? parentNodeHash = string.IsNullOrWhiteSpace(parentTransformHash) ? null : parentTransformHash.Trim();
                // The parent is checked before anything is added, so an unknown parent leaves the
                // integration unchanged.
                if (parentNodeHash is not null && !await _client.NodeExistsAsync(parentNodeHash))
                {
                    return JsonSerializer.Serialize(new
                    {
                        error =
                            $"parentTransformHash '{parentNodeHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddTransform call, or omit parentTransformHash to add an entry node."
                    });
                }

                // The node is created from the matched connector's assembly name, shortened when
                // it can be parsed, and attached under the parent, or as an entry node when there
                // is none.
                string transformHash = await _client.AddTransformAsync(
                    SYSTEM_CONNECTOR_TRANSFORM_TYPE, 0, ShortenAssemblyName(match.Assembly), -1, -1, parentNodeHash);

                if (string.IsNullOrWhiteSpace(importId))
                {
                    // Without an import the raw reply of AddTransformAsync is returned as is, not
                    // the JSON object the later branches build.
                    return transformHash;
                }

                string? newHash = AddedTransformHash(transformHash);
                if (newHash is null)
                {
                    // When no new hash can be read from the add reply, the node stays added
                    // without import properties and the raw reply is returned.
                    return transformHash;
                }

                // The import properties go into the node's "transform" property group, keyed by
                // systemid, importid and updateoperation.
                await _client.SetPropertiesAsync(newHash, "transform", new Dictionary<string, string>
                {
                    ["systemid"] = match.SystemId,
                    ["importid"] = importId.Trim(),
                    ["updateoperation"] = updateOperation.ToString()
                });

                if (parentNodeHash is null)
                {
                    // An entry node has no parent to copy records from, so recordCount is reported
                    // as 0 and no initialisation is attempted.
                    return JsonSerializer.Serialize(new
                    {
                        transformHash = newHash,
                        systemId = match.SystemId,
                        importId = importId.Trim(),
                        updateOperation,
                        recordCount = 0,
                        synced = true
                    });
                }

                // Copies the connector's records from the parent. This runs only after the import
                // properties are set, and only for nodes that have a parent.
                var InitialiseResult = await _client.InitialiseConnectorRecordsAsync(newHash);
                if (InitialiseResult is null || !InitialiseResult.Success)
                {
                    // On failure the node and its import properties remain; the message says so
                    // and names the call to retry with.
                    return ToolError.Json($"Connector '{newHash}' was added and its import type set, but its records were not copied from the parent: {InitialiseResult?.ErrorMessage ?? "no reply"}. Call InitialiseConnectorRecords({newHash}).");
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash = newHash,
                    systemId = match.SystemId,
                    importId = importId.Trim(),
                    updateOperation,
                    recordCount = InitialiseResult.RecordCount,
                    synced = true
                });
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        /// <summary>
        /// The shortened form of a connector assembly name, or the name as given when it cannot be parsed.
        /// </summary>
        private static string ShortenAssemblyName(string assembly)
        {
            // The same true flag is passed to CanParse and to the constructor, so a name that
            // passes the check is parsed the same way. Blank or unparsable names are returned
            // unchanged.
            if (string.IsNullOrWhiteSpace(assembly) || !ConnectorAssemblyName.CanParse(assembly, true))
            {
                return assembly;
            }

            return new ConnectorAssemblyName(assembly, true).ShortenedAssemblyName;
        }

        /// <summary>
        /// Dry-runs a transform. The result carries the server's status and error, a trace summary,
        /// a sample of the data produced, and the audit lines; the full trace and data are written
        /// to conversation artifacts.
        /// </summary>
        public async Task<string> ValidateTransform(string transformHash)
        {
            // The hash is passed to the server as given, without trimming and without the
            // unknown-transform check the editing tools use.
            if (string.IsNullOrWhiteSpace(transformHash))
            {
                return ToolError.Json("transformHash must be non-empty.");
            }

            try
            {
                // A single server call returns the status, error, data sample, full data and
                // traces; everything below is built from this result.
                var result = await _client.ValidateTransformAsync(transformHash);

                // The trace writer yields both a summary for the reply and the full text for the
                // artifact file.
                var trace = new TraceArtifactWriter().Build(result.Traces);

                string? traceArtifactFile = null;
                // The trace file is written only when there were trace events; otherwise traceFile
                // is null in the reply.
                if (trace.Summary.EventCount > 0)
                {
                    // Artifacts are stored per conversation under a name built from the transform
                    // hash.
                    traceArtifactFile = _context.ArtifactStore.Write(
                        _context.ConversationId, $"{transformHash}.trace.txt", trace.FileContent);
                }

                // The full records go to a file, never inline.
                string? dataArtifactFile = null;
                if (!string.IsNullOrEmpty(result.DataFull))
                {
                    dataArtifactFile = _context.ArtifactStore.Write(
                        _context.ConversationId, $"{transformHash}.data.txt", result.DataFull);
                }

                // Only the sample and its truncation flag are inline; the full data is reachable
                // through dataFile. The status enum is sent as its name.
                return JsonSerializer.Serialize(new
                {
                    transformHash = result.TransformHash,
                    status = result.Status.ToString(),
                    durationMs = result.DurationMs,
                    error = result.Error,
                    dataSample = result.DataSample,
                    dataSampleTruncated = result.DataSampleTruncated,
                    dataFile = dataArtifactFile,
                    audit = AuditOf(result.Traces),
                    trace = new
                    {
                        eventCount = trace.Summary.EventCount,
                        totalBytes = trace.Summary.TotalBytes,
                        byType = trace.Summary.ByType,
                        steps = trace.Summary.Steps,
                        reconciliation = trace.Summary.Reconciliation,
                        traceFile = traceArtifactFile
                    }
                });
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        /// <summary>
        /// The audit lines of a validation, as plain text, plus the inspector stage payloads.
        /// </summary>
        private static object AuditOf(IEnumerable<ValidateTransformTrace> traces)
        {
            // A null trace sequence is treated as empty, and the list is materialised once because
            // it is filtered twice below.
            var items = (traces ?? Enumerable.Empty<ValidateTransformTrace>()).ToList();

            // Callback traces are split into paragraphs, then tags are stripped, HTML entities
            // decoded and the lines trimmed, with blank lines dropped. Since decoding follows tag
            // removal, an encoded &lt;b&gt; survives as the literal text <b>.
            var lines = items
                .Where(t => t.TraceType == TraceType.CallBack)
                .SelectMany(t => AUDIT_PARAGRAPH.Split(t.Data ?? string.Empty))
                .Select(line => WebUtility.HtmlDecode(AUDIT_TAG.Replace(line, string.Empty)).Trim())
                .Where(line => line.Length > 0)
                .ToList();

            // Up to 20 inspector stages, with the rest counted.
            var inspectorStages = items
                .Where(t => t.TraceType == TraceType.ProcessBlock)
                .Select(t => (t.Data ?? string.Empty).Trim())
                .Where(d => d.Length > 0)
                .ToList();
            // With 25 non-empty inspector stages the reply carries the first 20 and
            // inspectorStagesOmitted = 5; with 12 it carries all 12 and 0.
            const int INSPECTOR_STAGE_CAP = 20;

            return new
            {
                auditLines = lines,
                inspectorStages = inspectorStages.Take(INSPECTOR_STAGE_CAP).ToList(),
                inspectorStagesOmitted = Math.Max(0, inspectorStages.Count - INSPECTOR_STAGE_CAP)
            };
        }

        /// <summary>
        /// Refreshes a reader's schema. A refresh the server refuses as destructive is applied only
        /// when confirmDestructive is set; otherwise the refusal is returned with a confirmation hint.
        /// </summary>
        public async Task<string> RefreshReaderSchema(string transformHash, bool confirmDestructive = false)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
            {
                return ToolError.Json("transformHash must be non-empty.");
            }

            try
            {
                // The first attempt is a plain refresh. Its reply, success or any error other than
                // a destructive refusal, is returned unchanged.
                var result = await _client.RefreshReaderSchemaAsync(transformHash);
                if (!IsDestructiveRefusal(result))
                {
                    return result;
                }

                if (!confirmDestructive)
                {
                    // Without confirmation the refusal is returned with a hint added and nothing
                    // is applied.
                    return WithChatConfirmationHint(result);
                }
                // confirmDestructive only matters after the server has refused, so a
                // non-destructive refresh is applied whatever the flag says.
                return await ApplyDestructiveRevisionsAsync(transformHash);
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        /// <summary>
        /// The current definition of a single transform node: its type, its setup and its priority
        /// within its siblings, with secrets redacted. Read-only.
        /// </summary>
        public async Task<string> GetNodeProperties(string transformHash)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
            {
                return ToolError.Json("transformHash must be non-empty.");
            }

            try
            {
                var hash = transformHash.Trim();

                // A null type is how an unknown hash shows up here. It also decides which setup
                // reader is used for the node section below.
                var type = await _client.GetTransformTypeAsync(hash);
                if (type is null)
                {
                    // The synchronous error builder is used here because the type lookup has
                    // already shown that the hash is unknown.
                    return UnknownTransformError(hash, nameof(transformHash));
                }

                var document = new JsonObject
                {
                    ["transformHash"] = hash,
                    ["transformType"] = EnumName(typeof(TransformTypes), type.Value),
                    ["node"] = JsonSerializer.SerializeToNode(await ReadNodeSetupAsync((TransformTypes)type.Value, hash))
                };
                // Priority and sibling count are added only when the setup is found; otherwise
                // those keys are absent from the reply rather than null.
                var position = await _client.GetTransformSetupAsync(hash);
                if (position is not null)
                {
                    document["priority"] = position.Priority;
                    document["siblingCount"] = position.SiblingCount;
                }

                // Redaction runs on the finished document, after the node setup and position
                // fields have been added.
                RedactSecrets(document);
                return document.ToJsonString();
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }
    }
}
