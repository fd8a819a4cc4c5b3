/*
 * Turns chat-tool arguments into edits of a transform's audit settings and field map, and answers
 * each call with a JSON string. The audit helpers check one JSON value and return an AuditChange
 * that holds a deferred setter for AuditDefinitionDto, or an invalid result carrying a message.
 * SelectRecordFields and DeselectRecordFields share ChangeRecordSelection, which checks the hash,
 * fetches the field map, flips Selected on the matching fields in the fetched objects, and sends
 * the records it changed back with the map's DefinitionToken. SetFieldOptions follows the same
 * fetch, edit and update pattern for the editable columns of one record. In both paths, any
 * collected error returns before the update call, so nothing is written.
 */
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools.Apis;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;


namespace Pelrobex.Chat.Tools.Tools
{
	public partial class IntegrationTools
	{
		// The audit settings of a transform: error action, summary, report group, logging flags,
		// report groups and declared counters.
		static object DescribeAudit(string transformHash, TransformSetupModel setup)
		{
			// A null setup or audit falls back to a default DTO, so the description still has
			// every key.
			AuditDefinitionDto audit = setup?.Audit ?? new AuditDefinitionDto();

			// Null strings and lists become empty ones, so callers always get the same shape;
			// report groups are reduced to their ids.
			return new
			{
				transformHash = transformHash,
				errorAction = ErrorActionName(audit.ErrorAction),
				summaryHeader = audit.SummaryHeader ?? string.Empty,
				summaryLines = audit.AuditSummary ?? new System.Collections.Generic.List<string>(),
				reportGroup = audit.ReportGroup ?? string.Empty,
				logStart = audit.LogStart,
				logEnd = audit.LogEnd,
				reportWarnings = audit.ReportWarnings,
				reportGroups = (setup?.ReportGroups ?? new System.Collections.Generic.List<ReportGroupModel>())
					.Select(g => g.ReportGroupId).ToList(),
				declaredCounters = setup?.AuditCounters ?? new System.Collections.Generic.List<string>()
			};
		}

		// eTransformErrorAction values begin with their enum name; strip it so callers send and
		// receive the short form the editor shows.
		static string ErrorActionName(eTransformErrorAction action)
		{
			// The prefix test is ordinal and case-sensitive; a name that lacks the prefix is
			// returned unchanged.
			string name = action.ToString();
			return name.StartsWith(ERROR_ACTION_PREFIX, System.StringComparison.Ordinal) ? name.Substring(ERROR_ACTION_PREFIX.Length) : name;
		}

		// An error action as the caller wrote it: the short name ("StopTransform"/"Stop Transform")
		// or the enum name.
		static AuditChange ErrorActionSetting(JsonElement value)
		{
			// Only spaces are removed, so "Stop Transform" compares equal to "StopTransform"; a
			// non-string value becomes empty text.
			string text = value.ValueKind == JsonValueKind.String ? (value.GetString() ?? string.Empty).Replace(" ", string.Empty) : string.Empty;

			// Each member is tried against both its short form and its full enum name, ignoring
			// case, and the first match wins.
			foreach (eTransformErrorAction candidate in System.Enum.GetValues<eTransformErrorAction>())
			{
				string name = ErrorActionName(candidate);

				if (string.Equals(text, name, System.StringComparison.OrdinalIgnoreCase) ||
					string.Equals(text, candidate.ToString(), System.StringComparison.OrdinalIgnoreCase))
				{
					// Continue is still accepted, but the change carries a warning as its third
					// argument.
					string warning = candidate == eTransformErrorAction.eTransformErrorActionContinue
						? "Continue is deprecated; RejectRecord rejects the bad transaction and carries on."
						: null;

					// The setter is only stored here; the audit DTO changes when the AuditChange
					// is later applied to one.
					return new AuditChange(audit => { audit.ErrorAction = candidate; }, null, warning);
				}
			}

			// The message lists the short form of every member, so the caller can retry with a
			// listed value.
			return AuditChange.Invalid("'" + value.ToString() + "' is not a valid errorAction. Values: " + string.Join(", ", System.Enum.GetValues<eTransformErrorAction>().Select(ErrorActionName)) + ".");
		}

