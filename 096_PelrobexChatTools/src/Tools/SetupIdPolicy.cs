namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Length constraints on setup-item ids and descriptions shared across setup tools.
/// </summary>
internal static class SetupIdPolicy
{
    public const int MAX_ID_LENGTH = 12;

    public const int MAX_DESCRIPTION_LENGTH = 60;

    /// <summary>
    /// Validates a new setup-item id against the length rule.
    /// </summary>
    public static string? Check(string id, string parameterName)
    {
        // The length is counted in UTF-16 code units. A null id throws here rather than giving an
        // error.
        if (id.Length > MAX_ID_LENGTH)
        {
            // The message states the actual length, so a 15-character id shows "is 15 characters;
            // ... at most 12".
            return ToolError.Json(
                parameterName + " '" + id + "' is " + id.Length + " characters; setup item ids allow at most " + MAX_ID_LENGTH + ".");
        }

        return null;
    }

    /// <summary>
    /// Validates a setup-item description (omit it to inherit the underlying element's own).
    /// </summary>
    public static string? CheckDescription(string? description)
    {
        // A null description is allowed and inherits the element's own. An empty string passes the
        // check but is kept as given.
        if (description is not null && description.Length > MAX_DESCRIPTION_LENGTH)
        {
            return ToolError.Json(
                "description is " + description.Length + " characters; setup item descriptions allow at most " + MAX_DESCRIPTION_LENGTH + ". Shorten it.");
        }

        return null;
    }
}
