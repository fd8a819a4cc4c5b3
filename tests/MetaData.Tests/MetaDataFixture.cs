// 073 MetaData as its Program joins it (Autofac multitenant container, Startup), on a TestServer in the Development
// environment (anonymous: production needs the authorization server). The product is found as on a machine: the
// registry names the config folder, whose config.xml holds DB_NET of a database made by 077's CreateDB.sql through the
// SQL Server stand-in; connector add-ins are compiled into the Addins folder beside it.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SqlServer;
using Xunit;

namespace MetaData.Tests
{
    /// <summary>
    /// Built once and shared by every test class in the MetaData collection. It lays out a temp
    /// root with Config, Addins and Debug folders, writes registry values pointing at them, creates
    /// a SQL database holding one custom-connector system, and starts a test web host whose client
    /// the tests call.
    /// </summary>
    public sealed class MetaDataFixture : IDisposable
    {
        /// <summary>
        /// At start the database is dropped if it exists, so one left by an earlier run doesn't
        /// make CREATE fail.
        /// </summary>
        private const string ProductDatabase = "MetaDataTests";
        private readonly TdsServer _server;
        private readonly IHost _host;

        /// <summary>A reader add-in: its presenter offers one import per name in the system's connection string, each
        /// with a Header view, and requires its Region option.</summary>
        private const string ReaderAddin = @"
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
namespace Acme
{
    public class Presenter : ICustomMetaExtender, ICustomReader
    {
        private SystemConnectorDTO _system;
        public System.Drawing.Bitmap ConnectorBitmap => null;
        public List<string> CustomRecordAttributes => new List<string>();
        public List<string> CustomFieldAttributes => new List<string>();
        public string ImportType { get; set; }
        public MetaDataDocument MetaDataDocument { get; } = new MetaDataDocument();
        public List<SystemImport> PermittedImports => MetaDataDocument.ToList();
        public string PrettifiedConnectorName(string language) => ""Acme"";
        public SystemConnectorDTO ConnectorSettings
        {
            get => _system;
            set
            {
                _system = value;
                foreach (string name in value.ConnectionString.Split(';'))
                {
                    var import = new SystemImport(name, name, eERPUpdateOperation.eInsert);
                    var header = new RecordAttributes(""Header"", string.Empty, name + "" header"");
                    header.Add(new FieldAttributes(""Id"", ""Number"", IntManFieldTypeEnum.eString));
                    import.Add(header);
                    MetaDataDocument.AddImport(import);
                }
            }
        }
        public IList<ReaderOption> GetReaderOptions(string language) => new List<ReaderOption> { new ReaderOption(""Region"", ""Region"") };
        public void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
        {
            if (string.IsNullOrEmpty(optionValues[0])) throw new ArgumentException(""Region is required"");
        }
    }
    public class Reader : IConnectorReader
    {
        public void Initialise(ITransformAuditController auditController) { }
        public List<string> ConnectorFields => new List<string>();
        public void ConnectorFieldValues(string[] fieldIds, object[] values) { }
        public void MoveNextSource() { }
        public bool Read() => false;
        public bool MoveChild(string recordId) => false;
        public bool MoveParent() => false;
        public object FieldByPosition(int position) => null;
        public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values) { }
    }
}";

