// The listener as it runs on a machine: the registry names the config folder, whose config.xml holds the encrypted
// connection string (DB_NET) of a product database made by 077's CreateDB.sql through the SQL Server stand-in, and the
// work folder where a job's definition file is kept beside its JOBDETAIL row. The endpoints are rows of
// HTTPLISTENERENDPOINTS naming that job. 014 is started by its own Program.CreateHostBuilder on a TestServer, in
// Development (no authorization server: Basic credentials only).
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SqlServer;
using Xunit;

namespace HttpListener.Tests
{
    /// <summary>
    /// xUnit builds one instance of this fixture for every test in the ListenerFixture collection
    /// and disposes it after the last one. Setup runs as a chain: a temp root and registry values,
    /// then a fresh database, then config.xml pointing at that database and the work folder, then
    /// the stored job and endpoint rows. The host is started last, after everything it is pointed
    /// at exists.
    /// </summary>
    public sealed class ListenerFixture : IDisposable
    {
        /// <summary>
        /// Name of the catalog that is dropped and recreated on each construction. ConnectionString
        /// and Open use it when no database is given.
        /// </summary>
        private const string ProductDatabase = "HttpListenerTests";
        private readonly TdsServer _server;
        private readonly IHost _host;

        public ListenerFixture()
        {
            // The GUID gives each fixture its own root, and Dispose deletes the whole tree,
            // including the registry and queue folders set up below.
            Root = Path.Combine(Path.GetTempPath(), "httplistener-tests-" + Guid.NewGuid().ToString("N"));
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(WorkPath);
            Directory.CreateDirectory(Path.Combine(Root, "Debug"));
            // These are set before the Registry.SetValue calls. Mono keeps its registry under
            // MONO_REGISTRY_PATH, so the values land inside Root rather than on the machine.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Root, "msmq"));
            // The config path value names the folder where config.xml is written below. The engine
            // directory is the test output folder.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Engine_Directory, AppContext.BaseDirectory, RegistryValueKind.String);

            // The SQLSERVER_POSTGRES environment variable overrides TdsServer.DefaultPostgres. The
            // port is read back later through _server.Port, so ConnectionString can only be built
            // after Start.
            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            using (var master = Open("master"))
            {
                // Dropping first makes construction repeatable if an earlier run left the database
                // behind. CREATE then gives CreateDB.sql an empty catalog.
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            // Open() with no argument targets ProductDatabase, and the whole script runs as one
            // command.
            using (var connection = Open())
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();

            // The connection string is stored encrypted. The work path is where StoreJob writes
            // job files, and the debug path is the folder created above.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{WorkPath}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(Root, "Debug")}\" /></OPTIONS></CONFIG>");

            // Both endpoints run the same job and differ only in route and anonymous access, which
            // is the difference EndpointTests compares.
            StoreJob(RedirectJob());
            StoreEndpoint("GO", "go", anonymous: true, RedirectJobId);
            StoreEndpoint("SECURE", "secure", anonymous: false, RedirectJobId);

            // The product's own CreateHostBuilder runs in Development, and UseTestServer swaps in
            // an in-memory server. Client sends to it directly, so "/go" reaches the row whose
            // ROUTE is "go".
            _host = Pelrobex.Data.Transform.HttpListener.Program.CreateHostBuilder(new[] { "--environment", Environments.Development })
                .ConfigureWebHost(web => web.UseTestServer())
                .Start();
            Client = _host.GetTestServer().CreateClient();
        }

        /// <summary>
        /// Used as the job file name (REDIRECTJOB.xml), the JOBDETAIL row id and each endpoint's
        /// JOBID.
        /// </summary>
        public const string RedirectJobId = "REDIRECTJOB";

        public string Root { get; }

        /// <summary>
        /// Derived from Root on each read. It is created in the constructor and written into
        /// config.xml as the work path.
        /// </summary>
        public string WorkPath => Path.Combine(Root, "Work");

        public HttpClient Client { get; }

        /// <summary>An HTTP listener reader taking the request body, and under it a redirect writer sending the caller to
        /// the address that body holds.</summary>
        private static JobDefinition RedirectJob()
        {
            var job = new JobDefinition { JobId = RedirectJobId };
            // A null parent makes the reader the job's first transform. Its Request record has one
            // string field, Http.Content, holding the body.
            TransformDefinition reader = job.CreateTransform(null, "REQ", TransformTypes.eRead, (int)eInputReaderType.eHttpRequestReader);
            reader.IOController.Type = IOControllerType.eHttpListenerController;
            reader.CreateTransformRecord("Request").CreateField("Http.Content").Type = IntManFieldTypeEnum.eString;
            // The writer's parent is the reader. The option names Http.Content as the redirect
            // address, so a body of "/orders/next" becomes Location "/orders/next".
            TransformDefinition writer = job.CreateTransform(reader, "REDIRECT", TransformTypes.eWrite, (int)eOutputWriterType.eRedirectWriter);
            writer.IOController.Type = IOControllerType.eHttpListenerController;
            writer.Options.SetProperty(RedirectWriterTransformSetup.REDIRECT_URL_FIELD_OPT, "Http.Content");
            return job;
        }

        /// <summary>
        /// A null database falls back to ProductDatabase; the constructor passes "master" to create
        /// and drop it.
        /// </summary>
        public string ConnectionString(string database = null)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + (database ?? ProductDatabase) + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True";

        /// <summary>
        /// The caller owns the open connection and must dispose it.
        /// </summary>
        private SqlConnection Open(string database = null)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>Keeps a job as the product does: its file in the work folder, its JOBDETAIL row naming it.</summary>
        private void StoreJob(JobDefinition job)
        {
            // The file lands in WorkPath while JOBCONFIG holds only its name, e.g.
            // "REDIRECTJOB.xml". That name matches the work folder given in config.xml.
            job.SaveDocument(Path.Combine(WorkPath, job.JobId + ".xml"));
            Execute("INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES (@id, @id, 1, @file)", ("@id", job.JobId), ("@file", job.JobId + ".xml"));
        }

        /// <summary>A POST endpoint of tenant 1 on the route, running the job.</summary>
        private void StoreEndpoint(string id, string route, bool anonymous, string jobId)
            => Execute("INSERT INTO HTTPLISTENERENDPOINTS (HTTPLISTENERENDPOINTID, ENDPOINTTENANTID, DESCRIPTION, HTTPMETHOD, ROUTE, HTTPTHROTTLETYPE, " +
                       "ALLOWANONYMOUS, DATECREATED, DATEUPDATED, JOBID) VALUES (@id, 1, @id, @method, @route, @throttle, @anonymous, @now, @now, @job)",
                ("@id", id), ("@method", (int)Pelrobex.Resources.HttpMethod.Post), ("@route", route), ("@throttle", (int)HttpThrottle.eNone),
                ("@anonymous", anonymous), ("@now", DateTimeOffset.Now), ("@job", jobId));

        /// <summary>
        /// Each call opens and disposes its own connection. AddWithValue infers each parameter's
        /// SQL type from its value, such as the bool anonymous flag or the DateTimeOffset.
        /// </summary>
        private void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = Open();
            var command = new SqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// The host goes first, then the database server, and the root folder is deleted last.
        /// </summary>
        public void Dispose()
        {
            _host.Dispose();
            _server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Tests marked [Collection(nameof(ListenerFixture))] share the one fixture instance and do not
    /// run in parallel with each other.
    /// </summary>
    [CollectionDefinition(nameof(ListenerFixture))]
    public sealed class ListenerCollection : ICollectionFixture<ListenerFixture> { }
}
