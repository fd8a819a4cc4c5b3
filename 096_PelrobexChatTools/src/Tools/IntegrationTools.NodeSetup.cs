/*
 * Provides tools that read a transform node's setup as a readable object and change its
 * properties, IO controller, database connection and field scripts, all through the shared
 * `_client` plus a webservice-behaviour client and a database-connection client.
 * ReadNodeSetupAsync picks a client call by transform type and, for writers and hierarchies, joins
 * the setup with the field map through FieldNames and KeyFieldNames, turning numeric codes into
 * enum names. The write tools check their input first and report problems as ToolError JSON rather
 * than throwing. SetReaderSource, SetWriterDestination, SetDatabaseSource and SetDatabaseTarget
 * each ask UnsupportedControllerErrorAsync before updating the reader or writer controller.
 * EnrichWithIOControllerAsync and RedactSecrets post-process JSON: the first adds controller type
 * data to a successful add result, the second masks string values under secret-looking property
 * names.
 */
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Pelrobex.Chat.Tools.Tools;

public partial class IntegrationTools
{
    /// <summary>
    /// Builds a readable description of one transform's setup, choosing the client call by
    /// transform type. Reader, writer and hierarchy setups are reshaped into anonymous objects
    /// whose property names are the keys callers see. Flatten, aggregate, filter and system
    /// connector setups are returned as the client gives them. The task types are wrapped under a
    /// "setup" key, and any other type gets an explanatory note instead of an exception.
    /// </summary>
    private async Task<object> ReadNodeSetupAsync(TransformTypes transformType,
                                                  string transformHash)
    {
        switch (transformType)
        {
            case TransformTypes.eRead:
                {
                    // Reader records keep their parent record id so the record tree can be rebuilt
                    // from the output. The reader type goes through EnumName, so a code with no
                    // enum member still appears, as a plain number.
                    var setup = await _client.GetReaderSetupAsync(transformHash);
                    return new
                    {
                        readerType = EnumName(typeof(eInputReaderType), setup.ReaderType),
                        options = setup.Options,
                        ioController = DescribeController(setup.IOController),
                        records = setup.Records.Select(r => new
                        {
                            recordId = r.RecordId,
                            parentRecordId = r.ParentRecordId,
                            attributes = r.Attributes
                        })
                    };
                }
            case TransformTypes.eWrite:
                {
                    // The writer view needs two reads of the same transform: the writer setup for
                    // type, options and records, and then the field map for the per-field export
                    // flags.
                    var setup = await _client.GetWriterSetupAsync(transformHash);

                    //Writer field selections live in the field map rather than the writer setup's records
                    FieldMapDto? writerFields = await _client.GetFieldMapAsync(transformHash);

                    // exportFields keeps, per record, only the fields whose export attribute
                    // parses as boolean true. A record absent from the field map, or a null map,
                    // yields an empty list. commitTransactions is null when the setup has no
                    // commit section.
                    return new
                    {
                        writerType = EnumName(typeof(eOutputWriterType), setup.WriterType),
                        options = setup.Options,
                        ioController = DescribeController(setup.IOController),
                        records = setup.Records.Select(r => new
                        {
                            recordId = r.RecordId,
                            attributes = r.Attributes,
                            exportFields = FieldNames(writerFields, r.RecordId,
                                                      f => IsTrue(f, GlobalResources.XML_ATTR_WRITER_EXPORT_FLD))
                        }),
                        commitTransactions = setup.Commit?.CommittableTransactionIds
                    };
                }
            case TransformTypes.eFlatten:
                // Returned unshaped, so its output keys are whatever the flatten setup type
                // serialises to.
                return await _client.GetFlattenSetupAsync(transformHash);
            case TransformTypes.eHeirarchy:
                {
                    // As with the writer, the hierarchy setup and the field map are two separate
                    // reads keyed by the same hash.
                    var setup = await _client.GetHierarchySetupAsync(transformHash);

                    //Hierarchy field keys/promotions live in the field map rather than the
                    //hierarchy setup
                    FieldMapDto? hierarchyFields = await _client.GetFieldMapAsync(transformHash);

                    // Each record gets three field lists. keyFields is ordered by the saved key
                    // position. selectedFields holds the selected fields, and propagatedFields
                    // holds the unselected fields inherited from the parent. The last two
                    // predicates are disjoint, so a field never appears in both.
                    return new
                    {
                        hierarchyFromRecordId = setup.HierarchyFromRecordId,
                        copyChildrenToRecordId = setup.CopyChildrenToRecordId,
                        canChangeHierarchyFrom = setup.CanChangeHierarchyFrom,
                        hasChildTransforms = setup.HasChildTransforms,
                        records = setup.Records.Select(r => new
                        {
                            recordId = r.RecordId,
                            parentRecordId = r.ParentRecordId,
                            keyFields = KeyFieldNames(hierarchyFields, r.RecordId),
                            selectedFields = FieldNames(hierarchyFields, r.RecordId, f => f.Selected),
                            propagatedFields = FieldNames(hierarchyFields, r.RecordId,
                                                          f => !f.Selected && f.FromParent)
                        })
                    };
                }
            case TransformTypes.eAggregate:
                // Aggregate and filter setups pass through unshaped, like flatten.
                return await _client.GetAggregateAsync(transformHash);
            case TransformTypes.eFilter:
                return await _client.GetFilterAsync(transformHash);
            // These cases cast named constants to TransformTypes because the
            // values have no enum member of their own.
            case (TransformTypes)SYSTEM_CONNECTOR_TRANSFORM_TYPE:
                // System connector setup passes through unshaped under the constant-cast case.
                return await _client.GetSystemConnectorSetupAsync(transformHash);
            case TransformTypes.eTaskEmail:
            case (TransformTypes)FTP_TASK_TRANSFORM_TYPE:
            case (TransformTypes)FILE_TASK_TRANSFORM_TYPE:
            case TransformTypes.eTaskScript:
            case TransformTypes.eTaskExecute:
                // One client call serves all five task types, so the numeric transform type is
                // passed along with the hash and the result is nested under "setup".
                return new { setup = await _client.GetTaskSetupAsync((int)transformType, transformHash) };
            default:
                // Unmatched types return a note object rather than an error, so reading any node
                // never fails just because its type has no setup view.
                return new
                {
                    note = "This node type has no readable properties here; its configuration is its "
                         + "fields (GetTransformFields) or lives in the Designer."
                };
        }
    }

