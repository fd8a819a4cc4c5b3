/*
 * Provides chat-tool entry points that add fields to a transform, one at a time or in a batch,
 * assign a view to a system connector transform, and initialise a connector's records, and also
 * declares static lookup tables and small helper types. Every public method reports through a JSON
 * string instead of throwing: it checks for blank arguments, trims the transform hash, confirms
 * with _client.NodeExistsAsync that the hash resolves, then calls the matching client method and
 * turns the result into a success object or a ToolError.Json error. AssignConnectorView first
 * turns an optional record id into a record hash through ConnectorRecordHashAsync, and may stop to
 * ask for confirmation before a destructive change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using TransformSystemConnector = Pelrobex.JobDefinition.Model.TransformSystemConnector;

namespace Pelrobex.Chat.Tools.Tools;

public partial class IntegrationTools
{
    /// <summary>
    /// Every entry is lower case, so anything compared against these fragments has to be
    /// lower-cased first or compared case-insensitively.
    /// </summary>
    private static readonly string[] SECRET_PROPERTY_FRAGMENTS = new[] { "password", "secret", "token", "connectstring", "authorization" };

    /// <summary>
    /// Holds the transform types as plain ints cast from the enum, so it can be compared directly
    /// against integer type codes.
    /// </summary>
    private static readonly int[] FIELD_OPTION_TRANSFORM_TYPES = { (int)TransformTypes.eWrite, (int)TransformTypes.eTranslate, (int)TransformTypes.eSort };

    /// <summary>
    /// The third member is an integer constant cast to TransformTypes, so it need not be one of the
    /// enum's named values.
    /// </summary>
    private static readonly HashSet<TransformTypes> FIELD_MAP_DETAIL_KINDS = new()
    {
        TransformTypes.eWrite, TransformTypes.eMap, (TransformTypes)SYSTEM_CONNECTOR_TRANSFORM_TYPE
    };

    /// <summary>
    /// One shared options instance, so that "name", "Name" or "NAME" in fieldsJson all bind to the
    /// same FieldSpec property without building new options on each call.
    /// </summary>
    private static readonly JsonSerializerOptions CASE_INSENSITIVE_JSON = new() { PropertyNameCaseInsensitive = true };

    private static readonly char[] TRANSFORM_ID_FORBIDDEN_CHARACTERS = { '&', '<', '>', '?', '*', '"', '!' };

    /// <summary>
    /// Maps a setting name to a factory that turns the raw JSON value into a SettingChange. The
    /// comparer ignores case, so "MaxInstances" and "maxinstances" find the same entry. Enum-backed
    /// settings go through ChoiceSetting with their enum type, and text and flag settings pass a
    /// setter lambda that writes the parsed value onto the model.
    /// </summary>
    private static readonly Dictionary<string, Func<JsonElement, SettingChange>> INTEGRATION_SETTINGS =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["description"] = value => DescriptionSetting(value),
            ["comment"] = value => TextSetting(value, "comment", (model, text) => model.Comment = text),
            ["maxInstances"] = value => MaxInstancesSetting(value),
            ["continueNoData"] = value => FlagSetting(value, "continueNoData", (model, flag) => model.ContinueNoData = flag),
            ["auditReporting"] = value => ChoiceSetting<eJobSendAuditReport>(value, "auditReporting", "eSend", (model, choice) => model.SendAuditReport = choice),
            ["alertGroup"] = value => TextSetting(value, "alertGroup", (model, text) => model.AlertGroup = text),
            ["defaultTransformErrorAction"] = value => ChoiceSetting<eTransformErrorAction>(value, "defaultTransformErrorAction", "eTransformErrorAction", (model, choice) => model.DefaultTransformErrorAction = choice),
            ["transformFailure"] = value => ChoiceSetting<eTransformFailure>(value, "transformFailure", "eTransformFailure", (model, choice) => model.TransformFailure = choice),
            ["writeDebugData"] = value => FlagSetting(value, "writeDebugData", (model, flag) => model.WriteDebugData = flag),
            ["reportGroupEmails"] = value => ReportGroupEmailsSetting(value),
        };

    /// <summary>
    /// Works the same way as the integration settings table, but each factory builds an AuditChange
    /// whose setters write onto the audit object.
    /// </summary>
    private static readonly Dictionary<string, Func<JsonElement, AuditChange>> AUDIT_SETTINGS =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["errorAction"] = value => ErrorActionSetting(value),
            ["summaryHeader"] = value => AuditText(value, "summaryHeader", (audit, text) => audit.SummaryHeader = text),
            ["auditSummary"] = value => AuditSummaryLines(value),
            ["reportGroup"] = value => AuditText(value, "reportGroup", (audit, text) => audit.ReportGroup = text),
            ["logStart"] = value => AuditFlag(value, "logStart", (audit, flag) => audit.LogStart = flag),
            ["logEnd"] = value => AuditFlag(value, "logEnd", (audit, flag) => audit.LogEnd = flag),
            ["reportWarnings"] = value => AuditFlag(value, "reportWarnings", (audit, flag) => audit.ReportWarnings = flag),
        };

    /// <summary>
    /// Matches a closing paragraph tag or a line break in any case, such as "&lt;/P&gt;",
    /// "&lt;br&gt;", "&lt;br/&gt;" or "&lt;br /&gt;".
    /// </summary>
    private static readonly Regex AUDIT_PARAGRAPH = new("</p>|<br\\s*/?>", RegexOptions.IgnoreCase);

    /// <summary>
    /// Matches one whole tag, from a '&lt;' up to the first '&gt;' after it, such as "&lt;b&gt;" or
    /// "&lt;/span&gt;".
    /// </summary>
    private static readonly Regex AUDIT_TAG = new("<[^>]+>");

    /// <summary>
    /// Maps an operation name to its numeric code. The dictionary uses the default case-sensitive
    /// comparer, so "Move" is not found unless it is lower-cased first.
    /// </summary>
    private static readonly Dictionary<string, int> FILE_TASK_OPERATIONS = new()
    {
        ["move"] = 1,
        ["delete"] = 2,
        ["copy"] = 3,
        ["movefolder"] = 4,
        ["deletefolder"] = 5,
        ["unzip"] = 6,
        ["zip"] = 7
    };

    private static readonly Dictionary<string, int> FTP_TASK_OPERATIONS = new()
    {
        ["download"] = 1,
        ["upload"] = 2,
        ["deleteremote"] = 3,
        ["deleteremotefolder"] = 4
    };

    /// <summary>
    /// Field lookup keyed first by record id and then by field name. Kind is nullable, so it can
    /// hold no transform type at all.
    /// </summary>
    private sealed record FieldMapLookup(TransformTypes? Kind, Dictionary<string, Dictionary<string, FieldMapFieldDto>> Records)
    {
        /// <summary>
        /// A null record id or field name is looked up as the empty string, because TryGetValue
        /// throws on a null key. The method returns null when either level has no match.
        /// </summary>
        public FieldMapFieldDto Find(string recordId, string fieldName) =>
            Records.TryGetValue(recordId ?? string.Empty, out Dictionary<string, FieldMapFieldDto> fields)
            && fields.TryGetValue(fieldName ?? string.Empty, out FieldMapFieldDto field) ? field : null;
    }

    /// <summary>
    /// Carries only a message, so a rejected setting value can be told apart from other exceptions.
    /// </summary>
    private sealed class SettingRejectedException : Exception
    {
        public SettingRejectedException(string message) : base(message) { }
    }

    // A validated proposal: Apply edits the live model, Value is echoed back to the
    // caller, and Error is populated instead when the value does not parse.
    // Its parameter list stands in IntegrationTools.ChangeRecords.cs (the fuller declaration).
    private sealed partial record SettingChange;

    /// <summary>
    /// Adds one field and returns JSON that echoes the values actually saved. The hash is checked
    /// before the edit, so an unknown transform fails without calling AddFieldAsync.
    /// </summary>
    public async Task<string> AddField(
        string transformHash,
        string recordId,
        string newFieldName,
        int fieldType,
        string expression,
        bool? isExpression = null)
    {
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(newFieldName))
        {
            return ToolError.Json("newFieldName must be non-empty.");
        }

        try
        {
            string trimmedHash = transformHash.Trim();
            if (!await _client.NodeExistsAsync(trimmedHash))
            {
                // Reports a hash that does not resolve as a plain {error} object that tells the
                // caller which hash to pass instead.
                return JsonSerializer.Serialize(new { error = $"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddTransform call." });
            }

            // Default isExpression to true only when an expression is supplied; otherwise
            // pass false so the field is saved without a script.
            bool enableScript = !string.IsNullOrWhiteSpace(expression) && (isExpression ?? true);

            // A blank recordId becomes null, is passed on to the client as null, and is echoed
            // back as null.
            string normalisedRecordId = string.IsNullOrWhiteSpace(recordId) ? null : recordId.Trim();
            string trimmedFieldName = newFieldName.Trim();

            TransformEditResult r = await _client.AddFieldAsync(
                trimmedHash,
                normalisedRecordId,
                trimmedFieldName,
                fieldType,
                enableScript,
                expression ?? string.Empty);

            // A null result is treated as a failure, the same as one with IsOK false. The generic
            // message is used only when the result gives no error text.
            if (r is null || !r.IsOK)
            {
                return ToolError.Json(r?.Error ?? "AddField failed.");
            }

            // fieldId falls back to the trimmed name when the client returns no id, so the caller
            // always receives a usable identifier.
            return JsonSerializer.Serialize(new
            {
                transformHash = r.TransformHash,
                recordId = normalisedRecordId,
                fieldId = r.FieldId ?? trimmedFieldName,
                fieldType,
                isExpression = enableScript,
                expression = expression ?? string.Empty,
                success = true
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Adds several fields to one record and reports each one as added or failed instead of
    /// stopping at the first error.
    /// </summary>
    public async Task<string> AddFields(string transformHash, string recordId, string fieldsJson)
    {
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(fieldsJson))
        {
            return ToolError.Json("fieldsJson must be a non-empty JSON array of {name, type, expression, isExpression?}.");
        }

        List<FieldSpec> specs;
        // The whole array is parsed before any field is added, so malformed JSON returns an error
        // and changes nothing on the transform.
        try
        {
            specs = JsonSerializer.Deserialize<List<FieldSpec>>(fieldsJson, CASE_INSENSITIVE_JSON);
        }
        catch (Exception ex)
        {
            return ToolError.Json($"fieldsJson is not a valid JSON array: {ex.Message}");
        }

        // A literal "null" deserialises to null and "[]" to an empty list, and both are rejected
        // here.
        if (specs is null || specs.Count == 0)
        {
            return ToolError.Json("fieldsJson must contain at least one field.");
        }

        try
        {
            string trimmedHash = transformHash.Trim();
            if (!await _client.NodeExistsAsync(trimmedHash))
            {
                return JsonSerializer.Serialize(new { error = $"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddTransform call." });
            }

            string normalisedRecordId = string.IsNullOrWhiteSpace(recordId) ? null : recordId.Trim();
            List<object> added = new();
            List<object> failed = new();

            foreach (FieldSpec spec in specs)
            {
                // A JSON null element gives a null spec, so the name is read with spec?.Name to
                // record the failure without throwing.
                if (spec is null || string.IsNullOrWhiteSpace(spec.Name))
                {
                    failed.Add(new { name = spec?.Name, error = "name must be non-empty." });
                    continue;
                }

                // Mirrors AddField: an omitted isExpression defaults to true only when there is an
                // expression, so an empty expression saves a field without a script.
                bool enableScript = !string.IsNullOrWhiteSpace(spec.Expression) && (spec.IsExpression ?? true);
                // For example, {"name":"Total","expression":"a+b"} saves a scripted field, while
                // {"name":"Total","expression":"","isExpression":true} saves one without a script.
                string fieldName = spec.Name.Trim();

                TransformEditResult r;
                try
                {
                    r = await _client.AddFieldAsync(trimmedHash, normalisedRecordId, fieldName, spec.Type, enableScript, spec.Expression ?? string.Empty);
                }
                catch (Exception ex)
                {
                    // A per-field failure must not fail the whole batch - the fields already added
                    // would then be reported as failed too.
                    failed.Add(new { name = fieldName, error = ex.Message });
                    continue;
                }
                // Handles a failure that the client returns in the result rather than throws: it
                // is recorded against the field, and the loop moves on to the next spec.
                if (r is null || !r.IsOK)
                {
                    failed.Add(new { name = fieldName, error = r?.Error ?? "AddField failed." });
                }
                else
                {
                    added.Add(new { fieldId = r.FieldId ?? fieldName, fieldType = spec.Type, isExpression = enableScript, expression = spec.Expression ?? string.Empty });
                }
            }

            // Echo the field definitions now on the transform - only the targeted record
            // when recordId is given; omitted on failure.
            object results = null;
            try
            {
                // Reads the transform's fields back after the loop, so the response shows what is
                // now stored rather than only what was requested.
                TransformFieldsDto fieldsResult = await _client.GetTransformFieldsAsync(trimmedHash);
                // When a recordId is given, only that record is kept, matched ignoring case.
                // Otherwise every record is listed.
                results = fieldsResult.Records
                    .Where(r => normalisedRecordId is null || string.Equals(r.RecordId, normalisedRecordId, StringComparison.OrdinalIgnoreCase))
                    .Select(r => new
                    {
                        recordId = r.RecordId,
                        fields = r.Fields.Select(f => new
                        {
                            name = f.Name,
                            type = Enum.IsDefined(typeof(IntManFieldTypeEnum), f.DataType)
                                ? ((IntManFieldTypeEnum)f.DataType).ToString()
                                : f.DataType.ToString()
                        }).ToList()
                    })
                    .ToList();
            }
            catch (Exception)
            {
                // A failed read-back leaves results null and does not change success, which
                // depends only on the add loop.
                results = null;
            }

            // success is true only when no field failed. A partly successful batch lists both its
            // added and its failed fields and returns false.
            return JsonSerializer.Serialize(new
            {
                transformHash = trimmedHash,
                recordId = normalisedRecordId,
                added,
                failed,
                success = failed.Count == 0,
                results
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Assigns a view to a connector transform. A change that would clear existing field mappings
    /// is applied only when confirmDestructive is true.
    /// </summary>
    public async Task<string> AssignConnectorView(
        string transformHash,
        string viewId,
        bool confirmDestructive = false,
        string recordId = null)
    {
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }
        if (string.IsNullOrWhiteSpace(viewId))
        {
            return ToolError.Json("viewId must be non-empty.");
        }

        try
        {
            string trimmedHash = transformHash.Trim();
            if (!await _client.NodeExistsAsync(trimmedHash))
            {
                return JsonSerializer.Serialize(new { error = $"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddSystemConnector call." });
            }

            (string recordHash, string recordError) = await ConnectorRecordHashAsync(trimmedHash, recordId);
            if (recordError is not null)
            {
                return recordError;
            }

            string trimmedViewId = viewId.Trim();
            // confirmDestructive is passed through unchanged, so the client decides whether to
            // hold back the assignment.
            TransformSystemConnector.AssignViewResult result = await _client.AssignViewAsync(trimmedHash, trimmedViewId, confirmDestructive, recordHash);
            if (result is null)
            {
                return ToolError.Json("AssignView failed.");
            }

            // A destructive assignment is held back until the caller confirms.
            if (!result.Success && result.DestructiveChanges)
            {
                return JsonSerializer.Serialize(new
                {
                    transformHash = result.TransformHash ?? trimmedHash,
                    viewId = trimmedViewId,
                    destructiveChanges = true,
                    fieldsCleared = result.FieldsCleared ?? new List<string>(),
                    requiresConfirmation = true,
                    success = false,
                    message = "Assigning this view will clear existing field mappings. Re-call AssignConnectorView with confirmDestructive=true to proceed."
                });
            }

            // Handles any failure that did not come from a destructive change. It is reported as
            // an error with the client's message when one is given.
            if (!result.Success)
            {
                return ToolError.Json(result.ErrorMessage ?? "AssignView failed.");
            }

            // Echoes destructiveChanges and fieldsCleared even on success, so a confirmed call
            // shows which mappings were cleared.
            return JsonSerializer.Serialize(new
            {
                transformHash = result.TransformHash ?? trimmedHash,
                viewId = trimmedViewId,
                destructiveChanges = result.DestructiveChanges,
                fieldsCleared = result.FieldsCleared ?? new List<string>(),
                success = true
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Turns a user-supplied record id into the connector's record hash and returns a pair of hash
    /// and error JSON. (null, null) means no particular record was asked for.
    /// </summary>
    private async Task<(string RecordHash, string Error)> ConnectorRecordHashAsync(string transformHash, string recordId)
    {
        if (string.IsNullOrWhiteSpace(recordId))
        {
            return (null, null);
        }

        SystemConnectorSetupDto setup = await _client.GetSystemConnectorSetupAsync(transformHash);
        // A null setup is treated as having no records, so any non-blank recordId then fails with
        // an empty list of records in the message.
        List<SystemConnectorRecordDto> records = setup?.Records ?? new List<SystemConnectorRecordDto>();
        string wanted = recordId.Trim();
        // Matches RecordId first and IncomingRecordId only when no RecordId matches, ignoring case
        // in both. For example, "orders" matches a record whose RecordId is "Orders" before any
        // record whose incoming id is "orders".
        SystemConnectorRecordDto record =
            records.FirstOrDefault(r => string.Equals(r.RecordId, wanted, StringComparison.OrdinalIgnoreCase))
            ?? records.FirstOrDefault(r => string.Equals(r.IncomingRecordId, wanted, StringComparison.OrdinalIgnoreCase));

        if (record is null)
        {
            // Lists every record as "incoming -> view" so the caller can pick a valid id on the
            // next call.
            return (null, ToolError.Json(
                $"'{wanted}' is not a record of connector '{transformHash}'. Records (incoming record -> view): "
                + string.Join(", ", records.Select(r => $"{r.IncomingRecordId} -> {r.RecordId}")) + "."));
        }

        return (record.RecordHash, null);
    }

    /// <summary>
    /// Asks the client to initialise the records of a connector transform and returns how many it
    /// has.
    /// </summary>
    public async Task<string> InitialiseConnectorRecords(string transformHash)
    {
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        try
        {
            string trimmedHash = transformHash.Trim();
            if (!await _client.NodeExistsAsync(trimmedHash))
            {
                return JsonSerializer.Serialize(new { error = $"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddSystemConnector call." });
            }

            TransformSystemConnector.InitialiseRecordsResult result = await _client.InitialiseConnectorRecordsAsync(trimmedHash);
            // A null result or one without Success is reported with the client's error message
            // when one is present.
            if (result is null || !result.Success)
            {
                return ToolError.Json(result?.ErrorMessage ?? "InitialiseConnectorRecords failed.");
            }

            return JsonSerializer.Serialize(new
            {
                transformHash = result.TransformHash ?? trimmedHash,
                recordCount = result.RecordCount,
                success = true
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }
}
