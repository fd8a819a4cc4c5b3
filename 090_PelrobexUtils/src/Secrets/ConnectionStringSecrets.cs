using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Masking of the password inside a connection string: the string goes out whole with its
    /// secret tokens replaced by <see cref="SecretMask"/> placeholders, and a placeholder that comes
    /// back is replaced by the stored token of the same name.
    /// </summary>
    public static class ConnectionStringSecrets
    {
        /// <summary>The connection string with each secret token masked.</summary>
        public static string Mask(string plainText)
        {
            Dictionary<string, string> tokens;
            if (!TryParse(plainText, out tokens)) return SecretMask.Hinted(plainText);

            foreach (string key in tokens.Keys.ToList())
            {
                if (HttpHeaderSecrets.IsSecretName(key.Trim()) && tokens[key].Length > 0)
                    tokens[key] = SecretMask.Hinted(tokens[key]);
            }
            return tokens.ToKeyValueString();
        }

        /// <summary>True when any token of the connection string is a placeholder.</summary>
        public static bool IsMasked(string connectionString)
        {
            Dictionary<string, string> tokens;
            return TryParse(connectionString, out tokens)
                ? tokens.Values.Any(SecretMask.IsMasked)
                : SecretMask.IsMasked(connectionString);
        }

        /// <summary>
        /// The incoming connection string with each placeholder replaced by the stored token of the
        /// same name; every other token keeps its incoming value.
        /// </summary>
        public static string Restore(string incoming, string stored)
        {
            Dictionary<string, string> tokens;
            if (!TryParse(incoming, out tokens)) return SecretMask.Restore(incoming, stored);

            Dictionary<string, string> storedTokens;
            if (!TryParse(stored, out storedTokens)) return incoming;

            foreach (string key in tokens.Keys.ToList())
            {
                string storedValue;
                if (SecretMask.IsMasked(tokens[key]) && storedTokens.TryGetValue(key, out storedValue))
                    tokens[key] = storedValue;
            }
            return tokens.ToKeyValueString();
        }

        private static bool TryParse(string connectionString, out Dictionary<string, string> tokens)
        {
            tokens = null;
            if (string.IsNullOrEmpty(connectionString)) return false;
            try
            {
                tokens = ConnectionStringParser.ParseStringIntoTokens(connectionString);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