		/// <summary>
		/// JSON null is rejected like any other non-string; the set delegate chooses which text
		/// property receives the value.
		/// </summary>
		static AuditChange AuditText(JsonElement value, string name, System.Action<AuditDefinitionDto, string> set)
		{
			if (value.ValueKind != JsonValueKind.String)
			{
				return AuditChange.Invalid(name + " must be a string.");
			}

			string text = value.GetString() ?? string.Empty;

			return new AuditChange(audit => { set(audit, text); }, null, null);
		}

		/// <summary>
		/// Only JSON true or false is accepted here; the strings "true" and "false" are rejected,
		/// unlike in OptionValue.
		/// </summary>
		static AuditChange AuditFlag(JsonElement value, string name, System.Action<AuditDefinitionDto, bool> set)
		{
			if (value.ValueKind != JsonValueKind.True && value.ValueKind != JsonValueKind.False)
			{
				return AuditChange.Invalid(name + " must be true or false.");
			}

			bool flag = value.GetBoolean();

			return new AuditChange(audit => { set(audit, flag); }, null, null);
		}

		static AuditChange AuditSummaryLines(JsonElement value)
		{
			// A single non-string element rejects the whole array; an empty array passes and
			// clears the summary.
			if (value.ValueKind != JsonValueKind.Array || value.EnumerateArray().Any(line => line.ValueKind != JsonValueKind.String))
			{
				return AuditChange.Invalid("auditSummary must be an array of strings, one per summary line, in print order; it replaces the existing lines.");
			}

			// The lines are copied into a list now, so the stored setter does not depend on the
			// JsonElement later.
			System.Collections.Generic.List<string> lines = value.EnumerateArray().Select(line => line.GetString() ?? string.Empty).ToList();

			return new AuditChange(audit => { audit.AuditSummary = lines; }, null, null);
		}

		// Select or deselect the named fields of a transform's records.
		public Task<string> SelectRecordFields(
			string transformHash,
			string fieldsJson)
		{
			// Both public entry points differ only in the direction flag passed to
			// ChangeRecordSelection.
			return ChangeRecordSelection(transformHash, fieldsJson, true);
		}

		public Task<string> DeselectRecordFields(
			string transformHash,
			string fieldsJson)
		{
			return ChangeRecordSelection(transformHash, fieldsJson, false);
		}

		/// <summary>
		/// Parses a map of record id to field names, resolves each against the fetched field map,
		/// and flips Selected in place. It collects every error first and then either reports them
		/// all or sends one update with every changed record.
		/// </summary>
		async Task<string> ChangeRecordSelection(
			string transformHash,
			string fieldsJson,
			bool select)
		{
			if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(fieldsJson))
			{
				return ToolError.Json("transformHash and fieldsJson must be non-empty.");
			}

			System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> requested;

			try
			{
				// A fieldsJson of "null" deserializes to null and becomes an empty dictionary,
				// which the count check below rejects; a wrong shape throws JsonException.
				requested = JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>>(fieldsJson) ?? new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
			}
			catch (JsonException ex)
			{
				return ToolError.Json("fieldsJson is not a valid JSON object of recordId to field-name arrays: " + ex.Message);
			}

			if (requested.Count == 0)
			{
				return ToolError.Json("fieldsJson names no records.");
			}

