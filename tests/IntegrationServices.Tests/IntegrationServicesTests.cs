// 054's Program started as the service runs (its own process, Development: the inner APIs anonymous) on a machine whose
// registry names the config folder, whose config.xml names the product database (made by 077's CreateDB.sql through the
// SQL Server stand-in), and whose WebHosting store holds the HTTPS certificate the service addresses are built on. Each
// inner API waits for the database (004's DatabaseStartupHostedService retrying the readiness check), Integration also for
// MetaData's gate, and then answers on its own fixed port; ChatOrchestrator is hosted only when Chat__Enabled is set.
// Anonymous requests carry no tenant, so each API is asked for something it serves without one.
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using SqlServer;
using Xunit;

namespace IntegrationServices.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own temporary root,
    /// registry path, certificate store, SQL server and service process. These are all released in
    /// Dispose.
    /// </summary>
    public sealed class IntegrationServicesTests : IDisposable
    {
        private readonly string _config;
        /// <summary>
        /// Set by NameProductDatabase and read by CreateProductDatabase, so the name must be set
        /// first.
        /// </summary>
        private string _database;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "integrationservices-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The server is built with port 0, and its actual Port is read whenever a connection
        /// string is made. SQLSERVER_POSTGRES, when set, replaces the default.
        /// </summary>
        private readonly TdsServer _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
        /// <summary>
        /// Both stdout and stderr lines land here, under a lock because the two streams are read on
        /// separate threads. The text is printed in the failure message if the service exits early.
        /// </summary>
        private readonly StringBuilder _output = new StringBuilder();
        private readonly HttpClient _client;
        /// <summary>
        /// Stays null until StartService, which is why Dispose checks it.
        /// </summary>
        private Process _service;

        /// <summary>
        /// The environment variables are set in this process before the service starts, and the
        /// child process started later inherits them, so it sees the same registry path and
        /// certificate store.
        /// </summary>
        public IntegrationServicesTests()
        {
            _config = Directory.CreateDirectory(Path.Combine(_root, "Config")).FullName;
            Directory.CreateDirectory(Path.Combine(_root, "Debug"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(_root, "certs"));
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            X509Certificate2 certificate = CertificateService.ConvertStringToCertificate(pfx);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(certificate, pfx);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, _config, RegistryValueKind.String);
            // The callback accepts only a certificate whose thumbprint matches the one just
            // created. HTTPS calls therefore succeed only against the service's binding of that
            // certificate.
            _client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, presented, _, _) => presented.Thumbprint == certificate.Thumbprint });

            // Only the SQL server starts here; each test decides when the product database is
            // created.
            _server.Start();
        }

        [Fact]
        public async Task TheServiceStartsEachApiOnItsPortOnlyOnceTheDatabaseIsReady()
        {
            NameProductDatabase("IntegrationServicesTests");
            var notReady = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            // RunContinuationsAsynchronously keeps the awaiting test from running inside the
            // output-reader callback. TrySetResult ignores any repeated "not ready" lines.
            StartService(chatEnabled: null, line => { if (line.Contains("Database not ready")) notReady.TrySetResult(); });

            // WaitAsync throws a TimeoutException if the service never logs that the database is
            // missing within 60 seconds.
            await notReady.Task.WaitAsync(TimeSpan.FromSeconds(60));
            // Get turns a non-success status into an assertion failure, so an HttpRequestException
            // here means the port is not listening at all yet.
            await Assert.ThrowsAsync<HttpRequestException>(() => Get(WebConstants.EntityCheckServicePort, "error"));

            // With the database created, each following Answer polls until its API binds.
            CreateProductDatabase();
            // Get accepts only success statuses, so the "500" is looked for in the body of a
            // successful reply.
            Assert.Contains("500", await Answer(WebConstants.EntityCheckServicePort, "error"));
            Assert.Contains("<svg", await Answer(WebConstants.MetaDataServicePort, "metadata-api/ConnectorImage/NoSuchConnector"));
            // The service runs on the same machine as the test, so its server time zone must equal
            // the test's local zone id.
            Assert.Equal(TimeZoneInfo.Local.Id, await Answer(WebConstants.EntityPersistenceServicePort, "entity-api/Schedules/ServerTimezone"));
            // Chat is reported disabled because this test passes no Chat__Enabled value.
            Assert.Contains("\"enabled\":false", await Answer(WebConstants.IntegrationServicePort, "integration-api/features/chat-enabled"));
            Assert.Contains("Working", await Answer(WebConstants.OAuthBffServicePort, "OAuthMediator/TestGetOAuthMediator"));
            // This check runs only after the other APIs have answered, and it is not retried: the
            // orchestrator port must stay closed.
            await Assert.ThrowsAsync<HttpRequestException>(() => Get(WebConstants.ChatOrchestratorServicePort, "orchestrator-api/Versions"));
        }

        [Fact]
        public async Task TheChatFlagAddsTheChatOrchestrator()
        {
            NameProductDatabase("IntegrationServicesChatTests");
            // The database exists before the service starts, so this test has no not-ready phase
            // to wait through.
            CreateProductDatabase();
            StartService(chatEnabled: "true", _ => { });

            // Answer polls until the orchestrator listens, and the reply names its assembly.
            Assert.Contains("Pelrobex.InternalServices.ChatOrchestrator", await Answer(WebConstants.ChatOrchestratorServicePort, "orchestrator-api/Versions"));
        }

        private void StartService(string chatEnabled, Action<string> onLine)
        {
            // The service dll is run with dotnet from the test's output folder, which is also its
            // working directory.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Pelrobex.Services.IntegrationServices.dll"))
            { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
            start.Environment["DOTNET_ENVIRONMENT"] = "Development";
            start.Environment["ASPNETCORE_ENVIRONMENT"] = "Development";
            start.Environment["Chat__Enabled"] = chatEnabled;
            _service = Process.Start(start);
            // One handler serves both streams. A null Data marks a stream's end: it appends only a
            // newline and is not passed to onLine.
            DataReceivedEventHandler read = (_, line) =>
            {
                lock (_output) _output.AppendLine(line.Data);
                if (line.Data != null) onLine(line.Data);
            };
            _service.OutputDataReceived += read;
            _service.ErrorDataReceived += read;
            // Reading starts after the handlers are attached, so no early lines are missed, and
            // the redirected pipes are drained while the service runs.
            _service.BeginOutputReadLine();
            _service.BeginErrorReadLine();
        }

        /// <summary>
        /// A failed connection surfaces as HttpRequestException. A reply with a non-success status
        /// fails the test with the path, the status and the body.
        /// </summary>
        private async Task<string> Get(int port, string path)
        {
            using HttpResponseMessage response = await _client.GetAsync($"https://localhost:{port}/{path}");
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, $"{path}: {(int)response.StatusCode} {body}");
            return body;
        }

        /// <summary>The answer once the API listens (the service retries the database and binds its ports in turn).</summary>
        private async Task<string> Answer(int port, string path)
        {
            // The deadline is 90 seconds from the first try, and the for-increment waits 500 ms
            // after each failed attempt, which allows at most about 180 attempts. Once the
            // deadline passes, the when filter is false and the last HttpRequestException escapes.
            for (DateTime until = DateTime.UtcNow.AddSeconds(90); ; await Task.Delay(500))
            {
                try { return await Get(port, path); }
                catch (HttpRequestException) when (DateTime.UtcNow < until)
                {
                    // A dead process fails the test at once with its captured output instead of
                    // polling until the deadline.
                    if (_service.HasExited) lock (_output) Assert.Fail("the service stopped:\n" + _output);
                }
            }
        }

        private string ConnectionString(string database)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        /// <summary>
        /// Runs the whole SQL text as one batch on a connection that is disposed afterwards.
        /// </summary>
        private void Execute(string database, string sql)
        {
            using var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            new SqlCommand(sql, connection).ExecuteNonQuery();
        }

        /// <summary>config.xml names the product database (DB_NET), which does not exist yet.</summary>
        private void NameProductDatabase(string database)
        {
            _database = database;
            // Any leftover database of this name is dropped, so the service first finds config.xml
            // pointing at a database that does not exist.
            Execute("master", "DROP DATABASE IF EXISTS " + database);
            // The connection string is written encrypted. The debug path points at the Debug
            // folder made in the constructor.
            File.WriteAllText(Path.Combine(_config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString(database))}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(_root, "Debug")}\" /></OPTIONS></CONFIG>");
        }

        private void CreateProductDatabase()
        {
            // The database is created from master first, then CreateDB.sql runs inside it.
            Execute("master", "CREATE DATABASE " + _database);
            Execute(_database, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")));
        }

        public void Dispose()
        {
            if (_service != null)
            {
                // Kill(true) ends the whole process tree, and WaitForExit lets its files be
                // released before the root folder is deleted.
                _service.Kill(true);
                _service.WaitForExit();
                _service.Dispose();
            }
            _client.Dispose();
            _server.Dispose();
            Directory.Delete(_root, true);
        }
    }
}
