/*
 * Checks the MachineBoundSecret round trip: Protect returns a prefixed string that IsProtected
 * recognises and Unprotect turns back into the plain text, empty text included. Plain text and a
 * bare prefix are not recognised, and Unprotect refuses plain text with a format exception. A
 * value changed after its prefix still looks protected but fails authentication.
 */
using System;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace UtilsWindows.Tests
{
    // The broker password (RabbitMqSettings.FromConfiguration) must be a machine-bound secret.
    public class MachineBoundSecretTests
    {
        [Fact]
        public void ProtectedValueIsRecognisedAndOpensToThePlainText()
        {
            string value = MachineBoundSecret.Protect("broker-pa$$");

            Assert.StartsWith(MachineBoundSecret.STRING_PREFIX, value);
            Assert.True(MachineBoundSecret.IsProtected(value));
            Assert.Equal("broker-pa$$", MachineBoundSecret.Unprotect(value));
            Assert.Equal(string.Empty, MachineBoundSecret.Unprotect(MachineBoundSecret.Protect(string.Empty)));
        }

        [Fact]
        public void PlainTextIsNotProtectedAndIsRefused()
        {
            Assert.False(MachineBoundSecret.IsProtected("broker-pa$$"));
            Assert.False(MachineBoundSecret.IsProtected(MachineBoundSecret.STRING_PREFIX));
            Assert.Throws<SecretEnvelopeFormatException>(() => MachineBoundSecret.Unprotect("broker-pa$$"));
        }

        [Fact]
        public void AlteredValueFailsAuthentication()
        {
            string value = MachineBoundSecret.Protect("broker-pa$$");
            // Eight characters past the prefix, one character is swapped between A and B. That
            // keeps the string well formed, so the failure comes from authentication and not from
            // the format check.
            int i = MachineBoundSecret.STRING_PREFIX.Length + 8;
            string altered = value.Substring(0, i) + (value[i] == 'A' ? 'B' : 'A') + value.Substring(i + 1);

            Assert.True(MachineBoundSecret.IsProtected(altered));
            Assert.Throws<SecretAuthenticationException>(() => MachineBoundSecret.Unprotect(altered));
        }
    }
}
