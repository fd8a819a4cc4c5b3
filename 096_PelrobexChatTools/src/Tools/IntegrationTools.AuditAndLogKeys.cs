using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Artifacts;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Security;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
///  Integration-level tools: transform audit settings, transform run order, field map log keys and the data library folder listing
/// </summary>
public partial class IntegrationTools
{
   /// <summary>
   ///  The message set_transform_audit returns when a reportGroupEmails entry names a group that does not exist, or null when every entry does.
   /// </summary>
   /// <param name="requested">The setting name to value map the tool call supplied</param>
   private async Task<string> UnknownEmailGroupsErrorAsync(Dictionary<string, JsonElement> requested)
   {
      // 1. An entry naming a nonexistent group would save a dangling reference
      KeyValuePair<string, JsonElement> entry = requested.FirstOrDefault(r => string.Equals(r.Key, REPORT_GROUP_EMAILS_SETTING, System.StringComparison.OrdinalIgnoreCase));
      // A default KeyValuePair has a null key, which is how an absent setting shows up here.
      if (entry.Key == null) return null;

      // EnumerateObject throws unless the value is an object, so this relies on the value having
      // passed the shape check in ReportGroupEmailsSetting.
      List<string> named = entry.Value.EnumerateObject()
         .Select(p => p.Value.GetString() ?? string.Empty)
         .Where(id => id.Length > 0)
         .ToList();
      if (named.Count == 0) return null;

      // The group list is fetched only when at least one non-empty id is named.
      IReadOnlyList<Pelrobex.Data.Model.EmailGrp.SimpleEmailGroupDto> groups = await _emailGroupClient.ListAsync();
      // E-mail group ids are compared case-insensitively, e.g. "ops" matches a group "OPS".
      List<string> unknown = named.Where(id => !groups.Any(g => string.Equals(g.Id, id, System.StringComparison.OrdinalIgnoreCase))).ToList();
      return unknown.Count == 0
         ? null
         : "No e-mail group " + string.Join(", ", unknown.Select(id => "'" + id + "'")) + ". E-mail groups: " + string.Join(", ", groups.Select(g => g.Id)) + ". Create one with CreateEmailGroup.";
   }

   /// <summary>
   ///  Validates a reportGroupEmails value -- an object of report group id to e-mail group id -- and builds the settings change that patches every named report group
   /// </summary>
   /// <param name="value">The JSON value the tool call supplied for the setting</param>
   private static SettingChange ReportGroupEmailsSetting(JsonElement value)
   {
      // 1. The value has to be an object whose values are all strings
      if (value.ValueKind != JsonValueKind.Object || value.EnumerateObject().Any(p => p.Value.ValueKind != JsonValueKind.String))
      {
         return SettingChange.Invalid("reportGroupEmails must be an object of report group id to e-mail group id, e.g. {\"RptGrp\":\"OPS\"}; an empty id clears the group.");
      }

      // 2. The change names every requested report group and records each e-mail group id; an unknown report group is rejected when the change is applied.
      Dictionary<string, string> requested = value.EnumerateObject().ToDictionary(p => p.Name, p => (p.Value.GetString() ?? string.Empty).Trim());
      return new SettingChange(model =>
      {
         // A model with no report groups gets an empty list here, so any named report group is
         // rejected.
         List<ReportGroupModel> reportGroups = model.ReportGroups ?? new List<ReportGroupModel>();
         foreach (KeyValuePair<string, string> pair in requested)
         {
            ReportGroupModel group = reportGroups.FirstOrDefault(g => string.Equals(g.ReportGroupId, pair.Key, System.StringComparison.OrdinalIgnoreCase));
            if (group == null)
            {
               // Throwing inside the change aborts its application; earlier pairs in the same loop
               // may already have been assigned on the model.
               throw new SettingRejectedException("'" + pair.Key + "' is not a report group of this integration. Report groups: "
                  + string.Join(", ", reportGroups.Select(g => g.ReportGroupId)) + ".");
            }

            // The value is stored as the caller trimmed it, keeping its casing even though the
            // existence check ignored case.
            group.EmailGroup = pair.Value;
         }
      }, requested);
   }