        /// <summary>
        /// The steps run in order: folders and registry first, then the database and the system
        /// row, then config.xml (which needs the server's port for its connection string), then the
        /// Orders add-in. The host starts last, once all of these exist.
        /// </summary>
        public MetaDataFixture()
        {
            // Unique per fixture and deleted recursively in Dispose.
            Root = Path.Combine(Path.GetTempPath(), "metadata-tests-" + Guid.NewGuid().ToString("N"));
            string config = Directory.CreateDirectory(Path.Combine(Root, "Config")).FullName;
            Addins = Directory.CreateDirectory(Path.Combine(Root, "Addins")).FullName;
            // Set before the Registry writes below, so that on Mono their values are stored under
            // Root.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            // Points the engine directory at the test output folder.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Engine_Directory, AppContext.BaseDirectory, RegistryValueKind.String);

            // Port 0 lets the server take a free port, which ConnectionString reads back through
            // _server.Port.
            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            // Uses the master database to drop and recreate the product database.
            using (var master = Open("master"))
            {
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            using (var connection = Open())
            {
                // Runs CreateDB.sql from the output folder as one batch on the new database.
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
                // The system the designer picks: its connector add-in and its (encrypted) connection string.
                var insert = new SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, SYSTYPE, ASSEMBLY, CONNECTSTR) VALUES ('ACME', 1, 'Acme orders', @type, @assembly, @connect)", connection);
                // Marks the system as a custom connector whose add-in assembly is OrdersAddin.
                insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eCustomConnector);
                insert.Parameters.AddWithValue("@assembly", OrdersAddin);
                // The add-in's ConnectorSettings setter splits "Orders;Returns" on ';' into two
                // imports, which MetaPresenterTests expects once the string is decrypted.
                insert.Parameters.AddWithValue("@connect", Encryption.EncryptString("Orders;Returns"));
                insert.ExecuteNonQuery();
            }
            // Writes config.xml with the encrypted database connection string and a Debug path,
            // creating the Debug folder inline.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Directory.CreateDirectory(Path.Combine(Root, "Debug")).FullName}\" /></OPTIONS></CONFIG>");
            // Compiled before the host starts, so the very first catalogue read already lists
            // Orders.
            CompileAddin(OrdersAddin);

            // Uses the Autofac multitenant container that Program configures, hosted on a
            // TestServer in the Development environment.
            _host = new HostBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>())
                .Start();
            // Requests on this client go to the in-process test server, not over the network.
            Client = _host.GetTestClient();
        }

        /// <summary>
        /// Stored as the assembly of the ACME row and compiled into Addins. ConnectorCacheTests
        /// also requests its icon.
        /// </summary>
        public const string OrdersAddin = "Acme.Connectors.Orders.2";

        public string Root { get; }

        public string Addins { get; }

        public HttpClient Client { get; }

        /// <summary>The service's JSON, read with the converters its Startup writes it with.</summary>
        public JsonSerializerOptions Json { get; } = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new SystemImportJsonConverter() } };

        public string ConnectionString(string database = ProductDatabase)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True";

        public SqlConnection Open(string database = ProductDatabase)
        {
            // Returns an open connection that the caller owns and must dispose.
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>Compiles the reader add-in into the Addins folder under the given connector assembly name.</summary>
        public string CompileAddin(string assemblyName)
        {
            // References every trusted platform assembly of the running test process, so the
            // add-in compiles against the same assemblies the test loaded.
            var references = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Select(p => MetadataReference.CreateFromFile(p));
            var compilation = CSharpCompilation.Create(assemblyName, new[] { CSharpSyntaxTree.ParseText(ReaderAddin) }, references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            // The DLL is named after the assembly so that the service can find it by that name.
            string path = Path.Combine(Addins, assemblyName + ".dll");
            var result = compilation.Emit(path);
            // On failure, the error diagnostics become the assertion message.
            Assert.True(result.Success, string.Join(Environment.NewLine, result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error)));
            // Returned so that a test can delete the DLL later.
            return path;
        }

        public void Dispose()
        {
            // The host is disposed first, then the SQL server, and Root is deleted last,
            // recursively, with its config, add-ins and debug folders.
            _host.Dispose();
            _server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Ties MetaDataFixture to this collection name, so classes marked
    /// [Collection(nameof(MetaDataFixture))] share one instance, and xUnit doesn't run them in
    /// parallel with each other.
    /// </summary>
    [CollectionDefinition(nameof(MetaDataFixture))]
    public sealed class MetaDataCollection : ICollectionFixture<MetaDataFixture> { }
}
