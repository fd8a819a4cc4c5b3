using Pelrobex.Chat.Tools.Artifacts;
using Pelrobex.Chat.Tools.Security;
using Pelrobex.JobDefinition.Schema;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Tools that expose the grouped property metadata - the single source of truth in
/// <c>Pelrobex.JobDefinition.Factories.Jobs.PropertiesMetadata</c> - so the agent knows which
/// transform properties are mandatory / optional / defaulted instead of guessing. The catalog reads
/// touch no filesystem; GetReaderSchema additionally probes the controller's source.
/// </summary>
public class PropertyMetadataTools
{
    private const string PROP_FILE_DIR = "filedir";
    private const string PROP_FILTER = "filter";
    private const string PROP_DELIMITER = "delimiter";
    private const string PROP_HEADER_LENGTH = "headerlength";
    private const string PROP_ROOT_PATH = "rootpath";
    private const string PROP_READER_TYPE = "readertype";
    private const string PROP_READER = "reader";
    private const string PROP_JSON_CONTENT = "jsoncontent";
    private const string PROP_CONTENT = "content";
    private const string FILE_CONTROLLER_CLASS = "FileIOControllerSetup";
    private const string FILE_CONTROLLER_ENUM = "eFileController";
    private const string READER_TYPE_CSV = "CSVReader";
    private const string READER_TYPE_JSON = "JSONReader";

    /// <summary>Filename wildcard characters; a 'filter' containing either is resolved as a pattern.</summary>
    private static readonly char[] WILDCARD_CHARS = ['*', '?'];

