/*
 * Runs a live check of a saved Setup item and reports the outcome as JSON text the calling model
 * can read. TestConnection is the single entry point for nine item types: it validates the id,
 * maps the type name onto its canonical spelling, parses optional positional parameters, then
 * hands off to a per-type method. Each per-type method loads the stored definition through its own
 * persistence client, sends it to the shared check client, and shapes the answer, usually through
 * Verdict. Exceptions from loading or checking end in TestConnection's outer catch.
 * TestWebserviceBehaviour and GetWebserviceSample are separate entry points that handle their own
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Lets the normal Setup assistant stop guessing. When an import reports "cannot connect to the server named '<c>&lt;id&gt;</c>'"
    /// the assistant can run the real test against the saved configuration and get back the underlying reason (host not found, login refused,
    /// missing client library, table not found) instead of repeating the import-level summary.
    ///
    /// One tool rather than nine so the definition stays compact; the per-type methods hide the differences between the tests
    /// from the model.
    ///
    /// Every method returns text and never throws. A missing configuration, an unknown type and a failed test all come back as
    /// text, because the caller is a language model and an exception string is no use to it.
    /// </summary>
    public class EntityCheckTools
    {
        public const string TEST_TYPE_DATABASE_CONNECTIONS = "databaseConnections";
        public const string TEST_TYPE_LOOKUPS              = "lookups";

        /// <summary>
        /// Lookups match type names case-insensitively, but the switch in TestConnection uses the
        /// spelling stored here. The order of this list is also the order shown in the
        /// unsupported-type message. "systemConnectors" has no case of its own and reaches the
        /// switch's default branch.
        /// </summary>
        private static readonly string[] SUPPORTED_TYPES =
        {
            TEST_TYPE_DATABASE_CONNECTIONS, TEST_TYPE_LOOKUPS, "basicAuth", "smtp", "pop", "ftp", "webserviceBehaviours", "systemConnectors", "oauth",
        };

        /// <summary>
        /// The check client runs every test. The webservice persistence client loads webservice
        /// behaviours for TestConnection and for both webservice entry points.
        /// </summary>
        private readonly IEntityCheckClient                 _entityCheckClient;
        private readonly IEntityPersistenceWebserviceClient _persistenceClient;

        private readonly IEntityPersistenceDatabaseConnectionClient _databaseConnectionClient;
        private readonly IEntityPersistenceLookupClient             _lookupClient;
        private readonly IEntityPersistenceBasicAuthClient          _basicAuthClient;
        private readonly IEntityPersistenceSmtpClient               _smtpClient;
        private readonly IEntityPersistencePopClient                _popClient;
        private readonly IEntityPersistenceFtpClient                _ftpClient;
        private readonly IEntityPersistenceSystemConnectorClient    _systemConnectorClient;
        private readonly IEntityPersistenceOAuthClient              _oauthClient;
        /// <summary>
        /// Each client is stored as given without a null check, so a missing client only shows up
        /// when a test of its type runs.
        /// </summary>
        public EntityCheckTools(
            IEntityCheckClient entityCheckClient,
            IEntityPersistenceWebserviceClient persistenceClient,
            IEntityPersistenceDatabaseConnectionClient databaseConnectionClient,
            IEntityPersistenceLookupClient lookupClient,
            IEntityPersistenceBasicAuthClient basicAuthClient,
            IEntityPersistenceSmtpClient smtpClient,
            IEntityPersistencePopClient popClient,
            IEntityPersistenceFtpClient ftpClient,
            IEntityPersistenceSystemConnectorClient systemConnectorClient,
            IEntityPersistenceOAuthClient oauthClient)
        {
            _oauthClient           = oauthClient;
            _entityCheckClient     = entityCheckClient;
            _persistenceClient     = persistenceClient;
            _databaseConnectionClient = databaseConnectionClient;
            _lookupClient             = lookupClient;
            _basicAuthClient          = basicAuthClient;
            _smtpClient               = smtpClient;
            _popClient                = popClient;
            _ftpClient                = ftpClient;
            _systemConnectorClient    = systemConnectorClient;
        }

        /// <summary>
        /// Checks run in a fixed order: id, then type, then parameters, then the test itself, so
        /// the first problem found is the one reported. For example, type "SMTP" with id "mail1"
        /// resolves to "smtp" and reaches TestSmtpAsync. Parameters are parsed for every type, but
        /// only database connections and lookups pass them on.
        /// </summary>
        public async Task<string> TestConnection(string type, string id, string? parametersJson = null)
        {
            if (string.IsNullOrWhiteSpace(id)) return ToolError.Json("id must be non-empty.");

            // File systems carry no connection check of their own.
            string? canonical = SUPPORTED_TYPES.FirstOrDefault(v => string.Equals(v, type, StringComparison.OrdinalIgnoreCase));
            // A null here means the type matched no supported name, which also covers a null or
            // empty type.
            if (canonical == null)
            {
                if (string.Equals(type, "fileSystems", StringComparison.OrdinalIgnoreCase))
                    return ToolError.Json("'fileSystems' items have no connection check on this IMan version.");

                // The list is quoted and joined, so the message reads "Supported:
                // 'databaseConnections', 'lookups', …" and the model can retry with an exact name.
                string supported = string.Join(", ", SUPPORTED_TYPES.Select(v => $"'{v}'"));
                return ToolError.Json($"Unknown or unsupported type '{(string.IsNullOrWhiteSpace(type) ? "(empty)" : type)}'. Supported: {supported}.");
            }

            List<ExpandoStringParameter> parameters;
            try
            {
                // A JsonException is caught on its own here so that the message names
                // parametersJson instead of looking like a failed test.
                parameters = ParseParameters(parametersJson);
            }
            catch (JsonException ex)
            {
                return ToolError.Json("parametersJson must be a JSON array of strings: " + ex.Message);
            }

            try
            {
                // canonical can only be one of the names in SUPPORTED_TYPES, so the default branch
                // is reached only for "systemConnectors".
                switch (canonical)
                {
                    case TEST_TYPE_DATABASE_CONNECTIONS: return await TestDatabaseConnectionAsync(id, parameters);
                    case TEST_TYPE_LOOKUPS:              return await TestLookupAsync(id, parameters);
                    case "basicAuth":   return await TestBasicAuthAsync(id);
                    case "smtp":        return await TestSmtpAsync(id);
                    case "pop":         return await TestPopAsync(id);
                    case "ftp":         return await TestFtpAsync(id);
                    case "webserviceBehaviours": return await TestWebserviceBehaviourVerdictAsync(id);
                    case "oauth":       return await TestOAuthAsync(id);
                    default:            return await TestSystemConnectorAsync(id);
                }
            }
            catch (Exception ex)
            {
                // Anything a per-type method lets through ends here: fetch failures other than
                // not-found, and any failure inside the check client.
                return ToolError.Json(ex.Message);
            }
        }

        // ------------------------------------------------------------------
        // Per-type dispatch. Each finds the saved definition, then sends it to the check service.
        // ------------------------------------------------------------------


        private async Task<string> TestDatabaseConnectionAsync(string id, List<ExpandoStringParameter> parameters)
        {
            // A not-found answer from the persistence service becomes null, and is reported
            // through NotFound rather than as an exception message.
            DbConnectionDto? definition = await FetchOrNullAsync(() => _databaseConnectionClient.GetAsync(id));
            if (definition == null) return NotFound("Database connection", id);

            // The check request is built from the stored id, description and connection string,
            // plus the caller's positional parameters.
            TestResult result = await _entityCheckClient.CheckDatabaseAsync(new DbConnectionCheckRequest
            {
                Id               = definition.Id,
                Description      = definition.Description,
                ConnectionString = definition.ConnectionString,
                Parameters       = parameters,
            });
            return Verdict(result);
        }

        private async Task<string> TestLookupAsync(string id, List<ExpandoStringParameter> parameters)
        {
            LookupDto? definition = await FetchOrNullAsync(() => _lookupClient.GetAsync(id));
            if (definition == null) return NotFound("Lookup", id);

            LookupCheckResult result = await _entityCheckClient.CheckLookupAsync(new LookupCheckRequest
            {
                Lookup     = definition,
                Parameters = parameters,
            });

            // A successful lookup check returns its columns and rows, not just ok, so the model
            // can see what the lookup yields.
            if (!result.Ok) return JsonSerializer.Serialize(new { ok = false, reason = result.ExceptionMessage });
            return JsonSerializer.Serialize(new { ok = true, columns = result.Columns, rows = result.Rows });
        }

        private async Task<string> TestBasicAuthAsync(string id)
        {
            BasicAuthDto? definition = await FetchOrNullAsync(() => _basicAuthClient.GetAsync(id));
            return definition == null
                ? NotFound("Basic auth credential", id)
                : Verdict(await _entityCheckClient.CheckBasicAuthAsync(definition));
        }

        private async Task<string> TestSmtpAsync(string id)
        {
            // The SMTP setup holds a list. Pick the first server carrying this id rather than guessing.
            IReadOnlyList<SmtpEssenceDto> servers = await _smtpClient.ListAsync();
            // Only the first server whose EmailId matches, ignoring case, is tested. Any failure
            // of ListAsync itself goes to the outer handler, because no FetchOrNullAsync wrapper
            // is used here.
            SmtpEssenceDto? server = servers.FirstOrDefault(s => string.Equals(s.EmailId, id, StringComparison.OrdinalIgnoreCase));
            if (server == null) return NotFound("SMTP server", id);

            TestResult result = await _entityCheckClient.CheckSmtpAsync(new SmtpCheckRequest
            {
                SmtpEssence     = server,
                AuthorisationId = Guid.Empty,
            });
            return Verdict(result);
        }

        private async Task<string> TestPopAsync(string id)
        {
            IReadOnlyList<PopEssenceDto> servers = await _popClient.ListAsync();
            // POP servers are matched on Id, not EmailId, again taking the first case-insensitive
            // match from the full list.
            PopEssenceDto? server = servers.FirstOrDefault(s => string.Equals(s.Id, id, StringComparison.OrdinalIgnoreCase));
            if (server == null) return NotFound("POP server", id);

            TestResult result = await _entityCheckClient.CheckPopAsync(new PopCheckRequest
            {
                PopEssence      = server,
                AuthorisationId = Guid.Empty,
            });
            return Verdict(result);
        }

        private async Task<string> TestFtpAsync(string id)
        {
            FtpDto? definition = await FetchOrNullAsync(() => _ftpClient.GetAsync(id));
            return definition == null
                ? NotFound("FTP server", id)
                : Verdict(await _entityCheckClient.CheckFtpAsync(definition));
        }

        private async Task<string> TestWebserviceBehaviourVerdictAsync(string id)
        {
            WebBehaviourDto? definition = await FetchOrNullAsync(() => _persistenceClient.GetAsync(id));
            if (definition == null) return NotFound("Webservice behaviour", id);

            WebserviceRequestResult result = await _entityCheckClient.CheckWebserviceBehaviourAsync(definition);
            // Success gives {"ok":true,"reason":null}. Only ok and reason are kept, while
            // TestWebserviceBehaviour serialises the whole result.
            return JsonSerializer.Serialize(new { ok = result.Ok, reason = result.Ok ? null : result.ExceptionMessage });
        }

        private async Task<string> TestSystemConnectorAsync(string id)
        {
            SystemConnectorDTO? connector = await FetchOrNullAsync(() => _systemConnectorClient.GetAsync(id));
            if (connector == null) return NotFound("System connector", id);

            TestResult result = await _entityCheckClient.CheckSystemConnectorAsync(new SystemConnectorCheckRequest
            {
                SystemConnector = connector,
                AuthorisationId = Guid.Empty,
            });
            return Verdict(result);
        }

        private async Task<string> TestOAuthAsync(string id)
        {
            OAuthViewModelDto? definition = await FetchOrNullAsync(() => _oauthClient.GetAsync(id));
            if (definition == null) return NotFound("OAuth credential", id);

            // Without a test URL, the check service is never called, and the model is told what to
            // set.
            if (string.IsNullOrWhiteSpace(definition.TestUrl))
                return ToolError.Json($"OAuth credential '{id}' has no test URL, so there is nothing to call once a token is held. Set one in Setup > OAuth.");

            TestResult result = await _entityCheckClient.CheckOAuthAsync(new OAuthCheckRequest
            {
                OAuthViewModelDto = definition,
                AuthorisationId   = Guid.Empty,
            });
            return Verdict(result);
        }

        // A missing id is an expected answer, not a fault, so turn the service's exception into null here and let the
        // caller say so. Everything else propagates to the outer handler.
        private static async Task<T?> FetchOrNullAsync<T>(Func<Task<T>> fetch) where T : class
        {
            // The filter checks the exception's message text, not its type, so only messages
            // containing that name become null. Every other exception leaves the filter false and
            // propagates. If fetch itself returns null, the result is null too.
            try
            {
                return await fetch();
            }
            catch (Exception ex) when (ex.Message.Contains("NoMatchingEntityException"))
            {
                return null;
            }
        }

        /// <summary>
        /// NotFound("Lookup", "rates") yields the ToolError JSON for "Lookup 'rates' not found."
        /// </summary>
        private static string NotFound(string kind, string id) => ToolError.Json($"{kind} '{id}' not found.");

        /// <summary>
        /// With the serializer's default settings, reason is written as null on success, for
        /// example {"ok":true,"reason":null}. On failure it carries the exception message from the
        /// check.
        /// </summary>
        private static string Verdict(TestResult result)
            => JsonSerializer.Serialize(new { ok = result.Ok, reason = result.Ok ? null : result.ExceptionMessage });

        /// <summary>
        /// Returns an empty list for null, empty or whitespace input, and for the JSON literal null
        /// through the ?? fallback. A non-array input or a non-string element throws JsonException,
        /// which TestConnection reports.
        /// </summary>
        private static List<ExpandoStringParameter> ParseParameters(string? parametersJson)
        {
            var result = new List<ExpandoStringParameter>();
            if (string.IsNullOrWhiteSpace(parametersJson)) return result;

            // Check accepts a list of string parameters. The model passes a JSON array of strings and this turns that
            // into named inputs, each named by its 1-based index.
            List<string> values = JsonSerializer.Deserialize<List<string>>(parametersJson) ?? new List<string>();
            // ["north","EU"] becomes Name "1" with Value "north" and Name "2" with Value "EU", so
            // position, not a name, links each value to its input.
            for (int i = 0; i < values.Count; i++)
                result.Add(new ExpandoStringParameter { Name = (i + 1).ToString(), Value = values[i] });
            return result;
        }

        /// <summary>
        /// Runs the real connection test for a saved webservice behaviour and returns the full result.
        /// </summary>
        public async Task<string> TestWebserviceBehaviour(string behaviourId)
        {
            // Unlike TestConnection, this path turns every fetch exception, not only not-found,
            // into its own "Could not retrieve" message.
            if (string.IsNullOrWhiteSpace(behaviourId))
                return ToolError.Json("behaviourId must be non-empty.");

            Pelrobex.Data.Model.WebBehaviours.WebBehaviourDto? definition;
            try
            {
                definition = await _persistenceClient.GetAsync(behaviourId);
            }
            catch (Exception ex)
            {
                return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {ex.Message}");
            }

            // A null returned by GetAsync is reported as not found in its own wording, separate
            // from NotFound.
            if (definition == null)
                return ToolError.Json($"Webservice behaviour not found: {behaviourId}");

            try
            {
                WebserviceRequestResult result = await _entityCheckClient.CheckWebserviceBehaviourAsync(definition);
                // The whole WebserviceRequestResult is serialised, so the model receives every
                // field of it.
                return JsonSerializer.Serialize(result);
            }
            catch (Exception ex)
            {
                return ToolError.Json($"Webservice check failed for '{behaviourId}': {ex.Message}");
            }
        }

        /// <summary>Returns a sample of the data the webservice endpoint returns.</summary>
        public async Task<string> GetWebserviceSample(string behaviourId)
        {
            // This follows the same validation and fetch steps as TestWebserviceBehaviour, but
            // returns the call's data instead of a check result.
            if (string.IsNullOrWhiteSpace(behaviourId))
                return ToolError.Json("behaviourId must be non-empty.");

            WebBehaviourDto? definition;
            try
            {
                definition = await _persistenceClient.GetAsync(behaviourId);
            }
            catch (Exception ex)
            {
                return ToolError.Json($"Could not retrieve webservice behaviour '{behaviourId}': {ex.Message}");
            }

            if (definition == null)
                return ToolError.Json($"Webservice behaviour not found: {behaviourId}");

            string? sample;
            try
            {
                // Exceptions and a null sample are reported separately: an exception keeps its
                // message, and null gets a generic hint to check the configuration and whether the
                // endpoint is reachable.
                sample = await _entityCheckClient.GetWebserviceBehaviourSampleAsync(definition);
            }
            catch (Exception ex)
            {
                return ToolError.Json($"Webservice call failed for '{behaviourId}': {ex.Message}");
            }

            if (sample == null)
                return ToolError.Json("Webservice call failed. Check the behaviour configuration and that the endpoint is reachable.");

            // The sample is returned as received, not wrapped in JSON, so its format is whatever
            // GetWebserviceBehaviourSampleAsync returns.
            return sample;
        }
    }
}
