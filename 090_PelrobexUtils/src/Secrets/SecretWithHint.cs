namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// A protected secret together with the protected hint written alongside it.
    /// </summary>
    public sealed class SecretWithHint
    {
        public SecretWithHint(string secret, string hint)
        {
            // Null is stored as empty, so callers can write both properties straight to columns
            // without null checks.
            Secret = secret ?? string.Empty;

            Hint = hint ?? string.Empty;
        }

        public string Secret { get; }

        public string Hint { get; }
    }
}
