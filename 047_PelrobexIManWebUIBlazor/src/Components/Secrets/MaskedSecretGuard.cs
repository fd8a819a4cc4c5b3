namespace Pelrobex.IManWebUI.Blazor.Components.Secrets;

public static class MaskedSecretGuard
{
    /// <summary>
    /// {0} is the name of the field to re-enter, since a masked stored value cannot be sent.
    /// </summary>
    private const string MESSAGE =
        "Enter the {0} again before authorising. The stored value is only shown masked and cannot be sent from this screen.";

    public static string MessageFor(string fieldName) => string.Format(MESSAGE, fieldName);

    /// <summary>Throws when the value is still the stored mask, so that only a typed secret is sent.</summary>
    public static void RequireTyped(string value, string fieldName)
    {
        if (Pelrobex.Utils.Secrets.SecretMask.IsMasked(value))
        {
            throw new System.InvalidOperationException(MessageFor(fieldName));
        }
    }

    /// <summary>Throws when any entry of an edited body is still the stored mask.</summary>
    public static void RequireTyped(System.Collections.Generic.IDictionary<string, string> body, string fieldName)
    {
        if (Pelrobex.Utils.Secrets.HttpHeaderSecrets.HasMasked(body, Pelrobex.Utils.Secrets.SecretDictionaryKind.Body))
        {
            throw new System.InvalidOperationException(MessageFor(fieldName));
        }
    }
}
