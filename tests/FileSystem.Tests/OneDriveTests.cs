/*
 * Tests for OneDriveFileSystem and its helpers. One test runs certificate sign-in and a file round
 * trip against a local HTTPS GraphServer that keeps drive files in a temporary folder. The others
 * check the stored-configuration parser, the Graph URL builder and GraphPathMapper without
 * touching the network. The round trip depends on its order of steps: the server certificate is
 * made trusted for native TLS, the server starts, and AZURE_AUTHORITY_HOST is set before the file
 * system is built and signs in.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Pelrobex.Utils.FileSystem.OneDrive;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;
using MicrosoftGraph;
using System.Threading.Tasks;
using Xunit;

namespace FileSystem.Tests
{
    public class OneDriveTests
    {
        /// <summary>OpenSSL reads the trusted roots' file from the process environment (not .NET's copy of it).</summary>
        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetNativeEnvironmentVariable(string name, string value, int overwrite);

        /// <summary>A client certificate with its key, as the stored configuration embeds it.</summary>
        private static string ClientPfxBase64()
        {
            // Creates a new 2048-bit RSA key and a self-signed certificate valid from a day ago to
            // a day ahead, so small clock differences don't matter. It is exported as a
            // password-protected PFX in Base64, the form that pfxBase64 takes in the JSON, with
            // the same password the JSON passes.
            using (RSA key = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=onedrive-test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1)))
                {
                    return Convert.ToBase64String(certificate.Export(X509ContentType.Pfx, "secret"));
                }
            }
        }

        [Fact]
        public async Task StoredConfigSignsInAndListsWritesReadsAndDeletesOnTheDrive()
        {
            // Sign-in and Graph are the stand-in on this machine: Azure.Identity takes its authority host from
            // AZURE_AUTHORITY_HOST (https, so the stand-in's certificate is made trusted), Graph from the stored URL.
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "onedrive-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            using X509Certificate2 serverCertificate = GraphServer.CreateCertificate();
            // The trusted file holds only the server's certificate, and it is set before the
            // server starts or any HTTPS request is made.
            string trusted = Path.Combine(root, "trusted.pem");
            File.WriteAllText(trusted, serverCertificate.ExportCertificatePem());
            SetNativeEnvironmentVariable("SSL_CERT_FILE", trusted, 1);
            // The store folder under root holds the drive contents, which the test later reads
            // directly from disk.
            await using GraphServer server = await GraphServer.StartAsync(Path.Combine(root, "store"), serverCertificate);
            Environment.SetEnvironmentVariable("AZURE_AUTHORITY_HOST", server.BaseAddress + "/");
            try
            {
                // Uses clientCertificate mode with tenant, client, a user principal as the drive
                // target, the embedded PFX and its password; graphBaseUrl sends Graph calls to the
                // local server under v1.0.
                var fileSystem = new OneDriveFileSystem(OneDriveOptionsFactory.FromConfigJson(
                    "{\"authMode\":\"clientCertificate\",\"tenantId\":\"t1\",\"clientId\":\"c1\",\"userPrincipalName\":\"ops@example.org\"," +
                    "\"pfxBase64\":\"" + ClientPfxBase64() + "\",\"password\":\"secret\",\"graphBaseUrl\":\"" + server.BaseAddress + "/v1.0/\"}"));

                fileSystem.File.WriteAllText("In/Orders 1.csv", "C001,Acme");
                // GetFiles returns full paths, so only the file name is compared; the space in the
                // name must survive the Graph round trip.
                Assert.Equal(new[] { "Orders 1.csv" }, fileSystem.Directory.GetFiles("In").Select(f => fileSystem.Path.GetFileName(f)));
                Assert.Equal("C001,Acme", fileSystem.File.ReadAllText("In/Orders 1.csv"));
                // The local store keeps this user's drive under a folder named after its Graph
                // path, so the bytes are checked on disk as well.
                Assert.Equal("C001,Acme", File.ReadAllText(Path.Combine(root, "store", "v1.0_users_ops@example.org_drive", "In", "Orders 1.csv")));
                // The returned info must report Exists once the folder has been made in the drive.
                Assert.True(fileSystem.DirectoryInfo.New("In").CreateSubdirectory("Done").Exists);

                // A text writer that appends keeps the old content; one that does not replaces it whole.
                using (TextWriter writer = fileSystem.StreamWriter.CreateStreamWriter("In/Orders 1.csv", true)) writer.Write("\nC002,Bolt");
                Assert.Equal("C001,Acme\nC002,Bolt", fileSystem.File.ReadAllText("In/Orders 1.csv"));
                using (TextWriter writer = fileSystem.StreamWriter.CreateStreamWriter("In/Orders 1.csv", false)) writer.Write("C001,Acme");
                Assert.Equal("C001,Acme", fileSystem.File.ReadAllText("In/Orders 1.csv"));
                fileSystem.File.Delete("In/Orders 1.csv");
                Assert.False(fileSystem.File.Exists("In/Orders 1.csv"));
            }
            finally
            {
                // Clears the authority host so that later code in the process signs in against the
                // default, then removes root with the trusted PEM and the store.
                Environment.SetEnvironmentVariable("AZURE_AUTHORITY_HOST", null);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void StoredConfigBuildsGraphUrlsForTheFirstDriveTarget()
        {
            string pfxBase64 = ClientPfxBase64();

            // The embedded PFX wins over the (missing) PFX file, and the drive id over the site and user.
            OneDriveOptions options = OneDriveOptionsFactory.FromConfigJson(
                "{\"authMode\":\"ClientCertificate\",\"tenantId\":\"t\",\"clientId\":\"c\",\"driveId\":\"d1\",\"siteId\":\"s1\",\"userPrincipalName\":\"u@x\"," +
                "\"pfxBase64\":\"" + pfxBase64 + "\",\"pfxPath\":\"missing.pfx\",\"password\":\"secret\",\"graphBaseUrl\":\"http://127.0.0.1:1/v1.0/\"," +
                "\"notifications\":{\"enabled\":true,\"pollIntervalSeconds\":\"15\"}}");
            // Build and Url don't contact the server, which is why the unreachable port 1 is
            // enough here.
            OneDriveGraphContext context = OneDriveClientBuilder.Build(options);

            // pollIntervalSeconds, given as the string "15", is parsed to 15.
            Assert.Equal(CertSourceKind.EmbeddedPfx, options.Certificate.Kind);
            Assert.True(options.Notifications.Enabled);
            Assert.Equal(15, options.Notifications.PollIntervalSeconds);
            // ContentAddress turns backslashes into slashes, percent-encodes the space and the #,
            // and appends :/content. Url then prefixes the base URL and drives/d1, because the
            // drive id is the chosen target.
            Assert.Equal("http://127.0.0.1:1/v1.0/drives/d1/root:/My%20Docs/a%231.txt:/content",
                context.Url(new GraphPathMapper().ContentAddress("\\My Docs\\a#1.txt")));
        }

        /// <summary>
        /// Each input lacks something: valid JSON, an auth mode, a drive target, or a certificate.
        /// All must raise ArgumentException rather than a parse or null error.
        /// </summary>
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

            // A blank or slash-only path addresses the root itself, and a null folder lists the
            // root's children.
            Assert.Equal("/root", mapper.ItemAddress(" / "));
            Assert.Equal("/root/children", mapper.ChildrenAddress(null));
            // Leading and trailing slashes are trimmed before the path is placed between root: and
            // :.
            Assert.Equal("/root:/Docs/Sub:/children", mapper.ChildrenAddress("/Docs/Sub/"));
            // GetParent of Docs/a.txt gives Docs, which is rendered in the root: form used for
            // parent references.
            Assert.Equal("/root:/Docs", mapper.ParentReferencePath(mapper.GetParent("Docs/a.txt")));
            // The root has no content, so asking for its content address throws.
            Assert.Throws<ArgumentException>(() => mapper.ContentAddress("/"));
            // The reverse for delta results strips the /drive/root: prefix and its slash, and the
            // bare root gives an empty string.
            Assert.Equal("Docs/Sub", mapper.RelativeParentPath("/drive/root:/Docs/Sub"));
            Assert.Equal(string.Empty, mapper.RelativeParentPath("/drive/root:"));
        }
    }
}
