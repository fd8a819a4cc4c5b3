/*
 * Produces an installation identifier that is computed once per process and returned as a Base64
 * SHA-256 hash rather than raw. The raw value is a GUID kept in a file under local application
 * data, created on first use and reused on later runs. If the folder or file cannot be used, a
 * fresh random GUID is hashed instead, so the result then changes every process.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Syncfusion.Telemetry
{
    internal static class InstallationIdProvider
    {
        /// <summary>
        /// isThreadSafe true means concurrent first calls to Get run Create only once.
        /// </summary>
        private static readonly Lazy<string> Value = new Lazy<string>(Create, true);

        internal static string Get() => Value.Value;

        private static string Create()
        {
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Syncfusion", "Telemetry");
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, "installation.id");
                if (File.Exists(path))
                {
                    return Hash(File.ReadAllText(path).Trim());
                }

                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(path, id);
                return Hash(id);
            }
            catch
            {
                return Hash(Guid.NewGuid().ToString("N"));
            }
        }

        private static string Hash(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value);
                return Convert.ToBase64String(sha256.ComputeHash(bytes));
            }
        }
    }
}
