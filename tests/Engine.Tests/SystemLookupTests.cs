// The systems (ERP/CRM connections) that connector transforms name are read from the product database by 061's
// SystemConnectorLookup over 090's session builder, on the engine's framework.
using Pelrobex.Connectors;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Xunit;

namespace Engine.Tests
{
    [Collection(nameof(EngineFixture))]
    public sealed class SystemLookupTests
    {
        private readonly EngineFixture _fixture;

        public SystemLookupTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void StoredSystemIsReadWithItsSecretsDecrypted()
        {
            using (var connection = _fixture.Open())
            {
                var insert = new System.Data.SqlClient.SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, SYSTYPE) VALUES ('ERP1', 1, 'Ledger', 'admin', @pwd, 2)", connection);
                insert.Parameters.AddWithValue("@pwd", Encryption.EncryptString("secret"));
                insert.ExecuteNonQuery();
            }
            Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(Pelrobex.Utils.OM.SessionBuilderType.NonHttp);

            SystemConnectorDTO system = SystemConnectorLookup.Get("ERP1");

            Assert.Equal("Ledger", system.Description);
            Assert.Equal("secret", system.Password);
        }
    }
}
