/*
 * Declares a fixed catalogue of chat tools. Each descriptor pairs a tool class type and a method
 * name with model-facing description text and an AgentMode value. Descriptors holds the entries,
 * DistinctOwnerTypes gathers the classes that own them, and ResolveMethod turns one descriptor
 * into a MethodInfo by looking up a public instance method by name, throwing if none matches.
 * Method names are written with nameof, so renaming a method on an owner type breaks the build
 * here. ResolveMethod catches mismatches that nameof lets through, such as a method that exists
 * but is static or not public.
 */
using Pelrobex.Chat.Tools.Tools;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm;

/// <summary>
/// Every member is static and the class keeps no mutable state. Its only data is the Descriptors
/// list, which is built once when the type is initialized, so every call to the methods below reads
/// that same set of entries. Adding a tool means adding one descriptor to that list. Its owner type
/// then shows up in DistinctOwnerTypes automatically, and ResolveMethod can resolve it.
/// </summary>
public static class ChatToolManifest
{
    /// <summary>
    /// This is a positional record, so two descriptors with equal owner type, method name,
    /// description and mode compare equal by value. MethodName must match a public instance method
    /// on OwnerType, with the same casing, or ResolveMethod throws. Description is the text written
    /// for the model: output shape, error form, parameters and when to call. Mode is an AgentMode
    /// value, and the list below uses Plan, PreBuild, Build and Both.
    /// </summary>
    public record ChatToolDescriptor(Type OwnerType, string MethodName, string Description, AgentMode Mode);

    /// <summary>
    /// Projects each descriptor to its OwnerType and drops repeats using Type equality, so a class
    /// that owns several tools is returned once. For example, SetupItemTools owns the
    /// ListSetupItems, GetLookups and GetLookup entries and yields a single Type, and
    /// IntegrationTools owns five entries and also yields one. The query is deferred, so it runs
    /// again over Descriptors each time the result is enumerated. A caller that needs a stable list
    /// must materialize it.
    /// </summary>
    public static IEnumerable<Type> DistinctOwnerTypes() =>
        Descriptors.Select(d => d.OwnerType).Distinct();

