// Calls of 047's setup forms that arrive on 062's host (the proxy's /entityPersistence route): the managed
// connection pickers' summaries, the file system form's connection test and certificate generation.
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.EntityPersistence.Controllers;
using Xunit;

namespace EntityPersistence.Tests
{
    /// <summary>
    /// Runs in the shared EntityApiFixture collection, against the same host and database as the
    /// entity tests.
    /// </summary>
    [Collection(nameof(EntityApiFixture))]
    public sealed class SetupFormCallTests
    {
        private readonly EntityApiFixture _api;

        public SetupFormCallTests(EntityApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task DatabaseConnectionSummariesGiveIdAndDescriptionWithoutTheConnectionString()
        {
            await _api.Send<DbConnectionDto>("POST", "/entity-api/DatabaseConnection",
                new DbConnectionDto { Id = "STOCK", Description = "Stock DB", ConnectionString = "Server=db;Password=secret" });

            // The summaries route returns the list the connection pickers use.
            var summaries = await _api.Send<DbConnectionDto[]>("GET", "/entity-api/DatabaseConnection/summaries");

            Assert.Equal(HttpStatusCode.OK, summaries.Status);
            var stock = Assert.Single(summaries.Body, c => c.Id == "STOCK");
            Assert.Equal("Stock DB", stock.Description);
            // The record was saved with a connection string, but the summary leaves it null, so
            // the secret does not reach the picker.
            Assert.Null(stock.ConnectionString);
        }

        [Fact]
        public async Task FileSystemTestListsTheRootOfThePostedRecordAndReportsAConfigItCannotUse()
        {
            // ExceptionMessage is passed as the assertion message, so a failing run shows why the
            // local test failed.
            var local = await _api.Send<TestResult>("POST", "/entity-api/FileSystem/test", new FileSystemDto { Id = "disk", Type = FileSystemType.Local });
            Assert.Equal(HttpStatusCode.OK, local.Status);
            Assert.True(local.Body.Ok, local.Body.ExceptionMessage);

            // An AWSS3 record with an empty Config still returns 200. The failure is reported in
            // the body as Ok false together with a message.
            var s3 = await _api.Send<TestResult>("POST", "/entity-api/FileSystem/test", new FileSystemDto { Id = "bucket", Type = FileSystemType.AWSS3, Config = "" });
            Assert.Equal(HttpStatusCode.OK, s3.Status);
            Assert.False(s3.Body.Ok);
            Assert.False(string.IsNullOrEmpty(s3.Body.ExceptionMessage));
        }

        [Fact]
        public async Task GeneratedCertificateOpensWithItsPasswordAndAnEmptySubjectIsRefused()
        {
            var generated = await _api.Send<GenerateCertificateResponse>("POST", "/entity-api/FileSystem/generate-certificate",
                new GenerateCertificateRequest { SubjectName = "iman-s3", Password = "pfx-pw", Provider = "aws", FileSystemId = "bucket" });

            Assert.Equal(HttpStatusCode.OK, generated.Status);
            // The PFX is decoded from base64 and opened with the same password that was sent. The
            // PEM is parsed separately.
            using (var pfx = X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(generated.Body.PfxBase64), "pfx-pw"))
            using (var pem = X509Certificate2.CreateFromPem(generated.Body.PublicCertificatePem))
            {
                Assert.True(pfx.HasPrivateKey);
                Assert.Equal("CN=iman-s3", pfx.Subject);
                // Matching thumbprints show the PEM is the public certificate of the same key pair
                // the PFX holds.
                Assert.Equal(pfx.Thumbprint, pem.Thumbprint);
            }

            // A subject of only whitespace is refused with 400.
            var refused = await _api.Send<string>("POST", "/entity-api/FileSystem/generate-certificate", new GenerateCertificateRequest { SubjectName = " " });
            Assert.Equal(HttpStatusCode.BadRequest, refused.Status);
        }
    }
}
