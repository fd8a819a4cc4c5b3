using System.Security.Cryptography;
using System.Text;

namespace Pelrobex.Utils.Cryptography
{
    /// <summary>
    /// Hashes text for the HashString inline function: the strings are joined in order, hashed as UTF-8
    /// with the named algorithm (MD5, SHA1, SHA256, SHA384 or SHA512, any case) and returned as lower-case hex.
    /// </summary>
    internal static class Hasher
    {
        public static string HashString(string method, string[] strings)
        {
            using (var hash = IncrementalHash.CreateHash(new HashAlgorithmName(method.ToUpperInvariant())))
            {
                hash.AppendData(Encoding.UTF8.GetBytes(string.Concat(strings)));
                var hex = new StringBuilder();
                foreach (byte b in hash.GetHashAndReset())
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