			try
			{
				string trimmedHash = transformHash.Trim();

				// An unknown hash returns that helper's error text unchanged.
				string unknownHashError = await UnknownTransformErrorAsync(trimmedHash, "transformHash");

				if (unknownHashError != null)
				{
					return unknownHashError;
				}

				// A null map leaves no records, so every requested record id becomes an error.
				FieldMapDto map = await _client.GetFieldMapAsync(trimmedHash);

				System.Collections.Generic.List<FieldMapRecordDto> records = map?.Records ?? new System.Collections.Generic.List<FieldMapRecordDto>();

				System.Collections.Generic.List<FieldMapRecordDto> changedRecords = new System.Collections.Generic.List<FieldMapRecordDto>();
				System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
				System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> done = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
				System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> unchanged = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

				foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> entry in requested)
				{
					// Record ids match ignoring case; the first match is used.
					FieldMapRecordDto record = records.FirstOrDefault(r => string.Equals(r.RecordId, entry.Key, System.StringComparison.OrdinalIgnoreCase));

					if (record == null)
					{
						errors.Add("'" + entry.Key + "' is not a record of this transform. Records: " + string.Join(", ", records.Select(r => r.RecordId)) + ".");
						continue;
					}

					System.Collections.Generic.List<FieldMapFieldDto> fields = record.Fields ?? new System.Collections.Generic.List<FieldMapFieldDto>();

					System.Collections.Generic.List<string> changed = new System.Collections.Generic.List<string>();
					System.Collections.Generic.List<string> alreadySet = new System.Collections.Generic.List<string>();

					// A null field list for a record counts as empty, so the record is reported
					// with nothing changed.
					foreach (string wanted in entry.Value ?? new System.Collections.Generic.List<string>())
					{
						FieldMapFieldDto field = fields.FirstOrDefault(f => string.Equals(f.FieldName, wanted, System.StringComparison.OrdinalIgnoreCase));

						if (field == null)
						{
							errors.Add("'" + wanted + "' is not a field of record '" + record.RecordId + "'. Fields: " + string.Join(", ", fields.Select(f => f.FieldName)) + ".");
							continue;
						}

						// Fields already in the requested state are reported separately and are
						// not sent.
						if (field.Selected == select)
						{
							alreadySet.Add(field.FieldName);
							continue;
						}

						// A key field is changed with SetHierarchyKeys before it can be unticked.
						if (!select && KeyPosition(field) > 0)
						{
							errors.Add("'" + field.FieldName + "' is key " + KeyPosition(field) + " of record '" + record.RecordId + "'; change the keys with SetHierarchyKeys before unticking it.");
							continue;
						}

						// This edits the fetched DTO itself; these same objects are what
						// UpdateFieldMapAsync sends.
						field.Selected = select;
						changed.Add(field.FieldName);
					}

					// This tests the total error count, so once any record fails, later records
					// are only checked for errors and not collected.
					if (errors.Count == 0)
					{
						// Every field deselected would leave a record that imports nothing.
						if (!select && !fields.Any(f => f.Selected))
						{
							errors.Add("Record '" + record.RecordId + "' would import no fields; keep at least one.");
							// The record is dropped from the results; the error forces the whole
							// call to fail below.
							continue;
						}

						if (changed.Count > 0)
						{
							changedRecords.Add(record);
						}

						// Entries are keyed by the map's own RecordId casing, and a record with no
						// changes still appears with an empty list.
						done[record.RecordId] = changed;
						unchanged[record.RecordId] = alreadySet;
					}
				}

				if (errors.Count > 0)
				{
					// Nothing is written unless every entry resolves.
					return ToolError.Json(string.Join(" ", errors));
				}

				if (changedRecords.Count > 0)
				{
					// map is non-null here, because changed records can only come from its
					// Records; when nothing changed, no update is sent.
					UpdateFieldMapResponse updated = await _client.UpdateFieldMapAsync(trimmedHash, map.DefinitionToken, changedRecords, default);

					// A null response counts as not saved.
					if (updated == null)
					{
						return ToolError.Json("The server did not confirm the field selection on transform '" + trimmedHash + "'.");
					}
				}