    //Field names in a record matching the predicate, in the field map's order
    private static List<string> FieldNames(FieldMapDto? fieldMap, string recordId,
                                           Func<FieldMapFieldDto, bool> predicate)
    {
        // The record is matched case-insensitively by id, and the first match wins. A null map,
        // null record list or unknown id leaves record null.
        FieldMapRecordDto? record = fieldMap?.Records?.FirstOrDefault(
            r => string.Equals(r.RecordId, recordId, StringComparison.OrdinalIgnoreCase));

        // A missing record or a null field list becomes an empty list, so callers always get a
        // list, possibly empty, never null.
        return (record?.Fields ?? new List<FieldMapFieldDto>())
            .Where(predicate)
            .Select(f => f.FieldName)
            .ToList();
    }

    //A record's key fields in their saved key order (the key id attribute); fields without a
    //key position stay out
    private static List<string> KeyFieldNames(FieldMapDto? fieldMap, string recordId)
    {
        // Same case-insensitive, first-match record lookup as FieldNames.
        FieldMapRecordDto? record = fieldMap?.Records?.FirstOrDefault(
            r => string.Equals(r.RecordId, recordId, StringComparison.OrdinalIgnoreCase));

        // Fields with no usable key position get 0 and are dropped, as are negative positions. For
        // example, A with key id "2", B with "1" and C with none give [B, A].
        return (record?.Fields ?? new List<FieldMapFieldDto>())
            .Select(f => new { f.FieldName, Position = KeyPosition(f) })
            .Where(f => f.Position > 0)
            .OrderBy(f => f.Position)
            .Select(f => f.FieldName)
            .ToList();
    }

    private static int KeyPosition(FieldMapFieldDto field)
    {
        // The key id attribute must exist and parse as an int; otherwise the field counts as
        // position 0, which KeyFieldNames treats as not a key.
        return field.Values.TryGetValue(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, out string? value)
            && int.TryParse(value, out int position)
                ? position
                : 0;
    }

    //Checkbox-style boolean field attributes
    private static bool IsTrue(FieldMapFieldDto field, string attribute)
    {
        // bool.TryParse accepts "true" or "True" but not "1" or "yes", so only those boolean
        // spellings mark a field. A missing or unparsable attribute counts as false.
        return field.Values.TryGetValue(attribute, out string? value)
            && bool.TryParse(value, out bool flag)
            && flag;
    }

    //Names the controller type rather than emitting the raw numeric code
    private static object? DescribeController(IOControllerDto? controller)
    {
        // A null controller stays null, so the ioController entry in a read comes out null rather
        // than an empty object.
        if (controller == null)
        {
            return null;
        }
        return new
        {
            ioControllerType = ControllerTypeName(controller.Type),
            properties = controller.Properties
        };
    }

    //IsDefined first, and a bare number as the fallback
    private static string EnumName(Type enumType, int value)
    {
        // A defined value returns its member name, and an undefined one returns its digits. For
        // example, 99 with no member gives "99". The `?? value.ToString()` covers a null from
        // GetName.
        return Enum.IsDefined(enumType, value) ? Enum.GetName(enumType, value) ?? value.ToString() : value.ToString();
    }

