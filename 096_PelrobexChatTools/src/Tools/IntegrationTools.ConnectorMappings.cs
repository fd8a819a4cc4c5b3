using System;
using System.Linq;
using System.Text.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformSystemConnector;

namespace Pelrobex.Chat.Tools.Tools;

// One operator-facing chat tool. It turns the same Transform Edit -> Source
// and Destination screens (SaveFieldSetup(JobDef/save-field-mappings)) into
// conversation: instead of dragging rows and clicking
// Save Mappings, the LLM saves the mappings on the operator's behalf.

public partial class IntegrationTools
{
    /// <summary>
    /// fieldsCleared comes from the server and falls back to an empty list, so the output always
    /// has an array even when the result leaves it null.
    /// </summary>
    [Description("Save the field->field mappings for an already-created connector transform so it actually moves data. Pass transformHash (the hash returned by a prior AddSystemConnector call - do not invent it) and mappingsJson: a JSON array of {SourceFieldId, DestinationFieldId} objects, where SourceFieldId is the source field id returned by AddSystemConnector (Connector fields) and DestinationFieldId is the destination field id returned by AddSystemConnector (Database fields). This does the same thing as using the Transform's Source and Destination screens (SaveFieldSetup(JobDef/save-field-mappings)) and clicking Save Mappings, so the connector transform moves the mapped fields. If the mappings would clear existing field mappings the tool does NOT write: it returns destructiveChanges=true and the fields that would be cleared; pass confirmDestructive=true to proceed. Returns JSON {transformHash, mappingsSaved, destructiveChanges, fieldsCleared, logKeysDropped, logKeysRestored}; fieldsCleared lists the destination columns cleared by the destructive save, logKeysDropped lists the log keys the save dropped, and logKeysRestored is true when they were put back. Errors return {error}.")]
    public async Task<string> MapConnectorFields(
        string transformHash,
        string mappingsJson,
        [Description("Optional hash of the connector record to map. When omitted, the connector's record is resolved automatically.")]
        string? recordId = null,
        [Description("Pass true only when the previous call returned destructiveChanges=true and the operator has agreed to clear the existing mappings. Defaults to false.")]
        bool confirmDestructive = false)
    {
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(mappingsJson))
        {
            return ToolError.Json("mappingsJson must be non-empty: a JSON array of {SourceFieldId, DestinationFieldId} objects.");
        }

        List<FieldMapping>? mappings;
        try
        {
            mappings = JsonSerializer.Deserialize<List<FieldMapping>>(mappingsJson, CASE_INSENSITIVE_JSON);
        }
        catch (JsonException ex)
        {
            return ToolError.Json($"mappingsJson is not a valid JSON array of {{SourceFieldId, DestinationFieldId}} objects: {ex.Message}");
        }

        // The literal "null" deserializes to null rather than throwing, and "[]" to an empty list;
        // both are refused here.
        if (mappings == null || mappings.Count == 0)
        {
            return ToolError.Json("mappingsJson must contain at least one {SourceFieldId, DestinationFieldId} mapping.");
        }

        // A JSON null element deserializes to a null entry, so it is rejected here along with
        // blank ids; one bad entry rejects the whole batch before anything is sent.
        if (mappings.Any(m => m == null || string.IsNullOrWhiteSpace(m.SourceFieldId) || string.IsNullOrWhiteSpace(m.DestinationFieldId)))
        {
            return ToolError.Json("Each mapping requires both a SourceFieldId and a DestinationFieldId.");
        }

        // The trimmed hash is used for every call and as the fallback hash in the output, so
        // surrounding whitespace from the model cannot cause a lookup miss.
        var trimmedHash = transformHash.Trim();

        try
        {
            // Resolve the hash before saving, so a bad hash is reported as a
            // tool-level error instead of being folded into the save's
            // failure result.
            var transformExists = await _client.NodeExistsAsync(trimmedHash);
            if (!transformExists)
            {
                // Serialized directly rather than through ToolError so the message can carry the
                // hash and tell the caller where a valid one comes from.
                return JsonSerializer.Serialize(new { error = $"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddSystemConnector call." });
            }

            // Log keys held before the save, read from the record given by
            // recordId or, failing that, from the connector's first record;
            // see ReadLogKeysAsync.
            var (record, recordError) = await ConnectorRecordHashAsync(trimmedHash, recordId);
            if (recordError != null)
            {
                return recordError;
            }

            // record stays null when recordId is omitted, and only that null goes to the save;
            // logRecord falls back to the connector's first record so log keys can still be read
            // and restored.
            var logRecord = record;
            if (logRecord == null)
            {
                var setup = await _client.GetSystemConnectorSetupAsync(trimmedHash);
                // With no records, logRecord stays null and ReadLogKeysAsync receives null.
                logRecord = setup?.Records?.FirstOrDefault()?.RecordHash;
            }

            var logKeys = await ReadLogKeysAsync(trimmedHash, logRecord);

            // When the save would clear mappings and confirmDestructive is
            // false, it refuses without writing and names the fields it
            // would clear (DestructiveChanges).
            var result = await _client.SaveFieldMappingsAsync(
                trimmedHash,
                mappings,
                confirmDestructive,
                record);

            if (result == null)
            {
                return ToolError.Json("SaveFieldMappings failed.");
            }

            // A destructive refusal is checked before the general failure so it returns a
            // confirmation request with the fields at stake rather than an error. Nothing was
            // written, so no log keys were touched.
            if (!result.Success && result.DestructiveChanges)
            {
                return JsonSerializer.Serialize(new
                {
                    transformHash = result.TransformHash ?? trimmedHash,
                    mappingsProposed = mappings.Count,
                    destructiveChanges = true,
                    fieldsCleared = result.FieldsCleared ?? new List<string>(),
                    requiresConfirmation = true,
                    logKeysRetained = false,
                    message = "Applying these mappings will clear existing field mappings. Re-call MapConnectorFields with confirmDestructive=true to proceed."
                });
            }

            // Any other failure reports the server's message, or a generic one when it gave none.
            if (!result.Success)
            {
                return ToolError.Json(result.ErrorMessage ?? "SaveFieldMappings failed.");
            }

            // The save can drop the log keys the record held, so the keys
            // read before the save are set back and read back; see
            // StampLogKeyAndSave.
            var (cleared, logKeysRestored) = await StampLogKeyAndSave(logRecord, logKeys, trimmedHash);

            // The mappings are already saved at this point, so the error tells the operator how to
            // repair the log keys by hand instead of asking for a retry, which would save the
            // mappings again.
            if (!logKeysRestored)
            {
                return ToolError.Json(
                    $"The mappings were saved, but the save dropped the log keys on {string.Join(", ", cleared)} " +
                    "and the server did not confirm putting them back. Set them again with SetLogKeys and read them " +
                    "back with GetTransformFields.");
            }

            var payload = new
            {
                transformHash = result.TransformHash ?? trimmedHash,
                mappingsSaved = mappings.Count,
                destructiveChanges = result.DestructiveChanges,
                fieldsCleared = result.FieldsCleared ?? new List<string>(),
                logKeysDropped = cleared,
                logKeysRestored = logKeysRestored
            };

            return JsonSerializer.Serialize(payload);
        }
        catch (Exception ex)
        {
            // Any exception from the client calls becomes an {error} result, so the tool always
            // returns JSON to the chat.
            return ToolError.Json(ex.Message);
        }
    }
}
