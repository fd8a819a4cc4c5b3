/*
 * Maps a database writer's record fields onto columns of its target table and saves the mapping.
 * MapWriterColumnsAsync first parses the mapping and checks that the transform is a database
 * writer with a record and a table. It then resets the presenter and reads the table's columns,
 * retrying once with a name matched among the tables the connection lists. It writes any corrected
 * table name back to the record, sets every field's column value, and saves that single field-map
 * record. ReadLogKeysAsync separately collects log-key positions from a field-map record, and the
 * two static helpers compare table names without schema or quoting.
 */
using System.ComponentModel;
using System.Text.Json;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Database writer setup (AddTransform type 2, subType 2): where the rows land (the table) and the
/// column mapping (each writer record's field map).
/// </summary>
public partial class IntegrationTools
{
	/// <summary>
	/// Always returns a JSON string: every failure, including thrown exceptions, comes back as a
	/// ToolError payload rather than propagating.
	/// </summary>
	[Description("Maps a database writer transform's columns: the writer transform's first record's target table (its row is read through the writer's connection) and, per field, which of that table's columns the field is written to (the write-setup column). " +
		"SCOPE: applies ONLY to database writers (AddTransform type 2, subType 2) - for file and hand-off writers the target columns come from the field names. " +
		"Workflow: chain the writer under the Map first (AddTransform(2, 2, parentTransformHash=<Map hash>) or ConnectTransform), then read its columns with ListReaderWriterColumns, then call this with the same transformHash. " +
		"Arguments: transformHash - the writer transform. recordId - REQUIRED when the writer has more than one record (see ListReaderWriterColumns); omit it for a single-record writer. " +
		"mappingsJson - a JSON object naming column identifiers BY THEIR EXACT NAMES (case-insensitive, matched without the optional schema qualifier, e.g. {\"CONTACT_ID\": \"contact_id\"}); every OTHER column is cleared, and every mapped field must be a field of the record. " +
		"Pass an empty object (\"{}\") to clear the whole mapping. " +
		"The table is read from the writer's record attribute %Table% and must match an existing JDA Write record definition: use ListAttributeRecords(target=\"writerDefinitions\", root=<transformHash>) if the table does not match, and never invent one. " +
		"A connection error means the connection stored on that write definition does not resolve through the DataManager - not that the definition is absent: point the definition at a real connection Definition using 'list attribute records' (target=\"writerDefinitions\", attributeName=\"%Connection%\") and 'list connections', then rerun this tool. " +
		"The write-presenter's connection and query are re-derived from the record's table after the change (exactly what the JobDesigner update-presenters button does), and engine/runtime caches are reset by the service.")]
	public async Task<string> MapWriterColumnsAsync(string transformHash, string mappingsJson, string? recordId = null)
	{
		if (string.IsNullOrWhiteSpace(transformHash))
		{
			return ToolError.Json("transformHash must be non-empty.");
		}

		Dictionary<string, string> mappings;
		try
		{
			// The parsed dictionary is copied into a case-insensitive one, so {"Id":"a","ID":"b"}
			// throws ArgumentException during the copy. A blank argument or a JSON null gives an
			// empty map, which clears every column.
			mappings = !string.IsNullOrWhiteSpace(mappingsJson)
				? new Dictionary<string, string>(JsonSerializer.Deserialize<Dictionary<string, string>>(mappingsJson) ?? new(), StringComparer.OrdinalIgnoreCase)
				: new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}
		catch (JsonException ex)
		{
			return ToolError.Json("mappingsJson is not a valid JSON object of field→column entries: " + ex.Message);
		}
		catch (ArgumentException)
		{
			return ToolError.Json("mappingsJson names the same field twice with different casing.");
		}

		try
		{
			// Trimmed before any server call so that lookups and the echoed result use the same
			// hash.
			transformHash = transformHash.Trim();

			var unknown = await UnknownTransformErrorAsync(transformHash, "transformHash");
			if (unknown != null)
			{
				return unknown;
			}

			var setup = await _client.GetWriterSetupAsync(transformHash);
			if (setup is null || setup.WriterType != (int)eOutputWriterType.eDBWriter)
			{
				// An undefined WriterType value falls back to "non-database" instead of printing a
				// bare number.
				var kind = setup is null || !Enum.IsDefined(typeof(eOutputWriterType), setup.WriterType)
					? "non-database"
					: ((eOutputWriterType)setup.WriterType).ToString();
				return ToolError.Json(
					$"MapWriterColumns applies to database writers (AddTransform type 2, subType 2); this transform is a {kind} writer, whose headings come from the field names.");
			}

			var records = setup.Records ?? new List<WriterRecordDto>();
			if (records.Count == 0)
			{
				return ToolError.Json(
					"The writer has no records yet. Chain it under the Map first (AddTransform(2, 2, parentTransformHash=<Map hash>) or ConnectTransform), then map its columns.");
			}

			// On a null result, resolveError holds the error JSON to return.
			var record = PickRecord(records, r => r.RecordId, recordId, "writer", out var resolveError);
			if (record is null)
			{
				return resolveError!;
			}

			record.Attributes.TryGetValue(DB_WRITER_TABLE_ATTRIBUTE, out var table);
			if (string.IsNullOrWhiteSpace(table))
			{
				return ToolError.Json(
					"The writer's table is not set. Call SetWriterRecordOptions(transformHash, '{\"table\":\"<target table>\"}') first, then map the columns.");
			}

			// The server rebuilds the presenter from the record's table before the columns are read.
			await _client.ResetDbWriterPresenterAsync(transformHash);

			// The untrimmed table is kept in `table` so a later correction can be detected and
			// reported.
			var trimmedTable = table.Trim();
			var columns = await ReadWriterColumnsAsync(transformHash, trimmedTable);

			// The record may name the table differently: look it up among the tables the connection lists.
			if (columns.Count == 0)
			{
				// Tables with blank ids are dropped before matching. For example, a record table
				// "dbo.Contacts" matches a listed "[sales].[CONTACTS]". Only a single match is
				// adopted; two or more are reported as ambiguous.
				var tables = (await _client.GetDbWriterTablesAsync(transformHash))?.Tables?
					.Select(t => t.Id).Where(id => !string.IsNullOrWhiteSpace(id)).ToList() ?? new List<string>();
				var byName = tables.Where(id => SameTable(id!, trimmedTable)).ToList();
				if (byName.Count == 1)
				{
					trimmedTable = byName[0]!;
					columns = await ReadWriterColumnsAsync(transformHash, trimmedTable);
				}

				if (columns.Count == 0)
				{
					// The hint names the ambiguous matches, or lists at most 30 visible tables
					// with an ellipsis, or says that none could be listed.
					var hint = byName.Count > 1
						? $" '{table}' matches several tables: {string.Join(", ", byName)} - pass the schema-qualified name to SetWriterRecordOptions."
						: tables.Count > 0 ? $" Tables visible through the connection: {string.Join(", ", tables.Take(30))}{(tables.Count > 30 ? ", …" : "")}." : " No tables could be listed either - check SetDatabaseTarget (the connection).";
					return ToolError.Json($"No columns could be read for table '{table}' through the writer's connection.{hint}");
				}
			}

			// Point the record at the resolved table name. The picked recordHash keeps addressing THIS record.
			if (!string.Equals(trimmedTable, table, StringComparison.Ordinal))
			{
				// The comparison is ordinal against the untrimmed value, so even " Contacts" →
				// "Contacts" triggers this update.
				await _client.UpdateWriterRecordAsync(transformHash, record.RecordHash, new Dictionary<string, string>
				{
					[DB_WRITER_TABLE_ATTRIBUTE] = trimmedTable
				});
			}

			var fieldMap = await _client.GetFieldMapAsync(transformHash);
			// The field-map record is matched by RecordId, not by RecordHash.
			var fieldMapRecord = fieldMap?.Records?.FirstOrDefault(r => string.Equals(r.RecordId, record.RecordId, StringComparison.Ordinal));
			if (fieldMapRecord is null)
			{
				return ToolError.Json(
					$"The writer's field map has no record '{record.RecordId}'.");
			}

			// Only feeds the autoIdentity flag and note in the result; it does not affect the
			// mapping.
			var identity = columns.Any(c => c.Id == AUTO_IDENTITY_COLUMN);
			var columnIds = MappableColumnIds(columns);
			var columnList = DescribeColumns(columns);

			var resolveErrors = new List<string>();
			var resolved = new Dictionary<string, string>();
			var clearedFields = new List<string>();
			// Errors are collected rather than returned at once, so every bad entry is reported
			// together. Since the field values are only changed in memory, an error return leaves
			// the saved mapping untouched.
			foreach (var field in fieldMapRecord.Fields ?? new List<FieldMapFieldDto>())
			{
				string columnId;
				// The lookup is case-insensitive, so the key "contact_id" applies to a field named
				// "CONTACT_ID".
				if (mappings.TryGetValue(field.FieldName, out var requested))
				{
					columnId = ResolveRequestedColumn(requested, columnIds, out var notFound);
					if (notFound != null)
					{
						// Any column id is still written below, but it is never saved because the
						// collected errors abort before the update.
						resolveErrors.Add($"'{requested}' (for field '{field.FieldName}') is not a column of {trimmedTable}.");
					}
				}
				else
				{
					// Unmapped fields are cleared.
					columnId = string.Empty;
				}

				// Writes into the record read from the field map, which is later saved whole.
				field.Values[MAP_TO_COLUMN_KEY] = columnId;
				if (string.IsNullOrEmpty(columnId))
				{
					clearedFields.Add(field.FieldName);
				}
				else
				{
					resolved[field.FieldName] = columnId;
				}
			}

			// Mapping keys that name no field are errors, so a typo can't silently leave the real
			// field cleared.
			var fieldNames = new HashSet<string>((fieldMapRecord.Fields ?? new List<FieldMapFieldDto>()).Select(f => f.FieldName), StringComparer.OrdinalIgnoreCase);
			foreach (var unmatched in mappings.Keys.Where(k => !fieldNames.Contains(k)))
			{
				resolveErrors.Add($"'{unmatched}' is not a field of the writer's record '{record.RecordId}'.");
			}

			if (resolveErrors.Count > 0)
			{
				return ToolError.Json(string.Join(" ", resolveErrors) + $" Columns of {trimmedTable}: {columnList}. Fields: {string.Join(", ", fieldNames)}.");
			}

			// Save the whole record as read back from the field map.
			var saved = await _client.UpdateFieldMapAsync(transformHash, fieldMap!.DefinitionToken, new List<FieldMapRecordDto> { fieldMapRecord });
			if (saved is null)
			{
				return ToolError.Json($"The server did not confirm the column mapping on transform '{transformHash}'.");
			}

			// tableCorrectedFrom stays null unless the table name was rewritten. The note appears
			// only when the auto-identity column exists and no field maps to it.
			return JsonSerializer.Serialize(new
			{
				transformHash,
				recordId = record.RecordId,
				table = trimmedTable,
				tableCorrectedFrom = string.Equals(trimmedTable, table, StringComparison.Ordinal) ? null : table,
				mappings = resolved,
				cleared = clearedFields,
				autoIdentity = identity,
				note = identity && !resolved.ContainsValue(AUTO_IDENTITY_COLUMN)
					? "The connection can return a database-generated identity. If the table has an identity column, leave it unmapped; map the field that should RECEIVE the generated value to SYS.AUTOIDENTITY."
					: null,
				written = true
			});
		}
		catch (Exception ex)
		{
			// Changes already made by this point, such as the presenter reset or the table rename,
			// are not undone.
			return ToolError.Json(ex.Message);
		}
	}

