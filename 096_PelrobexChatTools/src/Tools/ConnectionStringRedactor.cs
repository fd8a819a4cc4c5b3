using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Masks the secret-bearing values of a SQL connection string before it leaves a
/// tool. A connection string carries its credentials inline, so returning it as
/// is would put an authoritative credential into the conversation transcript,
/// tool-result payloads and app logs. The database-connection tools
/// return connection strings, so every such value passes through here.
/// </summary>
internal static class ConnectionStringRedactor
{
    /// <summary>
    /// Only the value is replaced. The key stays, so the caller can still see which settings are
    /// present.
    /// </summary>
    private const string REDACTED_PLACEHOLDER = "REDACTED";

    // Keys whose values are credentials or authentication material. Keys are
    // compared case-insensitively because the keywords are case-insensitive in a
    // connection string.
    private static readonly HashSet<string> SensitiveKeys = new(System.StringComparer.OrdinalIgnoreCase)
    {
        "password", "pwd", "user id", "uid", "user",
        "integrated security", "token", "access token", "auth token",
    };

    // Backstop for strings DbConnectionStringBuilder cannot parse: masks the
    // value of any secret keyword that still carries one.
    private static readonly Regex FallbackSecretPattern = new(
        @"\b(access\s*token|auth\s*token|password|pwd|token)\s*=\s*[^;]*",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// Returns the connection string with every secret-bearing value masked,
    /// using the connection-string parser so quoted values and odd
    /// whitespace are handled, with a regex fallback for anything that parse
    /// rejects.
    /// </summary>
    /// <param name="connectionString">The connection string to mask.</param>
    /// <returns>The masked connection string, or the input unchanged when nothing is set.</returns>
    public static string Redact(string? connectionString)
    {
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            // Null comes back as empty, and whitespace-only input comes back unchanged.
            return connectionString ?? string.Empty;
        }

        try
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Keys are copied first because assigning builder[key] while enumerating builder.Keys
            // would change the collection being enumerated.
            var keys = new List<string>();
            foreach (string key in builder.Keys)
            {
                keys.Add(key);
            }

            foreach (string key in keys)
            {
                if (SensitiveKeys.Contains(key))
                {
                    // For example, the value after Pwd= becomes REDACTED while Server and Database
                    // keep their values.
                    builder[key] = REDACTED_PLACEHOLDER;
                }
            }

            return builder.ConnectionString;
        }
        catch
        {
            // Unparseable here: mask the value after any secret keyword directly.
            return FallbackSecretPattern.Replace(connectionString, match =>
            {
                // Keeps everything up to and including the '=': "pwd = abc" becomes "pwd
                // =REDACTED".
                int equals = match.Value.IndexOf('=');
                return equals < 0 ? match.Value : match.Value.Substring(0, equals + 1) + REDACTED_PLACEHOLDER;
            });
        }
    }
}
