using System;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.Webservices
{
    /// <summary>
    /// Parses and rebuilds an Authorization value; only the "Basic" prefix is base64 user:password,
    /// other prefixes carry the token as User.
    /// </summary>
    public class HttpBasicAuthCredentialSerializer
    {
        public const string DEFAULT_PREFIX = "Basic";

        public HttpBasicAuthCredentialSerializer()
        {
            Prefix = DEFAULT_PREFIX;
        }

        public HttpBasicAuthCredentialSerializer(string serializedValue)
        {
            if (string.IsNullOrEmpty(serializedValue))
            {
                return;
            }
            var authText = string.Empty;
            // Splits on single spaces; any text after the second token is ignored.
            var tokens = serializedValue.Split(' ');
            if (tokens.Length == 1)
            {
                // There is not prefix
                Prefix = string.Empty;
                authText = tokens[0];
            }
            else
            {
                Prefix = tokens[0];
                authText = tokens[1];
            }

            if (Prefix == DEFAULT_PREFIX)
            {
                var auth = StringUtils.Base64Decode(authText);
                var sep = auth.IndexOf(':');
                // No colon, or a colon at position 0, keeps the whole decoded text as User and
                // leaves Pass empty.
                if (sep <= 0) // We found no username / password
                {
                    User = auth;
                    return;
                }

                User = auth.Left(sep);
                Pass = auth.Substring(sep + 1);
            }
            else
            {
                User = authText;
                Pass = string.Empty;
            }
        }

        public string Prefix { get; set; } = string.Empty;
        public string User { get; set; } = string.Empty;
        public string Pass { get; set; } = string.Empty;

        public string EncodedToken
        {
            get
            {
                // Add prefex + space to serialised token

                var requiredToken = (Prefix + " ").TrimStart(Array.Empty<char>());
                
                // With an empty Pass a non-basic token is emitted unencoded, so it round-trips as
                // prefix plus token, e.g. "Bearer abc"; a basic User is encoded again, with a colon
                // appended unless it already holds one.
                if (string.IsNullOrEmpty(Pass) && Prefix != DEFAULT_PREFIX)
                {
                    return requiredToken + User;
                }
                if (string.IsNullOrEmpty(Pass) && User.Contains(":"))
                {
                    return requiredToken + StringUtils.Base64Encode(User);
                }

                return requiredToken + StringUtils.Base64Encode(User + ":" + Pass);
            }
        }
    }
}
