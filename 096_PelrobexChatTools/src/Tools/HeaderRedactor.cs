namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Redacts sensitive HTTP header values.
/// Header NAMES are preserved; only the VALUES are masked.
/// </summary>
internal static class HeaderRedactor
{
    private const string REDACTED = "REDACTED";

    /// <summary>Returns the same keys with every value replaced by REDACTED, or null when the input is null.</summary>
    public static Dictionary<string, string>? RedactValues( Dictionary<string, string>? headers )
    {
        if ( headers == null )
        {
            return null;
        }

        // The copy uses the default comparer, not the input's. Keys stay unique because they come
        // from a dictionary.
        Dictionary<string, string> result = new Dictionary<string, string>( headers.Count );
        foreach ( KeyValuePair<string, string> entry in headers )
        {
            // Every value is masked regardless of header name.
            result[entry.Key] = REDACTED;
        }

        return result;
    }
}
