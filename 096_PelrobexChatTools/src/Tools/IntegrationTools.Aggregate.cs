/*
 * Tools for editing an Aggregate transform's records and calc records, and for hoisting a reader's
 * repeating groups into pivot columns. Every public tool returns a JSON string, either a result
 * object or a ToolError payload, and never throws to its caller. The Aggregate tools share one
 * guard chain before they change anything: non-empty arguments, a known transform, the Aggregate
 * type check, and then a case-insensitive lookup of the record in the fetched setup. Hoisting
 * works in two steps: it detects the reader schema, then applies overrides as a preview followed
 * by an apply against the preview's token. A transient server fault is retried once.
 */
using System.Text.Json;

using static Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Chat.Tools.Tools;

public partial class IntegrationTools
{
    /// <summary>
    /// Removes one calc record from an Aggregate record. A failure at any step returns an error
    /// instead of calling the server's delete.
    /// </summary>
    public async Task<string> DeleteAggregateCalcRecord(string transformHash, string recordId, string calcRecordId)
    {
        if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId)
            || string.IsNullOrWhiteSpace(calcRecordId))
        {
            return ToolError.Json("transformHash, recordId and calcRecordId must be non-empty.");
        }

        try
        {
            var trimmedHash = transformHash.Trim();
            // The order of checks matters: an unknown hash is reported before the type check, so a
            // mistyped hash does not show up as a wrong transform type.
            var unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));
            if (unknown is not null) return unknown;

            var aggregateError = await AggregateTypeErrorAsync(trimmedHash);
            if (aggregateError is not null) return aggregateError;

            var setup = await _client.GetAggregateAsync(trimmedHash, CancellationToken.None);
            // A null record always comes with a non-null error from FindAggregateRecord, so the
            // null-forgiving return on the next lines is sound.
            var record = FindAggregateRecord(setup, recordId, out var error);
            if (record is null)
            {
                return error!;
            }

            var calcRecords = record.CalcRecords ?? new List<Pelrobex.JobDefinition.Model.AggregateCalcRecordDto>();
            // The id is trimmed and matched case-insensitively. The delete call then sends the
            // stored CalcRecordId, so input " CALC1 " still deletes "calc1" under its server
            // spelling.
            var calcRecord = calcRecords.FirstOrDefault(c =>
                string.Equals(c.CalcRecordId, calcRecordId.Trim(), StringComparison.OrdinalIgnoreCase));
            if (calcRecord is null)
            {
                return ToolError.Json(
                    $"'{calcRecordId}' is not a calc record of record '{record.RecordId}'. Calc records: " +
                    string.Join(", ", calcRecords.Select(c => c.CalcRecordId)) + ".");
            }

            // The server call addresses the record by its RecordHash, not by the RecordId the
            // caller used.
            var deleted = await _client.DeleteAggregateCalcRecordAsync(trimmedHash, record.RecordHash,
                calcRecord.CalcRecordId, CancellationToken.None);
            if (deleted is null)
            {
                return ToolError.Json("The server did not confirm the calc record delete on transform '" + trimmedHash + "'.");
            }

            // The remaining list is the setup fetched before the delete with the matched entry
            // taken out. It is not read back from the server.
            var remaining = calcRecords.Where(c => c != calcRecord)
                .Select(c => (object)new { calcRecordId = c.CalcRecordId, description = c.Description }).ToList();
            return JsonSerializer.Serialize(new
            {
                transformHash = trimmedHash,
                recordId = record.RecordId,
                deletedCalcRecordId = calcRecord.CalcRecordId,
                remainingCalcRecords = remaining,
                deleted = true,
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Adds calc records one by one, in array order, through AddAggregateCalcRecord, and then sets
    /// each one's fields through SetAggregateCalcFields. It stops at the first failure and reports
    /// what had been created before it.
    /// </summary>
    public async Task<string> AddAggregateCalcRecords(string transformHash, string recordId, string calcRecordsJson)
    {
        List<JsonElement>? specs = null;
        try
        {
            // A null argument is turned into an empty string, so it fails as a JsonException. It
            // then falls into the same error as malformed JSON, an empty array or any non-object
            // element.
            specs = JsonSerializer.Deserialize<List<JsonElement>>(calcRecordsJson ?? string.Empty);
        }
        catch (JsonException)
        {
            specs = null;
        }

        if (specs is null || specs.Count == 0 || specs.Any(s => s.ValueKind != JsonValueKind.Object))
        {
            return ToolError.Json("calcRecordsJson must be a JSON array of {description, condition?, fields} objects, in the order the calc records should insert.");
        }

        var created = new List<object>();
        foreach (var spec in specs)
        {
            // A description or condition that is missing, or is not a string, becomes null. The
            // condition is passed on as null in that case.
            var description = spec.TryGetProperty("description", out var d) && d.ValueKind == JsonValueKind.String ? d.GetString() : null;
            var condition = spec.TryGetProperty("condition", out var c) && c.ValueKind == JsonValueKind.String ? c.GetString() : null;
            var addOne = await AddAggregateCalcRecord(transformHash, recordId, description!, condition);
            using var added = JsonDocument.Parse(addOne);
            // Success is detected only by a calcRecordId property in the returned JSON. Any other
            // shape is treated as an error, and its text is pulled out by ReadError.
            if (!added.RootElement.TryGetProperty("calcRecordId", out var calcIdElement))
            {
                return ToolError.Json("Calc record '" + description + "' was not created: " + ReadError(added.RootElement) +
                    " Created before it: " + JsonSerializer.Serialize(created) + ".");
            }

            var calcRecordId = calcIdElement.GetString() ?? string.Empty;
            // Fields are set only when "fields" is a JSON object. A missing "fields", or one of
            // another kind, leaves the new calc record without fields and still counts as created.
            if (spec.TryGetProperty("fields", out var fields) && fields.ValueKind == JsonValueKind.Object)
            {
                using var set = JsonDocument.Parse(await SetAggregateCalcFields(transformHash, recordId, calcRecordId, fields.GetRawText(), null, null));
                // The set step counts as successful when the result has an "ok" property, whatever
                // its value.
                if (!set.RootElement.TryGetProperty("ok", out _))
                {
                    return ToolError.Json("Calc record '" + description + "' (" + calcRecordId + ") was created but its fields were not set: " +
                        ReadError(set.RootElement) + " Fix them with SetAggregateCalcFields or remove it with DeleteAggregateCalcRecord. Created: " +
                        JsonSerializer.Serialize(created) + ".");
                }
            }

            // An entry is added only after both the create and any field set have succeeded. A
            // record whose fields failed is named in the error separately and is not in this list.
            created.Add(new { calcRecordId, description });
        }

        // The created calc records are reported under the key "conditions". The recordId is echoed
        // back as passed, untrimmed.
        return JsonSerializer.Serialize(new
        {
            transformHash = transformHash.Trim(),
            recordId,
            conditions = created,
            ok = true
        });
    }

    /// <summary>
    /// Uses the string "error" property of a tool result when it has one. Otherwise it falls back
    /// to the whole raw JSON, so a failure message is never empty.
    /// </summary>
    private static string ReadError(JsonElement result)
        => result.TryGetProperty("error", out var message) && message.ValueKind == JsonValueKind.String
            ? message.GetString() ?? string.Empty
            : result.GetRawText();

    /// <summary>
    /// Checks an expression's VBScript syntax. Null when it parses or no result came back.
    /// </summary>
    private async Task<string?> ExpressionErrorAsync(string transformHash, string recordId, string expression)
    {
        // Only a result that exists and is not OK produces a message. A missing result is treated
        // the same as valid syntax.
        var check = await _client.CheckSyntaxAsync(transformHash, recordId, expression, CancellationToken.None);
        if (check is null || check.OK)
        {
            return null;
        }

        return "VBScript error at line " + check.Line + ", column " + check.Column + ": " + check.Message;
    }

    /// <summary>
    /// A blank calc record condition becomes "True".
    /// </summary>
    private static string CalcRecordCondition(string? condition)
        => string.IsNullOrWhiteSpace(condition) ? DEFAULT_CALC_RECORD_CONDITION : condition;

    /// <summary>
    /// Sets the deleteChildRecords flag on one Aggregate record. It uses the same guard chain as
    /// DeleteAggregateCalcRecord and addresses the record by its RecordHash.
    /// </summary>
    public async Task<string> SetAggregateDeleteDetails(string transformHash, string recordId, bool deleteChildRecords)
    {
        if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId))
        {
            return ToolError.Json("transformHash and recordId must be non-empty.");
        }

        try
        {
            var trimmedHash = transformHash.Trim();
            var unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));
            if (unknown is not null) return unknown;

            var aggregateError = await AggregateTypeErrorAsync(trimmedHash);
            if (aggregateError is not null) return aggregateError;

            var setup = await _client.GetAggregateAsync(trimmedHash, CancellationToken.None);
            var record = FindAggregateRecord(setup, recordId, out var error);
            if (record is null)
            {
                return error!;
            }

            // A null result is read as an unconfirmed change. The response echoes the requested
            // flag, not a value read back from the server.
            var updated = await _client.SetAggregateDeleteDetailsAsync(trimmedHash, record.RecordHash, deleteChildRecords, CancellationToken.None);
            if (updated is null)
            {
                return ToolError.Json("The server did not confirm the change on transform '" + trimmedHash + "'.");
            }

            return JsonSerializer.Serialize(new
            {
                transformHash = trimmedHash,
                recordId = record.RecordId,
                deleteChildRecords,
                updated = true
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Null when the transform is an Aggregate. A type that cannot be read is let through.
    /// </summary>
    private async Task<string?> AggregateTypeErrorAsync(string transformHash)
    {
        // A null type passes the check, so only a type that was read and is not eAggregate blocks
        // the caller.
        var transformType = await _client.GetTransformTypeAsync(transformHash, CancellationToken.None);
        if (transformType is null || transformType.Value == (int)Resources.TransformTypes.eAggregate)
        {
            return null;
        }

        // A value outside the enum is shown as its bare number, for example "is a 99 (type 99)". A
        // defined value is shown by its enum name.
        var name = Enum.IsDefined(typeof(Resources.TransformTypes), transformType.Value)
            ? ((Resources.TransformTypes)transformType.Value).ToString()
            : transformType.Value.ToString();
        return ToolError.Json("transformHash '" + transformHash + "' is a " + name + " (type " + transformType.Value +
            "), not an Aggregate (type " + (int)Resources.TransformTypes.eAggregate + "). Add one with AddTransform(11, 0).");
    }

    /// <summary>
    /// Matches the trimmed recordId case-insensitively against the setup's records. A null setup or
    /// null record list becomes empty, so the error then lists no records.
    /// </summary>
    private static Pelrobex.JobDefinition.Model.AggregateRecordDto? FindAggregateRecord(
        Pelrobex.JobDefinition.Model.AggregateDefinitionDto? setup, string recordId, out string? error)
    {
        var records = setup?.Records ?? new List<Pelrobex.JobDefinition.Model.AggregateRecordDto>();
        var record = records.FirstOrDefault(r => string.Equals(r.RecordId, recordId.Trim(), StringComparison.OrdinalIgnoreCase));
        // The out error is set on both paths: null when a record is found, and a ToolError listing
        // every available RecordId when none is.
        error = record is null
            ? ToolError.Json($"'{recordId}' is not a record of this transform. Records: " + string.Join(", ", records.Select(r => r.RecordId)) + ".")
            : null;
        return record;
    }

    /// <summary>
    /// Turns the aggregate setup into a nested JSON shape of records, calc records and fields. Each
    /// null list along the way becomes an empty array, so consumers never see null collections.
    /// </summary>
    private static string SerializeAggregate(Pelrobex.JobDefinition.Model.AggregateDefinitionDto? setup)
    {
        if (setup is null)
        {
            return ToolError.Json("The server did not return the aggregate setup.");
        }

        return JsonSerializer.Serialize(new
        {
            transformHash = setup.TransformHash,
            records = (setup.Records ?? new List<Pelrobex.JobDefinition.Model.AggregateRecordDto>()).Select(r => new
            {
                recordId = r.RecordId,
                deleteChildRecords = r.DeleteChildRecords,
                calcRecords = (r.CalcRecords ?? new List<Pelrobex.JobDefinition.Model.AggregateCalcRecordDto>()).Select(c => new
                {
                    calcRecordId = c.CalcRecordId,
                    description = c.Description,
                    condition = c.Condition,
                    fields = (c.Fields ?? new List<Pelrobex.JobDefinition.Model.FieldMapFieldDto>()).Select(f => new
                    {
                        fieldName = f.FieldName,
                        multiValues = FieldFlag(f, XML_ATTR_FLD_MULTIVALS),
                        evalValue = f.Values is not null && f.Values.TryGetValue(XML_ATTR_FLD_EVAL_VALUE, out var v) ? v ?? string.Empty : string.Empty,
                        isEval = FieldFlag(f, XML_ATTR_FLD_IS_EVAL),
                    })
                })
            })
        });
    }

    /// <summary>True only when the attribute is present and set - all of these flags serialise True/False.</summary>
    private static bool FieldFlag(Pelrobex.JobDefinition.Model.FieldMapFieldDto field, string attribute)
        => field.Values is not null && field.Values.TryGetValue(attribute, out var v)
            && string.Equals(v, DEFAULT_CALC_RECORD_CONDITION, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Lists the reader's pivot candidates so a caller can choose group names and counts for
    /// HoistReaderGroups. It makes no changes.
    /// </summary>
    public async Task<string> GetReaderHoistOptions(string transformHash)
    {
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        try
        {
            var trimmedHash = transformHash.Trim();
            var unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));
            if (unknown is not null) return unknown;

            // A null schema and a schema that carries an Error are told apart: the first gets
            // advice to refresh, and the second returns the server's text verbatim.
            var schema = await _client.DetectReaderSchemaAsync(trimmedHash, CancellationToken.None);
            if (schema is null)
            {
                return ToolError.Json("The reader did not return a schema. RefreshReaderSchema first.");
            }

            if (!string.IsNullOrEmpty(schema.Error))
            {
                return ToolError.Json(schema.Error);
            }

            var candidates = schema.PivotCandidates ?? new List<Pelrobex.JobDefinition.Model.ReaderSchemaPivotDto>();
            return JsonSerializer.Serialize(new
            {
                transformHash = trimmedHash,
                groups = candidates.Select(c => new
                {
                    group = c.DefinitionRecordId,
                    matchKey = c.MatchKey,
                    maxCount = c.PivotMaxSeen,
                    currentPivotCount = c.CurrentPivotCount,
                }),
                message = candidates.Count == 0
                    ? "No hoistable groups - the reader has no repeating nested structures, or they are already hoisted."
                    : null
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Checks groupsJson up front, once, and then runs HoistReaderGroupsAttempt up to MAX_ATTEMPTS
    /// times. Parse errors therefore never trigger a retry.
    /// </summary>
    public async Task<string> HoistReaderGroups(string transformHash, string groupsJson)
    {
        if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(groupsJson))
        {
            return ToolError.Json("transformHash and groupsJson must be non-empty.");
        }

        Dictionary<string, JsonElement>? requested;
        try
        {
            // A JSON null parses to null and is replaced by an empty dictionary, so it is rejected
            // by the count check below like "{}". Values stay raw JsonElements until
            // ResolvePivotCount reads them.
            requested = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(groupsJson)
                ?? new Dictionary<string, JsonElement>();
        }
        catch (JsonException ex)
        {
            return ToolError.Json($"groupsJson is not a valid JSON object of group to pivot count: {ex.Message}");
        }

        if (requested.Count == 0)
        {
            return ToolError.Json("groupsJson names no groups.");
        }

        // Two attempts means one retry. On the second attempt the filter on the first catch is
        // false, so even a transient fault falls through to the general catch and becomes an error
        // result.
        const int MAX_ATTEMPTS = 2;

        for (var attempt = 1; attempt <= MAX_ATTEMPTS; attempt++)
        {
            try
            {
                return await HoistReaderGroupsAttempt(transformHash, requested);
            }
            catch (Pelrobex.InternalServices.Client.ApiClientException ex) when (attempt < MAX_ATTEMPTS && IsTransientApplyFault(ex))
            {
                // A transient reader fault, not a bad request - a fresh call usually succeeds.
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        return ToolError.Json("The reader schema hoist did not complete.");
    }

    /// <summary>
    /// Each attempt detects the schema afresh, so a retry works from the reader's current state
    /// rather than from the failed attempt's.
    /// </summary>
    private async Task<string> HoistReaderGroupsAttempt(string transformHash, Dictionary<string, JsonElement> requested)
    {
        var trimmedHash = transformHash.Trim();
        var unknown = await UnknownTransformErrorAsync(trimmedHash, nameof(transformHash));
        if (unknown is not null) return unknown;

        var schema = await _client.DetectReaderSchemaAsync(trimmedHash, CancellationToken.None);
        var candidates = schema?.PivotCandidates ?? new List<Pelrobex.JobDefinition.Model.ReaderSchemaPivotDto>();
        var overrides = new List<Pelrobex.JobDefinition.Model.ReaderSchemaShapeOverrideDto>();
        // What actually went in, in terms the agent and customer use.
        var applied = new Dictionary<string, int>();
        var errors = new List<string>();

        foreach (var entry in requested)
        {
            // A requested key may name either a group's DefinitionRecordId or its MatchKey. If two
            // keys resolve to the same group, both overrides are sent and the applied map keeps
            // the later count.
            var candidate = candidates.FirstOrDefault(c =>
                string.Equals(c.DefinitionRecordId, entry.Key, StringComparison.OrdinalIgnoreCase)
                || string.Equals(c.MatchKey, entry.Key, StringComparison.OrdinalIgnoreCase));
            if (candidate is null)
            {
                errors.Add($"'{entry.Key}' is not a hoistable group. Groups: " +
                    string.Join(", ", candidates.Select(c => $"{c.DefinitionRecordId} ({c.MatchKey})")) + ".");
                continue;
            }

            // A null from ResolvePivotCount means the value could not be read as a count. The
            // group's PivotMaxSeen is passed in so a "max" request can be turned into a number.
            var pivotCount = ResolvePivotCount(entry.Value, candidate.PivotMaxSeen);
            if (!pivotCount.HasValue)
            {
                errors.Add($"'{entry.Key}' pivot count must be a whole number (0 un-hoists) or " + "\"max\".");
                continue;
            }

            overrides.Add(new Pelrobex.JobDefinition.Model.ReaderSchemaShapeOverrideDto
            {
                MatchKey = candidate.MatchKey,
                PivotCount = pivotCount.Value,
            });
            // Reported keys prefer the DefinitionRecordId and fall back to the MatchKey only when
            // the id is empty.
            applied[string.IsNullOrEmpty(candidate.DefinitionRecordId) ? candidate.MatchKey : candidate.DefinitionRecordId] = pivotCount.Value;
        }

        // Every problem is collected before any of them is returned, so a request with one bad
        // group applies nothing.
        if (errors.Count > 0)
        {
            return ToolError.Json(string.Join(" ", errors));
        }

        // Preview to get the definition token, then apply the same overrides against it.
        var preview = await _client.ApplyReaderSchemaWithOverridesAsync(trimmedHash, schema!.DefinitionToken,
            new List<string>(), overrides, true, true, CancellationToken.None);
        if (preview?.Schema is null)
        {
            return ToolError.Json("The reader did not return a hoist preview.");
        }

        // Every non-empty revision fingerprint from the preview is approved. The apply call
        // differs from the preview only in the token, this list and the final flag.
        var approved = (preview.Schema.Revisions ?? new List<Pelrobex.JobDefinition.Model.ReaderSchemaRevisionDto>())
            .Select(r => r.Fingerprint).Where(f => !string.IsNullOrEmpty(f)).ToList();
        var applyResult = await _client.ApplyReaderSchemaWithOverridesAsync(trimmedHash, preview.Schema.DefinitionToken,
            approved, overrides, true, false, CancellationToken.None);
        // A missing result and a result with Applied false are reported the same way, as a failed
        // apply.
        if (applyResult is null || !applyResult.Applied)
        {
            return ToolError.Json("The reader did not apply the hoist on transform '" + trimmedHash + "'.");
        }

        // Report the state the reader actually got, not what was asked.
        var effective = new Dictionary<string, int>();
        // Counts come from the schema returned by the apply, matched by MatchKey. A group missing
        // from that schema is left out of currentPivotCounts rather than reported as zero.
        foreach (var ovr in overrides)
        {
            var group = (applyResult.Schema?.PivotCandidates ?? new List<Pelrobex.JobDefinition.Model.ReaderSchemaPivotDto>())
                .FirstOrDefault(c => string.Equals(c.MatchKey, ovr.MatchKey, StringComparison.OrdinalIgnoreCase));
            if (group is not null)
            {
                effective[string.IsNullOrEmpty(group.DefinitionRecordId) ? group.MatchKey : group.DefinitionRecordId] = group.CurrentPivotCount;
            }
        }

        return JsonSerializer.Serialize(new
        {
            transformHash = trimmedHash,
            requested = applied,
            currentPivotCounts = effective,
            changesApplied = applyResult.AppliedCount,
            message = "The reader schema now reflects these pivot counts - this IS the applied state " +
                "and the shaping is COMPLETE. Do NOT ValidateTransform to confirm it, do NOT call " +
                "GetReaderHoistOptions again, and never set a pivot count of 0 to 'reset' - that " +
                "un-hoists what you just built. You do NOT need a Flatten or Hierarchise ANYWHERE " +
                "now - not on this reader, not on a Map below it: the reader's remaining child record " +
                "(e.g. line_items) is already your one-row-per-line grain. The next step is the Map, " +
                "then the writer selecting that child record.",
            ok = true
        });
    }

    /// <summary>
    /// A fault counts as transient only when the exception message contains both "NullReference"
    /// and "InternalServerError", matched case-insensitively. Any other ApiClientException is
    /// returned as an error at once.
    /// </summary>
    private static bool IsTransientApplyFault(Pelrobex.InternalServices.Client.ApiClientException ex)
    {
        var message = ex.Message ?? string.Empty;
        return message.IndexOf("NullReference", StringComparison.OrdinalIgnoreCase) >= 0
            && message.IndexOf("InternalServerError", StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