    /// <summary>Extension → Plan-mode reader type. Excel/XML are intentionally absent (see ResolveReaderType).</summary>
    private static readonly IReadOnlyDictionary<string, string> EXTENSION_READER_TYPES = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        [".csv"]  = READER_TYPE_CSV,
        [".tsv"]  = READER_TYPE_CSV,
        [".tab"]  = READER_TYPE_CSV,
        [".txt"]  = READER_TYPE_CSV,
        [".json"] = READER_TYPE_JSON
    };

    /// <summary>CSV shape derivation for the FileIOController Plan-mode path.</summary>
    private readonly CsvSchemaTools _csvSchemaTools;

    /// <summary>JSON shape derivation for the FileIOController Plan-mode path.</summary>
    private readonly JsonSchemaTools _jsonSchemaTools;

    /// <summary>The per-session workspace view; owns the file-system and path-policy boundaries.</summary>
    private readonly ChatToolContext _context;

    /// <summary>Uses the production file-system bundle and no workspace restriction.</summary>
    public PropertyMetadataTools() : this(null)
    {
    }

    /// <summary>
    /// Creates property-metadata tools whose Plan-mode probes run through the supplied context, so
    /// schema discovery reads through the configured file system and workspace boundary.
    /// </summary>
    /// <param name="context">The per-session workspace view, or null for production defaults.</param>
    public PropertyMetadataTools(ChatToolContext context)
    {
        // A null context gets all-null parts; the constructor of ChatToolContext decides which
        // defaults that yields, and both schema probes share the file system it exposes.
        _context = context ?? new ChatToolContext(null, null, null, null, null);
        _csvSchemaTools = new CsvSchemaTools(_context.FileSystem);
        _jsonSchemaTools = new JsonSchemaTools(_context.FileSystem);
    }

    /// <summary>
    /// Returns the property groups (mandatory / optional / optional-with-default) for a transform,
    /// straight from the PropertiesMetadata catalog. Use this instead of guessing or inspecting
    ///.NET source, which gives the wrong picture once default expressions and computed keys are in play.
    /// </summary>
    /// <param name="transformType">
    /// The transform class (e.g. GenerateColumnTransformSetup, RemoveColumnsTransformSetup,
    /// FileIOControllerSetup, ConcatColumnsTransformSetup), the known transform enum value, or null/empty to list
    /// every transform that has metadata.
    /// </param>
    public string GetTransformProperties(string transformType)
    {
        return PropertyMetadataProvider.GetTransformPropertiesJson(transformType);
    }

    /// <summary>
    /// Returns the property groups for an I/O controller (reader/writer) by concrete class name or
    /// its eIOControllerType value (e.g. FileIOControllerSetup / eFileController), or every
    /// IO controller when empty. Same catalog source of truth as GetTransformProperties.
    /// </summary>
    /// <param name="controllerType">The controller class or eIOControllerType value, or null/empty to list all.</param>
    public string GetIOControllerProperties(string controllerType)
    {
        return PropertyMetadataProvider.GetIOControllerPropertiesJson(controllerType);
    }

    /// <summary>
    /// Lists the available reader types. Use this before setting a FileIOController 'readertype'
    /// property.
    /// </summary>
    public string ListReaderTypes()
    {
        return PropertyMetadataProvider.GetReaderTypesJson();
    }

    /// <summary>
    /// Discovers the schema a FileIOController's reader would produce WITHOUT any transform context —
    /// the Plan-mode counterpart of the Build-mode RefreshReaderSchema + GetUnifiedSchema pair. The
    /// controller's properties must already be set; this uses the catalog mapping to decide WHICH
    /// physical source the controller reads.
    /// Source resolution, in order:
    ///  1. the inline 'jsoncontent' (or legacy 'content') property — probed as an in-memory document;
    ///  2. 'filedir' + 'filter' read from disk, resolved EXACTLY as the FileIOController does at
    ///     read-time: a non-rooted 'filter' resolves as a RELATIVE path under 'filedir'; only a
    ///     wildcard ('*'/'?') 'filter' switches to pattern mode, which requires 'filedir' and uses the
    ///     first match (alphabetical) as the reader's 'filefilter'.
    /// Reader type is resolved from the explicit 'readertype'/'reader' property (csv/json), else
    /// inferred from the file extension. Excel and XML sources CANNOT be probed in Plan mode: their
    /// readers resolve workbook/sheet/merged-cell (or element-hierarchy) information through a full
    /// transform context, and no "first record" reduction is faithful — that needs Build-mode
    /// RefreshReaderSchema once the reader transform has been added.
    /// The result carries an 'ioControllerType' (the resolved controller class name), 'readerType', and a
    /// 'source' (the probed file path, or "content") alongside the standard schema fields, so the
    /// caller sees the exact file the schema came from.
    /// </summary>
    /// <param name="ioControllerType">The IO controller class name or eIOControllerType value (e.g. FileIOController / eFileController).</param>
    /// <param name="propertiesJson">The controller's properties object (standard transform properties schema).</param>
    public async Task<string> GetReaderSchema(string ioControllerType, string propertiesJson)
    {
        if (string.IsNullOrWhiteSpace(ioControllerType))
        {
            return ToolError.Json("ioControllerType must be non-empty.");
        }

        // Canonicalise the metadata handles up front so every build-mode error can name the real
        // controller, and so an enum passed here cannot dodge the inline jsoncontent path below.
        string resolvedControllerJson = PropertyMetadataProvider.GetIOControllerPropertiesJson(ioControllerType);
        string? controllerClass;
        string? resolvedControllerType;
        // The document is disposed before the probes run, so the class and enum names are copied
        // out as strings here rather than kept as JsonElements.
        using (JsonDocument controllerDoc = JsonDocument.Parse(resolvedControllerJson))
        {
            // Any top-level "error" key counts as an unknown controller, and the catalog's own
            // message is passed back unchanged.
            if (controllerDoc.RootElement.TryGetProperty("error", out _))
            {
                // Unknown controller — GetIOControllerPropertiesJson already names the known types.
                return resolvedControllerJson;
            }

            // A missing or null className becomes empty rather than null, so later comparisons and
            // BuildModeRequired can test for empty.
            controllerClass = controllerDoc.RootElement.TryGetProperty("className", out JsonElement classElement) ? classElement.GetString() ?? string.Empty : string.Empty;
            resolvedControllerType = controllerDoc.RootElement.TryGetProperty("ioControllerType", out JsonElement typeElement) ? typeElement.GetString() ?? string.Empty : string.Empty;
        }

        Dictionary<string, string> properties;
        try
        {
            // A null propertiesJson is turned into an empty string, which fails to parse and lands
            // in the JsonException branch. A literal "null" gives a null result instead, which the
            // check below catches. A non-string value such as a number also throws here.
            Dictionary<string, string>? parsed = JsonSerializer.Deserialize<Dictionary<string, string>>(propertiesJson ?? string.Empty);
            if (parsed == null)
            {
                return ToolError.Json("propertiesJson must be a JSON object of string→string entries.");
            }

            // Keys are copied into a case-insensitive map so "FileDir" and "filedir" both match
            // the lowercase constants. If two keys differ only by case, the constructor throws
            // ArgumentException, which this catch does not handle.
            properties = new Dictionary<string, string>(parsed, StringComparer.OrdinalIgnoreCase);
        }
        catch (JsonException ex)
        {
            return ToolError.Json("propertiesJson is not a valid JSON object of string→string entries: " + ex.Message);
        }

        // 1) Inline content is unambiguous — probe it as an in-memory JSON document.
        string? inlineContent = Get(properties, PROP_JSON_CONTENT) ?? Get(properties, PROP_CONTENT);
        // Inline content wins over filedir and filter, even when both are set. Only the file
        // controller reads it; any other controller falls through to the controller check below.
        if (!string.IsNullOrWhiteSpace(inlineContent)
            && (string.Equals(controllerClass, FILE_CONTROLLER_CLASS, StringComparison.OrdinalIgnoreCase)
                || string.Equals(resolvedControllerType, FILE_CONTROLLER_ENUM, StringComparison.OrdinalIgnoreCase)))
        {
            string inline = _jsonSchemaTools.DetectJsonSchemaFromString(inlineContent, NullIfBlank(Get(properties, PROP_ROOT_PATH)));
            // The source is recorded as the literal "content" (the PROP_CONTENT value), not as a
            // path.
            return MergeEnvelope(inline, controllerClass, READER_TYPE_JSON, PROP_CONTENT);
        }

        // jsoncontent is catalogued for exactly one controller; ANY other controller ignores it,
        // so the file-path fallback would silently probe the wrong source. Controller-level check,
        // independent of which file might happen to be named.
        if (!string.Equals(controllerClass, FILE_CONTROLLER_CLASS, StringComparison.OrdinalIgnoreCase)
            && string.Equals(resolvedControllerType, FILE_CONTROLLER_ENUM, StringComparison.OrdinalIgnoreCase) is false)
        {
            // The tool goes on to the file path only when either the class name or the enum value
            // names the file controller. Both must differ for it to stop here.
            return BuildModeRequired(controllerClass, resolvedControllerType,
                "its reader resolves data through a transform context, not from a standalone file");
        }

        // 2) Otherwise resolve a physical file from filedir + filter and probe it.
        string? guardError = PathGuard.ValidateProperties(_context.PathPolicy, properties);
        if (guardError is not null)
        {
            return ToolError.Json(guardError);
        }

        string? sourceFile = ResolveSourceFile(Get(properties, PROP_FILE_DIR), Get(properties, PROP_FILTER), out string? resolveError);
        if (sourceFile is null)
        {
            return ToolError.Json(resolveError);
        }

        // The path is checked again after it is resolved, because joining filedir with a relative
        // filter, or picking a wildcard match, can give a path the per-property check never saw.
        guardError = PathGuard.ValidateFilePath(_context.PathPolicy, sourceFile);
        if (guardError is not null)
        {
            return ToolError.Json(guardError);
        }

        // A null result means one of two things: Excel or XML sources get the Build-mode envelope,
        // and anything else becomes a plain tool error.
        string? readerType = ResolveReaderType(properties, sourceFile, out string? typeError, out bool needsBuildMode);
        if (readerType is null)
        {
            return needsBuildMode
                ? BuildModeRequired(controllerClass, resolvedControllerType, typeError ?? "this file type needs a transform context to read")
                : ToolError.Json(typeError);
        }

        if (string.Equals(readerType, READER_TYPE_CSV, StringComparison.Ordinal))
        {
            // An absent delimiter is passed as an empty string, and ReadCsvSchema decides what
            // empty means.
            string delimiter = Get(properties, PROP_DELIMITER) ?? string.Empty;
            bool headerRow = HeaderLengthMeansHeader(Get(properties, PROP_HEADER_LENGTH));
            string csv = await _csvSchemaTools.ReadCsvSchema(sourceFile, delimiter, headerRow).ConfigureAwait(false);
            return MergeEnvelope(csv, controllerClass, READER_TYPE_CSV, sourceFile);
        }

        // Every reader type that is not CSV reaches this line as JSON, because ResolveReaderType
        // only returns these two.
        string json = _jsonSchemaTools.DetectJsonSchema(sourceFile, NullIfBlank(Get(properties, PROP_ROOT_PATH)));
        return MergeEnvelope(json, controllerClass, READER_TYPE_JSON, sourceFile);
    }

    /// <summary>
    /// Resolves the physical source file from the 'filedir' and 'filter' properties, mirroring the
    /// FileIOController's own read-time logic: a non-rooted 'filter' is resolved as a
    /// RELATIVE path under 'filedir'; only a 'filter' containing a wildcard (*, ?) switches to
    /// directory/pattern mode (which requires 'filedir' and uses the first match alphabetically).
    /// </summary>
    /// <param name="fileDir">The 'filedir' property value (may be null/blank).</param>
    /// <param name="filter">The 'filter' property value (may be null/blank).</param>
    /// <param name="error">The failure reason when no file can be resolved, otherwise null.</param>
    /// <returns>The resolved, existing file path, or null when unresolvable.</returns>
    private string? ResolveSourceFile(string? fileDir, string? filter, out string? error)
    {
        error = null;
        string dir = (fileDir ?? string.Empty).Trim();
        string filterValue = (filter ?? string.Empty).Trim();

        // Both values have been trimmed, so whitespace-only entries count as absent here.
        if (dir.Length == 0 && filterValue.Length == 0)
        {
            error = "FileIOController requires a 'filedir' (and usually a 'filter') property to locate the source file.";
            return null;
        }

        // Wildcard filter => pattern mode: the reader appends the filter to filedir as a search
        // pattern and takes the first match (alphabetically). Requires a filedir.
        if (filterValue.Length > 0 && filterValue.IndexOfAny(WILDCARD_CHARS) >= 0)
        {
            if (dir.Length == 0)
            {
                error = "A wildcard 'filter' needs a 'filedir' to search within.";
                return null;
            }

            if (_context.FileSystem.Directory.Exists(dir) is false)
            {
                error = "Directory not found: " + dir;
                return null;
            }

            string[] matches;
            try
            {
                // The search pattern goes to Directory.GetFiles, which searches the top directory
                // only. It can throw on invalid pattern characters or access failures, so that is
                // turned into an error string.
                matches = _context.FileSystem.Directory.GetFiles(dir, filterValue);
            }
            catch (Exception ex)
            {
                error = "Failed to enumerate '" + filterValue + "' in '" + dir + "': " + ex.Message;
                return null;
            }

            if (matches.Length == 0)
            {
                error = "No file matching '" + filterValue + "' found in: " + dir;
                return null;
            }

            // An ordinal, case-insensitive sort makes the chosen file stable whatever order the
            // file system enumerates in. For example, "b.csv", "A.csv" and "a2.csv" sort to give
            // "A.csv" first.
            Array.Sort(matches, StringComparer.OrdinalIgnoreCase);
            return matches[0];
        }

        // Non-wildcard: a non-rooted 'filter' is a RELATIVE source path under 'filedir' — exactly
        // how the reader resolves it at transform time (it does NOT mean "use all files in
        // filedir"); an absolute 'filter' stands on its own; no filter at all reads filedir itself.
        string sourcePath;
        if (filterValue.Length > 0)
        {
            // A rooted filter replaces filedir completely. A relative one is joined with it; when
            // filedir is empty, Combine returns the filter as it is, relative to the working
            // directory.
            sourcePath = _context.FileSystem.Path.IsPathRooted(filterValue)
                ? filterValue
                : _context.FileSystem.Path.Combine(dir, filterValue);
        }
        else
        {
            // With no filter, filedir itself must be a file. A directory fails the File.Exists
            // check below.
            sourcePath = dir;
        }

        if (_context.FileSystem.File.Exists(sourcePath) is false)
        {
            error = "File not found: " + sourcePath;
            return null;
        }

        return sourcePath;
    }

    /// <summary>
    /// Resolves the reader type for the Plan-mode probe: an explicit 'readertype' (or 'reader') property
    /// wins, otherwise the file extension. Excel and XML sources set 'needsBuildMode' because their
    /// readers require a transform context that Plan mode does not have.
    /// </summary>
    /// <param name="properties">The controller properties (case-insensitive keys).</param>
    /// <param name="sourceFile">The resolved source file path.</param>
    /// <param name="error">The failure reason, otherwise null.</param>
    /// <param name="needsBuildMode">True when the source type cannot be probed in Plan mode.</param>
    /// <returns>The reader type class name (CSVReader / JSONReader), or null.</returns>
    private string? ResolveReaderType(Dictionary<string, string> properties, string sourceFile, out string? error, out bool needsBuildMode)
    {
        error = null;
        needsBuildMode = false;

        // A 'readertype' key that is present but blank still hides 'reader', because `??` only
        // falls back on a missing key.
        string? hint = Get(properties, PROP_READER_TYPE) ?? Get(properties, PROP_READER);
        if (string.IsNullOrWhiteSpace(hint) is false)
        {
            // The comparison is case-insensitive and ignores surrounding spaces. An explicit hint
            // overrides the file extension, so "csv" forces CSV parsing even on a file named
            // .json.
            switch (hint!.Trim().ToLowerInvariant())
            {
                case "csv":
                case "tsv":
                case "tab":
                case "text":
                case "delimited":
                case "csvreader":
                    return READER_TYPE_CSV;
                case "json":
                case "jsonreader":
                    return READER_TYPE_JSON;
                case "xls":
                case "xlsx":
                case "excel":
                case "excelreader":
                    error = "Excel sources cannot be probed in Plan mode (the reader handles workbook/sheet/merged-cell layout through a transform context)";
                    needsBuildMode = true;
                    return null;
                case "xml":
                case "xmlreader":
                    error = "XML sources cannot be probed in Plan mode (the reader resolves element hierarchy through a transform context)";
                    needsBuildMode = true;
                    return null;
                default:
                    // An unknown hint never falls back to the extension, and it does not ask for
                    // Build mode.
                    error = "Unknown reader-type hint '" + hint + "'. Supported Plan-mode probes: csv, json.";
                    return null;
            }
        }

        // GetExtension includes the leading dot, which matches the dictionary keys. A file with no
        // extension gives an empty string and ends in the final error.
        string extension = _context.FileSystem.Path.GetExtension(sourceFile) ?? string.Empty;
        if (EXTENSION_READER_TYPES.TryGetValue(extension, out string? mapped))
        {
            return mapped;
        }

        // These checks run only after the dictionary lookup misses, so they decide whether the
        // call asks for Build mode or returns a plain error.
        if (extension.Equals(".xls", StringComparison.OrdinalIgnoreCase)
            || extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase)
            || extension.Equals(".xlsm", StringComparison.OrdinalIgnoreCase))
        {
            error = "Excel files (" + extension + ") cannot be probed in Plan mode (the reader handles workbook/sheet/merged-cell layout through a transform context)";
            needsBuildMode = true;
            return null;
        }

        if (extension.Equals(".xml", StringComparison.OrdinalIgnoreCase))
        {
            error = "XML files cannot be probed in Plan mode (the reader resolves element hierarchy through a transform context)";
            needsBuildMode = true;
            return null;
        }

        error = "Cannot determine a Plan-mode reader for '" + _context.FileSystem.Path.GetFileName(sourceFile) + "' (extension '" + extension + "'). Supply a 'readertype' property (csv or json), or add the reader transform and use Build-mode RefreshReaderSchema.";
        return null;
    }

    /// <summary>
    /// Interprets the FileIOController 'headerlength' knob: a blank or non-numeric value means the
    /// file starts with a header row; a numeric value is interpreted by SchemaReadOptionsMapper.
    /// </summary>
    /// <param name="headerLength">The 'headerlength' property value (may be null/blank).</param>
    /// <returns>True when the CSV should be read with a header row.</returns>
    private static bool HeaderLengthMeansHeader(string? headerLength)
    {
        // A value that is not an integer, such as "yes", keeps the header row and is never passed
        // on to the mapper.
        if (string.IsNullOrWhiteSpace(headerLength) || int.TryParse(headerLength.Trim(), out _) is false)
        {
            return true;
        }

        return SchemaReadOptionsMapper.HeaderLengthMeansHeader(headerLength.Trim());
    }

    /// <summary>
    /// Injects the controller/reader/source context into a probe result while keeping every inner
    /// schema field. Only used when the inner result carries no "error" key — error envelopes are
    /// returned by the probe untouched.
    /// </summary>
    /// <param name="innerJson">The probe's schema JSON object.</param>
    /// <param name="ioControllerType">The IO controller class name to record.</param>
    /// <param name="readerType">The probed reader type (CSVReader / JSONReader).</param>
    /// <param name="source">The probed source file path (or "content").</param>
    /// <returns>The merged JSON object string, or <paramref name="innerJson"/> if it is not a JSON object.</returns>
    private static string MergeEnvelope(string innerJson, string? ioControllerType, string readerType, string source)
    {
        JsonNode? parsed;
        try
        {
            // Probe output that is not JSON, or is not an object, is returned as it is instead of
            // failing the whole call.
            parsed = JsonNode.Parse(innerJson);
        }
        catch (JsonException)
        {
            return innerJson;
        }

        if (parsed is not JsonObject inner)
        {
            return innerJson;
        }

        // Error envelopes from the probes are passed through unchanged, without the controller,
        // reader and source fields.
        if (inner.ContainsKey("error"))
        {
            return innerJson;
        }

        // The envelope keys come first so they lead the output. If the probe returns a field with
        // the same name, the probe's value replaces the envelope's.
        JsonObject merged = new JsonObject
        {
            ["ioControllerType"] = ioControllerType,
            ["readerType"] = readerType,
            ["source"] = source
        };
        foreach (KeyValuePair<string, JsonNode?> pair in inner)
        {
            // Each node is cloned because a JsonNode can have only one parent, and adding the
            // original to `merged` would throw.
            merged[pair.Key] = pair.Value?.DeepClone();
        }

        return merged.ToJsonString();
    }

    /// <summary>
    /// Builds the "needs Build mode" response for a controller whose data path cannot be probed
    /// standalone.
    /// </summary>
    /// <param name="className">The IO controller class name.</param>
    /// <param name="controllerEnum">The eIOControllerType enum value.</param>
    /// <param name="reason">Why Plan-mode probing is not possible.</param>
    /// <returns>The error envelope JSON.</returns>
    private static string BuildModeRequired(string? className, string? controllerEnum, string reason)
    {
        // The class name is preferred. If both are empty, the name in the message is empty too.
        string controllerName = string.IsNullOrEmpty(className) ? controllerEnum! : className!;
        string enumSuffix = string.IsNullOrEmpty(controllerEnum) ? string.Empty : " (" + controllerEnum + ")";
        string body = "Schema for IO controller '" + controllerName + "'" + enumSuffix
            + " cannot be probed in Plan mode — " + reason + ". Add the reader transform in Build mode and call RefreshReaderSchema to discover its schema.";
        // needsBuildMode is set so callers can tell this case apart from an ordinary error.
        return JsonSerializer.Serialize(new { error = body, needsBuildMode = true });
    }

    /// <summary>Case-insensitive property lookup returning null when the key is absent.</summary>
    /// <param name="properties">The case-insensitive property map.</param>
    /// <param name="key">The property key.</param>
    /// <returns>The raw property value, or null when absent.</returns>
    private static string? Get(Dictionary<string, string> properties, string key)
    {
        return properties.TryGetValue(key, out string? value) ? value : null;
    }

    /// <summary>Maps blank strings to null so optional probe parameters read cleanly.</summary>
    /// <param name="value">The raw value.</param>
    /// <returns><paramref name="value"/> when it has content, otherwise null.</returns>
    private static string? NullIfBlank(string? value)
    {
        return string.IsNullOrWhiteSpace(value) ? null : value;
    }
}
