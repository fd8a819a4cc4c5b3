/*
 * Reads and changes the semantic settings of job-definition transforms (filter conditions, writer
 * record attributes, file and FTP task creation, hierarchy record layout and aggregate calc
 * fields) and returns every outcome as a JSON string: either a result object or a ToolError
 * payload. Most public methods follow the same path. They check their arguments, trim the hash and
 * return early on UnknownTransformErrorAsync's error. They then read current state through
 * _client, validate the request against it, write through _client and echo what was applied.
 * PickRecord decides which record a record-scoped call targets, and exceptions inside the try
 * blocks become error strings instead of propagating.
 */
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using WriterSetup = Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Tools that configure the <b>semantic</b> transform extensions - a Filter's per-record WHERE condition, a Writer's
    /// per-record options, File and FTP tasks, a Hierarchy's record layout, an Aggregate's calc records and fields.
    /// <para>
    /// These operations all write through <see cref="IJobDefinitionClient"/>. Every tool validates the transform before writing:
    /// SetFilterCondition on a non-filter or SetAggregateCalcFields on a non-aggregate is an error, not a silent no-op.
    /// </para>
    /// </summary>
    public partial class IntegrationTools
    {
        #region Filter condition

        /// <summary>
        /// Set the WHERE condition on a record of a Filter transform. Only the condition is set; it is the runtime
        /// condition evaluated per source row.
        /// </summary>
        /// <param name="transformHash">The Filter transform's hash.</param>
        /// <param name="condition">A VBScript boolean expression (e.g. <c>Trim(email) &lt;&gt; ""</c>), true for the rows to keep.</param>
        /// <param name="recordId">Which record (by id) when the Filter has several.</param>
        public async Task<string> SetFilterCondition(string transformHash, string condition, string? recordId = null)
        {
            // Argument checks run before any client call, so a blank hash or condition costs no
            // round trip and returns an error string instead of throwing.
            if (string.IsNullOrWhiteSpace(transformHash))
                return ToolError.Json("transformHash must be non-empty.");
            if (string.IsNullOrWhiteSpace(condition))
                return ToolError.Json("condition must be non-empty: a VBScript boolean expression, true for the rows to keep.");

            // Everything after argument validation sits in this try, so an exception from the
            // client becomes a ToolError string in the catch below; callers always get a string
            // back.
            try
            {
                // The trimmed hash is used for every later lookup and echoed in the response, so
                // surrounding whitespace in the argument never reaches the server.
                string trimmedHash = transformHash.Trim();
                // A non-null return is already a complete error JSON string and is passed straight
                // back.
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                // A null type is not treated as a mismatch: only a known type other than eFilter
                // stops the call, so an unreported type falls through to the filter read.
                int? kind = await _client.GetTransformTypeAsync(trimmedHash);
                if (kind.HasValue && kind.Value != (int)TransformTypes.eFilter)
                {
                    // The message names the actual type by enum name when the integer is a defined
                    // TransformTypes member, otherwise it shows the raw number.
                    string kindName = Enum.IsDefined(typeof(TransformTypes), kind.Value)
                        ? ((TransformTypes)kind.Value).ToString() : kind.Value.ToString();
                    return ToolError.Json($"transformHash '{trimmedHash}' is a {kindName} (type {kind.Value}), not a Filter (type {(int)TransformTypes.eFilter}). "
                        + "Pass the Filter transform's hash; a condition stored on another transform would be ignored at runtime.");
                }
                // A null filter or a null Records list is treated the same as an empty one.
                FilterDefinitionDto? filter = await _client.GetFilterAsync(trimmedHash);
                List<FilterRecordCondition> records = filter?.Records ?? new List<FilterRecordCondition>();
                if (records.Count == 0)
                    return ToolError.Json("The Filter transform has no records yet. Its records come from its parent: add it with AddTransform(13, 0, parentTransformHash=<upstream hash>) once the parent's schema is populated, or ConnectTransform it under a parent, then set the condition.");

                // With one record and no recordId that record is chosen; otherwise recordId must
                // match, and a null result carries its error in pickError.
                FilterRecordCondition? target = PickRecord(records, r => r.RecordId, recordId, "Filter", out string? pickError);
                if (target == null)
                    return pickError!;

                // The trimmed condition is what gets syntax-checked, stored and echoed, so all
                // three agree.
                string trimmedCondition = condition.Trim();
                // The expression is checked against the chosen record before anything is written;
                // a non-null result aborts with nothing stored.
                string? syntaxError = await ExpressionErrorAsync(trimmedHash, target.RecordId, trimmedCondition);
                if (syntaxError != null)
                    return ToolError.Json($"The condition was not stored: {syntaxError}");

                // The update payload carries only the chosen record, identified by both its hash
                // and its id, together with the new condition.
                var payload = new FilterDefinitionDto
                {
                    Records = new List<FilterRecordCondition>
                    {
                        new FilterRecordCondition
                        {
                            RecordHash = target.RecordHash,
                            RecordId = target.RecordId,
                            Condition = trimmedCondition
                        }
                    }
                };
                // A null result and a result whose OK is false are both reported as unconfirmed.
                UpdateTransformResult? result = await _client.UpdateFilterAsync(trimmedHash, payload);
                if (result == null || !result.OK)
                    return ToolError.Json($"The server did not confirm the filter condition on transform '{trimmedHash}'.");

                // Success echoes the hash, the record id in the record's own casing rather than
                // the caller's, and the stored condition.
                return JsonSerializer.Serialize(new { hash = trimmedHash, recordId = target.RecordId, condition = trimmedCondition, updated = true });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        #endregion

        #region Writer (output) record options

        /// <summary>
        /// Set per-RECORD options on a record of a Writer transform. The valid option keys are the attributes the
        /// writer's records carry; a writer whose records carry none has no record-level options.
        /// </summary>
        /// <param name="transformHash">The writer transform's hash.</param>
        /// <param name="attributesJson">A json object of record attribute name → value to set (e.g.
        /// <c>{"filename":"out.xml"}</c>); keys not defined for this writer are rejected, and the response names the valid ones.</param>
        /// <param name="recordId">Which record (by id) when the writer has several.</param>
        public async Task<string> SetWriterRecordOptions(string transformHash, string attributesJson, string? recordId = null)
        {
            // A null attributesJson is replaced by an empty string below, so deserialisation fails
            // with a JsonException that is caught, instead of an argument-null exception.
            if (string.IsNullOrWhiteSpace(transformHash))
                return ToolError.Json("transformHash must be non-empty.");
            Dictionary<string, string>? attributes;
            try
            {
                // Values must be JSON strings: a number or boolean value, or a root that is not an
                // object, throws JsonException and is reported as invalid. The literal null
                // deserialises to null and is caught by the emptiness check.
                attributes = JsonSerializer.Deserialize<Dictionary<string, string>>(attributesJson ?? string.Empty);
            }
            catch (JsonException e)
            {
                return ToolError.Json($"attributesJson is not a valid JSON object of string→string entries: {e.Message}");
            }
            // Both a null result and {} are rejected, so a successful call always changes at least
            // one attribute.
            if (attributes == null || attributes.Count == 0)
                return ToolError.Json("attributesJson must contain at least one record attribute.");

            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                // The writer setup supplies the records and also the writer type used in the
                // no-options message.
                WriterSetup.WriterSetupDto? setup = await _client.GetWriterSetupAsync(trimmedHash);
                List<WriterSetup.WriterRecordDto> records = setup?.Records ?? new List<WriterSetup.WriterRecordDto>();
                if (records.Count == 0)
                    return ToolError.Json("The writer has no records yet. Its records come from its parent: add it with AddTransform(2, <subType>, parentTransformHash=<Map hash>) or ConnectTransform it under a parent, then set the record options.");

                // Valid keys come from the first record's attribute keys, and that set is the
                // valid set for whichever record is picked later.
                IList<string> validKeys = records[0].Attributes.Keys.ToList();
                if (validKeys.Count == 0)
                {
                    // setup is non-null here because a null setup would have produced an empty
                    // list and returned above; the type is shown by enum name when defined, else
                    // as a number.
                    string type = Enum.IsDefined(typeof(eOutputWriterType), setup!.WriterType) ? ((eOutputWriterType)setup.WriterType).ToString() : setup.WriterType.ToString();
                    return ToolError.Json($"A {type} has no record-level options. Its settings are transform Options - use GetTransformProperties then SetProperties(target='transform').");
                }
                // Normalise case-insensitively onto the canonical attribute keys; reject unknowns.
                Dictionary<string, string> normalised = new();
                List<string> unknownKeys = new();
                foreach (KeyValuePair<string, string> attribute in attributes)
                {
                    // Example: valid keys ["FileName"] and input {"filename":"out.xml","Foo":"x"}
                    // give normalised {"FileName":"out.xml"} and unknownKeys ["Foo"], so the call
                    // fails naming 'Foo' and listing 'FileName'.
                    string? canonical = validKeys.FirstOrDefault(k => string.Equals(k, attribute.Key, StringComparison.OrdinalIgnoreCase));
                    // Two input keys that differ only in case map to the same canonical key, and
                    // the one enumerated later wins; a null value is stored as an empty string.
                    if (canonical == null) unknownKeys.Add(attribute.Key); else normalised[canonical] = attribute.Value ?? string.Empty;
                }
                // All unknown keys are reported together, and this check runs before a record is
                // picked, so a bad key fails even when recordId is also wrong.
                if (unknownKeys.Count > 0)
                    return ToolError.Json($"Unknown record attribute(s) {string.Join(", ", unknownKeys.Select(k => $"'{k}'"))} for this writer. Valid keys: {string.Join(", ", validKeys.Select(k => $"'{k}'"))}.");

                // Record choice comes after key validation; the write then addresses the record by
                // its hash, not its id.
                WriterSetup.WriterRecordDto? target = PickRecord(records, r => r.RecordId, recordId, "writer", out string? pickError);
                if (target == null)
                    return pickError!;

                // Only the normalised attributes are sent, keyed by their canonical names.
                var result = await _client.UpdateWriterRecordAsync(trimmedHash, target.RecordHash, normalised);
                // Only a null result counts as unconfirmed here.
                if (result == null)
                    return ToolError.Json($"The server did not confirm the record options on transform '{trimmedHash}'.");
                // The response echoes the canonical keys, so a caller who sent a key in other
                // casing sees its canonical spelling back.
                return JsonSerializer.Serialize(new { hash = trimmedHash, recordId = target.RecordId, attributes = normalised, updated = true });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        /// <summary>
        /// Reads a table's output columns, treating a null response or null Columns as empty and
        /// dropping entries with a blank Id, so later lookups can rely on every Id being non-blank.
        /// </summary>
        private async Task<List<WriterSetup.DbWriterColumnDto>> ReadWriterColumnsAsync(string transformHash, string table)
        {
            var response = await _client.GetDbWriterColumnsAsync(transformHash, table);
            return (response?.Columns ?? new List<WriterSetup.DbWriterColumnDto>()).Where(c => !string.IsNullOrWhiteSpace(c.Id)).ToList();
        }

        /// <summary>
        /// The ids a mapping may target by name: every column id except AUTO_IDENTITY_COLUMN, which
        /// ResolveRequestedColumn recognises separately.
        /// </summary>
        private static List<string> MappableColumnIds(List<WriterSetup.DbWriterColumnDto> columns) =>
            columns.Select(c => c.Id).Where(id => id != AUTO_IDENTITY_COLUMN).ToList();

        /// <summary>
        /// Builds the column list for messages: columns 'Name' of type 'varchar' and 'Age' with no
        /// type give "Name (varchar), Age", and the AUTO_IDENTITY_COLUMN entry is left out.
        /// </summary>
        private static string DescribeColumns(List<WriterSetup.DbWriterColumnDto> columns) =>
            string.Join(", ", columns.Where(c => c.Id != AUTO_IDENTITY_COLUMN)
                .Select(c => string.IsNullOrEmpty(c.Type) ? c.Id : $"{c.Id} ({c.Type})"));

        /// <summary>
        /// Case-insensitively resolve a mapping target (an output column id, or <see cref="AUTO_IDENTITY_COLUMN"/>).
        /// Returns the table's canonical column id, the AUTOIDENTITY column, or empty for a blank target; an unknown column
        /// REPORTS through <paramref name="error"/> rather than being returned.
        /// </summary>
        private static string ResolveRequestedColumn(string wanted, List<string> columns, out string? error)
        {
            // error starts null so callers can tell a blank target (empty return, null error) from
            // an unknown one (empty return, error set).
            error = null;
            if (string.IsNullOrWhiteSpace(wanted))
                return string.Empty;
            // The identity column is recognised in any casing and returned in its constant
            // spelling, whether or not it is in columns.
            if (string.Equals(wanted, AUTO_IDENTITY_COLUMN, StringComparison.OrdinalIgnoreCase))
                return AUTO_IDENTITY_COLUMN;
            // Example: wanted " name " against columns ["Name"] returns "Name".
            string? canonical = columns.FirstOrDefault(c => string.Equals(c, wanted.Trim(), StringComparison.OrdinalIgnoreCase));
            if (canonical == null)
            {
                // The error carries the caller's text as given rather than a JSON message, so the
                // caller composes its own report.
                error = wanted;
                return string.Empty;
            }
            return canonical;
        }

        /// <summary>
        /// Choose the record a record-scoped tool acts on. An explicit recordId must name one of the records (case-insensitively); with
        /// several records and no recordId the choice is ambiguous, so the error lists the candidates rather than picking one silently.
        /// Returns the record or null with <paramref name="error"/> set.
        /// </summary>
        private static T? PickRecord<T>(List<T> records, Func<T, string> recordIdOf, string? recordId, string transformKind, out string? error) where T : class
        {
            // The candidate list is built up front because both error paths quote it, for example
            // "'A', 'B'".
            string available = string.Join(", ", records.Select(r => $"'{recordIdOf(r)}'"));
            error = null;
            // A whitespace-only recordId is treated as absent.
            if (!string.IsNullOrWhiteSpace(recordId))
            {
                // If two records' ids differ only in case, the first one in list order wins.
                T? match = records.FirstOrDefault(r => string.Equals(recordIdOf(r), recordId.Trim(), StringComparison.OrdinalIgnoreCase));
                if (match == null)
                    error = ToolError.Json($"recordId '{recordId.Trim()}' is not a record of this {transformKind}. Available: {available}.");
                return match;
            }
            // With exactly one record and no recordId the choice is unambiguous; an empty list
            // falls through to the several-records error, though both callers here reject an empty
            // list first.
            if (records.Count == 1)
                return records[0];
            // Example: records 'Orders' and 'Lines' with no recordId return null and an error
            // listing both ids.
            error = ToolError.Json($"The {transformKind} has several records; pass recordId to say which one this applies to. Available: {available}.");
            return null;
        }

        #endregion

        #region Transforms

        /// <summary>
        /// Add a File task transform whose sub-type is the named operation. After adding, link it under its parent
        /// with <c>ConnectTransform</c>.
        /// </summary>
        /// <param name="operation">The named file operation; one of <c>FILE_TASK_OPERATIONS</c>'s keys, matched ignoring case.</param>
        public Task<string> AddFileTask(string operation) =>
            AddTaskTransform(FILE_TASK_TRANSFORM_TYPE, FILE_TASK_OPERATIONS, operation);

        /// <summary>
        /// Add an FTP task transform whose sub-type is the named operation. Link it under its parent with
        /// <c>ConnectTransform</c>.
        /// </summary>
        /// <param name="operation">The named operation; one of <c>FTP_TASK_OPERATIONS</c>'s keys, matched ignoring case.</param>
        public Task<string> AddFtpTask(string operation) =>
            AddTaskTransform(FTP_TASK_TRANSFORM_TYPE, FTP_TASK_OPERATIONS, operation);

        /// <summary>Add a task transform with the named operation as its sub-type.</summary>
        private Task<string> AddTaskTransform(int transformType, Dictionary<string, int> operations, string? operation)
        {
            // The operation is trimmed and lower-cased before the lookup, and a null is looked up
            // as an empty string; a miss returns a completed task holding an error that lists
            // every key.
            if (!operations.TryGetValue((operation ?? string.Empty).Trim().ToLowerInvariant(), out int subType))
                return Task.FromResult(ToolError.Json($"Invalid operation '{operation}'. Valid values: {string.Join(", ", operations.Keys)}."));
            // The task is added with no parent hash, which is why the caller must connect it
            // afterwards.
            return AddTransform(transformType, subType, null);
        }
        #endregion

        #region Hierarchy

        /// <summary>
        /// Returns the transform's hierarchy setup as produced by SerializeHierarchySetup, after
        /// the non-empty and known-transform checks; no transform-type check is made here.
        /// </summary>
        public async Task<string> GetHierarchySetup(string transformHash)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
                return ToolError.Json("transformHash must be non-empty.");
            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                HierarchySetupDto? setup = await _client.GetHierarchySetupAsync(trimmedHash);
                return SerializeHierarchySetup(setup);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        /// <summary>
        /// Changes the hierarchy-from and copy-children record ids, keeping current values for
        /// omitted arguments and checking both against the transform's record ids before the write.
        /// </summary>
        public async Task<string> UpdateHierarchySetup(string transformHash, string? hierarchyFromRecordId = null, string? copyChildrenToRecordId = null)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
                return ToolError.Json("transformHash must be non-empty.");
            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                HierarchySetupDto? current = await _client.GetHierarchySetupAsync(trimmedHash);
                var recordIds = (current?.Records ?? new List<HierarchyRecordDto>()).Select(r => r.RecordId).ToList();
                // A null or blank hierarchyFromRecordId keeps the current value, so this option
                // cannot be cleared through this method.
                string from = !string.IsNullOrWhiteSpace(hierarchyFromRecordId)
                    ? hierarchyFromRecordId.Trim()
                    : current?.HierarchyFromRecordId ?? string.Empty;
                // Unlike hierarchyFromRecordId, any non-null copyChildrenToRecordId is used, so an
                // empty string clears it while null keeps the current value.
                string copy = copyChildrenToRecordId != null
                    ? copyChildrenToRecordId.Trim()
                    : current?.CopyChildrenToRecordId ?? string.Empty;

                // These two options name a RECORD of the Hierarchy, not a field; reject anything else with the valid ids.
                var mistakes = new List<string>();
                // Empty values skip validation, and matching ignores case but the value is sent in
                // the caller's casing; with records ['Header','Detail'], 'detail' passes and
                // 'Amount' fails.
                if (!string.IsNullOrEmpty(from) && !recordIds.Contains(from, StringComparer.OrdinalIgnoreCase))
                    mistakes.Add($"hierarchyFromRecordId '{from}' is not a record of this transform.");
                if (!string.IsNullOrEmpty(copy) && !recordIds.Contains(copy, StringComparer.OrdinalIgnoreCase))
                    mistakes.Add($"copyChildrenToRecordId '{copy}' is not a record of this transform.");
                // Both mistakes are reported in one message, followed by the valid record ids.
                if (mistakes.Count > 0)
                    return ToolError.Json($"{string.Join(" ", mistakes)} These options take RECORD IDs, not field names. Records: {string.Join(", ", recordIds)}.");

                // Both values are sent even when only one changed, so the write always states the
                // full pair.
                HierarchySetupDto? updated = await _client.UpdateHierarchySetupAsync(trimmedHash, from, copy);
                return SerializeHierarchySetup(updated);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        /// <summary>
        /// Adds a hierarchy record under an optional parent, refusing to do so until the
        /// hierarchy-from record has been set.
        /// </summary>
        public async Task<string> AddHierarchyRecord(string transformHash, string recordId, string? parentRecordId = null)
        {
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId))
                return ToolError.Json("transformHash and recordId must be non-empty.");
            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                HierarchySetupDto? current = await _client.GetHierarchySetupAsync(trimmedHash);
                // A null setup also lands here, because the null-conditional access yields null.
                if (string.IsNullOrEmpty(current?.HierarchyFromRecordId))
                {
                    var recordIds = (current?.Records ?? new List<HierarchyRecordDto>()).Select(r => r.RecordId).ToList();
                    return ToolError.Json($"Set the hierarchy-from record first: UpdateHierarchySetup(transformHash, hierarchyFromRecordId=<record id>). Records: {string.Join(", ", recordIds)}.");
                }
                // A null parentRecordId becomes an empty string; neither recordId nor
                // parentRecordId is checked against existing records in this method.
                HierarchySetupDto? updated = await _client.AddHierarchyRecordAsync(trimmedHash, recordId.Trim(), (parentRecordId ?? string.Empty).Trim());
                return SerializeHierarchySetup(updated);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }
        #endregion

        #region Aggregate calc records

        /// <summary>
        /// Returns the aggregate definition as produced by SerializeAggregate, after checking that
        /// the hash is known and that the transform is an aggregate.
        /// </summary>
        public async Task<string> GetAggregateSetup(string transformHash)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
                return ToolError.Json("transformHash must be non-empty.");
            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                // The type check runs after the existence check, so an unknown hash is reported as
                // unknown rather than as the wrong type.
                string? typeError = await AggregateTypeErrorAsync(trimmedHash);
                if (typeError != null) return typeError;
                AggregateDefinitionDto? definition = await _client.GetAggregateAsync(trimmedHash);
                return SerializeAggregate(definition);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        /// <summary>
        /// Creates a calc record on one record of an aggregate and returns the calc record id that
        /// the server reports.
        /// </summary>
        public async Task<string> AddAggregateCalcRecord(string transformHash, string recordId, string? description = null, string? condition = null)
        {
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId))
                return ToolError.Json("transformHash and recordId must be non-empty.");
            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                string? typeError = await AggregateTypeErrorAsync(trimmedHash);
                if (typeError != null) return typeError;
                AggregateDefinitionDto? definition = await _client.GetAggregateAsync(trimmedHash);
                // FindAggregateRecord resolves recordId within the definition; a null record
                // carries its error in recordError.
                AggregateRecordDto? record = FindAggregateRecord(definition, recordId, out string? recordError);
                if (record == null)
                    return recordError!;
                // A null description becomes an empty string, and the condition passes through
                // CalcRecordCondition, as the update in SetAggregateCalcFields also does.
                AggregateUpdateResponse? result = await _client.CreateAggregateCalcRecordAsync(trimmedHash, record.RecordHash, description ?? string.Empty, CalcRecordCondition(condition));
                if (result == null)
                    return ToolError.Json($"The server did not confirm the calc record on transform '{trimmedHash}'.");
                return JsonSerializer.Serialize(new { hash = trimmedHash, recordId = record.RecordId, calcRecordId = result.CalcRecordId, created = true });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        /// <summary>
        /// Updates fields of an existing calc record from a JSON object that maps field name to
        /// settings, validating every entry before a single write of the whole field list.
        /// </summary>
        public async Task<string> SetAggregateCalcFields(string transformHash, string recordId, string calcRecordId, string fieldsJson, string? description = null, string? condition = null)
        {
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId) || string.IsNullOrWhiteSpace(calcRecordId))
                return ToolError.Json("transformHash, recordId and calcRecordId must be non-empty.");
            if (string.IsNullOrWhiteSpace(fieldsJson))
                return ToolError.Json("fieldsJson must be non-empty.");
            Dictionary<string, JsonElement>? requested;
            try
            {
                // Values stay as JsonElement so each entry's shape can be checked separately; the
                // JSON literal null yields an empty dictionary and fails the count check.
                requested = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(fieldsJson) ?? new Dictionary<string, JsonElement>();
            }
            catch (JsonException e)
            {
                return ToolError.Json($"fieldsJson is not a valid JSON object of fieldName to {{multiValue, expression, evaluate}}: {e.Message}");
            }
            if (requested.Count == 0)
                return ToolError.Json("fieldsJson names no fields.");
            try
            {
                string trimmedHash = transformHash.Trim();
                string? unknown = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknown != null) return unknown;
                string? typeError = await AggregateTypeErrorAsync(trimmedHash);
                if (typeError != null) return typeError;
                AggregateDefinitionDto? definition = await _client.GetAggregateAsync(trimmedHash);
                AggregateRecordDto? record = FindAggregateRecord(definition, recordId, out string? recordError);
                if (record == null)
                    return recordError!;
                // Calc records are matched by trimmed id, ignoring case, and an unknown id is
                // reported together with the record's calc record ids.
                List<AggregateCalcRecordDto> calcRecords = record.CalcRecords ?? new List<AggregateCalcRecordDto>();
                AggregateCalcRecordDto? calcRecord = calcRecords.FirstOrDefault(c => string.Equals(c.CalcRecordId, calcRecordId.Trim(), StringComparison.OrdinalIgnoreCase));
                if (calcRecord == null)
                    return ToolError.Json($"'{calcRecordId}' is not a calc record of record '{record.RecordId}'. Calc records: {string.Join(", ", calcRecords.Select(c => c.CalcRecordId))}.");

                // Settings are changed in place on these field objects and the whole list is sent
                // in the update, so fields that were not requested are written back as they were
                // read.
                List<FieldMapFieldDto> fields = calcRecord.Fields ?? new List<FieldMapFieldDto>();
                List<string> errors = new List<string>();
                List<string> applied = new List<string>();
                // Each entry is checked on its own and failures are collected rather than returned
                // at the first; if any occur nothing is sent, even though earlier fields were
                // already changed in memory.
                foreach (KeyValuePair<string, JsonElement> entry in requested)
                {
                    FieldMapFieldDto? field = fields.FirstOrDefault(f => string.Equals(f.FieldName, entry.Key, StringComparison.OrdinalIgnoreCase));
                    if (field == null)
                    {
                        errors.Add($"'{entry.Key}' is not a field of calc record '{calcRecord.CalcRecordId}'. Fields: {string.Join(", ", fields.Select(f => f.FieldName))}.");
                        continue;
                    }
                    if (entry.Value.ValueKind != JsonValueKind.Object)
                    {
                        errors.Add($"'{entry.Key}' must map to an object with optional multiValue (bool), expression (string) and evaluate (bool).");
                        continue;
                    }
                    // XML attr values are the string "True"/"False".
                    bool? multiValue = null;
                    // multiValue and evaluate count only as JSON true or false; a string such as
                    // "true" is ignored as if absent.
                    if (entry.Value.TryGetProperty("multiValue", out JsonElement multiValueNode) && (multiValueNode.ValueKind == JsonValueKind.True || multiValueNode.ValueKind == JsonValueKind.False))
                        multiValue = multiValueNode.GetBoolean();
                    bool? evaluate = null;
                    if (entry.Value.TryGetProperty("evaluate", out JsonElement evaluateNode) && (evaluateNode.ValueKind == JsonValueKind.True || evaluateNode.ValueKind == JsonValueKind.False))
                        evaluate = evaluateNode.GetBoolean();
                    string? expression = null;
                    // Only a JSON string counts as an expression, and an empty string is a set
                    // expression, distinct from an absent one.
                    if (entry.Value.TryGetProperty("expression", out JsonElement expressionNode) && expressionNode.ValueKind == JsonValueKind.String)
                        expression = expressionNode.GetString();
                    // Example: {"evaluate":false} sets neither multiValue nor expression, so it
                    // fails here before the evaluate check is reached.
                    if (multiValue == null && expression == null)
                    {
                        errors.Add($"'{entry.Key}' sets neither multiValue nor expression.");
                        continue;
                    }
                    if (evaluate != null && expression == null)
                    {
                        errors.Add($"'{entry.Key}' sets evaluate without an expression.");
                        continue;
                    }
                    // An absent evaluate defaults to true: {"expression":"a+b"} is syntax-checked,
                    // while {"expression":"a+b","evaluate":false} is stored without a check and
                    // with the evaluate flag "False".
                    if (!string.IsNullOrEmpty(expression) && (evaluate ?? true))
                    {
                        // The syntax check runs against the aggregate record's id, not the calc
                        // record's.
                        string? syntaxError = await ExpressionErrorAsync(trimmedHash, record.RecordId, expression);
                        if (syntaxError != null)
                        {
                            errors.Add($"'{entry.Key}': {syntaxError}");
                            continue;
                        }
                    }
                    // True is written as DEFAULT_CALC_RECORD_CONDITION and false as "False".
                    if (multiValue.HasValue)
                        field.Values[GlobalResources.XML_ATTR_FLD_MULTIVALS] = multiValue.Value ? DEFAULT_CALC_RECORD_CONDITION : "False";
                    if (expression != null)
                    {
                        // The evaluate flag is set only for a non-empty expression whose evaluate
                        // is not false; an empty expression always stores "False" and an empty
                        // value.
                        field.Values[GlobalResources.XML_ATTR_FLD_IS_EVAL] = !string.IsNullOrEmpty(expression) && (evaluate ?? true) ? DEFAULT_CALC_RECORD_CONDITION : "False";
                        field.Values[GlobalResources.XML_ATTR_FLD_EVAL_VALUE] = expression;
                    }
                    // applied lists canonical field names in the order the entries were processed.
                    applied.Add(field.FieldName);
                }
                // Errors from every entry are joined into one message.
                if (errors.Count > 0)
                    return ToolError.Json(string.Join(" ", errors));
                // An omitted description or condition falls back to the calc record's current
                // value, and the condition then passes through CalcRecordCondition.
                var result = await _client.UpdateAggregateCalcRecordAsync(trimmedHash, record.RecordHash, calcRecord.CalcRecordId, description ?? calcRecord.Description ?? string.Empty, CalcRecordCondition(condition ?? calcRecord.Condition), fields);
                if (result == null)
                    return ToolError.Json($"The server did not confirm the calc record update on transform '{trimmedHash}'.");
                return JsonSerializer.Serialize(new { hash = trimmedHash, recordId = record.RecordId, calcRecordId = calcRecord.CalcRecordId, applied, updated = true });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        #endregion
    }
}
