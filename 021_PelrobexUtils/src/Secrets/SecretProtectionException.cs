using System;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// A secret could not be protected or opened. The subclasses tell a malformed value from one
    /// that fails authentication.
    /// </summary>
    public class SecretProtectionException : Exception
    {
        public SecretProtectionException(string message) : base(message) { }
        public SecretProtectionException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// The value is not shaped like the envelope or format that was expected.
    /// </summary>
    public class SecretEnvelopeFormatException : SecretProtectionException
    {
        public SecretEnvelopeFormatException(string message) : base(message) { }
    }

    /// <summary>
    /// The value is well formed but its key, context or content does not authenticate.
    /// </summary>
    public class SecretAuthenticationException : SecretProtectionException
    {
        public SecretAuthenticationException(string message, Exception inner) : base(message, inner) { }
    }
}