    //Walks a JSON payload and replaces the non-empty string value of any property whose NAME
    //carries a secret fragment with REDACTED, so control handles are not echoed back.
    private static void RedactSecrets(JsonNode node)
    {
        // Recurses through objects and arrays in place, mutating the node it is given. Scalars and
        // null nodes match neither branch and are left alone.
        if (node is JsonObject obj)
        {
            // The keys are copied to a list first because assigning obj[key] while enumerating the
            // object itself would invalidate the enumerator.
            foreach (string key in obj.Select(p => p.Key).ToList())
            {
                JsonNode value = obj[key];

                // A key matches when it contains any fragment as a case-insensitive substring, so
                // a fragment also hits longer names that embed it.
                if (SECRET_PROPERTY_FRAGMENTS.Any(f => key.Contains(f, StringComparison.OrdinalIgnoreCase)))
                {
                    // Only non-empty string values are replaced. An object or array under a
                    // secret-looking name is walked into instead, and numbers, booleans and empty
                    // strings are kept.
                    if (value is JsonValue jv
                        && jv.TryGetValue<string>(out string s)
                        && !string.IsNullOrEmpty(s))
                    {
                        obj[key] = REDACTED_VALUE;
                        continue;
                    }
                }

                // Non-secret values, and secret-named values that were not redacted, are searched
                // recursively so nested secrets are still masked.
                RedactSecrets(value);
            }
        }
        else if (node is JsonArray arr)
        {
            foreach (JsonNode child in arr)
            {
                // Array elements have no names, so each child is only recursed into, never
                // redacted directly.
                RedactSecrets(child);
            }
        }
    }

    /// <summary>
    /// Validates the target and the property map, routes a flatten-to change through a rebuild,
    /// converts enum names, and then stores the rest in a single client call. Every failure,
    /// including exceptions from the client, comes back as ToolError JSON.
    /// </summary>
    [Description("Sets properties on a transform or its IO controller. Use for plain properties - connection hashes are NOT set this way; connectstring on a database-controller transform is REJECTED (it is stored encrypted) - use SetDatabaseSource for a database reader and SetDatabaseTarget for a database writer")]
    public async Task<string> SetProperties(
        [Description("The hash of the transform the properties live on - every transform type, reader/writer IO controllers included")] string nodeHash,
        [Description("Which object owns the properties: 'transform' for the transform's own properties, 'iocontroller' for its IO controller")] string target,
        [Description("JSON object of property name to value")] string propertiesJson)
    {
        if (string.IsNullOrWhiteSpace(nodeHash))
        {
            return ToolError.Json("nodeHash must be non-empty.");
        }

        // Target matching ignores case and surrounding spaces, so " IOController " is accepted as
        // "iocontroller". The error message still echoes the raw argument.
        string normalisedTarget = (target ?? string.Empty).Trim().ToLowerInvariant();

        if (normalisedTarget != "transform" && normalisedTarget != "iocontroller")
        {
            return ToolError.Json($"Invalid target '{target}'. Valid values: transform, iocontroller.");
        }

        Dictionary<string, string>? properties;

        try
        {
            // Values must be JSON strings. {"a":1} throws JsonException and is reported, and a
            // null or empty propertiesJson also fails to parse.
            properties = JsonSerializer.Deserialize<Dictionary<string, string>>(propertiesJson ?? string.Empty);
        }
        catch (JsonException e)
        {
            return ToolError.Json($"propertiesJson is not a valid JSON object of string→string entries: {e.Message}");
        }

        // The literal JSON "null" deserialises to null, and "{}" to an empty map. Both are
        // rejected here.
        if (properties == null || properties.Count == 0)
        {
            return ToolError.Json("propertiesJson must contain at least one property.");
        }

        //connectstring holds ciphertext and the controller properties are stored verbatim, so a
        //raw value through here could not be decrypted by the runtime.
        if (normalisedTarget == "iocontroller" && properties.Keys.Any(
            k => string.Equals(k, "connectstring", StringComparison.OrdinalIgnoreCase)))
        {
            // The key check ignores case, so "ConnectString" is rejected too. It applies only to
            // the iocontroller target; a transform-level property of that name passes on.
            return ToolError.Json("connectstring cannot be set through SetProperties - it is "
                + "stored encrypted and this path would store raw text the runtime cannot "
                + "decrypt. Use SetDatabaseSource(transformHash, connectionId) for a database "
                + "reader or SetDatabaseTarget for a database writer.");
        }

        // File paths are checked for both targets before any client call, so a bad path stops the
        // whole request with nothing written.
        string? filePathError = ValidateFilePaths(properties);

        if (filePathError != null)
        {
            return ToolError.Json(filePathError);
        }

        // Everything from here on calls the server, and any exception becomes a ToolError message.
        try
        {
            //The flatten-to record on a transform is a rebuild, not a plain store
            string? flattenToKey = normalisedTarget == "transform"
                ? properties.Keys.FirstOrDefault(
                    k => string.Equals(k, FLATTEN_TO_PROPERTY, StringComparison.OrdinalIgnoreCase))
                : null;

            // The flatten-to key is looked up case-insensitively, and only on the transform
            // target. The key as the caller spelled it is kept for the dictionary lookup and
            // removal.
            if (flattenToKey != null)
            {
                // The rebuild runs before the other properties are normalised, so it is already
                // applied if a later enum error stops the call.
                UpdateTransformResult? rebuild = await _client.ChangeFlattenToAsync(
                    nodeHash, properties[flattenToKey]);

                if (rebuild == null || !rebuild.OK)
                {
                    return ToolError.Json($"The flatten-to record could not be applied on transform '{nodeHash}'.");
                }

                // The key is removed so the flatten-to value is not sent again as a plain stored
                // property.
                properties.Remove(flattenToKey);

                // When flatten-to was the only property, the rebuild is the whole update, and a
                // success object is returned without calling SetPropertiesAsync.
                if (properties.Count == 0)
                {
                    return JsonSerializer.Serialize(new
                    {
                        transformHash = nodeHash,
                        updated = true,
                        note = "The Flatten was rebuilt around the new flatten-to record; its records now reflect that grain."
                    });
                }
            }

            //Enum-valued properties take their NAME on the client API, not the numeric id
            //they're stored as.
            Dictionary<string, string> normalised = new();
            // Errors from all properties are gathered before anything is returned, so one reply
            // lists every bad enum value.
            List<string> enumerationErrors = new();

            foreach (KeyValuePair<string, string> property in properties)
            {
                // The normaliser is keyed by target and property name; values of properties that
                // are not enums presumably come back unchanged in normalisation.Value.
                EnumNormalisation normalisation = PropertyMetadataProvider.NormaliseEnumValue(
                    normalisedTarget, property.Key, property.Value);

                if (normalisation.Error != null)
                {
                    enumerationErrors.Add(normalisation.Error);
                }

                // The value is stored even when an error was recorded, but the map is discarded in
                // that case because the errors return first.
                normalised[property.Key] = normalisation.Value;
            }

            if (enumerationErrors.Count > 0)
            {
                // Any enum error aborts the store, so none of the remaining properties is written.
                return ToolError.Json(string.Join(" ", enumerationErrors));
            }

            // The client's reply string is returned as it is.
            return await _client.SetPropertiesAsync(nodeHash, normalisedTarget, normalised);
        }
        catch (Exception e)
        {
            return ToolError.Json(e.Message);
        }
    }

