/*
 * Adds the log-key attribute to the fields of one field-map record whose current name appears in a
 * captured log-key map, then writes that record back. The map is fetched for the transform, and
 * the record is picked by its hash. Only changed fields are stamped, and an update is sent only if
 * at least one field changed. The caller receives the stamped names and whether the save returned
 * a response.
 */
using System.Linq;

using System.Text.Json;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Data.Model;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Integration tools.
/// </summary>
public partial class IntegrationTools
{
    

    /// <summary>
    /// Stamps <see cref="LOG_KEY_ATTRIBUTE"/> onto field-map rows
    /// whose <c>CurrentFieldName</c> matches a captured log key before
    /// re-upserting. Returns the list of stamped names and the outcome.
    /// </summary>
    private async Task<(List<string> Stamped, bool Success)> StampLogKeyAndSave(
        string? recordHash,
        Dictionary<string, string> logKeysBefore,
        string transformHash)
    {
        var stamped = new List<string>();
        // A null hash or an empty key map returns success without fetching anything.
        if (recordHash is null || logKeysBefore.Count == 0) return (stamped, true);

        var current = await _client.GetFieldMapAsync(transformHash);
        var record = current?.Records?.FirstOrDefault(r => r.RecordHash == recordHash);
        if (record is null) return (stamped, true);

        foreach (var field in record.Fields ?? new List<FieldMapFieldDto>())
        {
            // A field with a null current name is looked up as an empty string.
            if (!logKeysBefore.TryGetValue(field.CurrentFieldName ?? string.Empty, out var key)) continue;
            // Fields that already hold the same key are skipped, so a repeat run stamps nothing
            // and sends no update.
            if (field.Values is not null
                && field.Values.TryGetValue(LOG_KEY_ATTRIBUTE, out var existing)
                && existing == key) continue;

            (field.Values ??= new Dictionary<string, string>())[LOG_KEY_ATTRIBUTE] = key;
            // An unselected field is selected when stamped, and its FieldName falls back to
            // CurrentFieldName if empty.
            if (!field.Selected)
            {
                field.Selected = true;
                if (string.IsNullOrEmpty(field.FieldName))
                    field.FieldName = field.CurrentFieldName;
            }
            stamped.Add(field.CurrentFieldName);
        }
        if (stamped.Count == 0) return (stamped, true);

        // Only this record is sent, with the definition token from the same fetch, which is known
        // to be non-null because the record came from it.
        var response = await _client.UpdateFieldMapAsync(
            transformHash, current!.DefinitionToken,
            new List<FieldMapRecordDto> { record });
        // Success here means only that the update returned a non-null response.
        return (stamped, response is not null);
    }

    
}
