/*
 * Detects a schema from JSON text and returns it as a JSON string, with the text read either from
 * a file path or passed in directly. Both entry points validate their input and then share one
 * routine. That routine parses the text with an optional root path, detects the schema and
 * projects it. Failures at each stage come back as a compact JSON object whose error code names
 * the stage: invalid argument, missing file, read error, invalid JSON or detection error.
 */
using System;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Helpers that wrap the JsonSchemaReader.
///
/// Two methods:
///   DetectJsonSchema(filePath)     — reads the file and runs the detector.
///   DetectJsonSchemaFromString(json) — works on an inline JSON string.
///
/// Both go through the same <see cref="JsonSchemaReader"/> path.
/// Errors are returned as a JSON error object rather than thrown.
/// </summary>
public class JsonSchemaTools
{
    private readonly IFileSystem _fileSystem;

    public JsonSchemaTools(IFileSystem fileSystem)
    {
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    

    public string DetectJsonSchema(string filePath, string? rootPath = null)
    {
        // Whitespace-only paths are rejected before any file-system call.
        if (string.IsNullOrWhiteSpace(filePath))
            return ErrorJson("filePath must be a non-empty absolute path.", "invalid_argument");

        if (!_fileSystem.File.Exists(filePath))
            return ErrorJson($"File not found: {filePath}", "file_not_found");

        string fileContent;
        // Read failures that happen after the existence check are reported as file_read_error,
        // along with the exception message.
        try { fileContent = _fileSystem.File.ReadAllText(filePath); }
        catch (Exception ex) { return ErrorJson($"Failed to read file: {ex.Message}", "file_read_error"); }

        return DetectSchemaFromContent(fileContent, rootPath);
    }

    public string DetectJsonSchemaFromString(string jsonContent, string? rootPath = null)
    {
        if (string.IsNullOrWhiteSpace(jsonContent))
            return ErrorJson("jsonContent must be non-empty.", "invalid_argument");

        return DetectSchemaFromContent(jsonContent, rootPath);
    }

    

    private static string DetectSchemaFromContent(string content, string? rootPath)
    {
        JsonSchemaReader reader;
        try
        {
            // Parsing happens in the reader constructor, so malformed JSON is reported as
            // invalid_json, separately from detection failures. A null rootPath is passed through
            // unchanged.
            reader = new JsonSchemaReader(content, new JsonReadOptions { RootPath = rootPath });
        }
        catch (Exception ex)
        {
            return ErrorJson($"Failed to parse JSON: {ex.Message}", "invalid_json");
        }

        SchemaSnapshot schema;
        try
        {
            // Any exception during detection becomes a detection_error object instead of
            // propagating.
            schema = reader.DetectSchema();
        }
        catch (Exception ex)
        {
            return ErrorJson($"Schema detection failed: {ex.Message}", "detection_error");
        }

        return LlmSchemaProjection.ToLlmJson(schema, null);
    }

    /// <summary>
    /// Produces unindented output, for example {"error":"File not found:
    /// /a.json","code":"file_not_found"}.
    /// </summary>
    private static string ErrorJson(string message, string code) =>
        new Newtonsoft.Json.Linq.JObject
        {
            ["error"] = message,
            ["code"] = code
        }.ToString(Newtonsoft.Json.Formatting.None);
}
