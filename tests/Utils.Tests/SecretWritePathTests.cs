/*
 * Runs the secret helpers against ReversibleProtector, a double whose sealed form is the context's
 * scope, a bar and the plain text, so each assertion can read back exactly what was stored. The
 * write helpers take the edited value together with the stored envelope. Masked or hinted parts
 * are filled from the stored secret, and changed parts come from the edit. PeelDesLayers is driven
 * with a lookup in place of real decryption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Legacy;
using Xunit;

namespace Utils.Tests
{
    // The administrator write path: a masked value that comes back from a form keeps the stored
    // secret, and a placeholder is never sealed in place of a secret.
    public class SecretWritePathTests
    {
        private const string TABLE = "DBCONNECT";
        private const string COLUMN = "CONNECTSTR";

        [Fact]
        public void MaskedConnectionStringKeepsTheStoredPassword()
        {
            var protector = new ReversibleProtector();
            string plain = "Data Source=db1;User Id=sa;Password=Secr3tPassw0rd";
            // Values are sealed under the id 1, a table and a column, and later calls must pass
            // the same three to open them.
            string stored = protector.ProtectColumn(plain, 1, TABLE, COLUMN);

            string masked = ConnectionStringSecrets.Mask(plain);
            Assert.DoesNotContain("Secr3tPassw0rd", masked);
            Assert.True(ConnectionStringSecrets.IsMasked(masked));

            // Only the data source changes, and the password stays masked in the submitted string.
            string edited = masked.Replace("Data Source=db1", "Data Source=db2");
            // ProtectComposite takes db2 from the edit and the password from the stored envelope,
            // which it can open because the context matches.
            string written = protector.ProtectComposite(edited, stored, 1, TABLE, COLUMN);

            Assert.Equal("Data Source=db2;User Id=sa;Password=Secr3tPassw0rd", protector.UnprotectColumn(written, 1, TABLE, COLUMN));
        }

        [Fact]
        public void PlaceholderIsRefusedWhereNothingIsStored()
        {
            var protector = new ReversibleProtector();
            string placeholder = SecretMask.Hinted("Secr3tPassw0rd");

            Assert.Throws<SecretProtectionException>(() => protector.ProtectColumn(placeholder, 1, "FTPSERVERS", "PASSWORD"));
            Assert.Throws<SecretProtectionException>(() => protector.ProtectOrKeep(placeholder, null, 1, "FTPSERVERS", "PASSWORD"));
            // With a stored envelope, the placeholder means no change, and the stored value is
            // returned untouched.
            Assert.Equal("stored", protector.ProtectOrKeep(placeholder, "stored", 1, "FTPSERVERS", "PASSWORD"));
        }

        [Fact]
        public void MaskedHeaderTokenKeepsTheStoredValue()
        {
            var protector = new ReversibleProtector();
            // The backslash escapes the semicolon inside the key's value, so k;123 stays one
            // token, and the round trip keeps the escape.
            string stored = protector.ProtectColumn(@"X-Api-Key=k\;123;Accept=json", 1, "WSBEHAVIOUR", "HEADERTOKENS");
            string edited = "X-Api-Key=" + SecretMask.Hinted("k;123") + ";Accept=xml";

            // The hinted key value is restored from the stored tokens, while Accept takes the
            // edited xml.
            string written = protector.ProtectDictionary(edited, stored, 1, "WSBEHAVIOUR", "HEADERTOKENS");

            Assert.Equal(@"X-Api-Key=k\;123;Accept=xml", protector.UnprotectColumn(written, 1, "WSBEHAVIOUR", "HEADERTOKENS"));
        }

        // OAUTH.PERSISTENT_TOKEN was written under two DES layers; the legacy read peels both,
        // other columns one.
        [Fact]
        public void LegacyReadPeelsTheLayersTheManifestRecords()
        {
            var layers = new Dictionary<string, string> { { "00112233445566778899AABBCCDDEEFF", "plain-token" } };
            // The lookup has one entry, so a call with any other value throws
            // KeyNotFoundException.
            Func<string, string> decrypt = value => layers[value];

            Assert.Equal("plain-token", ManifestLegacySecretReader.PeelDesLayers("00112233445566778899AABBCCDDEEFF",
                new SecretContext(1, "OAUTH", "PERSISTENT_TOKEN"), decrypt));
            // For TOKEN_REQUEST_HEADERS the value comes back unchanged.
            Assert.Equal("00112233445566778899AABBCCDDEEFF", ManifestLegacySecretReader.PeelDesLayers("00112233445566778899AABBCCDDEEFF",
                new SecretContext(1, "OAUTH", "TOKEN_REQUEST_HEADERS"), decrypt));
        }

        // Test double: seals by prefixing the context, so a value opens only under its own column.
        private sealed class ReversibleProtector : ISecretProtector
        {
            public string Protect(string plainText, SecretContext context) => context.Scope + "|" + plainText;

            public string Unprotect(string envelope, SecretContext context)
            {
                string prefix = context.Scope + "|";
                // The prefix is compared ordinally, and an envelope sealed under another scope
                // throws SecretProtectionException, so reading under the wrong context fails.
                if (!envelope.StartsWith(prefix, StringComparison.Ordinal)) throw new SecretProtectionException("wrong context");
                return envelope.Substring(prefix.Length);
            }

            /// <summary>
            /// The byte forms are not used by these tests and throw NotSupportedException.
            /// </summary>
            public byte[] ProtectBytes(byte[] plainText, SecretContext context) => throw new NotSupportedException();

            public byte[] UnprotectBytes(byte[] envelope, SecretContext context) => throw new NotSupportedException();

            /// <summary>
            /// Opens each value under its own context, in order, so one wrong context fails the
            /// whole batch.
            /// </summary>
            public IReadOnlyList<string> UnprotectBatch(IReadOnlyList<ProtectedValue> values) =>
                values.Select(value => Unprotect(value.Stored, value.Context)).ToList();
        }
    }
}
