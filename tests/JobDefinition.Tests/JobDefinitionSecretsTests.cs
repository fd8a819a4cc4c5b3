/*
 * The test checks what legacy-secret conversion does when the legacy reader recognises a stored
 * value but cannot decrypt it. A job gets one execute task whose "password" option is set, and
 * JobDefinitionSecrets is built from two private test doubles and a tenant provider. ConvertLegacy
 * should report the reader's exception in the failures list, count nothing as converted, and leave
 * the option unchanged.
 */
using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Legacy;
using Xunit;

namespace JobDefinition.Tests
{
    /// <summary>Converting a job's legacy secrets to the current form.</summary>
    public class JobDefinitionSecretsTests
    {
        [Fact]
        public void LegacySecretWhoseKeyIsMissingIsReportedAndLeftAsStored()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition { JobId = "PAYROLL" };
            TransformDefinition task = jobDef.CreateTransform(null, "TSK00001", TransformTypes.eTaskExecute, 0);
            // This value is one KeylessLegacyReader.CanRead must accept, because only then does
            // conversion call Read, which throws.
            task.Options.SetProperty("password", "0011223344556677", false);
            var failures = new List<string>();

            // The protector and reader are the private doubles below; ConvertLegacy returns how
            // many values it converted and adds a message per failure.
            int converted = new JobDefinitionSecrets(new SealingProtector(), new CapturedValueTenantProvider(1), new KeylessLegacyReader())
                .ConvertLegacy(jobDef, failures);

            // the ciphertext is not sealed as if it were the password
            Assert.Equal(0, converted);
            // Assert.Single also requires exactly one failure, so the task's one option was tried
            // once.
            Assert.Contains("no legacy key", Assert.Single(failures));
            // Had the value been sealed anyway, SealingProtector would have stored it with the
            // "sealed|" prefix.
            Assert.Equal("0011223344556677", task.Options.GetProperty("password"));
        }

        // Test double: recognises the legacy DES form but holds no key to read it with.
        private sealed class KeylessLegacyReader : ILegacySecretReader
        {
            public bool CanRead(string value, SecretContext context) => LegacyValue.LooksLikeDesHex(value);

            /// <summary>
            /// Throwing from Read is the failure the test expects to be caught and reported, not
            /// passed out of ConvertLegacy.
            /// </summary>
            public string Read(string value, SecretContext context) => throw new SecretProtectionException("no legacy key");
        }

        // Test double: seals by prefixing.
        private sealed class SealingProtector : ISecretProtector
        {
            /// <summary>
            /// The visible prefix means any value sealed during conversion would fail the last
            /// assertion.
            /// </summary>
            public string Protect(string plainText, SecretContext context) => "sealed|" + plainText;

            /// <summary>
            /// The remaining members throw, so any call to them would also fail the test.
            /// </summary>
            public string Unprotect(string envelope, SecretContext context) => throw new NotSupportedException();

            public byte[] ProtectBytes(byte[] plainText, SecretContext context) => throw new NotSupportedException();

            public byte[] UnprotectBytes(byte[] envelope, SecretContext context) => throw new NotSupportedException();

            public IReadOnlyList<string> UnprotectBatch(IReadOnlyList<ProtectedValue> values) => throw new NotSupportedException();
        }
    }
}
