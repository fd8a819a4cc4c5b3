using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Connectors;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.Counters;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using File = System.IO.File;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Views and edits of the data service's setup catalogue: lookups, database
/// connections, system connectors, webservice behaviours, basic auth, SMTP,
/// FTP and POP servers, file systems, OAuth credentials, counters and e-mail
/// groups. Listings and reads are redacted so that no credential is returned.
///
/// Settings can be changed through UpdateSetupItem, which never changes an
/// item's id. Items other than lookups are removed through DeleteSetupItem,
/// which refuses while another setup item names them. Lookups are created with
/// CreateLookup, which refuses an id already in use, and removed with
/// DeleteLookup, which keeps the lookup's table.
/// </summary>
public class SetupItemTools
{
    public const string TYPE_DATABASE_CONNECTIONS = "databaseConnections";
    public const string TYPE_SYSTEM_CONNECTORS = "systemConnectors";
    public const string TYPE_WEBSERVICE_BEHAVIOURS = "webserviceBehaviours";
    public const string TYPE_BASIC_AUTH = "basicAuth";
    public const string TYPE_SMTP = "smtp";
    public const string TYPE_FTP = "ftp";
    public const string TYPE_POP = "pop";
    public const string TYPE_FILE_SYSTEMS = "fileSystems";
    public const string TYPE_OAUTH = "oauth";
    public const string TYPE_COUNTERS = "counters";
    public const string TYPE_EMAIL_GROUPS = "emailGroups";

    /// <summary>Written in place of a secret found in a file system's config.</summary>
    private const string REDACTED_PLACEHOLDER = "REDACTED";

    // The listing for each setup item type ListSetupItems accepts.
    private static readonly Dictionary<string, Func<SetupItemTools, Task<string>>> LIST_HANDLERS = new(StringComparer.OrdinalIgnoreCase)
    {
        [TYPE_DATABASE_CONNECTIONS] = tools => tools.ListDatabaseConnections(),
        [TYPE_SYSTEM_CONNECTORS] = tools => tools.ListSystemConnectors(),
        [TYPE_WEBSERVICE_BEHAVIOURS] = tools => tools.ListWebserviceBehaviours(),
        [TYPE_BASIC_AUTH] = tools => tools.ListBasicAuth(),
        [TYPE_SMTP] = tools => tools.ListSmtp(),
        [TYPE_FTP] = tools => tools.ListFtp(),
        [TYPE_POP] = tools => tools.ListPop(),
        [TYPE_FILE_SYSTEMS] = tools => tools.ListFileSystems(),
        [TYPE_OAUTH] = tools => tools.ListOAuth(),
        [TYPE_COUNTERS] = tools => tools.ListCounters(),
        [TYPE_EMAIL_GROUPS] = tools => tools.ListEmailGroups()
    };

    /// <summary>Single item reads, one per setup type that has one the data service returns.</summary>
    private static readonly Dictionary<string, Func<SetupItemTools, string, Task<object?>>> GET_HANDLERS = new(StringComparer.OrdinalIgnoreCase)
    {
        [TYPE_DATABASE_CONNECTIONS] = (tools, id) => tools.GetDatabaseConnection(id),
        [TYPE_SYSTEM_CONNECTORS] = (tools, id) => tools.GetSystemConnector(id),
        [TYPE_WEBSERVICE_BEHAVIOURS] = (tools, id) => tools.GetWebserviceBehaviourItem(id),
        [TYPE_BASIC_AUTH] = (tools, id) => tools.GetBasicAuth(id),
        [TYPE_SMTP] = (tools, id) => tools.GetSmtp(id),
        [TYPE_FTP] = (tools, id) => tools.GetFtp(id),
        [TYPE_POP] = (tools, id) => tools.GetPop(id),
        [TYPE_FILE_SYSTEMS] = (tools, id) => tools.GetFileSystem(id),
        [TYPE_OAUTH] = (tools, id) => tools.GetOAuth(id),
        [TYPE_COUNTERS] = (tools, id) => tools.GetCounter(id),
        [TYPE_EMAIL_GROUPS] = (tools, id) => tools.GetEmailGroup(id)
    };

    /// <summary>
    /// The settings of each item type that a caller may change, by plain name
    /// rather than as they appear in the catalogue. Neither ids nor secrets are
    /// among them.
    /// </summary>
    private static readonly Dictionary<string, string[]> UPDATE_FIELDS = new(StringComparer.OrdinalIgnoreCase)
    {
        [TYPE_SMTP] = new[] { "description", "host", "protocol", "port", "userName" },
        [TYPE_POP] = new[] { "description", "host", "port", "userName", "mailboxType", "secure", "connectTimeout", "readTimeout" },
        [TYPE_FTP] = new[] { "description", "address", "protocol", "port", "passive", "userName", "connectTimeout", "idleTimeout" },
        [TYPE_FILE_SYSTEMS] = new[] { "description", "path" },
        [TYPE_SYSTEM_CONNECTORS] = new[] { "description", "company", "userId", "options", "connectorVersion" },
        [TYPE_DATABASE_CONNECTIONS] = new[] { "description", "server", "database" },
        [TYPE_EMAIL_GROUPS] = new[] { "description", "smtpServerId", "fromAddress", "toAddresses", "ccAddresses", "bccAddresses" }
    };

    /// <summary>Item types UpdateSetupItem does not change, with where they are changed instead.</summary>
    private static readonly Dictionary<string, string> UPDATE_REDIRECTS = new(StringComparer.OrdinalIgnoreCase)
    {
        [TYPE_OAUTH] = "Update an OAuth credential with UpdateOAuthCredential.",
        [TYPE_WEBSERVICE_BEHAVIOURS] = "Change a behaviour's headers with SetWebserviceHeaders and its authentication with SetWebserviceAuth; its base URL, paging and throttling are changed in Setup > Webservice Behaviour.",
        [TYPE_BASIC_AUTH] = "Basic auth credentials are changed in Setup > Basic Authentication.",
        [TYPE_COUNTERS] = "Counters are changed in Setup > Counters, so a running sequence is never altered from chat."
    };

    /// <summary>
    /// Parts of a field name that mark it as a credential.
    /// </summary>
    private static readonly string[] SECRET_NAME_PARTS = { "password", "secret", "token", "key", "connectionstring", "clientid", "tenantid" };
    private static readonly string[] SERVER_KEYS = { "Server", "Data Source", "Address", "Addr" };
    private static readonly string[] DATABASE_KEYS = { "Database", "Initial Catalog" };