    //Adds the reader/writer's current IO controller type and its supported types to a successful
    //add result.
    private async Task<string> EnrichWithIOControllerAsync(string addResultJson, int transformType)
    {
        //Readers and writers only - the other node types carry no IO controller reported here.
        if (transformType != (int)TransformTypes.eRead
         && transformType != (int)TransformTypes.eWrite)
        {
            // Results for other transform types are echoed unchanged.
            return addResultJson;
        }

        JsonObject? node;

        try
        {
            // Text that parses to an array or scalar becomes null through the `as` cast, and
            // invalid JSON is caught below. Both return the input untouched.
            node = JsonNode.Parse(addResultJson) as JsonObject;
        }
        catch (JsonException)
        {
            return addResultJson;
        }

        if (node == null)
        {
            return addResultJson;
        }

        //Guarded reads - a result without a transformHash or a true isOK has no controller to
        //report, so the result is echoed unchanged.
        string transformHash = ReadString(node, "transformHash");

        // A missing or non-true isOK, or an empty hash, means there is nothing to look up.
        if (!ReadBool(node, "isOK") || string.IsNullOrEmpty(transformHash))
        {
            return addResultJson;
        }

        IOControllerDto? controller;

        try
        {
            // The first argument selects the writer side for eWrite and the reader side for eRead.
            controller = await _client.GetIOControllerAsync(transformType == (int)TransformTypes.eWrite, transformHash);
        }
        catch (Exception)
        {
            //The enrichment is best-effort - a failed read must never fail an otherwise-good add.
            return addResultJson;
        }

        // A null controller leaves the result as it was, matching the other fallbacks.
        if (controller == null)
        {
            return addResultJson;
        }

        //ioControllerType is the type the transform actually holds; supportedIoControllerTypes is what
        //SetReaderSource/SetWriterDestination will accept.
        node["ioControllerType"] = ControllerTypeName(controller.Type);
        // Each supported type code is turned into its name, or its digits when the code has no
        // member, so the array holds strings only.
        node["supportedIoControllerTypes"] = new JsonArray(controller.SupportedTypes.Select(
            t => (JsonNode)ControllerTypeName(t)).ToArray());

        // The result is re-serialised from the node, so its formatting can differ from the input
        // even though the original properties are kept.
        return node.ToJsonString();
    }