				// The result keys name the direction, and savedOnSuccess is true even when nothing
				// had to be written.
				return select
					? JsonSerializer.Serialize(new
					{
						transformHash = trimmedHash,
						selected = done,
						alreadySelected = unchanged,
						savedOnSuccess = true
					})
					: JsonSerializer.Serialize(new
					{
						transformHash = trimmedHash,
						deselected = done,
						alreadyDeselected = unchanged,
						savedOnSuccess = true
					});
			}
			catch (System.Exception ex)
			{
				// Failures from the client calls come back as a tool error carrying the exception
				// message.
				return ToolError.Json(ex.Message);
			}
		}

		// Set field options on a writer or a sort. The options a caller may set are the field map's
		// editable columns; field types are set with SetFieldType.
		public async Task<string> SetFieldOptions(
			string transformHash,
			string recordId,
			string optionsJson)
		{
			if (string.IsNullOrWhiteSpace(transformHash) || string.IsNullOrWhiteSpace(recordId) || string.IsNullOrWhiteSpace(optionsJson))
			{
				return ToolError.Json("transformHash, recordId and optionsJson must be non-empty.");
			}

			System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, JsonElement>> requested = null;

			try
			{
				// A JsonException is swallowed so that requested stays null and the shape message
				// below explains the expected form.
				requested = JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, JsonElement>>>(optionsJson);
			}
			catch (JsonException)
			{
				// Reported below with the shape the argument must take.
			}

			// Each field must name at least one option; for example {"OrderNo":{}} is rejected.
			if (requested == null || requested.Count == 0 || requested.Values.Any(v => v == null || v.Count == 0))
			{
				return ToolError.Json("optionsJson must be a JSON object of field name to {option: value}, e.g. {\"LocationId\":{\"XPath\":\"ShipLocation/LocationId\"},\"OrderNo\":{\"Attribute\":\"id\"}}.");
			}

			try
			{
				string trimmedHash = transformHash.Trim();

				string unknownHashError = await UnknownTransformErrorAsync(trimmedHash, "transformHash");

				if (unknownHashError != null)
				{
					return unknownHashError;
				}

				// The transform type is checked before the field map is loaded, so other transform
				// types are pointed to their own tools.
				int? transformType = await _client.GetTransformTypeAsync(trimmedHash);

				if (!transformType.HasValue || !FIELD_OPTION_TRANSFORM_TYPES.Contains(transformType.Value))
				{
					return ToolError.Json("SetFieldOptions sets options on writers, Sorts and Translates. " +
						"Use the transform's own tools for the rest: SetVbExpression or AddFields on a Map, SetHierarchyKeys " +
						"on a Hierarchy, SetAggregateFields on an Aggregate, SetLogKeys for log keys.");
				}

				FieldMapDto map = await _client.GetFieldMapAsync(trimmedHash);

				// Read-only columns are left out, so naming one reports it as an unknown option.
				System.Collections.Generic.List<FieldMapColumnDto> options = (map?.Columns ?? new System.Collections.Generic.List<FieldMapColumnDto>()).Where(c => !c.ReadOnly).ToList();

				if (options.Count == 0)
				{
					return ToolError.Json("Transform '" + trimmedHash + "' has no field options to set.");
				}

				// map is non-null here, because the options found above came from its Columns.
				System.Collections.Generic.List<FieldMapRecordDto> records = map.Records ?? new System.Collections.Generic.List<FieldMapRecordDto>();

				// The record id is trimmed for matching, but the error message echoes it as the
				// caller sent it.
				FieldMapRecordDto record = records.FirstOrDefault(r => string.Equals(r.RecordId, recordId.Trim(), System.StringComparison.OrdinalIgnoreCase));

				if (record == null)
				{
					return ToolError.Json("'" + recordId + "' is not a record of this transform. Records: " + string.Join(", ", records.Select(r => r.RecordId)) + ".");
				}

				System.Collections.Generic.List<FieldMapFieldDto> fields = record.Fields ?? new System.Collections.Generic.List<FieldMapFieldDto>();

				System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
				System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> applied = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();

				foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, JsonElement>> entry in requested)
				{
					// Fields match by FieldName first, and only then by CurrentFieldName, each
					// ignoring case.
					FieldMapFieldDto field = fields.FirstOrDefault(f => string.Equals(f.FieldName, entry.Key, System.StringComparison.OrdinalIgnoreCase)) ?? fields.FirstOrDefault(f => string.Equals(f.CurrentFieldName, entry.Key, System.StringComparison.OrdinalIgnoreCase));

					if (field == null)
					{
						errors.Add("'" + entry.Key + "' is not a field of record '" + record.RecordId + "'. Fields: " + string.Join(", ", fields.Select(f => f.FieldName)) + ".");
						continue;
					}

					// The name is captured before any rename, so the results list the field under
					// the name it had before this call; a rename from OrderNo to OrderNumber is
					// reported under OrderNo.
					string name = field.FieldName;
					// A missing Values dictionary is created on the field, so option writes land
					// directly in the DTO that is sent.
					System.Collections.Generic.Dictionary<string, string> done = field.Values ?? (field.Values = new System.Collections.Generic.Dictionary<string, string>());
					System.Collections.Generic.Dictionary<string, string> shown = new System.Collections.Generic.Dictionary<string, string>();

					foreach (System.Collections.Generic.KeyValuePair<string, JsonElement> option in entry.Value)
					{
						FieldMapColumnDto column = FindOptionColumn(options, option.Key);

						if (column == null)
						{
							errors.Add("'" + option.Key + "' is not an option of this transform. Options: " + string.Join(", ", options.Select(OptionName)) + ".");
							continue;
						}

						// A column of kind FieldType is editable but is refused here, in favour of
						// SetFieldType.
						if (string.Equals(column.Kind, "FieldType", System.StringComparison.OrdinalIgnoreCase))
						{
							errors.Add("'" + option.Key + "' is a field type: set it with SetFieldType.");
							continue;
						}

						// A null result means the JSON kind does not suit the column, such as an
						// object for a text option.
						string serialised = OptionValue(column, option.Value);

						if (serialised == null)
						{
							errors.Add("'" + option.Key + "' on '" + field.FieldName + "' needs " + (IsBooleanColumn(column) ? "true or false." : "a text value."));
							continue;
						}

						// The field name option renames the field itself.
						if (string.Equals(column.Key, GlobalResources.XML_ATTR_FLD_NAME, System.StringComparison.Ordinal))
						{
							field.FieldName = serialised;
						}
						else
						{
							// The value is stored under the column key even when the caller named
							// the option by its caption.
							done[column.Key] = serialised;
						}

						// The result is keyed by caption and key, showing the caller which column
						// each value reached.
						shown[OptionName(column)] = serialised;
					}

					applied[name] = shown;
				}

				if (errors.Count > 0)
				{
					// Distinct removes repeats, such as the same unknown option named on several
					// fields; the in-memory edits are not sent.
					return ToolError.Json(string.Join(" ", errors.Distinct()) + " Nothing was changed.");
				}

				// Only this one record is sent, with the token from the same fetch.
				UpdateFieldMapResponse updated = await _client.UpdateFieldMapAsync(trimmedHash, map.DefinitionToken, new System.Collections.Generic.List<FieldMapRecordDto> { record }, default);

				if (updated == null)
				{
					return ToolError.Json("The server did not confirm the field options on transform '" + trimmedHash + "'.");
				}

				return JsonSerializer.Serialize(new
				{
					transformHash = trimmedHash,
					recordId = record.RecordId,
					options = applied,
					savedOnSuccess = true
				});
			}
			catch (System.Exception ex)
			{
				return ToolError.Json(ex.Message);
			}
		}

		// An option's caption followed by its key, or just the key when it has no caption.
		static string OptionName(FieldMapColumnDto column)
		{
			// For example, a column captioned "Field Name" with key K shows as "Field Name (K)".
			return string.IsNullOrWhiteSpace(column.Header) ? column.Key : column.Header + " (" + column.Key + ")";
		}

		// An option by its key, or by its caption with or without the spaces.
		static FieldMapColumnDto FindOptionColumn(System.Collections.Generic.List<FieldMapColumnDto> columns, string name)
		{
			// Spaces are removed only for the caption comparison; the key must match as given,
			// ignoring case, so "X Path" matches a caption "XPath".
			string wanted = name.Replace(" ", string.Empty);

			return columns.FirstOrDefault(c => string.Equals(c.Key, name, System.StringComparison.OrdinalIgnoreCase)) ??
				columns.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c.Header) && string.Equals(c.Header.Replace(" ", string.Empty), wanted, System.StringComparison.OrdinalIgnoreCase));
		}

		static bool IsBooleanColumn(FieldMapColumnDto column)
		{
			// The Kind text decides both how a value is parsed and which hint the error gives.
			return string.Equals(column.Kind, "Boolean", System.StringComparison.OrdinalIgnoreCase);
		}

		// A boolean option takes JSON true/false or "true"/"false" and is written as "True" or "False";
		// any other option takes a string or a number. Anything else yields null.
		static string OptionValue(FieldMapColumnDto column, JsonElement value)
		{
			if (IsBooleanColumn(column))
			{
				if (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)
				{
					// The true case is written with the DEFAULT_CALC_RECORD_CONDITION constant and
					// the false case with the literal "False".
					return value.GetBoolean() ? DEFAULT_CALC_RECORD_CONDITION : "False";
				}

				// A string is parsed with bool.TryParse, which ignores case, so "TRUE" is accepted
				// and "yes" yields null.
				if (value.ValueKind != JsonValueKind.String || !bool.TryParse(value.GetString(), out bool flag))
				{
					return null;
				}

				return flag ? DEFAULT_CALC_RECORD_CONDITION : "False";
			}

			string text;

			switch (value.ValueKind)
			{
				case JsonValueKind.String:
					text = value.GetString() ?? string.Empty;
					break;
				case JsonValueKind.Number:
					// The raw text keeps the number exactly as written, so 1.50 stays "1.50"
					// rather than being reformatted.
					text = value.GetRawText();
					break;
				// Null, booleans, arrays and objects yield null, which the caller reports as
				// needing a text value.
				default:
					text = null;
					break;
			}

			return text;
		}

	}
}
