// 043's connection setting and HTTPS certificate as the console keeps them, read back the way the
// engine, the services and the net10.0 hosts read them: DB_NET through PelrobexDatabaseUtilities,
// the certificate from the WebHosting store folder ($PELROBEX_CERT_STORE); and the sample jobs the
// console creates, stored in the product database, and the key hierarchy its Create database initialises. One
// registry root for the class, so one class.
// The sample jobs need the SQL Server stand-in (SQLSERVER_PORT, default 1433).
using System;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using ImanAdminConsole;
using ImanAdminConsole.Services;
using Microsoft.Extensions.Logging.Abstractions;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ImanAdminConsole.Presentation;
using Microsoft.Win32;
using Autofac;
using MediatR;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace AdminConsole.Tests
{
    /// <summary>
    /// The static constructor points the product at one fresh temp Root, and xUnit runs the tests
    /// of one class one after another. Each test that calls WriteConfig therefore replaces the
    /// config file the test before it left. The registry value, certificate folder and work folder
    /// stay common to the whole class.
    /// </summary>
    public sealed class ConsoleSettingsTests
    {
        /// <summary>
        /// A GUID-named folder under the temp path, new for each process, so no other run's
        /// registry, certificates or config can be seen; the "N" format gives 32 hex digits with no
        /// dashes.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "adminconsole-" + Guid.NewGuid().ToString("N"));
        private static readonly string ConfigDir = Path.Combine(Root, "Config");
        /// <summary>
        /// Falls back to 1433, SQL Server's default port, only when SQLSERVER_PORT is unset (null);
        /// a variable set to an empty string is kept as it is.
        /// </summary>
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";

        /// <summary>
        /// Only the catalogue differs between callers. Encrypt=Yes with TrustServerCertificate=Yes
        /// uses TLS without validating the server's certificate.
        /// </summary>
        private static string ConnectionString(string database)
            => "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        /// <summary>
        /// Lower-case hex, two digits per byte of the UTF-8 encoding; for example "Da" is bytes
        /// 0x44 0x61 and becomes "4461".
        /// </summary>
        private static string Hex(string value) => string.Concat(Encoding.UTF8.GetBytes(value).Select(b => b.ToString("x2")));

        /// <summary>
        /// Overwrites the whole file named by GlobalResources.Application_Config_Xml on each call,
        /// so options an earlier test wrote are gone. The options text is inserted as raw XML with
        /// no escaping.
        /// </summary>
        private static void WriteConfig(string options)
            => File.WriteAllText(Path.Combine(ConfigDir, GlobalResources.Application_Config_Xml), "<CONFIG><OPTIONS>" + options + "</OPTIONS></CONFIG>");

        /// <summary>
        /// Opens a connection for each call and closes it at the end of the using; the batch's
        /// result is discarded.
        /// </summary>
        private static void Execute(string database, string sql)
        {
            using (var connection = new SqlConnection(ConnectionString(database)))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Both variables are set before the registry write below, so that write and every later
        /// registry and certificate-store access resolve under Root.
        /// </summary>
        static ConsoleSettingsTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Root, "certs"));
            // The product finds its configuration folder through this registry value, so config
            // written anywhere other than ConfigDir would not be read.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}",
                GlobalResources.RegKey_Config_Path, ConfigDir, RegistryValueKind.String);
            // WriteConfig does not create folders, so ConfigDir must exist before any test writes
            // config.
            Directory.CreateDirectory(ConfigDir);
        }

        /// <summary>The console's database service, as Program.Main joins it in a fresh process (the session builder is process-wide).</summary>
        private static DatabaseAdmin Admin()
        {
            // The session builder is shared by the whole process. It is reset here so that a
            // builder made for an earlier test's config is not reused.
            SessionBuilderFactory.ReInitialise();
            // Each call builds a new container. The lambdas below resolve from it only when
            // DatabaseAdmin invokes them, not here.
            IContainer container = Program.BuildContainer();
            return new DatabaseAdmin(
                () => SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp, container.Resolve<ITenantProvider>(), container.Resolve<IConfigurationProvider>()),
                () => container.Resolve<ITenantInfo>(), () => container.Resolve<IMediator>(),
                () => Program.CreateJobDefinitionLoader(container), NullLogger<DatabaseAdmin>.Instance);
        }

        [Fact]
        public void ConsoleShowsTheSetupsConnectionAndSavesOneTheProductReads()
        {
            // The port is fixed at 1433 rather than Port because this string is only stored and
            // read back, never connected to.
            const string setup = "Data Source=127.0.0.1,1433;Initial Catalog=IMan;User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";
            // The README's setup: the connection string's UTF-8 bytes in hex, as EncryptString writes it here.
            WriteConfig("<OPTION name=\"DB_NET\" value=\"" + Hex(setup) + "\" />");
            IConfigurationProvider provider = new WindowsConfigurationProvider();

            Assert.Equal(new SqlConnectionFields("127.0.0.1,1433", "IMan", "sa", "unused"), SqlConnectionSetting.Read(provider));

            // The password "x=y" contains an equals sign, so the round trip shows it survives
            // Build's quoting and Read's parsing.
            string saved = SqlConnectionSetting.Build(SqlAuthenticationMode.SqlServer, "127.0.0.1,1433", "Other", new SqlCredentials("sa", "x=y"));
            SqlConnectionSetting.Save(provider, saved);

            // Fresh providers are used so the values come from the file Save wrote, not from
            // provider state. The raw DB_NET value is not the plain string, but the database
            // utilities' ConnectionString decodes it back to exactly saved.
            Assert.NotEqual(saved, new WindowsConfigurationProvider().DBConnectionStringDotNet);
            Assert.Equal(saved, new PelrobexDatabaseUtilities(new WindowsConfigurationProvider()).ConnectionString());
            Assert.Equal(new SqlConnectionFields("127.0.0.1,1433", "Other", "sa", "x=y"), SqlConnectionSetting.Read(new WindowsConfigurationProvider()));
        }

        [Fact]
        public void CertificateTheConsoleCreatesIsInTheStoreFolderTheHostsRead()
        {
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            // ReadWrite is needed for Add. The store is disposed at the end of the using, before
            // its folder is inspected.
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
            {
                // The PFX is loaded with an empty password. The raw pfx bytes are handed to Add
                // along with the certificate.
                store.Add(new X509Certificate2(pfx, string.Empty, X509KeyStorageFlags.Exportable), pfx);
            }

            // Single also depends on Root being fresh, since no file from an earlier run can be in
            // the WebHosting folder.
            Assert.Single(Directory.GetFiles(Path.Combine(Root, "certs", "WebHosting"), "*.pfx"));
            // With only this certificate in the store, the null argument still finds it, and
            // HasPrivateKey shows the key was kept with it.
            X509Certificate2 found = CertificateService.LoadCertificateFromWebHostingStore(null);
            Assert.True(found.HasPrivateKey);

            // The dialog's replace removes it from the same folder.
            CertificateService.DeleteCertificateFromStore(found.Thumbprint, "", true);
            Assert.Empty(Directory.GetFiles(Path.Combine(Root, "certs", "WebHosting"), "*.pfx"));
        }
    

        [Fact]
        public async Task SampleJobsAreCreatedWithTheirFilesAndStored()
        {
            const string database = "AdminConsoleSamples";
            // The database is dropped and recreated on each run, so the checks below start from
            // CreateDB.sql's schema alone; the script is read from the test output folder.
            Execute("master", "DROP DATABASE IF EXISTS " + database);
            Execute("master", "CREATE DATABASE " + database);
            Execute(database, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")));
            // CreateDirectory returns the existing folder if there is one, so this test and the
            // Create database test can both use Root/Work.
            string work = Directory.CreateDirectory(Path.Combine(Root, "Work")).FullName;
            // DB_NET is hex encoded as in the first test. WRK_PATH and DBG_PATH both point at
            // work, which is where the job config file is looked up below.
            WriteConfig("<OPTION name=\"DB_NET\" value=\"" + Hex(ConnectionString(database)) + "\" /><OPTION name=\"TRANSLATEDVBSCRIPT\" value=\"True\" />" +
                "<OPTION name=\"WRK_PATH\" value=\"" + work + "\" /><OPTION name=\"DBG_PATH\" value=\"" + work + "\" />");

            // The admin is disposed before the checks, so the database and files are inspected
            // only after it has finished.
            using (DatabaseAdmin admin = Admin())
            {
                await admin.CreateSampleDataAsync(null);
            }

            using (var connection = new SqlConnection(ConnectionString(database)))
            {
                connection.Open();
                Assert.Equal(25, Convert.ToInt32(new SqlCommand("SELECT COUNT(*) FROM JOBDETAIL", connection).ExecuteScalar()));
                // JOBCONFIG holds a file name relative to the work folder. That file's text must
                // mention Root/InputData, the folder the sample files were written to.
                string file = (string)new SqlCommand("SELECT JOBCONFIG FROM JOBDETAIL WHERE JOBID = 'SAMS200IMP'", connection).ExecuteScalar();
                Assert.Contains(Path.Combine(Root, "InputData"), File.ReadAllText(Path.Combine(work, file)));
            }
            // An .xlsx is a ZIP package, and a ZIP file starts with the bytes "PK", so this shows
            // that a workbook was written rather than an empty or text file.
            Assert.Equal("PK", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(Root, "InputData", "S200SOPImport.xlsx")), 0, 2));
            Assert.True(File.Exists(Path.Combine(Root, "InputData", "Docs", "documents", "IN0000000000198.pdf")));
        }

        [Fact]
        public void CreateDatabaseInitialisesTheKeyHierarchyBeforeTheRsaKeyStep()
        {
            // A separate catalogue from the samples test, so neither test sees the other's tables.
            const string database = "AdminConsoleCreate";
            Execute("master", "DROP DATABASE IF EXISTS " + database);
            Execute("master", "CREATE DATABASE " + database);
            string work = Directory.CreateDirectory(Path.Combine(Root, "Work")).FullName;
            WriteConfig("<OPTION name=\"DB_NET\" value=\"" + Hex(ConnectionString(database)) + "\" /><OPTION name=\"WRK_PATH\" value=\"" + work + "\" />");
            // Collects each status line the secrets step reports through status.Add, including the
            // lines written before the throw.
            var status = new System.Collections.Generic.List<string>();

            // As the main form's Create database joins it; the RSA key pair step then stops at the hidden RAKy.dll.
            using (DatabaseAdmin admin = Admin())
            {
                // The step is given the same connection string and a fresh provider. The checks
                // after it rely on the key hierarchy already existing when the exception ends
                // CreateDatabase.
                Assert.Throws<DllNotFoundException>(() => admin.CreateDatabase(MainForm.SecretsStep(ConnectionString(database), new WindowsConfigurationProvider(), status.Add)));
            }

            // What "Secrets..." then shows.
            SecretsAdmin secrets = SecretsAdmin.ForDatabase(ConnectionString(database), new WindowsConfigurationProvider());
            SecretsView view = SecretsStatusPresenter.Evaluate(secrets.Status(), secrets.HasEscrow(), true);
            Assert.Equal("Ready", view.StateText);
            Assert.True(view.ReissueEnabled && view.RekeyEnabled);
            // The recovery code line was reported before the RSA step failed, so it is still in
            // status.
            Assert.Contains(status, line => line.StartsWith("Recovery code: "));
        }
    }
}