    private static string ControllerTypeName(int controllerType)
    {
        // Same name-or-digits rule as EnumName, fixed to IOControllerType. For example,
        // eFileController's code returns "eFileController", and an unknown 42 returns "42".
        return Enum.IsDefined(typeof(IOControllerType), controllerType)
            ? ((IOControllerType)controllerType).ToString()
            : controllerType.ToString();
    }

    //Keys are matched case-insensitively.
    private static string ReadString(JsonObject node, string key)
    {
        // The first key equal to the requested one, ignoring case, is used. A missing key yields
        // null through the `?.`, which callers treat as empty.
        return node.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Value?.GetValue<string>();
    }

    //Only a JSON true counts as true.
    private static bool ReadBool(JsonObject node, string key)
    {
        KeyValuePair<string, JsonNode> entry = node.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));

        // Only the JSON literal true counts. The string "true", the number 1 and a missing key all
        // return false.
        return entry.Value != null && entry.Value.GetValueKind() == JsonValueKind.True;
    }


    /// <summary>
    /// Reader-side entry point; all validation and dispatch are shared with the writer through
    /// SwitchIOControllerAsync.
    /// </summary>
    [Description("Sets a transform's reader source — its IO controller: file, webservice - or every one of those sources' properties in a single call. To clear a reader back to nothing, there is a dedicated tool: ClearReaderSource. IMPORTANT PREREQUISITE: the transform must already have records added (AddRecord) — switching a controller seeds the new one from the existing records, and on a transform with no records it has no effect at all (the call succeeds and IOControllerType still reports the old controller). The switch is allowed only to a controller type the transform actually supports — ReadTransform's supportedIoControllerTypes, and pipeline-sample-data's Integration doc 'IO Controller Types by Transform' section, list the full matrix - any other is rejected")]
    public Task<string> SetReaderSource(
        [Description("The hash of the transform whose reader source to set - the value AddTransform returned as transformHash")] string transformHash,
        [Description("The source controller to switch to: 'file', 'webservice' or 'email' — email need not be passed here: the properties it needs select it implicitly (SetTaskInputMailHost on a task transform)")] string sourceType,
        [Description("Optional property values to apply to the chosen controller in the same call, as a JSON object of property id to value string - the transform must already have records, as for any controller switch. For FILE sources: file_filename, file_field_delimiter (integer index - a character name such as 'Semicolon' is accepted and converted), file_text_qualifier (integer index - 'DoubleQuote' accepted), file_encoding (number), file_field_names_top_row (0/1 - skip the header row), file_ignore_blank_lines (0/1). For HTTP sources - NOTE THE LOGIN NAMING: miLoginName is the URL AUTHENTICATION pair, miLogin/miPassword is POP3-email only: srv_method (string), srv_action_url, srv_proxy_action_url, srv_fire_and_forget (0/1), srv_success_rule_str, srv_proxy_url, srv_proxy_bypass_in_intranet (0/1), srv_proxy_login, srv_proxy_password, srv_proxy_use_win_auth (0/1), miLoginName (URI credential user), miLogin/miPassword (login for the proxy), miResponse_File_Name (response-to-file path), allowAutoRedirect. For Web Service sources: wsdl_url, wsdl_action_url, service_name, behaviour_name, wsdl_proxy_lastused, srv_login_name/srv_login_ntdomain/srv_login_password (login details for the web service itself)")] string? propertiesJson = null)
    {
        // isWriter false allows the email source and reports errors under the name sourceType.
        return SwitchIOControllerAsync(transformHash, sourceType, propertiesJson, isWriter: false);
    }

    /// <summary>
    /// Writer-side entry point, sharing SwitchIOControllerAsync with SetReaderSource.
    /// </summary>
    [Description("Sets a transform's writer destination — its IO controller: file or webservice — or every one of those destinations' properties in a single call. To clear a writer back to nothing, there is a dedicated tool: ClearWriterDestination. IMPORTANT PREREQUISITE: the transform must already have records added (AddRecord) — switching a controller seeds the new one from the existing records, so on a transform with no records it has no effect at all (the call succeeds and IOControllerType still reports the old controller). The switch is allowed only to a controller type the transform actually supports — ReadTransform's supportedIoControllerTypes, and pipeline-sample-data's Integration doc 'IO Controller Types by Transform' section, list the full matrix - any other is rejected")]
    public Task<string> SetWriterDestination(
        [Description("The hash of the transform whose writer destination to set - the value AddTransform returned as transformHash")] string transformHash,
        [Description("The destination controller to switch to: 'file' or 'webservice'")] string destinationType,
        [Description("Optional property values to apply to the chosen controller in the same call, as a JSON object - the same property mechanism and transform prerequisite as SetReaderSource. For FILE destinations: file_filename, file_field_delimiter (integer index - a character name such as 'Semicolon' is accepted and converted), file_text_qualifier (integer index - 'DoubleQuote' accepted), file_encoding (number), file_field_names_top_row (0/1 - write the header row), file_ignore_blank_lines (0/1). For HTTP destinations - NOTE THE LOGIN NAMING: miLoginName is the URL AUTHENTICATION pair, miLogin/miPassword is POP3-email only: srv_method (string), srv_action_url, srv_proxy_action_url, srv_fire_and_forget (0/1), srv_success_rule_str, srv_proxy_url, srv_proxy_bypass_in_intranet (0/1), srv_proxy_login, srv_proxy_password, srv_proxy_use_win_auth (0/1), miLoginName (URI credential user), miLogin/miPassword (login for the proxy), miResponse_File_Name (response-to-file path), allowAutoRedirect. For Web Service destinations: wsdl_url, wsdl_action_url, service_name, behaviour_name, wsdl_proxy_lastused, srv_login_name/srv_login_ntdomain/srv_login_password (login details for the web service itself)")] string? propertiesJson = null)
    {
        // isWriter true refuses email and reports errors under the name destinationType.
        return SwitchIOControllerAsync(transformHash, destinationType, propertiesJson, isWriter: true);
    }

    private async Task<string> SwitchIOControllerAsync(
        string transformHash,
        string? requestedType,
        string? propertiesJson,
        bool isWriter)
    {
        // Error messages use the caller-facing parameter name of whichever public tool was called.
        string parameter = isWriter ? "destinationType" : "sourceType";

        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        // The type is trimmed and lower-cased, so " File " becomes "file". The normalised form is
        // also what the success reply echoes.
        string normalisedSourceType = (requestedType ?? string.Empty).Trim().ToLowerInvariant();
        //Email is a reader source only - 'email' on the writer side fails here.
        bool email = !isWriter && normalisedSourceType == "email";

        // On the writer side "email" fails here, and the message lists only "file, webservice.".
        if (normalisedSourceType != "file" && normalisedSourceType != "webservice" && !email)
        {
            return ToolError.Json($"Invalid {parameter} '{requestedType}'. Valid values: file, webservice{(isWriter ? "." : ", email.")}");
        }

        Dictionary<string, string>? properties;

        try
        {
            // A blank propertiesJson means a switch with no properties. Non-string values throw
            // JsonException, as in SetProperties.
            properties = string.IsNullOrWhiteSpace(propertiesJson)
                ? new Dictionary<string, string>()
                : JsonSerializer.Deserialize<Dictionary<string, string>>(propertiesJson);
        }
        catch (JsonException e)
        {
            return ToolError.Json($"propertiesJson is not a valid JSON object of string→string entries: {e.Message}");
        }

        // Covers the literal JSON "null", which deserialises to null rather than throwing.
        properties ??= new Dictionary<string, string>();

        //Validate any file paths before the dispatch - see ValidateFilePaths for detail.
        if (normalisedSourceType == "file")
        {
            // Only file sources and destinations have their paths checked; webservice and email
            // properties skip this step.
            string? filePathError = ValidateFilePaths(properties);

            if (filePathError != null)
            {
                return ToolError.Json(filePathError);
            }
        }

        //A webservice source or destination must name a behaviour that exists.
        if (normalisedSourceType == "webservice")
        {
            // The wsbehaviour entry is required and is left in the map, so it is also sent with
            // the controller properties.
            string? behaviourId = properties.TryGetValue("wsbehaviour", out string? raw) ? raw : null;

            if (string.IsNullOrWhiteSpace(behaviourId))
            {
                return ToolError.Json($"propertiesJson must contain a non-empty 'wsbehaviour' entry (the webservice behaviour id) when {parameter} is webservice. Use ListWebserviceBehaviours to find one.");
            }

            WebBehaviourDto? behaviour;

            try
            {
                // The behaviour is fetched only to prove it exists, and the returned object is not
                // used further.
                behaviour = await _webserviceClient.GetAsync(behaviourId);
            }
            catch (Exception e) when (e.Message.Contains("NoMatchingEntityException"))
            {
                // A not-found is recognised by the exception message text, and any other failure
                // is reported with its message.
                return ToolError.Json($"Webservice behaviour not found: {behaviourId}. Use ListWebserviceBehaviours to find one.");
            }
            catch (Exception e)
            {
                return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {e.Message}");
            }

            // A null result is treated the same as a not-found exception.
            if (behaviour == null)
            {
                return ToolError.Json($"Webservice behaviour not found: {behaviourId}. Use ListWebserviceBehaviours to find one.");
            }
        }

        // email maps to eEmailController, webservice to eHttpController, and file, the remaining
        // valid case, to eFileController.
        int controllerType = email ? (int)IOControllerType.eEmailController
                           : normalisedSourceType == "webservice" ? (int)IOControllerType.eHttpController
                           : (int)IOControllerType.eFileController;

        //Only the server can say which types each node supports, so ask it; an unreadable list
        //falls through to the switch.
        string? unsupported = await UnsupportedControllerErrorAsync(transformHash, controllerType, normalisedSourceType, isWriter);

        // A non-null value is already a ToolError JSON naming the supported types.
        if (unsupported != null)
        {
            return unsupported;
        }

        try
        {
            // isWriter picks the writer or reader controller update. Both take the same type code
            // and property map.
            if (isWriter)
            {
                await _client.UpdateWriterIOControllerAsync(transformHash, controllerType, properties);
            }
            else
            {
                await _client.UpdateReaderIOControllerAsync(transformHash, controllerType, properties);
            }
        }
        catch (Exception e)
        {
            return ToolError.Json(e.Message);
        }

        // The success reply echoes the normalised type under the same parameter name the caller
        // used.
        return isWriter
            ? JsonSerializer.Serialize(new { transformHash, destinationType = normalisedSourceType, updated = true })
            : JsonSerializer.Serialize(new { transformHash, sourceType = normalisedSourceType, updated = true });
    }

    //Compares the requested controller type against what the target transform actually supports,
    //returning a JSON error naming the supported types, or null when the type is supported OR the list
    //couldn't be read. Null-on-failure keeps an unforeseen read error from hard-blocking a switch the server
    //might have accepted.
    private async Task<string?> UnsupportedControllerErrorAsync(string transformHash, int controllerType, string requestedTypeName, bool isWriter)
    {
        // Stays null if the read throws, which lets the switch go ahead below.
        IOControllerDto? current = null;

        try
        {
            current = await _client.GetIOControllerAsync(isWriter, transformHash);
        }
        catch (Exception)
        {
            //Best-effort - see above.
        }

        // An unreadable controller or an empty supported list is treated as unknown and returns
        // null, so only a known, non-empty list can block a switch.
        if (current == null || current.SupportedTypes.Count == 0 || current.SupportedTypes.Contains(controllerType))
        {
            return null;
        }

        // For example, supported [file, db] with a webservice request gives "Supported IO
        // controllers: eFileController, eDBController" and names eHttpController as the rejected
        // type.
        string supported = string.Join(", ", current.SupportedTypes.Select(ControllerTypeName));

        return ToolError.Json($"This transform does not support a {requestedTypeName} {(isWriter ? "destination" : "source")} ({ControllerTypeName(controllerType)}). Supported IO controllers: {supported}.");
    }

    //A database controller's connect string is stored encrypted, so a saved connection is named by
    //its manager id and stored as a managed reference rather than a raw connect string.
    [Description("Switches a transform's reader source to a saved manager database connection")]
    public Task<string> SetDatabaseSource(
        [Description("The hash of the transform - must already have records (AddRecord), as for SetReaderSource - the switch seeds connectstring")] string transformHash,
        [Description("The manager id of the saved connection - RetrieveBridgeConnections' connectionManagerId, or a stored connection filter's connectionId")] string connectionId)
    {
        // Reader side of the managed database switch.
        return SetManagedDatabaseConnectionAsync(transformHash, connectionId, isWriter: false);
    }

    [Description("Switches a transform's writer destination to a saved manager database connection")]
    public Task<string> SetDatabaseTarget(
        [Description("The hash of the transform - must already have records (AddRecord), as for SetWriterDestination - the switch seeds connectstring")] string transformHash,
        [Description("The manager id of the saved connection - RetrieveBridgeConnections' connectionManagerId, or a stored connection filter's connectionId")] string connectionId)
    {
        // Writer side of the managed database switch.
        return SetManagedDatabaseConnectionAsync(transformHash, connectionId, isWriter: true);
    }

    private async Task<string> SetManagedDatabaseConnectionAsync(string transformHash, string connectionId, bool isWriter)
    {
        // Both ids are checked for content before any server call.
        if (string.IsNullOrWhiteSpace(transformHash))
        {
            return ToolError.Json("transformHash must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(connectionId))
        {
            return ToolError.Json("connectionId must be non-empty. Use ListSetupItems('databaseConnections') to find one.");
        }

        //Fail at selection time rather than at first run.
        DbConnectionDto? connection;

        try
        {
            // The connection is fetched only to prove it exists; its DTO is not used beyond the
            // null check.
            connection = await _databaseConnectionClient.GetAsync(connectionId);
        }
        catch (Exception e) when (e.Message.Contains("NoMatchingEntityException"))
        {
            // As for webservice behaviours, a missing connection is recognised by the exception
            // message text.
            return ToolError.Json($"Database connection not found: {connectionId}. Use ListSetupItems('databaseConnections') to find one.");
        }
        catch (Exception e)
        {
            return ToolError.Json($"Could not retrieve database connection '{connectionId}': {e.Message}");
        }

        if (connection == null)
        {
            return ToolError.Json($"Database connection not found: {connectionId}. Use ListSetupItems('databaseConnections') to find one.");
        }

        // The same supported-type check as the file and webservice switch, with "database" as the
        // reported source or destination name.
        string? unsupported = await UnsupportedControllerErrorAsync(transformHash, (int)IOControllerType.eDBController, "database", isWriter);

        if (unsupported != null)
        {
            return unsupported;
        }

        // The map carries only connectstring, built from the connection id by
        // ManagedConnectionReference.For, so no other controller property is set by this call.
        var properties = new Dictionary<string, string>
        {
            //Only the managed reference is stored
            ["connectstring"] = ManagedConnectionReference.For(connectionId)
        };

        try
        {
            if (isWriter)
            {
                // The controller type is fixed to eDBController on both sides.
                await _client.UpdateWriterIOControllerAsync(transformHash, (int)IOControllerType.eDBController, properties);
            }
            else
            {
                await _client.UpdateReaderIOControllerAsync(transformHash, (int)IOControllerType.eDBController, properties);
            }
        }
        catch (Exception e)
        {
            return ToolError.Json(e.Message);
        }

        // The success reply echoes the connection id as given, not the stored reference.
        return JsonSerializer.Serialize(new
        {
            transformHash,
            connectionId,
            updated = true
        });
    }

    /// <summary>
    /// Checks the three required arguments, confirms the hash names an existing node, and then
    /// saves the expression through a single client call. The reply echoes the normalised ids and
    /// the script flag.
    /// </summary>
    [Description("Saves a VB scripting expression onto a transform field, creating the script placeholder on first save. Signature-aligned with Designer's EdtField.btnSave flow (EditorInterfaces.EdtField_calls.SaveField), direct path only — no transaction stack or Control_isDirty bank sync")]
    public async Task<string> SetVbExpression(
        [Description("Hash of the transform that owns the field. EditTransform's transformHash from a read; AddTransform's transformHash from a create")] string transformHash,
        [Description("Record id inside the transform. Pass empty when the transform carries no record hierarchy (Script, LinkProcess, etc.) — Transform.FindField then returns the first by name")] string? recordId,
        [Description("Field name as known to the transform")] string fieldName,
        [Description("VB expression source text")] string expression,
        [Description("True to mark the field as scripted (default); false to save without enabling — matches EdtField's Script.Enabled wiring")] bool? isExpression = null)
    {
        // Whitespace-only values count as empty for all three required arguments.
        if (string.IsNullOrWhiteSpace(transformHash)) { return ToolError.Json("transformHash must be non-empty."); }
        if (string.IsNullOrWhiteSpace(fieldName)) { return ToolError.Json("fieldName must be non-empty."); }
        if (string.IsNullOrWhiteSpace(expression)) { return ToolError.Json("expression must be non-empty."); }

        try
        {
            // The hash is trimmed before the existence check and the save, so a hash with
            // surrounding spaces still resolves.
            string trimmedHash = transformHash.Trim();

            //An unknown hash gets a readable error the caller can act on.
            if (!await _client.NodeExistsAsync(trimmedHash))
            {
                // An unknown hash returns a plain serialised object with an error property rather
                // than going through ToolError.Json.
                return JsonSerializer.Serialize(new
                {
                    error = $"transformHash '{trimmedHash}' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddTransform call."
                });
            }

            // A null isExpression means the field is marked as scripted.
            bool enableScript = isExpression ?? true;
            // A blank record id is sent as null rather than as an empty string; otherwise it is
            // trimmed.
            string? normalisedRecordId = string.IsNullOrWhiteSpace(recordId) ? null : recordId.Trim();
            string trimmedFieldName = fieldName.Trim();

            // The expression is checked only for content and is passed on untrimmed, exactly as
            // given.
            TransformEditResult result = await _client.SaveFieldExpressionAsync(
                trimmedHash,
                normalisedRecordId,
                trimmedFieldName,
                enableScript,
                expression);

            // A null result or IsOK false becomes a ToolError, using the server's error text when
            // there is one.
            if (result == null || !result.IsOK)
            {
                return ToolError.Json(result?.Error ?? "SaveFieldExpression failed.");
            }

            // The hash in the reply comes from the server result, while recordId and fieldName are
            // the normalised values that were sent.
            return JsonSerializer.Serialize(new
            {
                transformHash = result.TransformHash,
                recordId = normalisedRecordId,
                fieldName = trimmedFieldName,
                scriptEnabled = enableScript,
                expression,
                updated = true
            });
        }
        catch (Exception e)
        {
            // Exceptions from either client call are reported as ToolError messages rather than
            // thrown to the caller.
            return ToolError.Json(e.Message);
        }
    }
}
