/*
 * Saves and reads SQL database connections for the AI tool layer through the persistence client.
 * CreateDatabaseConnection validates its inputs, builds an ODBC-style connection string, saves it
 * and returns the stored record. GetDatabaseConnection and ListDatabaseConnections return stored
 * records in a reduced shape. Every connection string these methods return passes through
 * ConnectionStringRedactor first, so credential values such as Uid and Pwd come back masked.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.Chat.Tools.Tools;

public class DatabaseConnectionTools
{
    /// <summary>
    /// Used when provider is null or whitespace; the chosen driver name is wrapped in braces after
    /// Driver=.
    /// </summary>
    private const string DEFAULT_DRIVER = "ODBC Driver 17 for SQL Server";
    /// <summary>
    /// Written as both the Uid and Pwd values for SQL auth. The credentialAction text in the
    /// response names it so the user knows what to replace.
    /// </summary>
    private const string CREDENTIAL_PLACEHOLDER = "REPLACE_ME";

    private readonly IEntityPersistenceDatabaseConnectionClient _client;

    public DatabaseConnectionTools(IEntityPersistenceDatabaseConnectionClient client)
    {
        _client = client;
    }

    // Assembles a connection string from the driver, server and database
    // (server and database are mandatory) and saves it. The optional
    // provider defaults to the ODBC 17 driver. Windows auth omits
    // credentials; SQL auth uses the literal REPLACE_ME placeholders for the
    // user to replace. The saved value is returned redacted by
    // ConnectionStringRedactor.
    public async Task<string> CreateDatabaseConnection(
        string connectionId,
        string description,
        string server,
        string database,
        bool useWindowsAuth,
        string? provider = null)
    {
        if (string.IsNullOrWhiteSpace(connectionId))
        {
            return ToolError.Json("connectionId must be non-empty.");
        }

        // The description is checked only when the id passes, so one problem is returned at a
        // time.
        string? idProblem = SetupIdPolicy.Check(connectionId, "connectionId")
            ?? SetupIdPolicy.CheckDescription(description);
        if (idProblem is not null)
        {
            return idProblem;
        }

        if (string.IsNullOrWhiteSpace(server))
        {
            return ToolError.Json("server must be non-empty.");
        }

        if (string.IsNullOrWhiteSpace(database))
        {
            return ToolError.Json("database must be non-empty.");
        }

        // Example: provider null gives Driver={ODBC Driver 17 for SQL Server}; provider ' X '
        // gives Driver={X}.
        string driver = string.IsNullOrWhiteSpace(provider) ? DEFAULT_DRIVER : provider.Trim();
        string credentials = useWindowsAuth
            ? "Trusted_Connection=yes;"
            : $"Uid={CREDENTIAL_PLACEHOLDER};Pwd={CREDENTIAL_PLACEHOLDER};";
        // Inside the interpolated string, {{ and }} emit literal braces around the driver.
        // Example: server 'db1', database 'Sales' and SQL auth give Driver={ODBC Driver 17 for SQL
        // Server};Server=db1;Database=Sales;Uid=REPLACE_ME;Pwd=REPLACE_ME;Encrypt=Yes;TrustServerCertificate=Yes;.
        string connectionString =
            $"Driver={{{driver}}};" +
            $"Server={server.Trim()};" +
            $"Database={database.Trim()};" +
            credentials +
            "Encrypt=Yes;" +
            "TrustServerCertificate=Yes;";

        try
        {
            // Unlike CreateCounter, no existence probe precedes this call, so what happens to an
            // existing id is left to AddOrUpdateAsync.
            DbConnectionDto saved = await _client.AddOrUpdateAsync(
                new DbConnectionDto
                {
                    Id = connectionId.Trim(),
                    Description = description ?? string.Empty,
                    ConnectionString = connectionString,
                });

            // Uid and Pwd are sensitive keys in the redactor, so even the REPLACE_ME placeholders
            // come back masked. configured is true on every success.
            return JsonSerializer.Serialize(new
            {
                connectionId = saved.Id,
                description = saved.Description,
                connectionString = ConnectionStringRedactor.Redact(saved.ConnectionString),
                configured = true,
                credentialAction = useWindowsAuth
                    ? "None - Windows authentication, no credentials required."
                    : $"The user must replace the {CREDENTIAL_PLACEHOLDER} credentials via Setup > Database Connections before this connection will work. Never ask for the real credentials in chat.",
            });
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    // One saved connection, its connection string redacted as in the listing.
    public async Task<string> GetDatabaseConnection(string dataServerId)
    {
        if (string.IsNullOrWhiteSpace(dataServerId))
        {
            return ToolError.Json("dataServerId must be non-empty.");
        }

        try
        {
            // The id is trimmed both for the lookup and in the not-found message.
            var dto = await _client.GetAsync(dataServerId.Trim());
            return dto is null
                ? ToolError.Json($"Database connection '{dataServerId.Trim()}' not found.")
                : JsonSerializer.Serialize(ToSafeShape(dto));
        }
        catch (Exception ex)
        {
            return ToolError.Json(ex.Message);
        }
    }

    // Lists saved connections with their connection strings redacted.
    public async Task<string> ListDatabaseConnections()
    {
        // Unlike the other two methods, this has no try block, so a client exception propagates to
        // the caller.
        var connections = await _client.ListAsync();
        return JsonSerializer.Serialize(connections.Select(ToSafeShape).ToArray());
    }

    /// <summary>
    /// Returns only Id, Description and the redacted string. The first two keep their C# member
    /// names when serialized, while the third is named connectionString.
    /// </summary>
    private static object ToSafeShape(DbConnectionDto dto)
    {
        return new
        {
            dto.Id,
            dto.Description,
            connectionString = ConnectionStringRedactor.Redact(dto.ConnectionString),
        };
    }
}