    private readonly IEntityPersistenceLookupClient _lookupClient;
    private readonly IEntityPersistenceDatabaseConnectionClient _databaseConnectionClient;
    private readonly IEntityPersistenceSystemConnectorClient _systemConnectorClient;
    private readonly IEntityPersistenceWebserviceClient _webserviceClient;
    private readonly IEntityPersistenceBasicAuthClient _basicAuthClient;
    private readonly IEntityPersistenceSmtpClient _smtpClient;
    private readonly IEntityPersistenceFtpClient _ftpClient;
    private readonly IEntityPersistencePopClient _popClient;
    private readonly IEntityPersistenceFileSystemClient _fileSystemClient;
    private readonly IEntityPersistenceOAuthClient _oauthClient;
    private readonly IEntityPersistenceCountersClient _countersClient;
    private readonly IEntityPersistenceEmailGroupClient _emailGroupClient;

    public SetupItemTools(
        IEntityPersistenceLookupClient lookupClient,
        IEntityPersistenceDatabaseConnectionClient databaseConnectionClient,
        IEntityPersistenceSystemConnectorClient systemConnectorClient,
        IEntityPersistenceWebserviceClient webserviceClient,
        IEntityPersistenceBasicAuthClient basicAuthClient,
        IEntityPersistenceSmtpClient smtpClient,
        IEntityPersistenceFtpClient ftpClient,
        IEntityPersistencePopClient popClient,
        IEntityPersistenceFileSystemClient fileSystemClient,
        IEntityPersistenceOAuthClient oauthClient,
        IEntityPersistenceCountersClient countersClient,
        IEntityPersistenceEmailGroupClient emailGroupClient)
    {
        _lookupClient = lookupClient;
        _databaseConnectionClient = databaseConnectionClient;
        _systemConnectorClient = systemConnectorClient;
        _webserviceClient = webserviceClient;
        _basicAuthClient = basicAuthClient;
        _smtpClient = smtpClient;
        _ftpClient = ftpClient;
        _popClient = popClient;
        _fileSystemClient = fileSystemClient;
        _oauthClient = oauthClient;
        _countersClient = countersClient;
        _emailGroupClient = emailGroupClient;
    }

