namespace Pelrobex.Chat.Tools
{
    /// <summary>
    /// Result of normalising a caller-supplied value for an enum-typed property.
    /// <see cref="Error"/> is non-null when the value could not be resolved; <see cref="Value"/>
    /// holds the numeric string, or the original value when no normalisation applied.
    /// </summary>
    public record EnumNormalisation(string Value, string Error);
}
