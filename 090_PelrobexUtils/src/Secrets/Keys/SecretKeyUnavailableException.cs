namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// No usable key: no key row for the scope or reference, or no provider for its KEK locator.
    /// Reason says what is missing and what to do about it.
    /// </summary>
    public class SecretKeyUnavailableException : SecretProtectionException
    {
        public SecretKeyUnavailableException(string subject, string reason)
            : base("No key is available for " + subject + ": " + reason + ".")
        {
            Subject = subject;
            Reason = reason;
        }

        /// <summary>The tenant and scope, key reference or KEK locator that was asked for.</summary>
        public string Subject { get; }

        public string Reason { get; }
    }
}