	/// <summary>
	/// Returns log-key positions keyed by current field name. A null recordHash gives an empty
	/// result without a server call.
	/// </summary>
	private async Task<Dictionary<string, string>> ReadLogKeysAsync(string transformHash, string? recordHash)
	{
		var logKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		FieldMapRecordDto? fieldMapRecord = null;
		if (recordHash != null)
		{
			var fieldMap = await _client.GetFieldMapAsync(transformHash);
			fieldMapRecord = fieldMap?.Records?.FirstOrDefault(r => string.Equals(r.RecordHash, recordHash, StringComparison.Ordinal));
		}

		foreach (var field in fieldMapRecord?.Fields ?? new List<FieldMapFieldDto>())
		{
			// Only positive integers count: "2" is kept, while "0" or "x" are skipped. The
			// original string is stored, and a later field with the same name overwrites an
			// earlier one regardless of case.
			if (field.Values != null
				&& field.Values.TryGetValue(LOG_KEY_ATTRIBUTE, out var logKey)
				&& int.TryParse(logKey, out var position)
				&& position > 0
				&& !string.IsNullOrEmpty(field.CurrentFieldName))
			{
				logKeys[field.CurrentFieldName] = logKey;
			}
		}

		return logKeys;
	}

	/// <summary>
	/// True when a table id the connection lists names the given table: compared case-insensitively,
	/// without the optional schema qualifier and the brackets or quotes around the name.
	/// </summary>
	private static bool SameTable(string listedTable, string table) =>
		string.Equals(UnqualifiedTableName(listedTable), UnqualifiedTableName(table), StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Keeps the part after the last dot, then strips spaces and quoting, so "dbo.[Contact Info]"
	/// becomes "Contact Info".
	/// </summary>
	private static string UnqualifiedTableName(string table) =>
		table.Split('.').Last().Trim().Trim('[', ']', '"', '`');
}
