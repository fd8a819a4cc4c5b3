namespace Pelrobex.Utils
{
    /// <summary>
    /// Extension forms of Encryption for the stored secrets of the repository entities and mappers.
    /// </summary>
    public static class EncryptionExtensions
    {
        public static string EncryptString(this string value)
        {
            return Encryption.EncryptString(value);
        }

        public static string DecryptString(this string value, string key = "")
        {
            return Encryption.DecryptString(value, key);
        }
    }
}