    /// <summary>
    /// Turns a descriptor into reflection metadata by searching OwnerType for a method with the
    /// name in MethodName. Description and Mode play no part in the lookup. No parameter types are
    /// passed, so the match rests on the name and the binding flags alone. Nothing is cached, and
    /// each call repeats the reflection search, so callers that resolve many times may want to keep
    /// the result.
    /// </summary>
    public static System.Reflection.MethodInfo ResolveMethod(ChatToolDescriptor descriptor)
    {
        // The flags limit the search to public instance methods. A static or non-public method
        // with the same name is therefore not found, even though nameof in the list accepted it.
        // Because only a name is given, an owner type with more than one public instance overload
        // of that name makes GetMethod throw AmbiguousMatchException rather than return null. The
        // name comparison is case-sensitive, since BindingFlags.IgnoreCase is not set.
        var method = descriptor.OwnerType.GetMethod(descriptor.MethodName,
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        // A null result means nothing on OwnerType matched the name under the flags above.
        // Throwing here, with the type's full name and the method name in the message, makes a bad
        // descriptor fail at the point of resolution. Otherwise callers would get a null
        // MethodInfo and fail later, further from the cause.
        if (method == null)
            throw new InvalidOperationException(
                $"Tool method '{descriptor.OwnerType.FullName}.{descriptor.MethodName}' not found. " +
                "Check that Pelrobex.Chat.Tools still exposes it.");
        // At this point the MethodInfo is never null. It describes an instance method, so a caller
        // that invokes it must supply an object of OwnerType (or a derived type) as the target.
        return method;
    }

    /// <summary>
    /// The static initializer builds this list once and exposes it through IReadOnlyList. Entries
    /// sit under marker comments naming their owner class, and one owner can have several entries.
    /// Each Description tells the model what the tool returns, how it reports errors, what
    /// parameters it takes with examples, and the order to call tools in. Examples are
    /// ListIntegrations before CreateIntegration, GetSupportedConnectorTargets before
    /// GetDestinationSchema, and GetWebserviceSample feeding DetectJsonSchemaFromString. Nothing in
    /// this class checks that text against the tools themselves, so a change to a tool's parameters
    /// or output needs a matching edit to its description. The Build entries are CreateIntegration,
    /// AddTransform, AddFileTask and AddFtpTask, and ListIntegrations is Both.
    /// </summary>
    public static readonly IReadOnlyList<ChatToolDescriptor> Descriptors = new List<ChatToolDescriptor>
    {
        // ToolDiscoveryTools
        new(typeof(ToolDiscoveryTools), nameof(ToolDiscoveryTools.SearchAvailableTools),
            "Searches the catalog of tools available on this IMan instance by keyword. Output is a JSON array of " +
            "up to 5 {Name, Description} entries ranked by how many query terms appear in each tool's name or " +
            "description (case-insensitive). Use this when you are unsure which tool fits the user's request — " +
            "describe what you're trying to do in natural language and the search returns the closest matches. " +
            "Note: results are descriptors only (name + description), not the callable tools themselves; once " +
            "you've identified the right tool by name, invoke it normally. Parameter: query — a natural-language " +
            "phrase (e.g. \"file operations\", \"test a webservice connection\", \"create integration\"); " +
            "whitespace-separated keywords are each matched as case-insensitive substrings against tool name and description.",
            AgentMode.Both),

        // MiscellaneousTools
        new(typeof(MiscellaneousTools), nameof(MiscellaneousTools.GetIManVersion),
            "Returns the running IMan instance's version information. Output is a JSON object with DbVersion " +
            "(product version, e.g. \"6.05\"), ConfigVersion (integration-definition schema version), and " +
            "ProductUpdate (build number). Use when the user asks which IMan version is installed or when you " +
            "need to gate a suggestion on platform compatibility. Takes no parameters.",
            AgentMode.Both),

        // SetupItemTools
        new(typeof(SetupItemTools), nameof(SetupItemTools.ListSetupItems),
            "Lists every setup item of the given type on this IMan instance. One consolidated entry point in place " +
            "of the per-entity list tools. Returns a JSON array using the same safe-projected shape as the dedicated " +
            "Get* tools for that entity (secrets/credentials are always scrubbed); returns {error} if the type is unknown. Use " +
            "this first to discover what exists, then drill into individual records with the matching Get* tool. " +
            "Parameter: type — case-insensitive; one of " +
            "'databaseConnections' (→{Id,Description,ConnectionString}; ConnectionString credential keys — password/pwd/user id/uid/user/integrated security/token/access token/auth token — are replaced with 'REDACTED'), " +
            "'systemConnectors' (→{SystemId,Description,UserId,Company,SystemType,Assembly,ConnectorVersion,Options,AuthorisationId}; no Password/AuthToken/RefreshToken/ConnectionString), " +
            "'webserviceBehaviours' (→full WebBehaviourDto: Id, URL, method, headers, auth reference, pagination, etc.), " +
            "'basicAuth' (→{Id, Description, Endpoint, Username, …}; never passwords), " +
            "'smtp' (→{EmailId,Description,Type,Host,UserName,Protocol,Port}), " +
            "'ftp' (→{FTPId,Description,Address,UserName,ConnectionType,SSL,…}; no SSH keys or passwords), " +
            "'pop' (→{Id,Description,Type,Host,Port,UserName,Protocol,…}), " +
            "'fileSystems' (→{Id,Description,Type,Config}; Config secrets — keys/tokens/passwords — are replaced with 'REDACTED').",
            AgentMode.Both),

        new(typeof(SetupItemTools), nameof(SetupItemTools.GetLookups),
            "Lists the reusable SQL lookups defined on this IMan instance. Output is a JSON array of " +
            "{Id, Description, IsInternal, SqlSelect, SqlFrom, SqlWhere}; SqlWhere uses %1, %2... placeholders for " +
            "runtime parameters (e.g. \"IDVEND = %1 and IDINVC = %2\"). Use when the user references a lookup by " +
            "id, or before proposing a new lookup to confirm nothing equivalent already exists. Takes no parameters.",
            AgentMode.Both),

        new(typeof(SetupItemTools), nameof(SetupItemTools.GetLookup),
            "Returns the full configuration for a single reusable SQL lookup. " +
            "Output is a JSON object with {Id, Description, IsInternal, SqlSelect, SqlFrom, SqlWhere, " +
            "ConnectionString, InternalLookupTable, CacheLookup, UseSafeLookup}, or {error} if the id is unknown. " +
            "If the user names a specific ID, call this directly. Do not call the corresponding List tool first " +
            "to verify the ID exists - this tool returns a clear error if the ID is not found. " +
            "Parameter: lookupId — the lookup's configured id (e.g. \"S300APDOC\").",
            AgentMode.Both),

        // TargetMetaDataTools
        new(typeof(TargetMetaDataTools), nameof(TargetMetaDataTools.GetTargetTypes),
            "Lists all integration write (target) types available on this IMan instance. Output is a JSON array " +
            "of {Id, Description, IsConnector}: IsConnector=false entries are built-in writers (CSV, Excel, SQL, " +
            "etc.); IsConnector=true entries are connector-provided targets (e.g. Shopify, Amazon, Sage300). Use " +
            "this as the first step when configuring a write step; follow up with " +
            "GetSupportedConnectorTargets to drill into what a specific connector can write. Takes no parameters.",
            AgentMode.Plan),

        new(typeof(TargetMetaDataTools), nameof(TargetMetaDataTools.GetSupportedConnectorTargets),
            "Returns the entity-level targets a named connector can write to. Output is a JSON array of " +
            "{TargetName, Description} (e.g. Orders, A/R Invoices, Items); returns {error} if no SystemConnector " +
            "matches the name. Note: this tool makes real calls into the MetaData service (resolves a " +
            "SystemConnector, spins up a temporary MetaPresenter, fetches the supported imports, then tears the " +
            "presenter down) and may take a moment — do not call it speculatively. Use after GetTargetTypes " +
            "identifies a connector (IsConnector=true); prefer this over guessing which entities a connector " +
            "supports. Parameter: connectorName — the connector's name or assembly (e.g. \"Sage300\", " +
            "\"Pelrobex.Connectors.Sage300\"); matched case-insensitively as a substring against each " +
            "SystemConnector's Assembly.",
            AgentMode.Plan),

        new(typeof(TargetMetaDataTools), nameof(TargetMetaDataTools.GetDestinationSchema),
            "Returns the field-level schema for a specific import type on a connector. Call GetSupportedConnectorTargets first to discover available import types, then call this with the import type's Id. Parameters: connectorName (e.g. 'Sage300'), importType — use the numeric TargetName value returned by GetSupportedConnectorTargets (e.g. '50' for O/E Orders), not connector-native table names like OEORDO. This makes real MetaData API calls and may take a moment.",
            AgentMode.Both),

        // VBScriptFunctionTools
        new(typeof(VBScriptFunctionTools), nameof(VBScriptFunctionTools.ListVBScriptFunctions),
            "Lists every IMan inline VBScript function available in expressions. Output is a JSON index — one " +
            "entry per function with name, category, syntax, and a one-line description (no full examples). " +
            "ALWAYS call this before proposing any inline VBScript expression, to confirm the function exists " +
            "and read the correct casing/arity; use GetVBScriptFunction next if you need full syntax for " +
            "specific functions. Takes no parameters.",
            AgentMode.Plan),

        new(typeof(VBScriptFunctionTools), nameof(VBScriptFunctionTools.GetVBScriptFunction),
            "Returns full metadata for one or more named inline VBScript functions. Output is a JSON array, one " +
            "object per function, each with description, syntax, arguments, returns, example, and remarks. Use " +
            "after ListVBScriptFunctions once you have identified the function(s) you plan to use and need the " +
            "full signature and a working example. Parameter: names — a comma-separated list of function names " +
            "(e.g. \"Left,Right,Trim\"); unknown names are silently skipped.",
            AgentMode.Plan),

        // JsonSchemaTools
        new(typeof(JsonSchemaTools), nameof(JsonSchemaTools.DetectJsonSchema),
            "Reads a JSON file from the IMan host's local disk and returns a compact LLM-shaped schema projection (paths, groups, cardinalities, sample values, candidate group roots). On failure returns a JSON {error, code} object (codes: invalid_argument, file_not_found, file_read_error, invalid_json, detection_error). Use when a sample file already exists on the host; for in-memory JSON (e.g. a GetWebserviceSample result) use DetectJsonSchemaFromString to avoid a disk round-trip. Consult the JsonSchemaGuide before translating the output into a reader configuration. Parameters: filePath — an absolute path (e.g. \"C:\\\\Samples\\\\orders.json\"); rootPath (optional) — dotted path into the document to scope detection, e.g. \"data.orders\".",
            AgentMode.Both),
        new(typeof(JsonSchemaTools), nameof(JsonSchemaTools.DetectJsonSchemaFromString),
            "Runs the same schema projection as DetectJsonSchema, but over raw JSON content passed directly instead of a file path. Output and error codes are identical to DetectJsonSchema. Prefer this over DetectJsonSchema whenever the JSON is already in hand (typically from a GetWebserviceSample call) — it avoids writing the payload to disk first. Consult the JsonSchemaGuide before translating the output into a reader configuration. Parameters: jsonContent — the raw JSON text; rootPath (optional) — dotted path into the document to scope detection, e.g. \"data.orders\".",
            AgentMode.Both),

        // FileTools
        new(typeof(FileTools), nameof(FileTools.ReadCsvFile),
            "Reads a CSV file from the IMan host's local disk and returns a preview. Output is a JSON object " +
            "{Fields: string[] (header row), SampleData: string[][] (up to the first five data rows)}. Use to " +
            "inspect a CSV's columns and shape before configuring a CSV reader. Caveat: fields are split on " +
            "commas only — fields containing commas or quoted values will be parsed incorrectly; do not rely on " +
            "this for data extraction. Parameter: filePath — an absolute path (e.g. " +
            "\"C:\\\\Samples\\\\customers.csv\").",
            AgentMode.Both),

        new(typeof(CsvSchemaTools), nameof(CsvSchemaTools.ReadCsvSchema),
            "Reads a CSV file from the IMan host's local disk and returns its flat schema as a JSON object " +
            "{recordId, fields: [{name, ordinal, dataType}]}. Uses the production CsvSchemaReader, so it honours " +
            "quoted values, the requested delimiter, and the configured header convention. dataType is always " +
            "\"string\" — CSV is type-less, no inference is performed; type decisions belong to the user / the " +
            "reader configuration step. Use this in Plan mode to understand a sample CSV's structure before " +
            "proposing a mapping, or in Build mode to confirm fields before stamping them into a reader transform. " +
            "Parameters: filePath — an absolute path (e.g. \"C:\\\\Samples\\\\customers.csv\"); delimiter — the " +
            "column delimiter, defaults to \",\" if empty (use \"\\t\" for tab); hasHeader — true if the first row " +
            "is the header (column names taken from it), false if every row is data (columns named \"Field1\", " +
            "\"Field2\", … by position).",
            AgentMode.Both),

        // BasicAuthTools
        new(typeof(BasicAuthTools), nameof(BasicAuthTools.CreateBasicAuthCredential),
            "Creates a new HTTP Basic Auth credential entry with placeholder username and password. " +
            "The user MUST replace the placeholder credentials manually via Setup > BasicAuthentication " +
            "in the IMan UI before testing the connection. " +
            "Parameters: id (unique identifier), description (human-readable label), endpoint (the URL this credential is for).",
            AgentMode.PreBuild),

        // WebserviceBehaviourTools
        new(typeof(WebserviceBehaviourTools), nameof(WebserviceBehaviourTools.GetWebserviceBehaviour),
            "Returns the full configuration for a single webservice behaviour. Output is the complete " +
            "WebBehaviourDto as JSON — URL, method, headers, body template, auth reference, pagination, timeout, " +
            "etc.; returns {error} if the id is unknown. If the user names a specific ID, call this directly. Do not call the corresponding List tool first " +
            "to verify the ID exists - this tool returns a clear error if the ID is not found. " +
            "Parameter: behaviourId — the behaviour's configured id (e.g. \"SHOPIFY_ORDERS\").",
            AgentMode.PreBuild),

        new(typeof(WebserviceBehaviourTools), nameof(WebserviceBehaviourTools.CreateWebserviceBehaviour),
            "Creates a new webservice behaviour (REST/SOAP endpoint configuration) with the given ID, description, base URL, and test URL path. " +
            "Authentication, paging, and throttling default to None. After creating, direct the user to configure authentication if needed " +
            "via Setup > BasicAuthentication, then test the connection using TestWebserviceBehaviour. " +
            "Parameters: behaviourId (unique ID), description (human-readable label), baseUrl (e.g. 'https://api.example.com'), testUrl (path to test endpoint, e.g. '/posts/1').",
            AgentMode.PreBuild),

        // EntityCheckTools
        new(typeof(EntityCheckTools), nameof(EntityCheckTools.TestWebserviceBehaviour),
            "Actually calls the endpoint configured on a webservice behaviour and returns the full result — HTTP status, " +
            "success flag, duration, and the raw response body. Returns {error} if the behaviour id is unknown. Use " +
            "for diagnostic purposes (\"is this endpoint reachable and returning 2xx?\"); if you only want the response " +
            "body to inspect its shape (e.g. before schema detection) prefer GetWebserviceSample, which is leaner. " +
            "Parameter: behaviourId — the behaviour's configured id (e.g. \"SHOPIFY_ORDERS\").",
            AgentMode.Both),

        new(typeof(EntityCheckTools), nameof(EntityCheckTools.GetWebserviceSample),
            "Calls the endpoint configured on a webservice behaviour and returns only the raw response body (usually JSON). " +
            "Returns {error} if the behaviour is unknown or the call failed (connection error, non-2xx, timeout). Use " +
            "when you need the actual response data — typical next step is to pipe the result into " +
            "DetectJsonSchemaFromString. If you need status codes / diagnostic info rather than body content, use " +
            "TestWebserviceBehaviour instead. Parameter: behaviourId — the behaviour's configured id (e.g. " +
            "\"SHOPIFY_ORDERS\").",
            AgentMode.Both),

        // DatabaseConnectionTools
        new(typeof(DatabaseConnectionTools), nameof(DatabaseConnectionTools.GetDatabaseConnection),
            "Returns the safe-projected configuration for a single Database Connection. Output is a {Id, " +
            "Description, ConnectionString} JSON object — credential-bearing keys inside ConnectionString (password / " +
            "pwd / user id / uid / user / integrated security / token / access token / auth token) have their values " +
            "replaced with 'REDACTED', so Server / Database / Provider information stays visible; returns {error} if the id is unknown. If the user names a specific ID, call this directly. Do not call the corresponding List tool first " +
            "to verify the ID exists - this tool returns a clear error if the ID is not found. Parameter: dataServerId — the connection's configured id.",
            AgentMode.Both),

        // SystemConnectorTools
        new(typeof(SystemConnectorTools), nameof(SystemConnectorTools.GetSystemConnector),
            "Returns the safe-projected configuration for a single System Connector. " +
            "Output omits Password/AuthToken/RefreshToken/ConnectionString (ConnectionString is treated as secret because it routinely embeds OAuth client_secret values or database passwords); returns " +
            "{error} if the id is unknown. If the user names a specific ID, call this directly. Do not call the corresponding List tool first " +
            "to verify the ID exists - this tool returns a clear error if the ID is not found. Parameter: systemConnectorId — the connector's configured id.",
            AgentMode.Both),

        // FtpTools
        new(typeof(FtpTools), nameof(FtpTools.GetFtpConnection),
            "Returns the safe-projected configuration for a single FTP/SFTP connection. Output omits " +
            "Password/SSHPrivateKey/SSHKeyPassword; returns {error} if the id is unknown. If the user names a specific ID, call this directly. Do not call the corresponding List tool first " +
            "to verify the ID exists - this tool returns a clear error if the ID is not found. Parameter: ftpId — the connection's configured id.",
            AgentMode.Both),

        // FileSystemTools
        new(typeof(FileSystemTools), nameof(FileSystemTools.GetFileSystem),
            "Returns the configuration for a single File System connection. " +
            "Output is {Id, Description, Type, Config} as JSON, or {error} if the id is unknown. If the user names a specific ID, call this directly. Do not call the corresponding List tool first " +
            "to verify the ID exists - this tool returns a clear error if the ID is not found. The Config field is a JSON string whose schema depends on Type — see ListSetupItems('fileSystems') for the " +
            "per-Type shapes; properties whose names contain 'key', 'secret', 'password', or 'token' (case-insensitive) have their values replaced with 'REDACTED'. Parameter: fileSystemId — the " +
            "file-system's configured id.",
            AgentMode.Both),

        // IntegrationTools
        new(typeof(IntegrationTools), nameof(IntegrationTools.ListIntegrations),
            "Lists every integration definition stored on this IMan instance. Output is a JSON array of {Id, " +
            "Description, ConfigurationFilePath}. Use before CreateIntegration to avoid id collisions, or when " +
            "the user asks what integrations already exist. Takes no parameters.",
            AgentMode.Both),

        new(typeof(IntegrationTools), nameof(IntegrationTools.CreateIntegration),
            "Creates a new empty integration definition and loads it as the active (currently-open) integration. " +
            "Any previously loaded unsaved integration is discarded. Output is a JSON object describing the new " +
            "integration, or {error} on failure (e.g. id already in use, invalid characters). Always call " +
            "ListIntegrations first to confirm the id is free. After creating, use AddTransform to place the first " +
            "node. Parameter: integrationId — the new integration's id; should be unique across the instance " +
            "(e.g. \"ShopifyToSage300_Orders\").",
            AgentMode.Build),

        new(typeof(IntegrationTools), nameof(IntegrationTools.AddTransform),
            "Adds a transform of the requested type as the entry node (first node) of the currently loaded " +
            "integration. Output is a JSON object describing the new node, or {error} on failure (e.g. no " +
            "integration loaded, the integration already has an entry node). Use after CreateIntegration to seed " +
            "an empty integration. Common transformType values: 1=Read, 2=Write, 5=Map, 9=MergeUnion, 10=MergeJoin, " +
            "11=Aggregate, 12=Sort, 13=Filter, 14=Generate, 100=Email Task, 103=Script Task, 104=Execute Task. " +
            "For 101=FTP Task and 102=File System Task prefer AddFtpTask / AddFileTask — those accept a named " +
            "operation instead of an integer subType, and validate the operation server-side. The subType is a " +
            "secondary discriminator used by typed transforms — pass 0 for transforms that do not use a subtype. " +
            "Parameters: transformType — the integer transform type; subType — the integer subtype (0 if not applicable).",
            AgentMode.Build),

        new(typeof(IntegrationTools), nameof(IntegrationTools.AddFileTask),
            "Adds a File System Task transform as the entry node of the currently loaded integration. Output is a " +
            "JSON object describing the new node, or {error} on failure (e.g. no integration loaded, the " +
            "integration already has an entry node, or invalid operation). Prefer this over AddTransform whenever " +
            "the user asks for any file-system step — it accepts a named operation rather than an integer " +
            "subtype, and validates the operation. Parameter: operation — the named file-system operation; " +
            "case-insensitive. Valid values: move, delete, copy, movefolder, deletefolder, unzip, zip.",
            AgentMode.Build),

        new(typeof(IntegrationTools), nameof(IntegrationTools.AddFtpTask),
            "Adds an FTP Task transform as the entry node of the currently loaded integration. Output is a JSON " +
            "object describing the new node, or {error} on failure (e.g. no integration loaded, the integration " +
            "already has an entry node, or invalid operation). Prefer this over AddTransform whenever the user " +
            "asks for any FTP-related step — it accepts a named operation rather than an integer subtype, and " +
            "validates the operation. Parameter: operation — the named FTP operation; case-insensitive. Valid " +
            "values: download, upload, deleteremote, deleteremotefolder.",
            AgentMode.Build),
    };
}
