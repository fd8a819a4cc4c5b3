// 043's connection setting and HTTPS certificate as the console keeps them, read back the way the
// engine, the services and the net10.0 hosts read them: DB_NET through PelrobexDatabaseUtilities,
// the certificate from the WebHosting store folder ($PELROBEX_CERT_STORE).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ImanAdminConsole.Presentation;
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace AdminConsole.Tests
{
    public sealed class ConsoleSettingsTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "adminconsole-" + Guid.NewGuid().ToString("N"));
        private static readonly string ConfigDir = Path.Combine(Root, "Config");

        static ConsoleSettingsTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Root, "certs"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}",
                GlobalResources.RegKey_Config_Path, ConfigDir, RegistryValueKind.String);
            Directory.CreateDirectory(ConfigDir);
        }

        [Fact]
        public void ConsoleShowsTheSetupsConnectionAndSavesOneTheProductReads()
        {
            const string setup = "Data Source=127.0.0.1,1433;Initial Catalog=IMan;User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";
            // The README's setup: the connection string's UTF-8 bytes in hex, as EncryptString writes it here.
            string hex = string.Concat(Encoding.UTF8.GetBytes(setup).Select(b => b.ToString("x2")));
            File.WriteAllText(Path.Combine(ConfigDir, GlobalResources.Application_Config_Xml),
                "<CONFIG><OPTIONS><OPTION name=\"DB_NET\" value=\"" + hex + "\" /></OPTIONS></CONFIG>");
            IConfigurationProvider provider = new WindowsConfigurationProvider();

            Assert.Equal(new SqlConnectionFields("127.0.0.1,1433", "IMan", "sa", "unused"), SqlConnectionSetting.Read(provider));

            string saved = SqlConnectionSetting.Build(SqlAuthenticationMode.SqlServer, "127.0.0.1,1433", "Other", new SqlCredentials("sa", "x=y"));
            SqlConnectionSetting.Save(provider, saved);

            Assert.NotEqual(saved, new WindowsConfigurationProvider().DBConnectionStringDotNet);
            Assert.Equal(saved, new PelrobexDatabaseUtilities(new WindowsConfigurationProvider()).ConnectionString());
            Assert.Equal(new SqlConnectionFields("127.0.0.1,1433", "Other", "sa", "x=y"), SqlConnectionSetting.Read(new WindowsConfigurationProvider()));
        }

        [Fact]
        public void CertificateTheConsoleCreatesIsInTheStoreFolderTheHostsRead()
        {
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
            {
                store.Add(new X509Certificate2(pfx, string.Empty, X509KeyStorageFlags.Exportable), pfx);
            }

            Assert.Single(Directory.GetFiles(Path.Combine(Root, "certs", "WebHosting"), "*.pfx"));
            X509Certificate2 found = CertificateService.LoadCertificateFromWebHostingStore(null);
            Assert.True(found.HasPrivateKey);

            // The dialog's replace removes it from the same folder.
            CertificateService.DeleteCertificateFromStore(found.Thumbprint, "", true);
            Assert.Empty(Directory.GetFiles(Path.Combine(Root, "certs", "WebHosting"), "*.pfx"));
        }
    }
}
