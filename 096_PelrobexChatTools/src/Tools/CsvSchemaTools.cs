using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Read-only CSV schema detection used to inspect an uploaded CSV. It detects
/// the header, designs a one-record field schema (names, ordinal positions,
/// inferred field types) and returns the top record as flat JSON the agent
/// mirrors into a SetConnectorSchema call. Read-only: it never writes, moves
/// or deletes anything.
/// </summary>
public class CsvSchemaTools
{
    /// <summary>
    /// Reads go through this abstraction, and a null is rejected at construction.
    /// </summary>
    private readonly IFileSystem _fileSystem;

    public CsvSchemaTools(IFileSystem fileSystem)
    {
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    /// <summary>Reads the CSV header and returns the top schema record draft the agent mirrors into the connector's SetConnectorSchema call. Read-only.</summary>
    public async Task<string> ReadCsvSchema(string filePath, string delimiter, bool hasHeader)
    {
        if (string.IsNullOrWhiteSpace(filePath))
            return ToolError.Json("filePath must be non-empty.");

        // hasHeader becomes "1" or "0" for the mapper, and the hierarchy type is left at its
        // default.
        var options = SchemaReadOptionsMapper.Csv(delimiter, hasHeader ? "1" : "0", null, default(eInputReaderHeirarchyType));

        try
        {
            SchemaRecord record;
            // The stream is closed before serialising because the record is fully built inside the
            // using block.
            using (System.IO.Abstractions.FileSystemStream stream = _fileSystem.File.OpenRead(filePath))
            {
                // A flat CSV has one record, named as the database reader names its flat record.
                record = new CsvSchemaReader(stream, options).GenerateFlatRecord("Record");
            }

            return await Task.FromResult(JsonSerializer.Serialize(new
            {
                sourceRecordId = record.RecordId,
                // flat draft list the agent mirrors into sourceFields
                // (FieldType defaults to string when not detected)
                fields = record.Fields.Select(f => new
                {
                    title = f.Name,
                    ordinal = f.Ordinal,
                    fieldType = f.DataType ?? "string",
                }).ToArray(),
            }));
        }
        catch (Exception ex)
        {
            // Failures to open or parse, such as a missing file, come back as error JSON.
            return ToolError.Json(ex.Message);
        }
    }
}