   /// <summary>
   ///  Validates a maxInstances value -- a whole number, at least 1 -- and builds the settings change that sets it
   /// </summary>
   /// <param name="value">The JSON value the tool call supplied for the setting</param>
   private static SettingChange MaxInstancesSetting(JsonElement value)
   {
      // 1. Accepts a JSON number, or numeric text from a model that stringified it; anything else parses to 0
      int parsed;
      if (value.ValueKind == JsonValueKind.Number)
      {
         // A fraction or a number beyond int range fails TryGetInt32 and becomes 0, which the
         // range check rejects.
         if (!value.TryGetInt32(out parsed)) parsed = 0;
      }
      else if (value.ValueKind != JsonValueKind.String || !int.TryParse(value.GetString(), out parsed))
      {
         parsed = 0;
      }

      // 0 doubles as the "not parsable" marker, so an explicit 0 and garbage get the same message.
      if (parsed < 1) return SettingChange.Invalid("maxInstances must be a whole number of at least 1.");
      return new SettingChange(model => model.MaxInstances = parsed, parsed);
   }

   /// <summary>
   ///  Builds the settings change for an enum-valued setting, accepting the full value name or its name without the enum's type prefix
   /// </summary>
   /// <param name="value">The JSON value the tool call supplied for the setting</param>
   /// <param name="name">The setting's name, for the rejection message</param>
   /// <param name="prefix">The enum's type name the shortened form drops: the full name must start with it</param>
   /// <param name="set">Assigns the matched value to the writing model field</param>
   /// <typeparam name="T">The enum type</typeparam>
   private static SettingChange ChoiceSetting<T>(JsonElement value, string name, string prefix, System.Action<JobDefinitionModel, T> set) where T : struct, System.Enum
   {
      // A non-string value becomes empty text, which matches no enum name and falls through to the
      // rejection.
      string requested = value.ValueKind == JsonValueKind.String ? (value.GetString() ?? string.Empty).Trim() : string.Empty;

      // 1. Matches the requested text against every value's full name and its name without the type prefix
      foreach (T candidate in System.Enum.GetValues<T>())
      {
         string full = candidate.ToString();
         // An enum value whose name lacks the prefix keeps its full name as both forms.
         string shortened = full.StartsWith(prefix, System.StringComparison.Ordinal) ? full[prefix.Length..] : full;
         if (string.Equals(requested, full, System.StringComparison.OrdinalIgnoreCase) || string.Equals(requested, shortened, System.StringComparison.OrdinalIgnoreCase))
         {
            return new SettingChange(model => set(model, candidate), shortened);
         }
      }

      // 2. No match: the rejection lists every value by its short form
      string valid = string.Join(", ", System.Enum.GetValues<T>().Select(c => c.ToString()[prefix.Length..]));
      return SettingChange.Invalid($"'{requested}' is not a valid {name}. Values: {valid}.");
   }

   /// <summary>
   ///  Sets the priority one transform has among its siblings -- the order they run in, so a column mapping runs after the standard mapping that defines the column
   /// </summary>
   /// <param name="transformHash">The 16-character transform hash from describe_integration</param>
   /// <param name="priority">The new position: 1 runs first among the siblings</param>
   /// <returns>JSON with the transform hash, the read-back priority, the sibling count, and whether the server confirmed the change</returns>
   public async Task<string> SetTransformPriority(string transformHash, int priority)
   {
      // 1. Resolves the hash and validates the priority against the transform's own sibling count
      if (string.IsNullOrWhiteSpace(transformHash)) return ToolError.Json("transformHash must be non-empty.");

      try
      {
         string trimmedHash = transformHash.Trim();
         string missing = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
         if (missing != null) return missing;

         var current = await _client.GetTransformSetupAsync(trimmedHash);
         // A transform with one sibling or none has no order to change, and the range
         // 1..SiblingCount below would be empty.
         if (current.SiblingCount < 2) return ToolError.Json("Transform '" + trimmedHash + "' has no siblings, so it has no run order to change. Priority orders transforms that share a parent.");

         // Example: with 4 siblings only 1 to 4 are accepted.
         if (priority < 1 || priority > current.SiblingCount) return ToolError.Json("priority must be between 1 and " + current.SiblingCount + ", the number of transforms sharing this parent.");

         // 2. The server confirms the change before the save returns; the read-back proves what is stored, not what was sent
         var change = await _client.UpdateTransformPriorityAsync(trimmedHash, priority);
         if (change == null || !change.OK) return ToolError.Json("The server did not confirm the priority change on transform '" + trimmedHash + "'.");

         // Priority and sibling count are read again after the save, so the result shows the
         // stored position rather than the requested one.
         var updated = await _client.GetTransformSetupAsync(trimmedHash);
         return JsonSerializer.Serialize(new { transformHash = trimmedHash, priority = updated.Priority, siblingCount = updated.SiblingCount, ok = true });
      }
      catch (System.Exception exception)
      {
         return ToolError.Json(exception.Message);
      }
   }

