using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Pelrobex.Utils.FileSystem.OneDrive;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;
using Xunit;

namespace FileSystem.Tests
{
    public class OneDriveTests
    {
        [Fact]
        public void StoredConfigBuildsGraphUrlsForTheFirstDriveTarget()
        {
            string pfxBase64;
            using (RSA key = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=onedrive-test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1)))
                {
                    pfxBase64 = Convert.ToBase64String(certificate.Export(X509ContentType.Pfx, "secret"));
                }
            }

            // The embedded PFX wins over the (missing) PFX file, and the drive id over the site and user.
            OneDriveOptions options = OneDriveOptionsFactory.FromConfigJson(
                "{\"authMode\":\"ClientCertificate\",\"tenantId\":\"t\",\"clientId\":\"c\",\"driveId\":\"d1\",\"siteId\":\"s1\",\"userPrincipalName\":\"u@x\"," +
                "\"pfxBase64\":\"" + pfxBase64 + "\",\"pfxPath\":\"missing.pfx\",\"password\":\"secret\",\"graphBaseUrl\":\"http://127.0.0.1:1/v1.0/\"," +
                "\"notifications\":{\"enabled\":true,\"pollIntervalSeconds\":\"15\"}}");
            OneDriveGraphContext context = OneDriveClientBuilder.Build(options);

            Assert.Equal(CertSourceKind.EmbeddedPfx, options.Certificate.Kind);
            Assert.True(options.Notifications.Enabled);
            Assert.Equal(15, options.Notifications.PollIntervalSeconds);
            Assert.Equal("http://127.0.0.1:1/v1.0/drives/d1/root:/My%20Docs/a%231.txt:/content",
                context.Url(new GraphPathMapper().ContentAddress("\\My Docs\\a#1.txt")));
        }

        [Theory]
        [InlineData("not json")]
        [InlineData("{\"driveId\":\"d\",\"pfxPath\":\"c.pfx\"}")]
        [InlineData("{\"authMode\":\"clientCertificate\",\"pfxPath\":\"c.pfx\"}")]
        [InlineData("{\"authMode\":\"clientCertificate\",\"driveId\":\"d\"}")]
        public void StoredConfigWithoutCertificateModeTargetOrCertificateIsRejected(string json)
        {
            Assert.Throws<ArgumentException>(() => OneDriveOptionsFactory.FromConfigJson(json));
        }

        [Fact]
        public void PathMapperAddressesTheDriveRootAndReadsDeltaParents()
        {
            var mapper = new GraphPathMapper();

            Assert.Equal("/root", mapper.ItemAddress(" / "));
            Assert.Equal("/root/children", mapper.ChildrenAddress(null));
            Assert.Equal("/root:/Docs/Sub:/children", mapper.ChildrenAddress("/Docs/Sub/"));
            Assert.Equal("/root:/Docs", mapper.ParentReferencePath(mapper.GetParent("Docs/a.txt")));
            Assert.Throws<ArgumentException>(() => mapper.ContentAddress("/"));
            Assert.Equal("Docs/Sub", mapper.RelativeParentPath("/drive/root:/Docs/Sub"));
            Assert.Equal(string.Empty, mapper.RelativeParentPath("/drive/root:"));
        }
    }
}
