using System;
using System.Security.Cryptography;
using System.Text;

using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Envelope;


namespace Pelrobex.Utils.Windows.Secrets
{
    /// <summary>
    /// Machine-bound shared secret.
    ///
    /// The value is protected with DPAPI in LocalMachine scope and a fixed entropy, so it can only be opened on the machine that protected it.
    ///
    /// The value carries a printable 'dpapi1.' prefix, so a protected secret can sit in a plain configuration value.
    /// </summary>
    public static class MachineBoundSecret
    {
        public const string STRING_PREFIX = "dpapi1.";

        /// <summary>
        /// Changing these bytes makes every value protected before the change impossible to open.
        /// </summary>
        private static readonly byte[] ENTROPY = Encoding.UTF8.GetBytes("Pelrobex.IMan.MachineBoundSecret.v1");

        public static bool IsProtected(string value)
        {
            // True only for a prefixed value whose body decodes to at least one byte; DPAPI is not
            // called, so a value from another machine still counts.
            return TryDecodeBody(value, out _);
        }

        public static string Protect(string plaintext)
        {
            // Empty input maps to empty output both ways, so an unset configuration value
            // round-trips without a prefix.
            if (String.IsNullOrEmpty(plaintext))
            {
                return String.Empty;
            }

            byte[] cipher = ProtectedData.Protect(Encoding.UTF8.GetBytes(plaintext), ENTROPY, DataProtectionScope.LocalMachine);
            // Base64Url keeps the body free of '+' and '/', so the whole value stays printable.
            return STRING_PREFIX + Base64Url.Encode(cipher);
        }

        public static string Unprotect(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return String.Empty;
            }

            // A non-empty value without the prefix is rejected rather than returned as plaintext.
            if (!TryDecodeBody(value, out byte[] cipher))
            {
                throw new SecretEnvelopeFormatException("The value is not a machine-bound secret.");
            }

            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(cipher, ENTROPY, DataProtectionScope.LocalMachine));
            }
            catch (CryptographicException cryptographicException)
            {
                // Cross-machine replay or tampering - surfaced as an authentication failure, the tamper-evidence event.
                throw new SecretAuthenticationException("The machine-bound secret could not be opened on this machine. It was protected on another machine or has been altered.", cryptographicException);
            }
        }

        private static bool TryDecodeBody(string value, out byte[] body)
        {
            body = null;

            if (String.IsNullOrEmpty(value) || !value.StartsWith(STRING_PREFIX, StringComparison.Ordinal))
            {
                return false;
            }

            // An empty body counts as not protected, since Protect never produces one.
            return Base64Url.TryDecode(value.Substring(STRING_PREFIX.Length), out body) && body.Length > 0;
        }
    }
}