   /// <summary>
   ///  Lists the files directly inside a folder
   /// </summary>
   /// <param name="path">The folder to list; the path allowlist constrains it to the data library home</param>
   /// <param name="pattern">An optional wildcard filter such as *.db; omitted for every file</param>
   /// <returns>JSON with the folder, its subfolder names as folders, and the matching file names as files; a listing cut at the limit is flagged as truncated</returns>
   public Task<string> ListFolder(string path, string pattern = null)
   {
      // 1. Validates the path against the allowlist first
      if (string.IsNullOrWhiteSpace(path)) return Task.FromResult(ToolError.Json("path must be non-empty."));

      string trimmedPath = path.Trim();
      // The allowlist check runs before any file-system call, so a denied path is never probed,
      // not even for existence.
      string policyDenial = PathGuard.ValidateFilePath(_context.PathPolicy, trimmedPath);
      if (policyDenial != null) return Task.FromResult(ToolError.Json(policyDenial));

      // 2. Lists the subfolders and the matching files, file names sorted case-insensitively and capped at MAX_LISTED_FILES with the truncation flagged
      string filter = string.IsNullOrWhiteSpace(pattern) ? "*" : pattern.Trim();
      if (filter.IndexOfAny(new[] { '/', '\\' }) >= 0 || System.IO.Path.IsPathRooted(filter))
      {
         return Task.FromResult(ToolError.Json("pattern must be a file name wildcard such as *.db, without any folder part."));
      }
      try
      {
         if (!_context.FileSystem.Directory.Exists(trimmedPath))
         {
            // A missing folder is a normal result with exists false, not an error.
            return Task.FromResult(JsonSerializer.Serialize(new { path = trimmedPath, exists = false, folders = new List<string>(), files = new List<object>(), truncated = false }));
         }

         List<string> folders = _context.FileSystem.Directory.GetDirectories(trimmedPath).Select(d => System.IO.Path.GetFileName(d)).OrderBy(d => d, System.StringComparer.OrdinalIgnoreCase).ToList();
         // All matching files are read and sorted before the cut, so the first MAX_LISTED_FILES
         // are the alphabetically first, and truncated is true only when more matched.
         List<string> allFiles = _context.FileSystem.Directory.GetFiles(trimmedPath, filter).OrderBy(f => f, System.StringComparer.OrdinalIgnoreCase).ToList();
         List<object> listed = allFiles.Take(MAX_LISTED_FILES).Select(f => (object) new { name = System.IO.Path.GetFileName(f), length = _context.FileSystem.FileInfo.New(f).Length, lastWriteTime = _context.FileSystem.File.GetLastWriteTime(f).ToString("yyyy-MM-dd HH:mm:ss") }).ToList();
         return Task.FromResult(JsonSerializer.Serialize(new { path = trimmedPath, exists = true, pattern = filter, folders, files = listed, truncated = allFiles.Count > MAX_LISTED_FILES }));
      }
      catch (System.Exception exception)
      {
         return Task.FromResult(ToolError.Json(exception.Message));
      }
   }

