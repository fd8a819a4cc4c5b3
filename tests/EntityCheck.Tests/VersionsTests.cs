/*
 * Requests the versions endpoint of the shared EntityCheckFixture host and compares each field
 * with where it comes from: the database version with the SYSOPTS data from the schema script, the
 * config and product update versions with constants in the code, and two-factor with its disabled
 * state.
 */
using System.Threading.Tasks;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Resources;
using Xunit;

namespace EntityCheck.Tests
{
    /// <summary>EC2: the versions the UI shows, from the product database's SYSOPTS row and the code.</summary>
    [Collection(nameof(EntityCheckFixture))]
    public sealed class VersionsTests
    {
        private readonly EntityCheckFixture _fixture;

        public VersionsTests(EntityCheckFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task VersionsReportTheDatabaseAndTheCode()
        {
            // A GET with no body; Send still fails the test on any status other than 200.
            DBVersion versions = await _fixture.Send<DBVersion>("GET", "/entityCheck-api/Versions");

            Assert.Equal("6.07", versions.DbVersion);
            Assert.Equal(Pelrobex.JobDefinition.JobDefinition.CURRENT_VERSION, versions.ConfigVersion);
            Assert.Equal(GlobalResources.CURRENT_PRODUCT_UPDATE_VERSION, versions.ProductUpdate);
            Assert.False(versions.TwoFactorEnabled);
        }
    }
}
