// 013 DataService as 037 hosts it, started through its own Program container and Startup on a TestServer (Development:
// anonymous). The machine around it is the one the engine tests set up: the registry names the config folder, whose
// config.xml holds the connection string of a product database made by 077's CreateDB.sql through the SQL Server
// stand-in, the work folder where a job's file is kept beside its JOBDETAIL row, and the data service's cache folder.
using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.InternalServices.DataService;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SqlServer;
using Xunit;

namespace DataService.Tests
{
    /// <summary>
    /// Shared by every test in DataServiceCollection: created once before the first test and
    /// disposed after the last. Its constructor runs in this order: folders and registry values,
    /// then the database server and schema, then config.xml, then the host, which reads all of
    /// these when it starts.
    /// </summary>
    public sealed class DataServiceFixture : IDisposable
    {
        private const string ProductDatabase = "DataServiceTests";
        /// <summary>
        /// Its port is embedded in every connection string, including the one in config.xml.
        /// </summary>
        private readonly TdsServer _server;

        public DataServiceFixture()
        {
            // A new GUID per fixture keeps this run's folders apart from any other. Dispose
            // deletes the whole tree.
            Root = Path.Combine(Path.GetTempPath(), "dataservice-tests-" + Guid.NewGuid().ToString("N"));
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(WorkPath);
            // Set before the Registry calls so that, under Mono, the writes land in this run's
            // folder. The variables are process-wide and remain set after Dispose.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Root, "msmq"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            // The engine directory is the test output folder.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Engine_Directory, AppContext.BaseDirectory, RegistryValueKind.String);

            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            // Dropped and recreated through master, so a database left by an earlier run is
            // replaced.
            using (var master = Open("master"))
            {
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            // The creation script from the output folder runs as one batch.
            using (var connection = Open())
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();

            // Written only after the server has started, because ConnectionString embeds its port.
            // The DB_NET value is encrypted with the product's Encryption.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{WorkPath}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(Root, "Debug")}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DATA_SVC_CACHE_PATH_OPT}\" value=\"{Path.Combine(Root, "Cache")}\" />" +
                "<OPTION name=\"TRANSLATEDVBSCRIPT\" value=\"True\" /></OPTIONS></CONFIG>");

            // Program's multitenant container and Startup run on a TestServer in Development.
            // Start blocks until the host is up, so everything above must already exist.
            Host = Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>())
                .Start();
            Server = Host.GetTestServer();
        }

        public string Root { get; }

        public string WorkPath => Path.Combine(Root, "Work");

        public IHost Host { get; }

        public TestServer Server { get; }

        /// <summary>
        /// A null database selects the product database. MultipleActiveResultSets is enabled on
        /// every connection.
        /// </summary>
        public string ConnectionString(string database = null)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + (database ?? ProductDatabase) + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True";

        public SqlConnection Open(string database = null)
        {
            // Opened before it is returned. The caller owns the connection and disposes it.
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>Keeps a job as the product does: its file in the work folder, its JOBDETAIL row naming it.</summary>
        public void Store(JobDefinition job)
        {
            // The file name is JobId plus ".xml". JOBCONFIG stores only that name, relative to
            // WorkPath, and JOBDESC repeats the id.
            job.SaveDocument(Path.Combine(WorkPath, job.JobId + ".xml"));
            using var connection = Open();
            var insert = new SqlCommand("INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES (@id, @id, 1, @file)", connection);
            insert.Parameters.AddWithValue("@id", job.JobId);
            insert.Parameters.AddWithValue("@file", job.JobId + ".xml");
            insert.ExecuteNonQuery();
        }

        /// <summary>A started connection to the hub /hubs/dataServices, as the designer's client opens it.</summary>
        public HubConnection HubConnection()
            => new HubConnectionBuilder()
                .WithUrl(new Uri(Server.BaseAddress, "hubs/dataServices"), HttpTransportType.LongPolling,
                    options => options.HttpMessageHandlerFactory = _ => Server.CreateHandler())
                .Build();

        public void Dispose()
        {
            // The host is stopped and disposed before the database server it uses. The folder is
            // deleted last, once nothing holds files in it.
            Host.StopAsync().GetAwaiter().GetResult();
            Host.Dispose();
            _server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition(nameof(DataServiceFixture))]
    public sealed class DataServiceCollection : ICollectionFixture<DataServiceFixture> { }
}