   /// <summary>
   ///  Describes one transform's audit settings
   /// </summary>
   /// <param name="transformHash">The 16-character transform hash from describe_integration</param>
   /// <returns>JSON describing the transform's audit settings</returns>
   public async Task<string> GetTransformAudit(string transformHash)
   {
      // 1. Resolves the hash, then reads the transform's audit settings
      if (string.IsNullOrWhiteSpace(transformHash)) return ToolError.Json("transformHash must be non-empty.");

      try
      {
         string trimmedHash = transformHash.Trim();
         string missing = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
         if (missing != null) return missing;

         var transform = await _client.GetTransformSetupAsync(trimmedHash);
         return JsonSerializer.Serialize(DescribeAudit(trimmedHash, transform));
      }
      catch (System.Exception exception)
      {
         return ToolError.Json(exception.Message);
      }
   }

   /// <summary>
   ///  Writes the supplied transform audit settings and leaves every other setting as it was -- the endpoint replaces the whole set
   /// </summary>
   /// <param name="transformHash">The 16-character transform hash from describe_integration</param>
   /// <param name="settingsJson">A JSON object of setting name to value for each setting to change</param>
   /// <returns>JSON with the read-back audit settings, any warnings, and whether the server confirmed the change; bad settings are named without changing anything</returns>
   public async Task<string> SetTransformAudit(string transformHash, string settingsJson)
   {
      // 1. Parses the requested settings before touching the integration, so a bad setting name or value saves nothing
      if (string.IsNullOrWhiteSpace(transformHash)) return ToolError.Json("transformHash must be non-empty.");

      Dictionary<string, JsonElement> requested = null;
      if (!string.IsNullOrWhiteSpace(settingsJson))
      {
         try
         {
            // A JSON array, a scalar or malformed text throws JsonException and is treated like no
            // settings; the literal null deserializes to null and takes the same path.
            requested = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(settingsJson);
         }
         catch (JsonException)
         {
            requested = null;
         }
      }

      // An empty object is rejected too, so a call never saves without a change.
      if (requested == null || requested.Count == 0)
      {
         return ToolError.Json("settingsJson must be a JSON object with at least one setting, e.g. {\"errorAction\":\"RejectRecord\"}. Settings: " + string.Join(", ", AUDIT_SETTINGS.Keys) + ".");
      }

      // 2. Maps each setting name to its change, or names everything that is wrong
      List<string> problems = new List<string>();
      List<AuditChange> changes = new List<AuditChange>();
      foreach (KeyValuePair<string, JsonElement> entry in requested)
      {
         // The key lookup follows AUDIT_SETTINGS' comparer; unknown names are collected with the
         // bad values so a single reply lists them all.
         if (!AUDIT_SETTINGS.TryGetValue(entry.Key, out var build))
         {
            problems.Add("'" + entry.Key + "' is not a transform audit setting. Settings: " + string.Join(", ", AUDIT_SETTINGS.Keys) + ".");
            continue;
         }

         AuditChange change = build(entry.Value);
         if (change.Error != null) problems.Add(change.Error);
         else changes.Add(change);
      }

      // Validation happens before the transform hash is resolved, so a bad setting is reported
      // even for an unknown transform.
      if (problems.Count > 0) return ToolError.Json(string.Join(" ", problems) + " Nothing was changed.");

      try
      {
         string trimmedHash = transformHash.Trim();
         string missing = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
         if (missing != null) return missing;

         // 3. Reloads the current state and applies only the named settings, so the endpoint's full-set replacement keeps the rest
         var current = await _client.GetTransformSetupAsync(trimmedHash);
         // A transform with no audit settings starts from a fresh definition, so settings not
         // named keep that definition's defaults.
         var audit = current.Audit ?? new AuditDefinitionDto();
         foreach (AuditChange change in changes) change.Apply(audit);

         // 4. A report group has to exist on this integration; the server would otherwise save a dangling reference
         List<string> reportGroups = (current.ReportGroups ?? new List<ReportGroupModel>()).Select(g => g.ReportGroupId).ToList();
         // Only checked when the call named reportGroup; an existing invalid group is left alone
         // when other settings change. Clearing it to empty fails unless an empty report group id
         // exists.
         if (requested.Keys.Any(k => string.Equals(k, "reportGroup", System.StringComparison.OrdinalIgnoreCase))
            && !reportGroups.Contains(audit.ReportGroup ?? string.Empty, System.StringComparer.OrdinalIgnoreCase))
         {
            return ToolError.Json("'" + audit.ReportGroup + "' is not a report group of this integration. Report groups: " + string.Join(", ", reportGroups) + ". Nothing was changed.");
         }

         // 5. The server confirms the save; the read-back proves what is stored, not what was sent
         var updated = await _client.UpdateTransformAuditAsync(trimmedHash, audit);
         if (updated == null || !updated.OK) return ToolError.Json("The server did not confirm the audit change on transform '" + trimmedHash + "'.");

         // Warnings come from the requested changes, while the audit shown is the state read back
         // after the save.
         var result = await _client.GetTransformSetupAsync(trimmedHash);
         List<string> warnings = changes.Where(c => c.Warning != null).Select(c => c.Warning).ToList();
         return JsonSerializer.Serialize(new { audit = DescribeAudit(trimmedHash, result), warnings, ok = true });
      }
      catch (System.Exception exception)
      {
         return ToolError.Json(exception.Message);
      }
   }

