// Stand-in for Windows DPAPI (System.Security.Cryptography.ProtectedData), which these machines lack.
// Data is sealed with AES-GCM under a random 256-bit key kept in a file for the scope: the machine's
// (<common application data>/.dpapi/machine.key) or the user's (<application data>/.dpapi/user.key),
// made on first use. The optional entropy is bound in as associated data, so a value opens only with
// the same entropy and the same key file; anything else fails with CryptographicException, as DPAPI does.
using System.IO;

namespace System.Security.Cryptography
{
    public enum DataProtectionScope
    {
        CurrentUser = 0,
        LocalMachine = 1
    }

    public static class ProtectedData
    {
        private const int NonceSize = 12;
        private const int TagSize = 16;

        public static byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            ArgumentNullException.ThrowIfNull(userData);
            byte[] sealedData = new byte[NonceSize + TagSize + userData.Length];
            Span<byte> nonce = sealedData.AsSpan(0, NonceSize);
            RandomNumberGenerator.Fill(nonce);
            using (AesGcm aes = new AesGcm(Key(scope), TagSize))
            {
                aes.Encrypt(nonce, userData, sealedData.AsSpan(NonceSize + TagSize), sealedData.AsSpan(NonceSize, TagSize), optionalEntropy);
            }
            return sealedData;
        }

        public static byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            ArgumentNullException.ThrowIfNull(encryptedData);
            if (encryptedData.Length < NonceSize + TagSize)
            {
                throw new CryptographicException("The data is invalid.");
            }
            byte[] plain = new byte[encryptedData.Length - NonceSize - TagSize];
            using (AesGcm aes = new AesGcm(Key(scope), TagSize))
            {
                // A wrong key, entropy or altered byte fails the tag check with AuthenticationTagMismatchException,
                // a CryptographicException.
                aes.Decrypt(encryptedData.AsSpan(0, NonceSize), encryptedData.AsSpan(NonceSize + TagSize), encryptedData.AsSpan(NonceSize, TagSize), plain, optionalEntropy);
            }
            return plain;
        }

        private static byte[] Key(DataProtectionScope scope)
        {
            string folder = Environment.GetFolderPath(scope == DataProtectionScope.LocalMachine
                ? Environment.SpecialFolder.CommonApplicationData
                : Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            string path = Path.Combine(folder, ".dpapi", scope == DataProtectionScope.LocalMachine ? "machine.key" : "user.key");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                try
                {
                    using (FileStream stream = new FileStream(path, new FileStreamOptions { Mode = FileMode.CreateNew, Access = FileAccess.Write, UnixCreateMode = KeyFileMode(scope) }))
                    {
                        stream.Write(RandomNumberGenerator.GetBytes(32));
                    }
                }
                catch (IOException) when (File.Exists(path))
                {
                    // Another process made the key first; its key is used.
                }
            }
            return File.ReadAllBytes(path);
        }

        /// <summary>As with DPAPI, any account on the machine opens LocalMachine data; only the user opens their own.</summary>
        private static UnixFileMode KeyFileMode(DataProtectionScope scope)
        {
            UnixFileMode owner = UnixFileMode.UserRead | UnixFileMode.UserWrite;
            return scope == DataProtectionScope.LocalMachine ? owner | UnixFileMode.GroupRead | UnixFileMode.OtherRead : owner;
        }
    }
}