    /// <summary>
    /// The item with <paramref name="id"/> of a given type, projected as the
    /// listing projects it, so no credential is returned.
    /// </summary>
    public async Task<string> GetSetupItem(string type, string id)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(type) || !GET_HANDLERS.TryGetValue(type, out var getHandler))
        {
            return ToolError.Json($"Unknown or unsupported type '{(string.IsNullOrWhiteSpace(type) ? "(empty)" : type)}'. "
                + $"Supported: {string.Join(", ", GET_HANDLERS.Keys.Select(v => $"'{v}'"))}. "
                + "For lookups use GetLookup; for webserviceBehaviours use GetWebserviceBehaviour.");
        }

        // Only the id passed to the handler is trimmed; the type is matched by the
        // case-insensitive dictionary.
        var trimmedId = id.Trim();
        try
        {
            var record = await getHandler(this, trimmedId);
            return record == null
                ? NotFound(type, trimmedId)
                : JsonSerializer.Serialize(record);
        }
        catch (Exception ex) when (ex.Message.Contains("NoMatchingEntityException"))
        {
            return NotFound(type, trimmedId);
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    private static string NotFound(string type, string id) =>
        ToolError.Json($"No {type} item '{id}'. List them with ListSetupItems('{type}').");

    private async Task<object?> GetDatabaseConnection(string id)
    {
        var connection = await _databaseConnectionClient.GetAsync(id, CancellationToken.None);
        return connection == null ? null : ProjectDatabaseConnection(connection);
    }

    private async Task<object?> GetSystemConnector(string id)
    {
        var connector = await _systemConnectorClient.GetAsync(id, CancellationToken.None);
        return connector == null ? null : ProjectSystemConnector(connector);
    }

    private async Task<object?> GetWebserviceBehaviourItem(string id)
    {
        var all = await _webserviceClient.ListAsync(CancellationToken.None);
        var behaviour = all.FirstOrDefault(b => string.Equals(b.BehaviourId, id, StringComparison.OrdinalIgnoreCase));
        if (behaviour == null)
        {
            return null;
        }

        behaviour.Headers = HeaderRedactor.RedactValues(behaviour.Headers);
        return behaviour;
    }

    private async Task<object?> GetBasicAuth(string id)
    {
        var auth = await _basicAuthClient.GetAsync(id, CancellationToken.None);
        if (auth == null)
        {
            return null;
        }

        // Headers are redacted before the credential is returned; the object is a fresh read and
        // is not saved.
        auth.Headers = HeaderRedactor.RedactValues(auth.Headers);
        return auth;
    }

    private async Task<object?> GetSmtp(string id)
    {
        var all = await _smtpClient.ListAsync(CancellationToken.None);
        // SMTP, POP and e-mail group items are read by scanning the whole listing and matching the
        // id without regard to case.
        var server = all.FirstOrDefault(s => string.Equals(s.EmailId, id, StringComparison.OrdinalIgnoreCase));
        return server == null ? null : ProjectSmtp(server);
    }

    private async Task<object?> GetFtp(string id)
    {
        var server = await _ftpClient.GetAsync(id, CancellationToken.None);
        return server == null ? null : ProjectFtp(server);
    }

    private async Task<object?> GetPop(string id)
    {
        var all = await _popClient.ListAsync(CancellationToken.None);
        var mailbox = all.FirstOrDefault(p => string.Equals(p.Id, id, StringComparison.OrdinalIgnoreCase));
        return mailbox == null ? null : ProjectPop(mailbox);
    }

    private async Task<object?> GetFileSystem(string id)
    {
        var fileSystem = await _fileSystemClient.GetAsync(id, CancellationToken.None);
        return fileSystem == null ? null : ProjectFileSystem(fileSystem);
    }

    private async Task<object?> GetOAuth(string id)
    {
        var credential = await _oauthClient.GetAsync(id, CancellationToken.None);
        return credential == null ? null : OAuthTools.Project(credential);
    }

    private async Task<object?> GetCounter(string id) =>
        await _countersClient.GetAsync(id, CancellationToken.None);

    private async Task<object?> GetEmailGroup(string id)
    {
        var all = await _emailGroupClient.ListAsync(CancellationToken.None);
        return all.FirstOrDefault(g => string.Equals(g.Id, id, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Create a SQL lookup from its SELECT, FROM and optional WHERE clauses,
    /// run against an existing database connection. An id that a lookup
    /// already has is refused.
    /// </summary>
    public async Task<string> CreateLookup(string lookupId, string description, string sqlSelect, string sqlFrom, string? sqlWhere = null, string? databaseConnectionId = null)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
        {
            return ToolError.Json("lookupId must be non-empty.");
        }

        var identityError = SetupIdPolicy.Check(lookupId, "lookupId") ?? SetupIdPolicy.CheckDescription(description);
        if (identityError != null)
        {
            return identityError;
        }

        if (string.IsNullOrWhiteSpace(sqlSelect))
        {
            return ToolError.Json("sqlSelect must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(sqlFrom))
        {
            return ToolError.Json("sqlFrom must be non-empty.");
        }

        // Lookups only run against a managed database connection, which must
        // already exist.
        if (string.IsNullOrWhiteSpace(databaseConnectionId))
        {
            return ToolError.Json("databaseConnectionId must be non-empty - pick one from ListSetupItems('databaseConnections'), or create one with CreateDatabaseConnection first.");
        }

        try
        {
            var existing = await _lookupClient.ListAsync(CancellationToken.None);
            // The existence check ignores case, since saving an id that differs only in case would
            // replace the lookup's SQL.
            if (existing.Any(l => string.Equals(l.Id, lookupId.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                return ToolError.Json($"A lookup '{lookupId.Trim()}' already exists. Reuse it, or pick a new id; creating it again would replace its SQL.");
            }

            // The untrimmed id is used to check the connection while the trimmed id is stored; an
            // id with surrounding spaces is checked as given.
            var connection = await _databaseConnectionClient.GetAsync(databaseConnectionId, CancellationToken.None);
            if (connection == null)
            {
                return ToolError.Json($"Database connection '{databaseConnectionId}' not found. List the available ids with ListSetupItems('databaseConnections').");
            }
        }
        catch (Exception ex)
        {
            return ToolError.Json($"Could not verify database connection '{databaseConnectionId}': {ex.Message}");
        }

        try
        {
            // The connection is named by a managed reference to its id.
            var lookup = new LookupDto
            {
                Id = lookupId.Trim(),
                Description = description ?? string.Empty,
                SqlSelect = sqlSelect.Trim(),
                SqlFrom = sqlFrom.Trim(),
                SqlWhere = sqlWhere?.Trim() ?? string.Empty,
                ConnectionString = Pelrobex.Data.Model.DbConnection.ManagedConnectionReference.For(databaseConnectionId.Trim()),
                IsInternal = false,
                UseSafeLookup = true,
                CacheLookup = false,
                InternalLookupTable = string.Empty
            };

            var saved = await _lookupClient.AddOrUpdateAsync(lookup, CancellationToken.None);
            return JsonSerializer.Serialize(new
            {
                lookupId = saved.Id,
                description = saved.Description,
                sqlSelect = saved.SqlSelect,
                sqlFrom = saved.SqlFrom,
                sqlWhere = saved.SqlWhere,
                databaseConnectionId = databaseConnectionId.Trim(),
                created = true
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Delete a lookup by id. The lookup's table is left in place.
    /// </summary>
    public async Task<string> DeleteLookup(string lookupId)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
        {
            return ToolError.Json("lookupId must be non-empty.");
        }

        var id = lookupId.Trim();
        try
        {
            var existing = await _lookupClient.ListAsync(CancellationToken.None);
            var match = existing.FirstOrDefault(l => string.Equals(l.Id, id, StringComparison.OrdinalIgnoreCase));
            if (match == null)
            {
                return ToolError.Json($"No lookup '{id}'. Lookups: {string.Join(", ", existing.Select(l => l.Id))}.");
            }

            // The id to delete comes from the list, exactly as the case has it.
            var deleted = await _lookupClient.DeleteAsync(match.Id, CancellationToken.None);
            if (!deleted)
            {
                return ToolError.Json($"The server did not delete lookup '{match.Id}'.");
            }

            return JsonSerializer.Serialize(new { lookupId = match.Id, description = match.Description, deleted, lookupTableKept = true });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    public async Task<string> GetLookups()
    {
        var lookups = await _lookupClient.ListAsync(CancellationToken.None);
        foreach (var l in lookups)
        {
            l.ConnectionString = ConnectionStringRedactor.Redact(l.ConnectionString);
        }
        return JsonSerializer.Serialize(lookups);
    }

    /// <summary>
    /// One lookup definition in full. The lookup's table contents are not
    /// fetched.
    /// </summary>
    public async Task<string> GetLookup(string lookupId)
    {
        if (string.IsNullOrWhiteSpace(lookupId))
        {
            return ToolError.Json("lookupId must be non-empty.");
        }

        try
        {
            var lookup = await _lookupClient.GetAsync(lookupId, CancellationToken.None);
            if (lookup == null)
            {
                return ToolError.Json($"Lookup '{lookupId}' not found.");
            }

            lookup.ConnectionString = ConnectionStringRedactor.Redact(lookup.ConnectionString);
            return JsonSerializer.Serialize(lookup);
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>Dispatches to the listing for one of the supported setup item types.</summary>
    public async Task<string> ListSetupItems(string type)
    {
        if (string.IsNullOrWhiteSpace(type) || !LIST_HANDLERS.TryGetValue(type, out var handler))
        {
            return BuildInvalidTypeError(type);
        }

        return await handler(this);
    }

    private static string BuildInvalidTypeError(string type)
    {
        var supplied = string.IsNullOrWhiteSpace(type) ? "(empty)" : type;
        return ToolError.Json($"Unknown type '{supplied}'. Valid types: {string.Join(", ", LIST_HANDLERS.Keys.Select(v => $"'{v}'"))}.");
    }

    private async Task<string> ListDatabaseConnections()
    {
        var all = await _databaseConnectionClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(ProjectDatabaseConnection).ToArray());
    }

    private async Task<string> ListSystemConnectors()
    {
        var all = await _systemConnectorClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(ProjectSystemConnector).ToArray());
    }

    private async Task<string> ListWebserviceBehaviours()
    {
        var all = await _webserviceClient.ListAsync(CancellationToken.None);
        foreach (var b in all)
        {
            b.Headers = HeaderRedactor.RedactValues(b.Headers);
        }
        return JsonSerializer.Serialize(all);
    }

    /// <summary>
    /// Basic-auth credentials, listed with their header values redacted.
    /// </summary>
    private async Task<string> ListBasicAuth()
    {
        var all = await _basicAuthClient.ListAsync(CancellationToken.None);
        foreach (var a in all)
        {
            a.Headers = HeaderRedactor.RedactValues(a.Headers);
        }
        return JsonSerializer.Serialize(all);
    }

    /// <summary>
    /// OAuth credentials, each projected by OAuthTools so that no secret is
    /// returned.
    /// </summary>
    private async Task<string> ListOAuth()
    {
        var all = await _oauthClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(OAuthTools.Project).ToArray());
    }

    private async Task<string> ListCounters()
    {
        var all = await _countersClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(c => new
        {
            c.CounterId,
            c.Description,
            c.Prefix,
            c.Suffix,
            c.StartingValue,
            c.Step,
            c.CounterLength,
            c.EvaluateKey,
            c.EvaluateFormula
        }).ToArray());
    }

    private async Task<string> ListEmailGroups()
    {
        var all = await _emailGroupClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all);
    }

    private async Task<string> ListSmtp()
    {
        // Carries a user name; the password is never listed.
        var all = await _smtpClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(ProjectSmtp).ToArray());
    }

    private async Task<string> ListFtp()
    {
        // Carries a user name; the password is never listed.
        var all = await _ftpClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(ProjectFtp).ToArray());
    }

    private async Task<string> ListPop()
    {
        // Carries a user name; the password is never listed.
        var all = await _popClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(ProjectPop).ToArray());
    }

    private async Task<string> ListFileSystems()
    {
        // Secrets in each config are redacted.
        var all = await _fileSystemClient.ListAsync(CancellationToken.None);
        return JsonSerializer.Serialize(all.Select(ProjectFileSystem).ToArray());
    }

    // The projections below are what both the listings and the readbacks after
    // an update return, kept in one place so a readback has the same shape and
    // carries no credential.

    internal static object ProjectDatabaseConnection(DbConnectionDto dto) =>
        new { dto.Id, dto.Description, connectionString = ConnectionStringRedactor.Redact(dto.ConnectionString) };

    internal static object ProjectSystemConnector(SystemConnectorDTO dto) =>
        new { dto.SystemId, dto.Description, dto.UserId, dto.Company, dto.SystemType, dto.Assembly, dto.ConnectorVersion, dto.Options, dto.AuthorisationId };

    internal static object ProjectSmtp(SmtpEssenceDto dto) =>
        new { dto.EmailId, dto.Description, dto.Type, dto.Host, dto.UserName, dto.Protocol, dto.Port };

    internal static object ProjectFtp(FtpDto dto) =>
        new { dto.FTPId, dto.Description, dto.Address, dto.UserName, dto.ConnectionType, dto.SSL, dto.ImplicitSSL, dto.SSH, dto.Port, dto.ConnectTimeOut, dto.IdleTimeOut };

    internal static object ProjectPop(PopEssenceDto dto) =>
        new { dto.Id, dto.Description, dto.Type, dto.Host, dto.Port, dto.UserName, dto.Protocol, dto.ConnectTimeout, dto.ReadTimeout, dto.ServerAuthenticationType };

    internal static object ProjectFileSystem(FileSystemDto dto) =>
        // Every config property whose name looks like a secret is blanked.
        new { dto.Id, dto.Description, dto.Type, config = RedactFileSystemConfigSecrets(dto.Config) };

    private static string RedactFileSystemConfigSecrets(string configJson)
    {
        // Null becomes empty text; whitespace-only text is returned unchanged.
        if (string.IsNullOrWhiteSpace(configJson))
        {
            return configJson ?? string.Empty;
        }

        try
        {
            using var doc = JsonDocument.Parse(configJson);
            // Only a top-level object is redacted; an array or scalar config is returned as it is,
            // including any secret values it holds.
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
            {
                return configJson;
            }

            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
            {
                writer.WriteStartObject();
                foreach (var property in doc.RootElement.EnumerateObject())
                {
                    // Property names are tested at every level; object and array values are
                    // walked so a nested secret is redacted too.
                    if (IsSensitivePropertyName(property.Name))
                    {
                        writer.WriteString(property.Name, REDACTED_PLACEHOLDER);
                    }
                    else
                    {
                        writer.WritePropertyName(property.Name);
                        WriteRedactedValue(writer, property.Value);
                    }
                }
                writer.WriteEndObject();
            }

            return Encoding.UTF8.GetString(stream.ToArray());
        }
        catch (JsonException)
        {
            // Not JSON: returned as it is.
            return configJson;
        }
    }

    private static void WriteRedactedValue(Utf8JsonWriter writer, JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                writer.WriteStartObject();
                foreach (var property in element.EnumerateObject())
                {
                    if (IsSensitivePropertyName(property.Name))
                    {
                        writer.WriteString(property.Name, REDACTED_PLACEHOLDER);
                    }
                    else
                    {
                        writer.WritePropertyName(property.Name);
                        WriteRedactedValue(writer, property.Value);
                    }
                }
                writer.WriteEndObject();
                break;
            case JsonValueKind.Array:
                writer.WriteStartArray();
                foreach (var item in element.EnumerateArray())
                {
                    WriteRedactedValue(writer, item);
                }
                writer.WriteEndArray();
                break;
            default:
                element.WriteTo(writer);
                break;
        }
    }

    private static bool IsSensitivePropertyName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }

        var lower = name.ToLowerInvariant();
        // The same name parts as SECRET_NAME_PARTS mark a property as a secret.
        return SECRET_NAME_PARTS.Any(p => lower.Contains(p));
    }

    /// <summary>
    /// Change the settings of a setup item by the plain names in UPDATE_FIELDS.
    /// Every field name is checked before any write; a name that looks like a
    /// credential is refused, as is any field the type does not accept. The id
    /// of an item is never changed. The reply lists each change as a
    /// before-and-after pair, with the item as saved.
    /// </summary>
    public async Task<string> UpdateSetupItem(string type, string id, string fieldsJson)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        // Redirects are checked before the allowed-field table; these types have no entry there
        // and would otherwise get the generic unknown-type error.
        if (!string.IsNullOrWhiteSpace(type) && UPDATE_REDIRECTS.TryGetValue(type, out var redirect))
        {
            return ToolError.Json(redirect);
        }

        if (string.IsNullOrWhiteSpace(type) || !UPDATE_FIELDS.TryGetValue(type, out var allowed))
        {
            return ToolError.Json($"Unknown or unsupported type '{(string.IsNullOrWhiteSpace(type) ? "(empty)" : type)}'. "
                + $"Supported: {string.Join(", ", UPDATE_FIELDS.Keys.Select(v => $"'{v}'"))}. "
                + "Lookups are replaced with DeleteLookup and CreateLookup.");
        }

        Dictionary<string, JsonElement> fields;
        try
        {
            // "null" deserialises to null and becomes an empty map, refused below; a JSON array or
            // scalar throws JsonException and gets the usage message.
            fields = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(fieldsJson ?? string.Empty)
                ?? new Dictionary<string, JsonElement>();
        }
        catch (JsonException)
        {
            return ToolError.Json($"fieldsJson must be a JSON object of field to new value, e.g. {{\"description\":\"Main relay\",\"port\":587}}. Fields for {type}: {string.Join(", ", allowed)}.");
        }

        // Field names are re-keyed case-insensitively so "Port" and "port" reach the same setter.
        // Two keys differing only in case throw ArgumentException here, which is not caught and
        // escapes the method.
        fields = new Dictionary<string, JsonElement>(fields, StringComparer.OrdinalIgnoreCase);

        if (fields.Count == 0)
        {
            return ToolError.Json($"fieldsJson must name at least one field. Fields for {type}: {string.Join(", ", allowed)}.");
        }

        // Fields the type does not accept are refused before any write; a name
        // that looks like a credential gets its own message.
        foreach (var field in fields.Keys)
        {
            // An allowed name is accepted before the credential test, so "smtpServerId" is not
            // refused even though it contains a secret-looking part.
            if (allowed.Contains(field, StringComparer.OrdinalIgnoreCase))
            {
                continue;
            }

            var lower = field.ToLowerInvariant();
            // Only names outside the allowed list are tested, and by substring: for example
            // "apiKey" and "monkey" both contain "key" and are both refused as credentials.
            if (SECRET_NAME_PARTS.Any(p => lower.Contains(p)))
            {
                return ToolError.Json($"'{field}' is a credential and is never set from chat. The user enters it in Setup; never ask for it here.");
            }

            return ToolError.Json($"'{field}' cannot be changed on {type}. Fields: {string.Join(", ", allowed)}. The id cannot be changed: create a new item instead.");
        }

        var itemId = id.Trim();
        var changes = new FieldChanges(fields);
        try
        {
            // The type is matched to its canonical key so the switch cases, which compare exactly,
            // match any casing. emailGroups is the only remaining key, so the default case handles
            // it.
            return await (UPDATE_FIELDS.Keys.First(k => string.Equals(k, type, StringComparison.OrdinalIgnoreCase)) switch
            {
                TYPE_SMTP => UpdateSmtp(itemId, changes),
                TYPE_POP => UpdatePop(itemId, changes),
                TYPE_FTP => UpdateFtp(itemId, changes),
                TYPE_FILE_SYSTEMS => UpdateFileSystem(itemId, changes),
                TYPE_SYSTEM_CONNECTORS => UpdateSystemConnector(itemId, changes),
                TYPE_DATABASE_CONNECTIONS => UpdateDatabaseConnection(itemId, changes),
                _ => UpdateEmailGroup(itemId, changes)
            });
        }
        catch (FieldValueException ex)
        {
            return ToolError.Json(ex.Message);
        }
        catch (Exception ex) when (ex.Message.Contains("NoMatchingEntityException"))
        {
            return NotFound(type, itemId);
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Remove a setup item other than a lookup by type and id. The item is read
    /// first through GetSetupItem, so an unknown id is reported rather than
    /// deleted, and nothing is deleted while another setup item names it. A
    /// file system derived from an FTP server is not removable here; the FTP
    /// server is deleted instead.
    /// </summary>
    public async Task<string> DeleteSetupItem(string type, string id)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return ToolError.Json("id must be non-empty.");
        }

        if (string.Equals(type, "lookups", StringComparison.OrdinalIgnoreCase))
        {
            return ToolError.Json("Delete a SQL lookup with DeleteLookup, and a lookup table with DeleteLookupTable.");
        }

        if (string.IsNullOrWhiteSpace(type) || !LIST_HANDLERS.ContainsKey(type))
        {
            return BuildInvalidTypeError(type);
        }

        var canonical = LIST_HANDLERS.Keys.First(k => string.Equals(k, type, StringComparison.OrdinalIgnoreCase));
        var itemId = id.Trim();
        // An "ftp:" id is refused before any read, so nothing is looked up or deleted for it.
        if (canonical == TYPE_FILE_SYSTEMS && itemId.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
        {
            return ToolError.Json($"'{itemId}' is the file system IMan derives from FTP server '{itemId.Substring("ftp:".Length)}'. Delete the FTP server with DeleteSetupItem('ftp', ...) instead.");
        }

        try
        {
            // Confirms the item exists before anything is deleted.
            var current = await GetSetupItem(canonical, itemId);
            var record = JsonSerializer.Deserialize<JsonElement>(current);
            if (record.ValueKind == JsonValueKind.Object && record.TryGetProperty("error", out _))
            {
                return current;
            }

            // The dependency check runs after the existence check and before the delete. Between
            // them another caller may add a dependant, and nothing prevents that.
            var dependants = await FindDependants(canonical, itemId);
            if (dependants.Count > 0)
            {
                return ToolError.Json($"{canonical} '{itemId}' is still used by {string.Join(", ", dependants)}. Point those at another item or delete them first.");
            }

            var deleted = await DeleteById(canonical, itemId);
            if (!deleted)
            {
                return ToolError.Json($"The server did not delete {canonical} '{itemId}'.");
            }

            return JsonSerializer.Serialize(new
            {
                type = canonical,
                id = itemId,
                deleted,
                item = record,
                integrationsChecked = true,
                integrationsNotCheckedNote = INTEGRATIONS_NOT_CHECKED
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    /// <summary>
    /// Returned with every deletion: integrations that name the item are not
    /// part of the dependency check.
    /// </summary>
    private const string INTEGRATIONS_NOT_CHECKED =
        "Integrations that name this item were not checked; any that do will fail until they are pointed at another item.";

    /// <summary>
    /// The setup items that name the given item: e-mail groups for an SMTP
    /// server, lookups for a database connection, and webservice behaviours
    /// for a basic-auth or OAuth credential.
    /// </summary>
    private async Task<List<string>> FindDependants(string type, string id)
    {
        var dependants = new List<string>();

        // Only SMTP servers, database connections, basic-auth and OAuth credentials have
        // dependants checked; every other type returns an empty list.
        if (type == TYPE_SMTP)
        {
            var destinations = await _emailGroupClient.ListAsync(CancellationToken.None);
            dependants.AddRange(destinations
                .Where(g => string.Equals(g.SmtpServerId, id, StringComparison.OrdinalIgnoreCase))
                .Select(g => $"e-mail group '{g.Id}'"));

            return dependants;
        }

        if (type == TYPE_DATABASE_CONNECTIONS)
        {
            var reference = ManagedConnectionReference.For(id);
            var lookups = await _lookupClient.ListAsync(CancellationToken.None);
            // A lookup counts as a dependant only when its stored connection string, trimmed,
            // equals the managed reference; a lookup with a literal connection string to the same
            // server is not found.
            dependants.AddRange(lookups
                .Where(l => string.Equals(l.ConnectionString?.Trim(), reference, StringComparison.OrdinalIgnoreCase))
                .Select(l => $"lookup '{l.Id}'"));

            return dependants;
        }

        if (type == TYPE_BASIC_AUTH || type == TYPE_OAUTH)
        {
            // Either kind of credential is named by a webservice behaviour's
            // authentication of that kind.
            var authType = type == TYPE_BASIC_AUTH ? HttpAuthenticationType.eBasicAuthentication : HttpAuthenticationType.eOAuth20;
            var behaviours = await _webserviceClient.ListAsync(CancellationToken.None);
            dependants.AddRange(behaviours
                .Where(b => b.AuthenticationType == authType
                    && string.Equals(b.AuthenticationId, id, StringComparison.OrdinalIgnoreCase))
                .Select(b => $"webservice behaviour '{b.BehaviourId}'"));
        }

        return dependants;
    }

    /// <summary>
    /// Callers pass only canonical type names; any name not listed, emailGroups included, deletes
    /// an e-mail group.
    /// </summary>
    private Task<bool> DeleteById(string type, string id) => type switch
    {
        TYPE_DATABASE_CONNECTIONS => _databaseConnectionClient.DeleteAsync(id, CancellationToken.None),
        TYPE_SYSTEM_CONNECTORS => _systemConnectorClient.DeleteAsync(id, CancellationToken.None),
        TYPE_WEBSERVICE_BEHAVIOURS => _webserviceClient.DeleteAsync(id, CancellationToken.None),
        TYPE_BASIC_AUTH => _basicAuthClient.DeleteAsync(id, CancellationToken.None),
        TYPE_SMTP => _smtpClient.DeleteAsync(id, CancellationToken.None),
        TYPE_FTP => _ftpClient.DeleteAsync(id, CancellationToken.None),
        TYPE_POP => _popClient.DeleteAsync(id, CancellationToken.None),
        TYPE_FILE_SYSTEMS => _fileSystemClient.DeleteAsync(id, CancellationToken.None),
        TYPE_OAUTH => _oauthClient.DeleteAsync(id, CancellationToken.None),
        TYPE_COUNTERS => _countersClient.DeleteAsync(id, CancellationToken.None),
        _ => _emailGroupClient.DeleteAsync(id, CancellationToken.None)
    };

    /// <summary>
    /// An SMTP server is found in the listing, changed in place and saved whole.
    /// </summary>
    private async Task<string> UpdateSmtp(string id, FieldChanges changes)
    {
        var all = await _smtpClient.ListAsync(CancellationToken.None);
        var server = all.FirstOrDefault(s => string.Equals(s.EmailId, id, StringComparison.OrdinalIgnoreCase));
        if (server == null)
        {
            return NotFound(TYPE_SMTP, id);
        }

        // Each setter returns the current value when its field was not given, so all of them run
        // in every update. The order decides which refused field is reported when several are bad.
        server.Description = changes.Text("description", server.Description, maxLength: 60);
        server.Host = changes.Text("host", server.Host);
        server.Protocol = changes.Choice("protocol", server.Protocol, MailServerTools.SMTP_PROTOCOLS);
        server.Port = changes.Port("port", server.Port);
        server.UserName = changes.Text("userName", server.UserName);

        var saved = await _smtpClient.AddOrUpdateAsync(server, CancellationToken.None);
        return Updated(TYPE_SMTP, id, changes, ProjectSmtp(saved ?? server));
    }

    /// <summary>
    /// A POP server is found in the listing, changed in place and saved whole
    /// under the same id. The password is not among the settings.
    /// </summary>
    private async Task<string> UpdatePop(string id, FieldChanges changes)
    {
        var all = await _popClient.ListAsync(CancellationToken.None);
        var mailbox = all.FirstOrDefault(p => string.Equals(p.Id, id, StringComparison.OrdinalIgnoreCase));
        if (mailbox == null)
        {
            return NotFound(TYPE_POP, id);
        }

        mailbox.Description = changes.Text("description", mailbox.Description, maxLength: 60);
        mailbox.Host = changes.Text("host", mailbox.Host);
        mailbox.UserName = changes.Text("userName", mailbox.UserName);
        var newType = changes.Choice("mailboxType", mailbox.Type, MailServerTools.MAILBOX_TYPES);
        // secure maps onto the protocol: true gives Pop3Ssl, false gives Pop3. Without secure, the
        // current protocol is kept only if it is Pop3Ssl; any other current protocol is saved as
        // Pop3.
        var newProtocol = changes.Flag("secure", mailbox.Protocol == PopServerProtocol.Pop3Ssl) ? PopServerProtocol.Pop3Ssl : PopServerProtocol.Pop3;
        // When the type or protocol changes and no port is given, the port
        // becomes the default for the new combination.
        var typeChanged = newType != mailbox.Type || newProtocol != mailbox.Protocol;
        mailbox.Type = newType;
        mailbox.Protocol = newProtocol;
        // An explicit port always wins. Without one, the port follows the default only when type
        // or protocol changed; otherwise it is left as it was. Record logs the default as the
        // change to port even though the caller never named port.
        mailbox.Port = changes.Has("port") || !typeChanged
            ? changes.Port("port", mailbox.Port)
            : changes.Record("port", mailbox.Port, EMailServerPorts.Default(newType, newProtocol));
        mailbox.ConnectTimeout = changes.Number("connectTimeout", mailbox.ConnectTimeout, 1, 600);
        mailbox.ReadTimeout = changes.Number("readTimeout", mailbox.ReadTimeout, 1, 600);

        var saved = await _popClient.AddOrUpdateAsync(mailbox, CancellationToken.None);
        return Updated(TYPE_POP, id, changes, ProjectPop(saved ?? mailbox));
    }

    /// <summary>
    /// An FTP server is read through its full DTO, changed in place and saved
    /// whole. The protocol is one of FtpServerTools.PROTOCOLS.
    /// </summary>
    private async Task<string> UpdateFtp(string id, FieldChanges changes)
    {
        var ftp = await _ftpClient.GetAsync(id, CancellationToken.None);
        if (ftp == null)
        {
            return NotFound(TYPE_FTP, id);
        }

        ftp.Description = changes.Text("description", ftp.Description, maxLength: 60);
        ftp.Address = changes.Text("address", ftp.Address);
        ftp.UserName = changes.Text("userName", ftp.UserName);
        // The current protocol is looked up by the name FtpServerTools derives from the SSL,
        // ImplicitSSL and SSH flags; a name missing from PROTOCOLS would throw
        // KeyNotFoundException here.
        var current = FtpServerTools.PROTOCOLS[FtpServerTools.ProtocolName(ftp)];
        var protocol = changes.Choice("protocol", current, FtpServerTools.PROTOCOLS);
        // All three flags are written from the chosen protocol, so no mix of flags from the old
        // protocol survives.
        ftp.SSL = protocol.Ssl;
        ftp.ImplicitSSL = protocol.ImplicitSsl;
        ftp.SSH = protocol.Ssh;
        // When the protocol changes and no port is given, the port becomes the
        // new protocol's default.
        ftp.Port = changes.Has("port") || protocol == current
            ? changes.Port("port", ftp.Port)
            : changes.Record("port", ftp.Port, protocol.DefaultPort);

        // Without passive, the current mode is kept only if it is Passive; any other connection
        // type is saved as Active.
        var passive = changes.Flag("passive", ftp.ConnectionType == FTPConnectionType.Passive);
        ftp.ConnectionType = passive ? FTPConnectionType.Passive : FTPConnectionType.Active;
        ftp.ConnectTimeOut = changes.Number("connectTimeout", ftp.ConnectTimeOut, 1, 600);
        ftp.IdleTimeOut = changes.Number("idleTimeout", ftp.IdleTimeOut, 1, 600);

        var saved = await _ftpClient.AddOrUpdateAsync(ftp, CancellationToken.None);
        return Updated(TYPE_FTP, id, changes, ProjectFtp(saved ?? ftp));
    }

    /// <summary>
    /// A file system derived from an FTP server is changed through that
    /// server. Otherwise the description can be changed, and the path of a
    /// Local file system, written into its config while the config's other
    /// properties are kept.
    /// </summary>
    private async Task<string> UpdateFileSystem(string id, FieldChanges changes)
    {
        if (id.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
        {
            return ToolError.Json($"'{id}' is derived from FTP server '{id.Substring("ftp:".Length)}'. Change the FTP server with UpdateSetupItem('ftp', ...).");
        }

        var fileSystem = await _fileSystemClient.GetAsync(id, CancellationToken.None);
        if (fileSystem == null)
        {
            return NotFound(TYPE_FILE_SYSTEMS, id);
        }

        fileSystem.Description = changes.Text("description", fileSystem.Description, maxLength: 60);

        if (changes.Has("path"))
        {
            if (fileSystem.Type != FileSystemType.Local)
            {
                return ToolError.Json($"path applies only to a Local file system; '{id}' is {fileSystem.Type}, whose settings are changed in Setup > File Systems.");
            }

            // A config that is not a JSON object is replaced by a new object holding only path. A
            // config that is not JSON makes JsonNode.Parse throw, and that error is returned by
            // the caller's catch-all.
            var configNode = !string.IsNullOrWhiteSpace(fileSystem.Config) ? JsonNode.Parse(fileSystem.Config) as JsonObject : null;
            var config = configNode ?? new JsonObject();
            // GetValue<string> throws when the stored path is not a JSON string, for example a
            // number.
            config["path"] = changes.Text("path", config["path"]?.GetValue<string>() ?? string.Empty);
            fileSystem.Config = config.ToJsonString();
        }

        var saved = await _fileSystemClient.AddOrUpdateAsync(fileSystem, CancellationToken.None);
        return Updated(TYPE_FILE_SYSTEMS, id, changes, ProjectFileSystem(saved ?? fileSystem));
    }

    /// <summary>
    /// A system connector is read, changed in place and saved whole; its
    /// options and connector version may be empty.
    /// </summary>
    private async Task<string> UpdateSystemConnector(string id, FieldChanges changes)
    {
        var connector = await _systemConnectorClient.GetAsync(id, CancellationToken.None);
        if (connector == null)
        {
            return NotFound(TYPE_SYSTEM_CONNECTORS, id);
        }

        connector.Description = changes.Text("description", connector.Description, maxLength: 60);
        connector.Company = changes.Text("company", connector.Company);
        connector.UserId = changes.Text("userId", connector.UserId);
        // allowEmpty lets options and connectorVersion be cleared to empty text.
        connector.Options = changes.Text("options", connector.Options, allowEmpty: true);
        connector.ConnectorVersion = changes.Text("connectorVersion", connector.ConnectorVersion, allowEmpty: true);

        var saved = await _systemConnectorClient.AddOrUpdateAsync(connector, CancellationToken.None);
        return Updated(TYPE_SYSTEM_CONNECTORS, id, changes, ProjectSystemConnector(saved ?? connector));
    }

    /// <summary>
    /// A database connection stores its settings as one connection string.
    /// Only the server's or database's part of it is replaced in place, and the
    /// connection is saved under the same id.
    /// </summary>
    private async Task<string> UpdateDatabaseConnection(string id, FieldChanges changes)
    {
        var connection = await _databaseConnectionClient.GetAsync(id, CancellationToken.None);
        if (connection == null)
        {
            return NotFound(TYPE_DATABASE_CONNECTIONS, id);
        }

        connection.Description = changes.Text("description", connection.Description, maxLength: 60);

        var connectionString = connection.ConnectionString ?? string.Empty;
        // Server is replaced before database, each time in the string left by the step before, so
        // match indices always refer to the current text.
        foreach (var (field, keys) in new[] { ("server", SERVER_KEYS), ("database", DATABASE_KEYS) })
        {
            if (!changes.Has(field))
            {
                continue;
            }

            // Only the first matching key is changed. For example, with "Server=a;Data Source=b"
            // only a is replaced; a later duplicate key keeps its old value.
            var match = FindConnectionStringKey(connectionString, keys);
            if (!match.Success)
            {
                return ToolError.Json($"The connection string of '{id}' has no {string.Join("/", keys)} part to change; edit it in Setup > Database Connections.");
            }

            // The current value given to Text is the raw matched value, so it may include trailing
            // spaces before the next ';'.
            var value = changes.Text(field, match.Groups["value"].Value);
            // A part is one value, so nothing that separates or ends a key=value
            // pair may travel inside it.
            if (value.IndexOfAny(new[] { ';', '{', '}' }) >= 0)
            {
                return ToolError.Json($"{field} must not contain ';', '{{' or '}}'.");
            }

            // Only the value group is spliced out, so the key's spelling and spacing and every
            // other part are kept byte for byte. For example, "Server=old;Database=d" with server
            // "new" gives "Server=new;Database=d".
            connectionString = connectionString.Substring(0, match.Groups["value"].Index)
                + value + connectionString.Substring(match.Groups["value"].Index + match.Groups["value"].Length);
        }

        connection.ConnectionString = connectionString;

        var saved = await _databaseConnectionClient.AddOrUpdateAsync(connection, CancellationToken.None);
        return Updated(TYPE_DATABASE_CONNECTIONS, id, changes, ProjectDatabaseConnection(saved ?? connection));
    }

    /// <summary>
    /// Finds the first part of a connection string whose key is one of
    /// <paramref name="keys"/>; its value runs to the next ';'.
    /// </summary>
    private static Match FindConnectionStringKey(string connectionString, string[] keys)
    {
        var alternation = string.Join("|", keys.Select(Regex.Escape));
        return Regex.Match(
            connectionString,
            @"(?:^|;)\s*(?:" + alternation + @")\s*=\s*(?<value>[^;]*)",
            RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// An e-mail group is found in the listing, changed in place and saved
    /// whole. Its SMTP server must exist, and its addresses are checked and
    /// normalised by MailServerTools.
    /// </summary>
    private async Task<string> UpdateEmailGroup(string id, FieldChanges changes)
    {
        var all = await _emailGroupClient.ListAsync(CancellationToken.None);
        var group = all.FirstOrDefault(g => string.Equals(g.Id, id, StringComparison.OrdinalIgnoreCase));
        if (group == null)
        {
            return NotFound(TYPE_EMAIL_GROUPS, id);
        }

        group.Description = changes.Text("description", group.Description, maxLength: 60);
        if (changes.Has("smtpServerId"))
        {
            var serverId = changes.Text("smtpServerId", group.SmtpServerId);
            // The server must exist; its id is stored as the server spells it.
            var servers = await _smtpClient.ListAsync(CancellationToken.None);
            var server = servers.FirstOrDefault(s => string.Equals(s.EmailId, serverId, StringComparison.OrdinalIgnoreCase));
            if (server == null)
            {
                return ToolError.Json($"No SMTP server '{serverId}'. SMTP servers: {string.Join(", ", servers.Select(s => s.EmailId))}.");
            }

            // The server's own spelling is stored, so FindDependants' case-insensitive match and
            // the saved data agree.
            group.SmtpServerId = server.EmailId;
        }

        // Each entry is field, whether it must be non-empty, and its length limit. Every list is
        // checked here before any group property is written.
        foreach (var (field, required, max) in new[] { ("toAddresses", true, 1000), ("fromAddress", false, 120), ("ccAddresses", false, 1000), ("bccAddresses", false, 1000) })
        {
            // Every given address list is checked before any is written.
            if (changes.Has(field))
            {
                var problem = MailServerTools.CheckAddressList(changes.Raw(field), field, required, max);
                if (problem != null)
                {
                    return problem;
                }
            }
        }

        // toAddresses passes no allowEmpty, so an emptied list is refused by Text even after
        // CheckAddressList.
        group.ToAddress = changes.Text("toAddresses", group.ToAddress, normalise: MailServerTools.NormaliseAddresses);
        group.FromAddress = changes.Text("fromAddress", group.FromAddress, allowEmpty: true, normalise: MailServerTools.NormaliseAddresses);
        group.CCAddress = changes.Text("ccAddresses", group.CCAddress, allowEmpty: true, normalise: MailServerTools.NormaliseAddresses);
        group.BCCAddress = changes.Text("bccAddresses", group.BCCAddress, allowEmpty: true, normalise: MailServerTools.NormaliseAddresses);

        var saved = await _emailGroupClient.AddOrUpdateAsync(group, CancellationToken.None);
        // An e-mail group is returned unprojected; its listing returns the same DTO.
        return Updated(TYPE_EMAIL_GROUPS, id, changes, saved ?? group);
    }

    private static string Updated(string type, string id, FieldChanges changes, object record) =>
        JsonSerializer.Serialize(new { type, id, updated = changes.Applied, item = record, saved = true });

    /// <summary>A field value an update refuses; its message is returned to the caller.</summary>
    private sealed class FieldValueException : Exception
    {
        public FieldValueException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The fields an update was given, read by type. Applied records each
    /// change under its field name with the before and after values.
    /// </summary>
    private sealed class FieldChanges(Dictionary<string, JsonElement> fields)
    {
        /// <summary>
        /// Case-insensitive, so the field names given by callers and those used by the setters land
        /// on the same entry.
        /// </summary>
        public Dictionary<string, object> Applied { get; } = new(StringComparer.OrdinalIgnoreCase);

        public bool Has(string field) => fields.ContainsKey(field);

        /// <summary>
        /// The raw text a string field was given, or null when it was not among
        /// the fields or was not text.
        /// </summary>
        public string? Raw(string field) =>
            fields.TryGetValue(field, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString()
                : null;

        public T Record<T>(string field, T before, T after)
        {
            // A field set to the value it already holds is not listed under updated, so a reply
            // can report saved with an empty updated map.
            if (!Equals(before, after))
            {
                Applied[field] = new { from = before, to = after };
            }

            return after;
        }

        /// <summary>
        /// The text the caller supplied, trimmed or passed through normalise
        /// where one is given, or the current value when the field was not
        /// among them. Empty text is accepted only where allowEmpty says so,
        /// and text longer than maxLength, when that is set, is refused.
        /// </summary>
        public string Text(string field, string current, int maxLength = 0, bool allowEmpty = false, Func<string, string>? normalise = null)
        {
            if (!fields.TryGetValue(field, out var value))
            {
                // A null stored value reads back as empty text, so a save writes empty text where
                // null was.
                return current ?? string.Empty;
            }

            // JSON null is taken as empty text, so it clears a field only where allowEmpty is set.
            if (value.ValueKind != JsonValueKind.String && value.ValueKind != JsonValueKind.Null)
            {
                throw new FieldValueException($"{field} must be a string.");
            }

            // A normaliser receives the raw string, which may be null for JSON null, and does its
            // own trimming. Without one, null becomes empty text and falls to the allowEmpty check
            // below.
            var text = normalise != null
                ? normalise(value.GetString())
                : (value.GetString() ?? string.Empty).Trim();
            if (text.Length == 0 && !allowEmpty)
            {
                throw new FieldValueException($"{field} must not be empty.");
            }

            // A maxLength of 0 means no length limit.
            if (maxLength > 0 && text.Length > maxLength)
            {
                throw new FieldValueException($"{field} is {text.Length} characters; it allows at most {maxLength}.");
            }

            // A null current is recorded as empty text, so setting an unset field to empty with
            // allowEmpty records no change.
            return Record(field, current ?? string.Empty, text);
        }

        /// <summary>
        /// A whole number within the given bounds, or the current value when
        /// the field was not among the fields. Anything else is refused rather
        /// than coerced.
        /// </summary>
        public int Number(string field, int current, int min, int max)
        {
            if (!fields.TryGetValue(field, out var value))
            {
                return current;
            }

            // TryGetInt32 refuses fractions and values outside int range, so 587.5 or 1e12 fail
            // here instead of being rounded or wrapped; a number that is whole but outside
            // min..max, such as port 0 or 70000, is refused by the same message.
            if (value.ValueKind != JsonValueKind.Number || !value.TryGetInt32(out var number) || number < min || number > max)
            {
                throw new FieldValueException($"{field} must be a whole number from {min} to {max}.");
            }

            return Record(field, current, number);
        }

        /// <summary>
        /// A server port, from 1 to 65535.
        /// </summary>
        public int Port(string field, int current) => Number(field, current, 1, 65535);

        /// <summary>
        /// A yes/no setting, or the current value when the field was not among
        /// the fields. Only JSON true and false are accepted.
        /// </summary>
        public bool Flag(string field, bool current)
        {
            if (!fields.TryGetValue(field, out var value))
            {
                return current;
            }

            // Strings such as "true" and numbers such as 1 are refused.
            if (value.ValueKind != JsonValueKind.True && value.ValueKind != JsonValueKind.False)
            {
                throw new FieldValueException($"{field} must be true or false.");
            }

            return Record(field, current, value.GetBoolean());
        }

        /// <summary>
        /// The option the caller named, looked up in <paramref name="options"/>,
        /// or the current value when the field was not among the fields. A name
        /// that is not an option is refused.
        /// </summary>
        public T Choice<T>(string field, T current, Dictionary<string, T> options)
        {
            if (!fields.TryGetValue(field, out var value))
            {
                return current;
            }

            // A non-string value becomes the empty name, so it is refused unless an option is
            // keyed by empty text.
            var name = value.ValueKind == JsonValueKind.String ? (value.GetString() ?? string.Empty).Trim() : string.Empty;
            if (!options.TryGetValue(name, out var next))
            {
                throw new FieldValueException($"{field} must be one of: {string.Join(", ", options.Keys)}.");
            }

            // The change is recorded by the options' own names, so two
            // spellings of one value compare equal.
            var before = options.FirstOrDefault(o => Equals(o.Value, current)).Key ?? current?.ToString() ?? string.Empty;
            // next came out of options, so some key maps to it and First cannot throw. Where
            // several keys share one value, the first key in the dictionary's order is the name
            // recorded.
            var after = options.First(o => Equals(o.Value, next)).Key;
            Record(field, before, after);
            return next;
        }
    }
}
