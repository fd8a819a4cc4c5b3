using System;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// The non-secret confirmation fragment stored beside a secret: the last few characters of a
    /// plain secret, or the masked copy of a connection string or serialised dictionary.
    /// </summary>
    public static class SecretHints
    {
        /// <summary>At most this many trailing characters are shown.</summary>
        public const int MAX_TAIL_LENGTH = 4;

        /// <summary>At least this share of the secret always stays hidden: one character shown per four.</summary>
        private const int HIDDEN_RATIO = 4;

        /// <summary>
        /// The trailing characters of a secret: one per four characters, at most four, so a short
        /// secret shows little or nothing.
        /// </summary>
        public static string Tail(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) return string.Empty;

            int length = Math.Min(MAX_TAIL_LENGTH, plainText.Length / HIDDEN_RATIO);
            return plainText.Substring(plainText.Length - length);
        }

        /// <summary>The hint text for a value about to be stored in table.column.</summary>
        public static string HintTextFor(string plainText, string table, string column)
        {
            if (string.IsNullOrEmpty(plainText)) return string.Empty;

            if (SecretManifest.IsComposite(table, column)) return ConnectionStringSecrets.Mask(plainText);

            SecretDictionaryColumn map;
            if (SecretManifest.TryGetDictionary(table, column, out map)) return HttpHeaderSecrets.MaskSerialised(plainText, map);

            return Tail(plainText);
        }

        /// <summary>
        /// True for a hint written before hints were protected: any stored hint that is not an envelope.
        /// </summary>
        public static bool IsFingerprint(string hint)
        {
            return !string.IsNullOrEmpty(hint) && !SecretEnvelope.IsEnvelope(hint);
        }
    }
}
