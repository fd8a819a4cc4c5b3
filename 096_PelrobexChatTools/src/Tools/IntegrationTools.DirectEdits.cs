/*
 * Lets a chat tool change the loaded integration directly through `_client`, answering each call
 * with a JSON string; failures inside the guarded parts come back as `ToolError.Json` text rather
 * than exceptions. `HoistReaderToGrain` re-detects a reader's schema round after round and feeds
 * the movable pivot candidates to `HoistReaderGroups`. When several records remain, it adds a
 * transform, flattens it to the first record and reads back the resulting fields. `SetFieldType`,
 * `RenameTransform` and `RenameRecord` check their input against what the server reports before
 * writing, and treat only a confirming answer as success. `SetIntegrationProperties` turns each
 * requested setting into a deferred `SettingChange` through the `INTEGRATION_SETTINGS` converters
 * (built from `TextSetting`, `DescriptionSetting` and `FlagSetting`), and only after every value
 * passes are the changes applied inside one `UpdateLoadedIntegrationAsync` callback.
 */
using System.Text;
using System.Text.Json;
using Pelrobex.Connectors.Model;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Chat;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// The conversational counterpart to the integrationdesigner tools: where
    /// those guide a person through the form fields, these drive the loaded
    /// integration directly.
    /// </summary>
    public partial class IntegrationTools
    {
        /// <summary>
        /// Hoists every pivot candidate of a reader other than the grain record,
        /// round by round, and, when several records remain, adds a flatten to the
        /// first of them and reports the shape the Map and writer should use.
        /// </summary>
        public async Task<string> HoistReaderToGrain(string transformHash, string grainRecordId)
        {
            // Whitespace-only input counts as empty. Both values are trimmed next, so every later
            // comparison and message uses the trimmed forms.
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(grainRecordId))
            {
                return ToolError.Json("transformHash and grainRecordId must be non-empty.");
            }

            string trimmedHash = transformHash.Trim();
            string grain       = grainRecordId.Trim();

            try
            {
                // `UnknownTransformErrorAsync` gives null for a known hash; any other value is
                // already a finished error answer and is passed straight back.
                string unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));

                if (unknown != null)
                {
                    return unknown;
                }

                // These are the reader's record ids before any hoist. A null response or null
                // `Records` yields an empty list, and blank ids are dropped so they never appear
                // in the error listing below.
                IReadOnlyList<string> initialRecords = (await _client.GetTransformFieldsAsync(trimmedHash))?.Records
                    ?.Select(r => r.RecordId).Where(r => !string.IsNullOrEmpty(r)).ToList() ?? [];

                // The match ignores case, so "LINE" accepts a record "Line". An empty record list
                // always fails here, so a reader with no records is refused before anything is
                // changed.
                if (!initialRecords.Any(r => string.Equals(r, grain, StringComparison.OrdinalIgnoreCase)))
                {
                    return ToolError.Json(
                        $"grainRecordId '{grain}' is not a record of this reader. " +
                        $"Records: {string.Join(", ", initialRecords)}.");
                }

                // Maps a record or match key to its last reported pivot count. A name reported in
                // several rounds is overwritten each time, so the result holds the final count per
                // name.
                var hoisted = new Dictionary<string, int>();
                // Stays 0 when the first detection already finds nothing movable. Otherwise it
                // ends as the number of rounds that completed a hoist.
                int rounds = 0;

                // Twelve rounds cap the loop, so candidates that keep reappearing cannot spin it
                // forever. The loop ends earlier through the break once nothing is movable.
                for (int round = 0; round < 12; round++)
                {
                    // Re-detected each round: hoisting one record can change what
                    // its siblings look like, so the candidates are not knowable
                    // in advance.
                    ReaderSchemaDto detected = await _client.DetectReaderSchemaAsync(trimmedHash);

                    // A candidate is movable when it is not the grain (ignoring case) and its
                    // current pivot count is below the highest seen. For example, current 1 with
                    // max 3 is hoisted, while current 3 with max 3 is skipped. A null detection
                    // gives no candidates and ends the loop.
                    var movable = (detected?.PivotCandidates ?? []).Where(c =>
                            !string.Equals(c.DefinitionRecordId, grain, StringComparison.OrdinalIgnoreCase) &&
                            c.CurrentPivotCount < c.PivotMaxSeen)
                        .ToList();

                    if (movable.Count == 0)
                    {
                        break;
                    }

                    // Built fresh each round, so only this round's candidates are sent.
                    var pivots = new Dictionary<string, string>();

                    // Every movable candidate asks for "max", the same token `ResolvePivotCount`
                    // turns into the most seen count. Two candidates with the same key collapse
                    // into one entry.
                    foreach (ReaderSchemaPivotDto candidate in movable)
                    {
                        // Keyed by the record id, falling back to the match key
                        // when a candidate has none.
                        pivots[string.IsNullOrEmpty(candidate.DefinitionRecordId)
                            ? candidate.MatchKey
                            : candidate.DefinitionRecordId] = "max";
                    }

                    // The pivots travel as a JSON object string such as
                    // {"Line":"max","Tax":"max"}. The answer is parsed as JSON on the next line,
                    // so a non-JSON answer raises and ends in the outer catch.
                    string outcome = await HoistReaderGroups(trimmedHash,
                        JsonSerializer.Serialize(pivots));

                    using JsonDocument outcomeDocument = JsonDocument.Parse(outcome);

                    // An "error" property stops the whole tool on this round and reports it
                    // 1-based. Hoists from earlier rounds stay in place.
                    if (outcomeDocument.RootElement.TryGetProperty("error", out JsonElement outcomeError))
                    {
                        return ToolError.Json(
                            $"HoistReaderToGrain stopped on round {round + 1}: {outcomeError.GetString()}");
                    }

                    // Only a `resultingPivotCounts` object is read. Values that are not 32-bit
                    // integers are skipped rather than reported.
                    if (outcomeDocument.RootElement.TryGetProperty("resultingPivotCounts",
                            out JsonElement counts) && counts.ValueKind == JsonValueKind.Object)
                    {
                        foreach (JsonProperty property in counts.EnumerateObject())
                        {
                            if (property.Value.TryGetInt32(out int count))
                            {
                                hoisted[property.Name] = count;
                            }
                        }
                    }

                    // Updated only after the round finished without error, so an early stop never
                    // counts the failed round.
                    rounds = round + 1;
                }

                // Re-read after hoisting because the hoists can change which records the reader
                // exposes.
                IReadOnlyList<TransformFieldsRecordDto> afterHoist =
                    (await _client.GetTransformFieldsAsync(trimmedHash))?.Records ?? [];

                // Fewer than two records, zero included, needs no flatten. `shapedTransformHash`
                // is then the reader hash itself, and `availableRecords` is null when there are no
                // records at all.
                if (afterHoist.Count < 2)
                {
                    return JsonSerializer.Serialize(new
                    {
                        readerHash     = trimmedHash,
                        shapedTransformHash = trimmedHash,
                        grainRecordId  = grain,
                        hoistedRecords = hoisted,
                        hoistRounds    = rounds,
                        singleFlatRecord = true,
                        availableRecords = afterHoist.FirstOrDefault()?.RecordId,
                        shaped         = true,
                        note =
                            "The reader already yields a single flat record. Build the Map on " +
                            $"transformHash '{trimmedHash}', then the writer selecting that one " +
                            "record - do not add a Flatten."
                    });
                }

                // The record the flatten keeps up to: the first record the
                // hoisted reader exposes.
                string topRecordId = afterHoist[0].RecordId;

                // Assigned only in the success branch; the other branch returns, so it is always
                // set when used below.
                string flattenHash;

                // `AddTransform` is called with the reader hash, and its JSON answer is disposed
                // right after the new hash is taken out.
                using (JsonDocument added = JsonDocument.Parse(
                    await AddTransform(3, 0, trimmedHash)))
                {
                    // Success needs a `transformHash` property that is a non-empty string. A
                    // missing, null, empty or non-string value falls to the error branch.
                    if (added.RootElement.TryGetProperty("transformHash", out JsonElement hash) &&
                        hash.ValueKind == JsonValueKind.String && !string.IsNullOrEmpty(hash.GetString()))
                    {
                        flattenHash = hash.GetString();
                    }
                    else
                    {
                        // Uses the answer's own error text when it is a string, otherwise a
                        // generic message. The reader remains hoisted either way.
                        string failure =
                            added.RootElement.TryGetProperty("error", out JsonElement error) &&
                            error.ValueKind == JsonValueKind.String
                            ? error.GetString()
                            : "the flatten transform could not be added";

                        return ToolError.Json(
                            "HoistReaderToGrain hoisted the reader but could not add the flatten: " + failure);
                    }
                }

                // The new transform is flattened to `topRecordId`, the first record the hoisted
                // reader exposes.
                UpdateTransformResult flattened =
                    await _client.ChangeFlattenToAsync(flattenHash, topRecordId);

                // A null result and a result with `OK` false are both reported as a failed
                // flatten. The added transform is left where it is.
                if (flattened == null || !flattened.OK)
                {
                    return ToolError.Json(
                        "HoistReaderToGrain added the flatten but could not flatten to " +
                        $"'{topRecordId}'.");
                }

                // Fields are read from the flatten transform, not the reader, since that is what
                // the Map is told to build on.
                IReadOnlyList<TransformFieldsRecordDto> shaped =
                    (await _client.GetTransformFieldsAsync(flattenHash))?.Records ?? [];

                string collapsedRecordId = shaped.FirstOrDefault()?.RecordId;

                // Fields are taken from every remaining record rather than only
                // the first.
                var collapsedColumns = shaped
                    .SelectMany(r => r.Fields ?? [])
                    .Select(f => (object)new
                    {
                        // Each type is shown by its enum name when defined; an undefined value
                        // such as 99 is shown as the text "99".
                        name             = f.Name,
                        type             = Enum.IsDefined(typeof(IntManFieldTypeEnum), f.DataType)
                                           ? ((IntManFieldTypeEnum)f.DataType).ToString()
                                           : f.DataType.ToString()
                    })
                    .ToList();

                // True only for exactly one record. Zero records also gives false and the second
                // note.
                bool collapsed = shaped.Count == 1;

                // Both outcomes report `shaped` true; `singleFlatRecord` and the note tell the
                // caller whether one record or several must be chosen from.
                return JsonSerializer.Serialize(new
                {
                    readerHash           = trimmedHash,
                    shapedTransformHash  = flattenHash,
                    grainRecordId        = grain,
                    hoistedRecords       = hoisted,
                    hoistRounds          = rounds,
                    singleFlatRecord     = collapsed,
                    availableRecords     = collapsedRecordId,
                    availableFields      = collapsedColumns,
                    shaped               = true,
                    note = collapsed
                        ? $"The reader is hoisted AND flattened to a SINGLE flat record " +
                          $"'{collapsedRecordId}' - one row per '{grain}', with the " +
                          $"header/shipping/tax fields carried onto every row. Build the Map on " +
                          $"shapedTransformHash '{flattenHash}', then the writer selecting ONLY " +
                          $"'{collapsedRecordId}'. Do NOT add another Flatten and do NOT select " +
                          $"any other record."
                        : $"The reader is hoisted and a flatten to '{topRecordId}' is in place " +
                          $"on shapedTransformHash '{flattenHash}', but it still exposes "      +
                          $"{shaped.Count} records ("                                           +
                          $"{string.Join(", ", shaped.Select(r => r.RecordId))}). Build the "   +
                          $"Map on shapedTransformHash and have the writer select ONLY the "    +
                          $"record carrying the grain fields."
                });
            }
            catch (Exception exception)
            {
                // Any exception, including one from a `JsonDocument.Parse` above, becomes the
                // message alone. Nothing done before it is undone.
                return ToolError.Json(exception.Message);
            }
        }

        /// <summary>
        /// An indirection count: "max" or "all", which mean the most seen, or a
        /// non-negative whole number. Anything else is null so the caller can
        /// refuse the value instead of guessing what was meant.
        /// </summary>
        private static int? ResolvePivotCount(JsonElement value, int maxSeen)
        {
            // A number is accepted only if it fits an int and is not negative. 2.5 or -1 skip the
            // string branch too and end as null.
            if (value.ValueKind == JsonValueKind.Number &&
                value.TryGetInt32(out int count) && count >= 0)
            {
                return count;
            }

            if (value.ValueKind == JsonValueKind.String)
            {
                string text = value.GetString() ?? string.Empty;

                // Ignores case, so "MAX" or "All" both return `maxSeen` unchanged.
                if (string.Equals(text, "max", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(text, "all", StringComparison.OrdinalIgnoreCase))
                {
                    return maxSeen;
                }

                // A numeric string is taken as a count, so "3" gives 3 while "-1" and "three" give
                // null.
                if (int.TryParse(text, out int parsed) && parsed >= 0)
                {
                    return parsed;
                }
            }

            // Booleans, null, objects and arrays also land here.
            return null;
        }

        /// <summary>
        /// Sets an existing transform's per-field type in the field map.
        /// </summary>
        /// <remarks>
        /// Only the columns named are changed, and only the chosen record is
        /// written back.
        /// </remarks>
        public async Task<string> SetFieldType(string transformHash, string fieldTypesJson, string recordId = null)
        {
            // Both must be non-blank; `recordId` may be omitted only when the transform has a
            // single record.
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(fieldTypesJson))
            {
                return ToolError.Json("transformHash and fieldTypesJson must be non-empty.");
            }

            Dictionary<string, string> requested;

            try
            {
                // A JSON null becomes an empty map and is refused just below. Non-string values,
                // as in {"Qty":2}, throw here, so types must be sent as strings such as "2".
                requested = JsonSerializer.Deserialize<Dictionary<string, string>>(fieldTypesJson) ?? new();
            }
            catch (JsonException exception)
            {
                return ToolError.Json(
                    $"fieldTypesJson is not a valid JSON object of fieldName to type: {exception.Message}");
            }

            // An empty object {} names nothing to change and is refused before any server call.
            if (requested.Count == 0)
            {
                return ToolError.Json("fieldTypesJson names no fields.");
            }

            try
            {
                string trimmedHash = transformHash.Trim();
                string unknown     = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));

                if (unknown != null)
                {
                    return unknown;
                }

                // A null field map gives no records: without `recordId` that fails the
                // single-record rule, and with one it fails the lookup.
                FieldMapDto fieldMap = await _client.GetFieldMapAsync(trimmedHash);

                IReadOnlyList<FieldMapRecordDto> records = fieldMap?.Records ?? [];

                FieldMapRecordDto record;

                // The record is picked automatically only when there is exactly one.
                if (string.IsNullOrWhiteSpace(recordId))
                {
                    if (records.Count != 1)
                    {
                        return ToolError.Json(
                            "recordId is required when the transform has several records. Records: " +
                            $"{string.Join(", ", records.Select(r => r.RecordId))}.");
                    }

                    record = records[0];
                }
                else
                {
                    // The given id is trimmed and matched ignoring case.
                    record = records.FirstOrDefault(r =>
                        string.Equals(r.RecordId, recordId.Trim(), StringComparison.OrdinalIgnoreCase));

                    if (record == null)
                    {
                        return ToolError.Json(
                            $"'{recordId}' is not a record of this transform. Records: " +
                            $"{string.Join(", ", records.Select(r => r.RecordId))}.");
                    }
                }

                // A record with no field list behaves as one with no fields, so every requested
                // name becomes a problem.
                List<FieldMapFieldDto> columns = record.Fields ?? [];

                // Every requested type is validated before the record is
                // written, so a bad type name cannot leave the field map
                // half-altered.
                var problems = new List<string>();

                // Keyed by the column's own spelling, so asking for "qty" reports "Qty" when that
                // is the field's name.
                var applied = new Dictionary<string, string>();

                foreach (KeyValuePair<string, string> entry in requested)
                {
                    // Field names match ignoring case. Two requested keys differing only in case
                    // hit the same column, and the later one processed wins.
                    FieldMapFieldDto column = columns.FirstOrDefault(f =>
                        string.Equals(f.FieldName, entry.Key, StringComparison.OrdinalIgnoreCase));

                    if (column == null)
                    {
                        problems.Add(
                            $"'{entry.Key}' is not a field of record '{record.RecordId}'. " +
                            $"Fields: {string.Join(", ", columns.Select(f => f.FieldName))}.");

                        continue;
                    }

                    // `ResolveFieldType` accepts a number or a long or short enum name.
                    IntManFieldTypeEnum? type = ResolveFieldType(entry.Value);

                    if (type == null)
                    {
                        problems.Add(
                            $"'{entry.Value}' is not a field type. Types: Boolean, LongInt, Decimal, " +
                            "String, Date, Binary (or 0-5).");

                        continue;
                    }

                    // The in-memory column is changed at once, but nothing is sent while
                    // `problems` holds anything. One bad entry therefore blocks every change.
                    column.FieldType  = (int)type.Value;
                    applied[column.FieldName] = type.Value.ToString();
                }

                if (problems.Count > 0)
                {
                    return ToolError.Json(string.Join(" ", problems));
                }

                // Only the chosen record is sent, with the `DefinitionToken` from the same read of
                // the field map.
                UpdateFieldMapResponse updated = await _client.UpdateFieldMapAsync(
                    trimmedHash, fieldMap.DefinitionToken, [record]);

                // Only a null response counts as failure; the response's content is not inspected.
                if (updated == null)
                {
                    return ToolError.Json(
                        $"The server did not confirm the type change on transform '{trimmedHash}'.");
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash = trimmedHash,
                    recordId      = record.RecordId,
                    fieldTypes    = applied,
                    updated       = true
                });
            }
            catch (Exception exception)
            {
                // Reports only the exception message; the request either reached the server or it
                // did not.
                return ToolError.Json(exception.Message);
            }
        }

        /// <summary>
        /// Turns a bare number or bare name into an <see cref="IntManFieldTypeEnum"/>,
        /// accepting the long form (<c>eString</c>) as well as the short one.
        /// </summary>
        private static IntManFieldTypeEnum? ResolveFieldType(string value)
        {
            // Null, empty or blank input is no type at all.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            string trimmed = value.Trim();

            // A number counts only when it is a defined member. For example, "99" is not, falls
            // through to the name match, finds nothing and ends as null.
            if (int.TryParse(trimmed, out int ordinal) && Enum.IsDefined(typeof(IntManFieldTypeEnum), ordinal))
            {
                return (IntManFieldTypeEnum)ordinal;
            }

            foreach (IntManFieldTypeEnum candidate in Enum.GetValues<IntManFieldTypeEnum>())
            {
                string longForm  = candidate.ToString();
                // A leading lowercase "e" is dropped for the short form, so `eString` also matches
                // "String". A member without the prefix has identical long and short forms.
                string shortForm = longForm.StartsWith("e") ? longForm.Substring(1) : longForm;

                // Both forms match ignoring case, so "string" and "ESTRING" resolve alike.
                if (string.Equals(trimmed, longForm, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(trimmed, shortForm, StringComparison.OrdinalIgnoreCase))
                {
                    return candidate;
                }
            }

            // No member matched by number or by name, so the caller reports the value as a
            // problem.
            return null;
        }
        /// <summary>
        /// Renames an <i>existing</i> transform - its <c>TransformId</c> - leaving
        /// alone the record it exposes and every page/field inside it.
        /// </summary>
        /// <remarks>
        /// The id may be at most 20 characters, may carry none of
        /// <c>' " [ ] @ , . : ; / \ # ( ) { }</c>, and must not already be used by
        /// another transform in the integration.
        /// </remarks>
        public async Task<string> RenameTransform(string transformHash, string newTransformId)
        {
            // Both the hash and the new id must be non-blank before anything else runs.
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(newTransformId))
            {
                return ToolError.Json("transformHash and newTransformId must be non-empty.");
            }

            string trimmedHash = transformHash.Trim();
            string name        = newTransformId.Trim();

            // Length is measured after trimming. A 21-character name is refused, while padding
            // around a 20-character name is not counted.
            if (name.Length > 20)
            {
                return ToolError.Json(
                    $"'{name}' is {name.Length} characters; a transform name allows at most 20.");
            }

            // `TRANSFORM_ID_FORBIDDEN_CHARACTERS` drives both the check and the list shown in the
            // error, so the two cannot disagree. These local checks run before any server call.
            if (name.IndexOfAny(TRANSFORM_ID_FORBIDDEN_CHARACTERS) >= 0)
            {
                return ToolError.Json(
                    $"'{name}' contains a character a transform name cannot hold: " +
                    $"{string.Join(" ", TRANSFORM_ID_FORBIDDEN_CHARACTERS)}.");
            }

            try
            {
                string unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));

                if (unknown != null)
                {
                    return unknown;
                }

                // Uniqueness is asked of the server for this hash and name. A null answer is
                // treated like a clash and gets the same "already named" message.
                ValidateTransformIdResult validation = await _client.ValidateTransformIdAsync(trimmedHash, name);

                if (validation == null || !validation.IsUnique)
                {
                    return ToolError.Json(
                        $"Another transform in this integration is already named '{name}'; pick another name.");
                }

                // Reached only after the name passed the local checks and the uniqueness test.
                UpdateTransformResult renamed = await _client.UpdateTransformIdAsync(trimmedHash, name);

                // A null result or `OK` false means the rename is not reported as done.
                if (renamed == null || !renamed.OK)
                {
                    return ToolError.Json(
                        $"The server did not confirm the rename of transform '{trimmedHash}'.");
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash    = trimmedHash,
                    transformId      = name,
                    renamed          = true
                });
            }
            catch (Exception exception)
            {
                // Reports only the exception message.
                return ToolError.Json(exception.Message);
            }
        }

        /// <summary>
        /// Renames a RECORD of an EXISTING transform of the loaded integration,
        /// leaving the transform itself untouched.
        /// </summary>
        /// <remarks>
        /// The conversational sibling of <see cref="RenameTransform"/>. A record
        /// cannot be renamed once a transform is chained beneath it.
        /// </remarks>
        public async Task<string> RenameRecord(string transformHash, string recordId, string newRecordId)
        {
            // All three values must be non-blank; they are trimmed before use.
            if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId) ||
                string.IsNullOrWhiteSpace(newRecordId))
            {
                return ToolError.Json("transformHash, recordId and newRecordId must be non-empty.");
            }

            string trimmedHash = transformHash.Trim();
            string current     = recordId.Trim();
            string renamed     = newRecordId.Trim();

            try
            {
                string unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));

                if (unknown != null)
                {
                    return unknown;
                }

                // Unlike `HoistReaderToGrain`, blank ids are kept and `Contains` is
                // case-sensitive, so "line" does not find a record "Line".
                IReadOnlyList<string> existing = (await _client.GetTransformFieldsAsync(trimmedHash))?.Records
                    ?.Select(r => r.RecordId).ToList() ?? [];

                if (!existing.Contains(current))
                {
                    return ToolError.Json(
                        $"'{current}' is not a record of transform '{trimmedHash}'. " +
                        $"Records: {string.Join(", ", existing)}.");
                }

                // Renaming to the same id reports success without any server call. It is checked
                // after the existence test, so the record is known to exist.
                if (current == renamed)
                {
                    return JsonSerializer.Serialize(new
                    {
                        transformHash   = trimmedHash,
                        recordId        = renamed,
                        previousRecordId = current,
                        renamed        = true
                    });
                }

                // Case-sensitive as well, so changing only the case of an id passes this check.
                if (existing.Contains(renamed))
                {
                    return ToolError.Json(
                        $"Transform '{trimmedHash}' already has a record named '{renamed}'.");
                }

                // A record cannot be renamed once a transform is chained beneath
                // it, so the rule is checked here rather than left to the server.
                List<Transform> loaded = (await _client.GetLoadedIntegrationAsync())?.DiagramModel?.Model?.EntryTfms;
                // A null loaded integration or model gives an empty list. When the transform is
                // not found, `under` is null and the chaining check below lets the rename through.
                Transform under  = FindTransform(loaded ?? [], trimmedHash);

                // Matches only a non-null `Children` list with at least one entry.
                if (under?.Children is { Count: > 0 })
                {
                    return ToolError.Json(
                        $"Transform '{trimmedHash}' already has {under.Children.Count} transform(s) chained below it " +
                        $"({string.Join(", ", under.Children.Select(c => c.TransformId))}); the server cannot rename a " +
                        "record once anything depends on it. Rename records right after RefreshReaderSchema, before " +
                        "chaining. Now: delete the chained transforms, rename, then add them again, or rename in the " +
                        "Designer.");
                }

                // Success is reported only when the server's records carry the new id.
                var renameResult = await _client.RenameRecordAsync(trimmedHash, current, renamed);

                // The new id is looked up case-sensitively in the returned records. A null result,
                // null `Records` or no match all compare unequal to true and give the error.
                if (renameResult?.Records?.Any(r => r.RecordId == renamed) != true)
                {
                    return ToolError.Json(
                        $"The server did not confirm the rename of record '{current}' on transform '{trimmedHash}'.");
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash    = trimmedHash,
                    recordId         = renamed,
                    previousRecordId = current,
                    renamed          = true
                });
            }
            catch (Exception exception)
            {
                // Reports only the exception message.
                return ToolError.Json(exception.Message);
            }
        }
        /// <summary>
        /// Sets one or more settings on the loaded integration and returns what
        /// was actually applied.
        /// </summary>
        public async Task<string> SetIntegrationProperties(string propertiesJson)
        {
            // Stays null for blank input or JSON that is not an object, so both get the same usage
            // error.
            Dictionary<string, JsonElement> properties = null;

            if (!string.IsNullOrWhiteSpace(propertiesJson))
            {
                try
                {
                    // An array, a string or the literal null either throws here or gives null, and
                    // both end in the usage error below.
                    properties = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(propertiesJson);
                }
                catch (JsonException)
                {
                    properties = null;
                }
            }

            // The error lists every known setting name so the caller can retry.
            if (properties == null || properties.Count == 0)
            {
                return ToolError.Json(
                    "propertiesJson must be a JSON object with at least one setting, e.g. " +
                    "{\"description\":\"Nightly order import\"}. Settings: " +
                    $"{string.Join(", ", INTEGRATION_SETTINGS.Keys)}.");
            }

            // `problems` gathers every failure so all of them are reported at once. `changes`
            // holds the deferred edits and `applied` the values to echo back.
            var problems = new List<string>();
            var changes  = new List<SettingChange>();
            var applied  = new Dictionary<string, object>();

            foreach (KeyValuePair<string, JsonElement> entry in properties)
            {
                // An unknown key is collected as a problem rather than stopping the loop.
                if (!INTEGRATION_SETTINGS.TryGetValue(entry.Key, out Func<JsonElement, SettingChange> convert))
                {
                    problems.Add(
                        $"'{entry.Key}' is not an integration setting. Settings: " +
                        $"{string.Join(", ", INTEGRATION_SETTINGS.Keys)}.");

                    continue;
                }

                // A converter only checks and prepares its value; the model is untouched until
                // `Apply` runs.
                SettingChange change = convert(entry.Value);

                if (change.Error != null)
                {
                    problems.Add(change.Error);

                    continue;
                }

                changes.Add(change);
                // Records the value after conversion, so a shortened description is echoed as
                // kept, not as sent.
                applied[entry.Key] = change.Value;
            }

            // Every value is checked before the loaded integration is touched,
            // so one bad setting cannot leave the model half-altered.
            if (problems.Count > 0)
            {
                // Every problem found is joined into one message.
                return ToolError.Json(
                    string.Join(" ", problems) + " Nothing was changed.");
            }

            try
            {
                // Email groups named in the settings must exist.
                string unknownGroup = await UnknownEmailGroupsErrorAsync(properties);

                // Checked before the update, so an unknown group also leaves the model unchanged.
                if (unknownGroup != null)
                {
                    return ToolError.Json(unknownGroup + " Nothing was changed.");
                }

                // All changes run in one callback, in the order they were converted.
                SaveLoadedIntegrationOutcome outcome = await _client.UpdateLoadedIntegrationAsync(
                    model =>
                    {
                        foreach (SettingChange change in changes)
                        {
                            change.Apply(model);
                        }
                    });

                // A null `IntegrationId` in the outcome is read as nothing being loaded.
                if (outcome.IntegrationId == null)
                {
                    return ToolError.Json(
                        "No integration is loaded. LoadIntegration or CreateIntegration first.");
                }

                // A loaded integration whose save was not confirmed gets its own message naming
                // that integration.
                if (!outcome.Success)
                {
                    return ToolError.Json(
                        $"The server did not confirm the change to integration '{outcome.IntegrationId}'.");
                }

                // Collects notes from accepted changes, such as a description that was shortened.
                var warnings = changes.Where(c => c.Warning != null).Select(c => c.Warning).ToList();

                return JsonSerializer.Serialize(new
                {
                    integrationId = outcome.IntegrationId,
                    applied       = applied,
                    warnings      = warnings,
                    updated       = true
                });
            }
            catch (SettingRejectedException rejection)
            {
                // Caught before the general handler so its message gets the same "Nothing was
                // changed." suffix as validation failures.
                return ToolError.Json(rejection.Message + " Nothing was changed.");
            }
            catch (Exception exception)
            {
                return ToolError.Json(exception.Message);
            }
        }

        /// <summary>
        /// A setting whose value can be stored verbatim.
        /// </summary>
        private static SettingChange TextSetting(
            JsonElement value, string name, Action<JobDefinitionModel, string> set)
        {
            // Anything but a JSON string, including null, is refused. An empty string is accepted
            // and stored.
            if (value.ValueKind != JsonValueKind.String)
            {
                return SettingChange.Invalid($"{name} must be a string.");
            }

            string text = value.GetString() ?? string.Empty;

            // The text is captured in the closure, and the same text is reported as the applied
            // value.
            return new SettingChange(model => set(model, text), text);
        }

        /// <summary>
        /// The description, which is shortened to its limit rather than refused,
        /// so the answer is told the value that survived.
        /// </summary>
        private static SettingChange DescriptionSetting(JsonElement value)
        {
            // Goes through `TextSetting` first, so non-strings are refused with that helper's
            // message.
            SettingChange accepted = TextSetting(value, "description",
                (model, text) => model.Description = text);

            // Errors, non-string values and texts within the limit pass through as they are; only
            // an over-long text goes on to be cut.
            if (accepted.Error != null || accepted.Value is not string text ||
                text.Length <= MAX_INTEGRATION_DESCRIPTION_LENGTH)
            {
                return accepted;
            }

            // Keeps the first `MAX_INTEGRATION_DESCRIPTION_LENGTH` UTF-16 characters, so a text
            // ten characters too long loses its last ten.
            string kept = text.Substring(0, MAX_INTEGRATION_DESCRIPTION_LENGTH);

            // The change stores the shortened text and carries a warning that the caller lists in
            // the answer.
            return new SettingChange(
                model => model.Description = kept,
                kept,
                Warning: $"description is {text.Length} characters and IMan keeps " +
                         $"{MAX_INTEGRATION_DESCRIPTION_LENGTH}, so it was shortened to '{kept}'.");
        }

        /// <summary>
        /// A boolean setting given as <c>true</c>, <c>false</c> or the strings a
        /// tool call so often delivers instead.
        /// </summary>
        private static SettingChange FlagSetting(
            JsonElement value, string name, Action<JobDefinitionModel, bool> set)
        {
            bool flag;

            // Real JSON booleans are taken as they are.
            if (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)
            {
                flag = value.GetBoolean();
            }
            else if (value.ValueKind != JsonValueKind.String ||
                     !bool.TryParse(value.GetString(), out flag))
            {
                // A string is accepted only when `bool.TryParse` reads it, which takes "true" or
                // "false" in any case. "yes", "1" and numbers like 0 or 1 are refused.
                return SettingChange.Invalid($"{name} must be true or false.");
            }

            // The parsed flag is captured for `Apply` and also reported as the applied value.
            return new SettingChange(model => set(model, flag), flag);
        }
    }
}
