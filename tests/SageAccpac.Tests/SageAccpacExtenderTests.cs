// The Sage 300 metadata extender (040) as 061's MetaDataExtenderFactory makes it for eSystemTypeEnum.eSageAccpac. Its
// systems are SYSTEMS rows of a product database made by 077's CreateDB.sql on the SQL Server stand-in (running:
// stubs/SqlServer/start.sh; SQLSERVER_PORT names its port, default 1433), found as on a machine (the registry names the
// config folder, whose config.xml holds DB_NET); each system's company is a folder of the Sage 300 stand-in's store,
// holding the views that company has.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Pelrobex.Connectors;
using Pelrobex.Connectors.SageAccpac;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using Xunit;

namespace SageAccpac.Tests
{
    /// <summary>
    /// A class fixture that xUnit builds once for all tests of SageAccpacExtenderTests. Its
    /// constructor sets up the registry, two company folders, the SQL Server product database with
    /// three systems and config.xml, and Dispose removes Root.
    /// </summary>
    public sealed class AccpacSystems : IDisposable
    {
        /// <summary>
        /// The fixture drops and recreates this database on each run, and the connection string
        /// written to config.xml names it.
        /// </summary>
        private const string ProductDatabase = "SageAccpacTests";
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";
        /// <summary>
        /// A new folder for each fixture instance, so runs do not share files; everything the
        /// fixture writes goes under it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "sageaccpac-tests-" + Guid.NewGuid().ToString("N"));

        public AccpacSystems()
        {
            string config = Directory.CreateDirectory(Path.Combine(Root, "Config")).FullName;
            // Points Mono's file-based registry into Root. It is set before SetValue so that the
            // value lands there.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);

            // SAMLTD runs Accounts Receivable (it has the customer view); GLONLY has no receivables views.
            Company("SAMLTD", "AR0024", "<view id=\"AR0024\" description=\"Customers\" keys=\"IDCUST\"><field name=\"IDCUST\" description=\"Customer Number\" /><field name=\"NAMECUST\" description=\"Customer Name\" /></view>");
            Company("GLONLY", "GL0001", "<view id=\"GL0001\" description=\"G/L Accounts\" keys=\"ACCTID\"><field name=\"ACCTID\" /></view>");
            Environment.SetEnvironmentVariable("ACCPAC_STORE_ROOT", Path.Combine(Root, "store"));

            // Dropping first lets a database left by an earlier run be replaced; DROP DATABASE IF
            // EXISTS needs SQL Server 2016 or later.
            using (var master = Open("master"))
            {
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            using (var connection = Open(ProductDatabase))
            {
                // The script is sent as one batch, so it cannot contain GO separators, which
                // SqlCommand does not understand.
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
                // ORGID holds the company name. No folder is made for noco, so the test expects
                // ACC3 to be refused with "Company NOCO does not exist."
                foreach (var (id, company) in new[] { ("ACC1", "samltd"), ("ACC2", "glonly"), ("ACC3", "noco") })
                {
                    // Every row gets TENANTID 1, SYSDESC equal to its id and user admin. PASSWORD
                    // holds the output of Encryption.EncryptString, not the plain text, and
                    // SYSTYPE holds the int value of eSageAccpac.
                    var insert = new SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, ORGID, SYSTYPE) VALUES (@id, 1, @id, 'admin', @password, @company, @type)", connection);
                    insert.Parameters.AddWithValue("@id", id);
                    insert.Parameters.AddWithValue("@password", Encryption.EncryptString("admin"));
                    insert.Parameters.AddWithValue("@company", company);
                    insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eSageAccpac);
                    insert.ExecuteNonQuery();
                }
            }
            // The DB_NET value is the connection string run through Encryption.EncryptString, the
            // same call used for the passwords.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString(ProductDatabase))}\" /></OPTIONS></CONFIG>");
            // Called only for its effect; the returned builder is not kept.
            SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp);
        }

        /// <summary>
        /// Each company folder gets the CS0011 optional field view plus one view of its own,
        /// written exactly as given.
        /// </summary>
        private void Company(string name, string viewId, string view)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Root, "store", name)).FullName;
            File.WriteAllText(Path.Combine(folder, "CS0011.xml"), "<view id=\"CS0011\" description=\"Optional Field Values\" keys=\"LOCATION,OPTFIELD\"><field name=\"LOCATION\" /><field name=\"OPTFIELD\" /><field name=\"FDESC\" /></view>");
            File.WriteAllText(Path.Combine(folder, viewId + ".xml"), view);
        }

        private string ConnectionString(string database)
            => "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        /// <summary>
        /// Returns a connection that is already open; the caller owns it and disposes it with
        /// using.
        /// </summary>
        private SqlConnection Open(string database)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>The extender 061's factory loads for a Sage 300 system.</summary>
        public IMetaDataExtender CreateExtender()
        {
            // Looks the factory up by name in the assembly that holds IMetaDataExtender; passing
            // true makes GetType throw if the type is missing, rather than return null.
            Type factory = typeof(IMetaDataExtender).Assembly.GetType("Pelrobex.Connectors.MetaDataExtenderFactory", true);
            // Invoke gets null as its target, which works because CreateExtender is a static
            // method.
            return (IMetaDataExtender)factory.GetMethod("CreateExtender", new[] { typeof(eSystemTypeEnum) }).Invoke(null, new object[] { eSystemTypeEnum.eSageAccpac });
        }

        public void Dispose()
        {
            // Removes Root and everything under it.
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build a single AccpacSystems for every test here and dispose it
    /// after the last one.
    /// </summary>
    public class SageAccpacExtenderTests : IClassFixture<AccpacSystems>
    {
        private readonly AccpacSystems _systems;

        public SageAccpacExtenderTests(AccpacSystems systems) { _systems = systems; }

        [Fact]
        public void PermittedImportsAreThoseOfTheCompanysActiveApplications()
        {
            // Each test makes its own extender, so a SystemId set in one test does not carry into
            // another.
            var extender = _systems.CreateExtender();
            Assert.IsType<SageAccpacMetaDataExtender>(extender);

            extender.SystemId = "ACC1";
            // ACC1's company has the AR0024 customer view, and "10" is the only import permitted
            // for it.
            Assert.Equal(new[] { "10" }, extender.GetPermittedImports().Select(i => i.Id));

            extender.SystemId = "ACC2";
            Assert.Empty(extender.GetPermittedImports());

            // A company the Sage 300 host does not have is refused with its session error; the system stays as it was.
            var refused = Assert.Throws<AccpacInterfaceException>(() => extender.SystemId = "ACC3");
            // The expected message starts with a newline and spells NOCO in upper case, although
            // ORGID holds noco.
            Assert.Equal(Environment.NewLine + "Company NOCO does not exist.", refused.Message);
            Assert.Equal("ACC2", extender.SystemId);
        }

        [Fact]
        public void ImportRecordsTakeTheirDescriptionsFromTheCompanysViews()
        {
            var extender = _systems.CreateExtender();
            extender.SystemId = "ACC1";

            // Fills import "10" from ACC1's company views before the document is read.
            extender.UpdateRecords("10");

            var customers = extender.MetaDataDocument["10"]["AR0024"];
            Assert.Equal("Customers", customers.Description);
            Assert.Equal("Customer Name", customers.Fields.Single(f => f.Id == "NAMECUST").Description);
        }
    }
}
