/*
 * Builds licence keys by hand and runs them through LicenseRestrictor, paired with a
 * LicenseProvider over the test install. The tests check how the F2, F3 and F4 flags set MaxJobs,
 * and how ValidateJob treats one connector used three times in a single job. A refused job throws
 * LicenseRestrictionException, while an allowed one returns the tier's value.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Lic;
using SKM.V3;
using Xunit;
using Tier = Pelrobex.Resources.SerialNumber.SerialNumberFeatures;

namespace Licensing.Tests
{
    /// <summary>
    /// The tier features of an activated key set the job limits (the key is built here: the licence
    /// server issues none).
    /// </summary>
    public class LicenseRestrictorTests
    {
        private static LicenseRestrictor Restrictor(LicenseKey key)
        {
            return new LicenseRestrictor(key, new LicenseProvider(TestInstall.ConfigurationServices()));
        }

        [Theory]
        [InlineData(false, false, false, 0)] // no tier: the licence's integration count, none loaded
        [InlineData(true, false, false, 1)]
        [InlineData(false, true, false, 2)]
        [InlineData(false, false, true, 3)]
        public void TierFeaturesSetMaxJobs(bool basic1Job, bool basic2Jobs, bool basic3Jobs, int maxJobs)
        {
            // Worked example: F3 alone gives MaxJobs 2, and with no flag set the expected value is
            // 0.
            var key = new LicenseKey { F2 = basic1Job, F3 = basic2Jobs, F4 = basic3Jobs };

            Assert.Equal(maxJobs, Restrictor(key).MaxJobs);
        }

        [Fact]
        public void OneJobTierRefusesAConnectorUsedThreeTimesThatTheTwoJobsTierAllows()
        {
            var job = new Pelrobex.JobDefinition.JobDefinition();
            TransformDefinition reader = job.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            // Three custom connector transforms with the same type name hang off one reader in a
            // single job definition, so the connector is counted three times.
            for (int i = 1; i <= 3; i++)
            {
                job.CreateTransform(reader, "CON0000" + i, TransformTypes.eCustomConnector, 0, "Acme.Connector");
            }

            Assert.Throws<LicenseRestrictionException>(() => Restrictor(new LicenseKey { F2 = true }).ValidateJob(job));
            // ValidateJob returns the allowing tier as an int, so the expected Basic2Jobs value is
            // cast for the comparison.
            Assert.Equal((int)Tier.Basic2Jobs, Restrictor(new LicenseKey { F3 = true }).ValidateJob(job));
        }
    }
}
