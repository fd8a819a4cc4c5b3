using System;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Substitution of credential material on the administrator path.
    ///
    /// The administration presenters mask a credential on the way out and restore the stored value
    /// when the form returns the placeholder unchanged. The placeholder carries the credential's tail
    /// rather than being a bare sentinel.
    /// </summary>
    public static class SecretMask
    {
        /// <summary>
        /// The placeholder always starts with this prefix, and IsMasked tests for it. A real
        /// credential that begins with eight asterisks would therefore be read as a placeholder.
        /// </summary>
        public const string SENTINEL = "********";

        public static string For(string hint)
        {
            // A null hint yields the bare sentinel.
            return SENTINEL + (hint ?? string.Empty);
        }

        /// <summary>
        /// The disclosed placeholder for a plaintext secret about to leave an administration presenter.
        /// Empty and absent values yield an empty string.
        /// </summary>
        public static string Hinted(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) return string.Empty;
            // Only the tail goes out, never the full plaintext. How long the tail is is decided by
            // SecretHints.Tail.
            return For(SecretHints.Tail(plainText));
        }

        public static bool IsMasked(string value)
        {
            return value != null && value.StartsWith(SENTINEL, StringComparison.Ordinal);
        }

        /// <summary>
        /// The tail a placeholder carries. Empty when the value is not a placeholder or carries no tail.
        /// </summary>
        public static string HintOf(string value)
        {
            if (!IsMasked(value)) return string.Empty;
            // Everything after the sentinel is returned as the hint, and that may be empty.
            return value.Substring(SENTINEL.Length);
        }

        /// <summary>
        /// Resolves a submitted value against the persisted one: a placeholder keeps the credential,
        /// anything else is the administrator's new value.
        /// </summary>
        public static string Restore(string incoming, string persisted)
        {
            // A null incoming value is not masked, so it is returned unchanged as null. When the
            // form returns a placeholder but nothing is persisted, the result is an empty string,
            // never null.
            if (!IsMasked(incoming)) return incoming;
            return persisted ?? string.Empty;
        }
    }
}