   /// <summary>
   ///  Sets the log keys on fields of one record in a transform's field map -- every other field keeps its key
   /// </summary>
   /// <param name="transformHash">The 16-character transform hash from describe_integration</param>
   /// <param name="recordId">The record's name, e.g. TH1_01_HD; an output connector for a system connector like INPUTFILE</param>
   /// <param name="logKeysJson">A JSON object of field name to log key, e.g. {"OrderId":1,...}; 0 removes the key</param>
   /// <returns>JSON with the transform hash, the record name, the fields' keys, any key warning, and whether the server confirmed the change; bad requests are named without changing anything</returns>
   public async Task<string> SetLogKeys(string transformHash, string recordId, string logKeysJson)
   {
      // 1. Parses the requested log keys before touching the integration
      if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId)) return ToolError.Json("transformHash and recordId must be non-empty.");

      Dictionary<string, int> requested = null;
      if (!string.IsNullOrWhiteSpace(logKeysJson))
      {
         try
         {
            // Values must be JSON integers within int range; a string, fraction or out-of-range
            // number makes the whole object fail to parse and it is reported as a bad request.
            requested = JsonSerializer.Deserialize<Dictionary<string, int>>(logKeysJson);
         }
         catch (JsonException)
         {
            requested = null;
         }
      }

      // 2. Every named log key is 0 or more: 0 removes the key
      if (requested == null || requested.Count == 0 || requested.Values.Any(v => v < 0))
      {
         return ToolError.Json("logKeysJson must be a JSON object of field name to log key, e.g. {\"OrderId\":1,\"SkuCode\":2}; 0 removes a key.");
      }

      try
      {
         string trimmedHash = transformHash.Trim();
         string missing = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
         if (missing != null) return missing;

         var fieldMap = await _client.GetFieldMapAsync(trimmedHash);
         if (!(fieldMap?.Columns ?? new List<FieldMapColumnDto>()).Any(c => string.Equals(c.Key, LOG_KEY_ATTRIBUTE, System.StringComparison.Ordinal)))
         {
            return ToolError.Json("Transform '" + trimmedHash + "' has no Log Key column.");
         }

         // 3. The record is looked up by name, whichever casing the tool call used; a system connector's transform may also name it by connector, resolved to the record hash
         List<FieldMapRecordDto> records = fieldMap.Records ?? new List<FieldMapRecordDto>();
         FieldMapRecordDto record = records.FirstOrDefault(r => string.Equals(r.RecordId, recordId.Trim(), System.StringComparison.OrdinalIgnoreCase));
         // The connector lookup runs only when no record matched by name, and only for the system
         // connector transform type.
         if (record == null && await _client.GetTransformTypeAsync(trimmedHash) == SYSTEM_CONNECTOR_TRANSFORM_TYPE)
         {
            var (recordHash, problem) = await ConnectorRecordHashAsync(trimmedHash, recordId);
            if (problem != null) return problem;

            // Record hashes are compared exactly, not case-insensitively like the record names
            // above.
            record = records.FirstOrDefault(r => r.RecordHash == recordHash);
         }

         if (record == null)
         {
            return ToolError.Json("'" + recordId + "' is not a record of transform '" + trimmedHash + "'. Records: " + string.Join(", ", records.Select(r => r.RecordId)) + ".");
         }

         // 4. Sets each named field's log key; a positive key also selects an unselected field. The change is validated whole before it is sent, so one unknown field name saves nothing.
         List<FieldMapFieldDto> fields = record.Fields ?? new List<FieldMapFieldDto>();
         List<string> problems = new List<string>();
         foreach (KeyValuePair<string, int> entry in requested)
         {
            // The current field name is tried before the field name, so when one field's current
            // name equals another field's name, the first wins.
            FieldMapFieldDto field = fields.FirstOrDefault(f => string.Equals(f.CurrentFieldName, entry.Key, System.StringComparison.OrdinalIgnoreCase))
               ?? fields.FirstOrDefault(f => string.Equals(f.FieldName, entry.Key, System.StringComparison.OrdinalIgnoreCase));
            if (field == null)
            {
               problems.Add("'" + entry.Key + "' is not a field of record '" + record.RecordId + "'.");
               continue;
            }

            // The key is stored as text; 0 is written as "0" rather than removing the entry, and
            // the read-back below only counts keys above 0, so a 0 drops the field from logKeys.
            field.Values[LOG_KEY_ATTRIBUTE] = entry.Value.ToString();
            if (entry.Value > 0 && !field.Selected)
            {
               field.Selected = true;
               // A field being selected for the first time may have no FieldName yet; it takes its
               // current name so the saved record names it.
               if (string.IsNullOrEmpty(field.FieldName)) field.FieldName = field.CurrentFieldName;
            }
         }

         // Problems are checked only after every entry was applied to the in-memory record, so the
         // error lists every unknown name at once; nothing is sent, but the loaded field map
         // objects are already modified.
         if (problems.Count > 0)
         {
            return ToolError.Json(string.Join(" ", problems) + " Fields: " + string.Join(", ", fields.Select(f => string.IsNullOrEmpty(f.CurrentFieldName) ? f.FieldName : f.CurrentFieldName)) + ". Nothing was changed.");
         }

         // 5. The server saves the record and confirms it
         var updated = await _client.UpdateFieldMapAsync(trimmedHash, fieldMap.DefinitionToken, new List<FieldMapRecordDto> { record });
         if (updated == null) return ToolError.Json("The server did not confirm the log keys on transform '" + trimmedHash + "'.");

         // 6. Reports the record's log keys as saved and flags a seeding-key pattern the Source column can not follow
         Dictionary<string, int> stored = new Dictionary<string, int>();
         foreach (FieldMapFieldDto field in fields)
         {
            if (field.Values.TryGetValue(LOG_KEY_ATTRIBUTE, out string raw) && int.TryParse(raw, out int key) && key > 0)
            {
               stored[string.IsNullOrEmpty(field.CurrentFieldName) ? field.FieldName : field.CurrentFieldName] = key;
            }
         }

         // The keys are sorted and compared with their position: 1,2,3 passes, while 1,3 (gap) or
         // 1,1,2 (repeat) fails because the second key is not 2. An empty set passes, so no
         // warning when every key was removed.
         string warning = stored.Values.OrderBy(k => k).ToList().Where((k, i) => k != i + 1).Any() ? "Only log keys running 1, 2, 3 from the start join the audit Source column; a key after a gap or a repeat is left out of Source, which is intended for a field that must only flow through a connector (e.g. SYS.INPUTFILE on 20)." : null;
         return JsonSerializer.Serialize(new { transformHash = trimmedHash, record = record.RecordId, logKeys = stored.OrderBy(k => k.Value).ToDictionary(k => k.Key, k => k.Value), warning, ok = true });
      }
      catch (System.Exception exception)
      {
         return ToolError.Json(exception.Message);
      }
   }
}
