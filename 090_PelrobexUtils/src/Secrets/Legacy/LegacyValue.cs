namespace Pelrobex.Utils.Secrets.Legacy
{
    /// <summary>
    /// Shape tests for values stored under the legacy schemes.
    /// </summary>
    public static class LegacyValue
    {
        /// <summary>
        /// True for the legacy DES form: hex text making whole 8-byte blocks (16 hex characters each).
        /// </summary>
        public static bool LooksLikeDesHex(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Length % SecretManifest.LEGACY_DES_BLOCK_HEX_CHARS != 0) return false;

            foreach (char character in value)
            {
                bool hex = (character >= '0' && character <= '9')
                        || (character >= 'a' && character <= 'f')
                        || (character >= 'A' && character <= 'F');
                if (!hex) return false;
            }
            return true;
        }
    }
}
