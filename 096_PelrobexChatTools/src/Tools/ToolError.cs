using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Shared helper for uniform tool error replies. These return strings
/// because the tools' own public contracts are string-typed.
///
/// LITERAL_TEXT: the default encoder escapes every non-ASCII code point,
/// so a message containing non-English text would reach the agent as an
/// unreadable \uXXXX run. UnsafeRelaxedJsonEscaping keeps such text as
/// written; the payload is text the agent reads, never inline JSON inside
/// an HTML context.
/// </summary>
internal static class ToolError
{
    /// <summary>
    /// Shared and static because options instances are meant to be reused; this encoder still
    /// escapes quotes and control characters, so the output stays valid JSON.
    /// </summary>
    private static readonly JsonSerializerOptions LITERAL_TEXT = new()
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    // `{ "error": "..." }`
    public static string Json(string message)
        => JsonSerializer.Serialize(new { error = message }, LITERAL_TEXT);
}
