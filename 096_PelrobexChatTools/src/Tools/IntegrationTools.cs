/*
 * Exposes chat tools that drive a server-side integration designer through `IJobDefinitionClient`.
 * They list, create, load, save and delete integrations, and add, connect, disconnect and delete
 * transforms in the loaded one. They also describe a transform's fields, along with the per-field
 * settings stored in its field map. The server keeps one loaded integration, and that is the state
 * every tool shares. `SwitchGuardError` stops create, load and delete from replacing a different
 * open integration unless `confirmSwitch` is set, and the transform tools confirm each hash with
 * `NodeExistsAsync` before changing anything. Results come back as JSON strings, and most tools
 * catch client exceptions and return their message through `ToolError.Json` rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Artifacts;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Security;
using Pelrobex.Data.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools
{
    public partial class IntegrationTools
    {
        private const int FILE_TASK_TRANSFORM_TYPE = 102;
        private const int FTP_TASK_TRANSFORM_TYPE = 101;
        private const string REDACTED_VALUE = "REDACTED";
        private const int SYSTEM_CONNECTOR_TRANSFORM_TYPE = 90;
        /// <summary>
        /// `AddTransform` passes this and `DEFAULT_NODE_Y` as the coordinates of every node it
        /// creates, so nodes added through chat never carry their own position.
        /// </summary>
        private const int DEFAULT_NODE_X = -1;
        private const int DEFAULT_NODE_Y = -1;
        private const int FILE_CONTROLLER_TYPE = 1;
        private const int DB_CONTROLLER_TYPE = 2;
        private const int HTTP_CONTROLLER_TYPE = 4;
        private const int EMAIL_CONTROLLER_TYPE = 5;
        private const int READER_TRANSFORM_TYPE = 1;
        private const int WRITER_TRANSFORM_TYPE = 2;
        private const string WEBSERVICE_BEHAVIOUR_PROPERTY = "wsbehaviour";
        private const string CONNECT_STRING_PROPERTY = "connectstring";
        private const string FLATTEN_TO_PROPERTY = "flattentranid";
        private const int DB_WRITER_SUBTYPE = 2;
        private const string DB_WRITER_TABLE_ATTRIBUTE = "table";
        private const string MAP_TO_COLUMN_KEY = "mapto";
        private const string AUTO_IDENTITY_COLUMN = "SYS.AUTOIDENTITY";
        private const string DEFAULT_CALC_RECORD_CONDITION = "True";
        private const int MAX_INTEGRATION_DESCRIPTION_LENGTH = 60;
        private const int MAX_TRANSFORM_ID_LENGTH = 20;
        private const string REPORT_GROUP_EMAILS_SETTING = "reportGroupEmails";
        private const string ERROR_ACTION_PREFIX = "eTransformErrorAction";
        private const string LOG_KEY_ATTRIBUTE = "logkey";
        private const int MAX_LISTED_FILES = 200;
        private const int AUDIT_SUMMARY_TRACE_TYPE = 5;
        private const int AUDIT_DETAIL_TRACE_TYPE = 6;
        private const int MAX_AUDIT_DETAILS = 20;

        private readonly IJobDefinitionClient _client;
        private readonly IEntityPersistenceSystemConnectorClient _systemConnectorClient;
        private readonly IEntityPersistenceWebserviceClient _webserviceClient;
        private readonly IEntityPersistenceDatabaseConnectionClient _databaseConnectionClient;
        private readonly IEntityPersistenceEmailGroupClient _emailGroupClient;
        /// <summary>
        /// Holds the caller's context, or a fallback built in the constructor, so the field is
        /// never null and `ValidateFilePaths` can read `PathPolicy` without checking the context
        /// first.
        /// </summary>
        private readonly ChatToolContext _context;

        public IntegrationTools(
            IJobDefinitionClient client,
            IEntityPersistenceSystemConnectorClient systemConnectorClient,
            IEntityPersistenceWebserviceClient webserviceClient,
            IEntityPersistenceDatabaseConnectionClient databaseConnectionClient,
            IEntityPersistenceEmailGroupClient emailGroupClient,
            ChatToolContext? context = null)
        {
            _client = client;
            _systemConnectorClient = systemConnectorClient;
            _webserviceClient = webserviceClient;
            _databaseConnectionClient = databaseConnectionClient;
            _emailGroupClient = emailGroupClient;
            // With no context supplied, a context built from five nulls takes its place; members
            // read from it then see whatever values that construction produces.
            _context = context ?? new ChatToolContext(null, null, null, null, null);
        }

        /// <summary>
        /// Passes the properties and the context's path policy to `PathGuard` and returns its
        /// answer unchanged.
        /// </summary>
        private string? ValidateFilePaths(Dictionary<string, string> properties) =>
            PathGuard.ValidateProperties(_context.PathPolicy, properties);

        public async Task<string> ListIntegrations()
        {
            // Returns the server's listing JSON as is, and unlike most tools here it does not
            // catch client exceptions, so they reach the caller.
            return await _client.ListIntegrationsAsync();
        }

        public async Task<string> CreateIntegration(string integrationId, bool confirmSwitch = false)
        {
            // Blank or whitespace-only ids are rejected before any server call.
            if (string.IsNullOrWhiteSpace(integrationId))
            {
                return ToolError.Json("integrationId must be non-empty.");
            }

            try
            {
                // The guard compares against the trimmed id, so creating an integration whose id
                // matches the open one (ignoring case) passes without confirmation.
                var switchError = SwitchGuardError(await _client.GetLoadedIntegrationAsync(), integrationId.Trim(), "Creating", confirmSwitch);
                if (switchError != null)
                {
                    return switchError;
                }

                var createResult = await _client.CreateIntegrationAsync(integrationId);

                // When the server returns no model, the requested id is echoed back; steps is
                // empty because a new integration has no transforms yet.
                return JsonSerializer.Serialize(new
                {
                    integrationId = createResult.JobDefinitionModel?.IntegrationId ?? integrationId,
                    success = true,
                    steps = Array.Empty<object>(),
                    loadedIntegrationHasAutosaved = createResult.LoadedIntegrationHasAutosaved,
                    messages = createResult.Messages ?? new List<string>()
                });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        public async Task<string> DeleteIntegration(string integrationId, string confirmIntegrationId, bool confirmSwitch = false)
        {
            if (string.IsNullOrWhiteSpace(integrationId))
            {
                return ToolError.Json("integrationId must be non-empty.");
            }

            var id = integrationId.Trim();
            // A null `confirmIntegrationId` counts as empty and always mismatches. Both ids are
            // trimmed and compared ignoring case, so " Orders " and "orders" count as the same id.
            if (!string.Equals(id, (confirmIntegrationId ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return ToolError.Json(
                    "Deleting removes integration '" + id + "' and its saved file for good. "
                    + "Only delete an integration the user named for deletion, and pass the same id again as confirmIntegrationId.");
            }

            try
            {
                // Existence is read from the listing JSON: the root must be an array of objects,
                // one of which has an `integrationId` property (name and value matched ignoring
                // case) equal to the id. A non-array root leaves exists false, so the tool reports
                // no such integration.
                var listed = await _client.ListIntegrationsAsync();
                using var doc = JsonDocument.Parse(listed);
                var exists = doc.RootElement.ValueKind == JsonValueKind.Array
                    && doc.RootElement.EnumerateArray().Any(
                        item => item.ValueKind == JsonValueKind.Object
                            && item.EnumerateObject().Any(
                                prop => string.Equals(prop.Name, "integrationId", StringComparison.OrdinalIgnoreCase)
                                    && string.Equals(prop.Value.GetString(), id, StringComparison.OrdinalIgnoreCase)));
                if (!exists)
                {
                    return ToolError.Json("No integration '" + id + "'. ListIntegrations shows the ids that exist.");
                }

                // The open integration is read before deleting so the reply can say what was open
                // beforehand.
                var loaded = await _client.GetLoadedIntegrationAsync();
                // Deleting the integration that is itself open passes the guard, because the
                // target equals the loaded id.
                var switchError = SwitchGuardError(loaded, id, "Deleting", confirmSwitch);
                if (switchError != null)
                {
                    return switchError;
                }

                var deleteResult = await _client.DeleteIntegrationAsync(id);
                // A null result and an unsuccessful one are both reported as the server not
                // deleting.
                if (deleteResult == null || !deleteResult.Success)
                {
                    return ToolError.Json("The server did not delete integration '" + id + "'.");
                }

                // `previouslyLoaded` is null when nothing with an id was open at the time of the
                // delete.
                return JsonSerializer.Serialize(new
                {
                    deleted = id,
                    success = true,
                    previouslyLoaded = string.IsNullOrEmpty(loaded?.IntegrationId) ? null : loaded.IntegrationId,
                    loadedChanged = true
                });
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        // Loading a different integration replaces the open one in the server's single Designer slot,
        // discarding its unsaved Designer changes without asking the user. Refuse unless the caller has explicitly confirmed that work is abandoned.
        private static string? SwitchGuardError(JobDefinitionModel? loaded, string targetId, string verb, bool confirmSwitch)
        {
            // Returns null, allowing the action, in four cases: the caller confirmed, nothing is
            // loaded, the loaded model has no id, or the target is the open integration. For
            // example, open "Orders" and target "orders" pass.
            if (confirmSwitch || loaded == null || string.IsNullOrEmpty(loaded.IntegrationId)
                || string.Equals(loaded.IntegrationId, targetId, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // Built directly instead of through `ToolError.Json` so the reply can also carry
            // `openIntegrationId` for the caller to name the open work.
            return JsonSerializer.Serialize(new
            {
                error = "Integration '" + loaded.IntegrationId + "' is open. " + verb + " '" + targetId
                    + "' would discard any unsaved changes to it. Call SaveIntegration first,"
                    + " or ask the user whether to abandon the open work and re-call with confirmSwitch=true.",
                openIntegrationId = loaded.IntegrationId
            });
        }

        public async Task<string> LoadIntegration(string integrationId, bool confirmSwitch = false)
        {
            if (string.IsNullOrWhiteSpace(integrationId))
            {
                return ToolError.Json("integrationId must be non-empty.");
            }

            // Every path through the try below either returns or assigns this, so the code after
            // it always sees the server's load result.
            var loadResult = default(Pelrobex.JobDefinition.Model.LoadIntegrationResult);
            try
            {
                var loaded = await _client.GetLoadedIntegrationAsync();
                // Asking for the integration that is already open skips the server load and
                // returns its current steps, with `alreadyLoaded` set and no autosave flag.
                if (loaded != null && string.Equals(loaded.IntegrationId, integrationId.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return JsonSerializer.Serialize(new
                    {
                        integrationId = loaded.IntegrationId,
                        success = true,
                        alreadyLoaded = true,
                        steps = StepsOf(loaded),
                        loadedIntegrationHasAutosaved = false,
                        messages = new List<string>()
                    });
                }

                // Replacing the currently open integration discards its unsaved Designer changes, so ask first.
                var switchError = SwitchGuardError(loaded, integrationId.Trim(), "Loading", confirmSwitch);
                if (switchError != null)
                {
                    return switchError;
                }

                loadResult = await _client.LoadIntegrationAsync(integrationId);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }

            // A load result without a model is reported as a refusal, with the requested
            // integration's autosave flag and an error telling the user to resolve it in the
            // Designer first.
            if (loadResult.JobDefinitionModel == null)
            {
                return JsonSerializer.Serialize(new
                {
                    integrationId = integrationId,
                    success = false,
                    loadedIntegrationHasAutosaved = loadResult.RequestedIntegrationHasAutosaved,
                    error = "The integration has unsaved Designer changes (an autosaved version exists). It must be opened, and saved or discarded, in the Designer before chat can load it."
                });
            }

            // On success the steps come from the freshly loaded model, so hashes reported here are
            // the ones later transform tools accept.
            return JsonSerializer.Serialize(new
            {
                integrationId = loadResult.JobDefinitionModel.IntegrationId,
                success = true,
                steps = StepsOf(loadResult.JobDefinitionModel),
                loadedIntegrationHasAutosaved = loadResult.LoadedIntegrationHasAutosaved,
                messages = loadResult.Messages ?? new List<string>()
            });
        }

        /// <summary>
        /// Flattens the diagram into one list, depth-first with each parent before its children;
        /// entry transforms have a null parent. Example: entry A with children B and C, where B has
        /// child D, yields A, B, D, C with parents null, A, B, A.
        /// </summary>
        private static List<object> StepsOf(JobDefinitionModel model)
        {
            var steps = new List<object>();
            // A missing diagram or model yields an empty step list instead of an error.
            foreach (Transform entry in model.DiagramModel?.Model?.EntryTfms ?? new List<Transform>())
            {
                AppendSteps(steps, entry, null);
            }
            return steps;
        }

        // True only for the server's destructive-revisions refusal (status 3).
        private static bool IsDestructiveRefusal(string refreshResultJson)
        {
            // Malformed JSON, or a status that is missing or not a number, counts as not a
            // refusal.
            try
            {
                using var doc = JsonDocument.Parse(refreshResultJson);
                return doc.RootElement.TryGetProperty("status", out var status)
                    && status.ValueKind == JsonValueKind.Number
                    && status.GetInt32() == 3;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        // The server words this refusal for the legacy Designer; swap that sentence for one
        // the chat user can act on.
        private static string WithChatConfirmationHint(string refreshResultJson)
        {
            // JSON that is not an object, or that has no error, is returned untouched.
            if (JsonNode.Parse(refreshResultJson) is not JsonObject root || root["error"] == null)
            {
                return refreshResultJson;
            }

            // `GetValue<string>` needs the error to be a string. The legacy sentence is removed
            // wherever it appears, and the chat hint is appended even when that sentence was
            // absent.
            var error = root["error"]!.GetValue<string>().Replace(LEGACY_DESIGNER_HINT, string.Empty);
            root["error"] = error + CHAT_CONFIRMATION_HINT;
            return root.ToJsonString();
        }

        /// <summary>
        /// `Replace` matches this text exactly, including the trailing space, so it must match the
        /// server's wording character for character.
        /// </summary>
        private const string LEGACY_DESIGNER_HINT = "Make schema changes from the legacy Designer where the destructive-revisions confirmation dialog runs. ";
        private const string CHAT_CONFIRMATION_HINT = " Ask the user to confirm the loss, then call RefreshReaderSchema again with confirmDestructive=true.";

        // Applies every revision the server currently detects, identified by its fingerprint,
        // then refreshes the reader's schema.
        private async Task<string> ApplyDestructiveRevisionsAsync(string transformHash)
        {
            // Detection runs without cancellation and must report a valid source that can be
            // detected; otherwise the detection's own error, or "unknown reason", is returned.
            var pre = await _client.DetectReaderSchemaAsync(transformHash, CancellationToken.None);
            if (pre == null || !pre.SourceValid || !pre.CanDetect)
            {
                return ToolError.Json("Schema detection could not run against the reader's source: " + (pre?.Error ?? "unknown reason"));
            }

            // Every detected revision's fingerprint is collected and empty ones are dropped, so
            // nothing is chosen selectively: all current revisions are applied.
            var fingerprints = pre.Revisions.Select(r => r.Fingerprint)
                .Where(f => !string.IsNullOrEmpty(f))
                .ToList();

            // The definition token from the same detection is sent along with the fingerprints.
            var apply = await _client.ApplyReaderSchemaAsync(transformHash, pre.DefinitionToken, fingerprints, CancellationToken.None);
            // A null or unapplied result returns the server's pending destructive messages, or an
            // empty list, and the refresh is not attempted.
            if (apply == null || !apply.Applied)
            {
                return JsonSerializer.Serialize(new
                {
                    error = "The destructive schema changes were not applied.",
                    pendingDestructiveMessages = apply?.PendingDestructiveMessages ?? new List<string>()
                });
            }

            // The refresh result is returned as is only after the apply succeeded.
            return await _client.RefreshReaderSchemaAsync(transformHash);
        }

        public async Task<string> GetTransformFields(string transformHash)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
            {
                return ToolError.Json("transformHash must be non-empty.");
            }

            TransformFieldsDto fields;
            try
            {
                // Only a failure to fetch the fields is reported as an error; the field-map lookup
                // that follows cannot fail the tool.
                fields = await _client.GetTransformFieldsAsync(transformHash);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }

            // Carries the transform kind and the stored map entries, which decide which details
            // each field gets.
            var fieldMap = await FieldMapLookupAsync(transformHash);

            // Each record lists its fields in server order, and each field is matched to its map
            // entry by record id and field name.
            return JsonSerializer.Serialize(new
            {
                transformHash = fields.TransformHash ?? transformHash,
                records = fields.Records.Select(r => new
                {
                    recordId = r.RecordId,
                    fields = r.Fields.Select(f => DescribeField(f, fieldMap.Kind, fieldMap.Find(r.RecordId, f.Name)))
                        .ToList()
                }).ToList()
            });
        }

        private static Dictionary<string, object?> DescribeField(TransformFieldDto field, TransformTypes? kind, FieldMapFieldDto? mapped)
        {
            // Known field types are reported by their enum name, and any other number as its
            // digits, so a type value of 999 not in the enum becomes "999".
            var description = new Dictionary<string, object?>
            {
                ["name"] = field.Name,
                ["dataType"] = Enum.IsDefined(typeof(IntManFieldTypeEnum), field.DataType)
                    ? ((IntManFieldTypeEnum)field.DataType).ToString()
                    : field.DataType.ToString(),

                // The target column a writer maps the field to.
                ["column"] = kind == TransformTypes.eWrite ? NonEmptyValue(mapped, MAP_TO_COLUMN_KEY) : null
            };

            // Map fields get eval, true only when the stored attribute parses as a boolean true,
            // and the stored value or null.
            if (kind == TransformTypes.eMap)
            {
                description["eval"] = bool.TryParse(NonEmptyValue(mapped, GlobalResources.XML_ATTR_FLD_IS_EVAL), out var isEval) && isEval;
                description["value"] = NonEmptyValue(mapped, GlobalResources.XML_ATTR_FLD_EVAL_VALUE);
            }
            else if (kind == (TransformTypes)SYSTEM_CONNECTOR_TRANSFORM_TYPE)
            {
                // The backend field this column comes from.
                description["source"] = string.IsNullOrEmpty(mapped?.CurrentFieldName) ? null : mapped!.CurrentFieldName;
            }

            // A log key is added only when it parses as an integer above zero; zero, negative and
            // non-numeric values are left out.
            if (int.TryParse(NonEmptyValue(mapped, LOG_KEY_ATTRIBUTE), out var logKey) && logKey > 0)
            {
                description["logKey"] = logKey;
            }

            return description;
        }

        // A missing key and an empty value both mean "not set".
        private static string? NonEmptyValue(FieldMapFieldDto? field, string key)
        {
            // A null field or a null values dictionary also gives null.
            return field?.Values != null && field.Values.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value)
                ? value
                : null;
        }

        // The field map is fetched only for the kinds whose per-field details are described,
        // and any failure falls back to no details so the field list is still returned.
        private async Task<FieldMapLookup> FieldMapLookupAsync(string transformHash)
        {
            // Record ids are matched ignoring case, as are the field names in the inner
            // dictionaries.
            var byRecord = new Dictionary<string, Dictionary<string, FieldMapFieldDto>>(StringComparer.OrdinalIgnoreCase);
            try
            {
                // A null transform type makes `.Value` throw, and the catch turns that into the
                // lookup without details.
                var kind = (TransformTypes)(await _client.GetTransformTypeAsync(transformHash))!.Value;
                // Other kinds get a null kind, which makes `DescribeField` set column to null and
                // skip eval, value and source.
                if (!FIELD_MAP_DETAIL_KINDS.Contains(kind))
                {
                    return new FieldMapLookup(null, byRecord);
                }

                var stored = await _client.GetFieldMapAsync(transformHash);
                foreach (var mapRecord in stored?.Records ?? new List<FieldMapRecordDto>())
                {
                    var byName = new Dictionary<string, FieldMapFieldDto>(StringComparer.OrdinalIgnoreCase);
                    foreach (var f in mapRecord.Fields ?? new List<FieldMapFieldDto>())
                    {
                        // Null field names are stored under the empty string, and if two names
                        // differ only in case, the later entry replaces the earlier.
                        byName[f.FieldName ?? string.Empty] = f;
                    }

                    // Null record ids are keyed as empty, and a repeated id keeps only the last
                    // record's fields.
                    byRecord[mapRecord.RecordId ?? string.Empty] = byName;
                }

                return new FieldMapLookup(kind, byRecord);
            }
            catch (Exception)
            {
                return new FieldMapLookup(null, byRecord);
            }
        }

        public async Task<string> SaveIntegration()
        {
            SaveLoadedIntegrationOutcome outcome;
            try
            {
                // The server saves whatever integration is loaded; nothing is named here.
                outcome = await _client.SaveLoadedIntegrationAsync();
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }

            // An empty id means nothing was loaded, and it is checked before `Success` so the user
            // gets the more useful message.
            if (string.IsNullOrEmpty(outcome.IntegrationId))
            {
                return ToolError.Json("No integration is loaded. Use CreateIntegration or LoadIntegration first.");
            }

            if (!outcome.Success)
            {
                return ToolError.Json("The server did not confirm the save of integration '" + outcome.IntegrationId + "'.");
            }

            return JsonSerializer.Serialize(new
            {
                integrationId = outcome.IntegrationId,
                success = true
            });
        }

        /// <summary>
        /// Returns the first top-level property named `transformHash` (ignoring case) whose value
        /// is a string; invalid JSON or no such property gives null.
        /// </summary>
        private static string? AddedTransformHash(string addResultJson)
        {
            try
            {
                using var doc = JsonDocument.Parse(addResultJson);
                foreach (var prop in doc.RootElement.EnumerateObject())
                {
                    if (string.Equals(prop.Name, "transformHash", StringComparison.OrdinalIgnoreCase)
                        && prop.Value.ValueKind == JsonValueKind.String)
                    {
                        return prop.Value.GetString();
                    }
                }
            }
            catch (JsonException)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Searches depth-first, checking each transform before its descendants, and returns the
        /// first exact, case-sensitive hash match or null.
        /// </summary>
        private static Transform? FindTransform(IEnumerable<Transform> transforms, string hash)
        {
            foreach (var transform in transforms)
            {
                if (transform.HashCode == hash)
                {
                    return transform;
                }

                // A null child list is treated as empty, so leaves end the recursion.
                var match = FindTransform(transform.Children ?? new List<Transform>(), hash);
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }

        private static void AppendSteps(List<object> steps, Transform transform, string? parentHash)
        {
            // The parent is added before its children, which keeps `StepsOf` in pre-order; an
            // empty assembly is reported as null.
            steps.Add(new
            {
                transformHash = transform.HashCode,
                transformId = transform.TransformId,
                transformType = (int)transform.TransformType,
                subType = transform.SubType,
                assembly = string.IsNullOrEmpty(transform.Assembly) ? null : transform.Assembly,
                parentTransformHash = parentHash
            });

            foreach (var child in transform.Children ?? new List<Transform>())
            {
                AppendSteps(steps, child, transform.HashCode);
            }
        }

        public async Task<string> AddTransform(int transformType, int subType, string? parentTransformHash = null)
        {
            try
            {
                // A blank parent hash means the new transform is added as an entry node.
                var parentNodeHash = string.IsNullOrWhiteSpace(parentTransformHash) ? null : parentTransformHash.Trim();
                // The parent is checked before adding so a bad hash returns guidance instead of a
                // server failure.
                if (parentNodeHash != null && !await _client.NodeExistsAsync(parentNodeHash))
                {
                    return JsonSerializer.Serialize(new
                    {
                        error = "parentTransformHash '" + parentNodeHash
                            + "' does not resolve to a transform in the loaded integration. Pass the hash returned by a previous AddTransform call, or omit parentTransformHash to add an entry node."
                    });
                }

                // The third argument is always null, and both coordinates are the fixed defaults.
                var addResultJson = await _client.AddTransformAsync(transformType, subType, null,
                    DEFAULT_NODE_X, DEFAULT_NODE_Y, parentNodeHash);

                // The add result is returned only after `EnrichWithIOControllerAsync` has
                // processed it with the requested transform type.
                return await EnrichWithIOControllerAsync(addResultJson, transformType);
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        public async Task<string> DeleteTransform(string transformHash)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
            {
                return ToolError.Json("transformHash must be non-empty.");
            }

            try
            {
                var trimmedHash = transformHash.Trim();
                // The hash is confirmed in the loaded integration before any delete is sent, so an
                // unknown hash gets the shared error wording.
                var unknownHashError = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknownHashError != null)
                {
                    return unknownHashError;
                }

                // The server takes a list of nodes; this tool always sends exactly one.
                var delete = await _client.DeleteNodesAsync(new[] { trimmedHash });
                // A null response and one that is not OK are both reported as unconfirmed.
                if (delete == null || !delete.OK)
                {
                    return ToolError.Json("The server did not confirm the deletion of transform '" + trimmedHash + "'.");
                }

                return JsonSerializer.Serialize(new
                {
                    deleted = trimmedHash,
                    success = true
                });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        public async Task<string> DisconnectTransform(string transformHash)
        {
            if (string.IsNullOrWhiteSpace(transformHash))
            {
                return ToolError.Json("transformHash must be non-empty.");
            }

            try
            {
                var trimmedHash = transformHash.Trim();
                var unknownHashError = await UnknownTransformErrorAsync(trimmedHash, "transformHash");
                if (unknownHashError != null)
                {
                    return unknownHashError;
                }

                // Sent only after the hash is confirmed; the reply carries `ChildHashes`, or an
                // empty list when the server returns none.
                var disconnectResponse = await _client.RemoveConnectionAsync(trimmedHash);
                if (disconnectResponse == null || !disconnectResponse.IsOK)
                {
                    return ToolError.Json("The server did not confirm disconnecting transform '" + trimmedHash + "'.");
                }

                return JsonSerializer.Serialize(new
                {
                    transformHash = trimmedHash,
                    childTransformHashes = disconnectResponse.ChildHashes ?? Array.Empty<string>(),
                    success = true
                });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        public async Task<string> ConnectTransform(string parentTransformHash, string childTransformHash, bool confirmFieldChanges = false)
        {
            if (string.IsNullOrWhiteSpace(parentTransformHash))
            {
                return ToolError.Json("parentTransformHash must be non-empty.");
            }

            if (string.IsNullOrWhiteSpace(childTransformHash))
            {
                return ToolError.Json("childTransformHash must be non-empty.");
            }

            try
            {
                var parentHash = parentTransformHash.Trim();
                var childHash = childTransformHash.Trim();
                // The hashes are compared after trimming, so " abc" and "abc " are rejected as the
                // same transform before any server call.
                if (parentHash == childHash)
                {
                    return ToolError.Json("parentTransformHash and childTransformHash must be different transforms.");
                }

                // The `??` only checks the child when the parent exists, so only the first unknown
                // hash is reported.
                var unknownHashError = await UnknownTransformErrorAsync(parentHash, "parentTransformHash")
                    ?? await UnknownTransformErrorAsync(childHash, "childTransformHash");
                if (unknownHashError != null)
                {
                    return unknownHashError;
                }

                // With `confirmFieldChanges` false the server may answer with a confirmation
                // request instead of connecting.
                var connectResponse = await _client.ConnectNodeAsync(parentHash, childHash, confirmFieldChanges);
                if (connectResponse == null)
                {
                    return ToolError.Json("ConnectTransform failed.");
                }

                // Checked before `IsOK`, so a connection that would change the child's fields
                // comes back as `success` false with the missing and extra field messages and a
                // prompt to re-call with confirmation.
                if (connectResponse.NeedsConfirmation)
                {
                    return JsonSerializer.Serialize(new
                    {
                        parentTransformHash = parentHash,
                        childTransformHash = childHash,
                        needsConfirmation = true,
                        success = false,
                        missingFieldMessages = connectResponse.Error?.MissingFieldMessages ?? Array.Empty<string>(),
                        extraFieldMessages = connectResponse.Error?.ExtraFieldMessages ?? Array.Empty<string>(),
                        message = (connectResponse.Error?.Message ?? "Connecting would change the child's fields.")
                            + " Re-call ConnectTransform with confirmFieldChanges=true to proceed."
                    });
                }

                if (!connectResponse.IsOK)
                {
                    // The main message is followed by any inner messages, and blank ones are
                    // dropped before joining. Example: "A" with inner messages "" and "B" gives "A
                    // B".
                    var messageParts = new[] { connectResponse.Error?.Message ?? "ConnectTransform failed." }
                        .Concat(connectResponse.Error?.InnerMessages ?? Array.Empty<string>());
                    return ToolError.Json(string.Join(" ", messageParts.Where(m => !string.IsNullOrWhiteSpace(m))));
                }

                return JsonSerializer.Serialize(new
                {
                    parentTransformHash = parentHash,
                    childTransformHash = childHash,
                    childTransformHashes = connectResponse.ChildHashes ?? Array.Empty<string>(),
                    success = true
                });
            }
            catch (Exception e)
            {
                return ToolError.Json(e.Message);
            }
        }

        // Shared by the structural and the detail tools: both take the hash of a transform that has to
        // exist in the loaded integration, and both must say so in the same terms so the model reacts
        // the same way to either miss.
        private async Task<string?> UnknownTransformErrorAsync(string transformHash, string parameterName)
        {
            // A transform the server does not report as existing returns the shared error; an
            // existing one returns null so callers can chain checks with `??`.
            return await _client.NodeExistsAsync(transformHash) ? null : UnknownTransformError(transformHash, parameterName);
        }

        private static string UnknownTransformError(string transformHash, string parameterName)
        {
            // The parameter name is put first so the caller can tell which of two hashes failed.
            return JsonSerializer.Serialize(new
            {
                error = parameterName + " '" + transformHash + "' does not resolve to a transform in the loaded integration. "
                    + "Use the hashes reported by LoadIntegration or AddTransform."
            });
        }
    }
}
