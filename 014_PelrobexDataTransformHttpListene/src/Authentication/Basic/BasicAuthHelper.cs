/*
 * Decodes a Basic authorization parameter into a user name and password, and compares credentials
 * with expected values. BasicAuthenticationIdentity is a GenericIdentity with authentication type
 * "Basic" that also carries the password.
 */
using System;
using System.Linq;
using System.Security.Principal;

namespace Pelrobex.Data.Transform.HttpListener.Authentication.Basic
{
    public class BasicAuthenticationIdentity : GenericIdentity
    {
        public BasicAuthenticationIdentity(string name, string password) : base(name, "Basic")
        {
            Password = password;
        }

        public string Password { get; set; }
    }

    public class BasicAuthHelper
    {
        public static bool TryGetTokensFromBasicAuthHeaderParameter(string authParameter, out string[] tokens)
        {
            // Invalid Base64 throws FormatException here rather than returning false, so callers
            // see the exception.
            byte[] credentialBytes = Convert.FromBase64String(authParameter);

            // Splits at the first colon only, so a password may contain colons: "ann:a:b" gives
            // "ann" and "a:b".
            string[] credentials = System.Text.Encoding.UTF8.GetString(credentialBytes).Split(new[] { ':' }, 2);

            tokens = credentials.Select(s => s).ToArray();

            // Text with no colon leaves one token and returns false, with tokens still holding
            // that single element.
            if (tokens.Length < 2)
            {
                return false;
            }

            return true;
        }

        public static bool IsCredentialMatch(string username, string password, string expectedUsername, string expectedPassword)
        {
            // The user name matches regardless of case; the password must match in case too.
            return username.Equals(expectedUsername, StringComparison.InvariantCultureIgnoreCase) && password.Equals(expectedPassword, StringComparison.InvariantCulture);
        }
    }
}
