using System.Text;
using System.Text.Encodings.Web;

namespace Pelrobex.Authorization.Data.Models;

/// <summary>What an authenticator app needs to be set up: the shared key and its otpauth URI.</summary>
public class EnableAuthenticatorModel
{
    public string SharedKey { get; set; }

    public string AuthenticatorUri { get; set; }

    public string Code { get; set; }
}

public static class AuthenticatorHelper
{
    private const string ISSUER = "Pelrobex";

    /// <summary>
    /// The key in groups of four, lower case, for typing in; the URI for a QR code, naming the account by its e-mail.
    /// </summary>
    public static EnableAuthenticatorModel CreateSetupModel(string unformattedKey, string email)
    {
        var sharedKey = new StringBuilder();
        for (int position = 0; position < unformattedKey.Length; position += 4)
        {
            if (position > 0)
                sharedKey.Append(' ');
            sharedKey.Append(unformattedKey.AsSpan(position, Math.Min(4, unformattedKey.Length - position)));
        }

        var issuer = UrlEncoder.Default.Encode(ISSUER);
        return new EnableAuthenticatorModel
        {
            SharedKey = sharedKey.ToString().ToLowerInvariant(),
            AuthenticatorUri = $"otpauth://totp/{issuer}:{UrlEncoder.Default.Encode(email ?? string.Empty)}?secret={unformattedKey}&issuer={issuer}&digits=6"
        };
    }
}
