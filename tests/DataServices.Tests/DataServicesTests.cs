// The data services host: 037's Program started as the service runs (its own process, Development: 013 anonymous) on a machine
// whose registry names the config folder, whose config.xml names a product database that does not exist yet, and whose
// WebHosting store holds the HTTPS certificate the service address is built on. The service waits for the database
// (004's DatabaseStartupHostedService retrying the readiness check) and only then serves 013 on :7297.
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using SqlServer;
using Xunit;

namespace DataServices.Tests
{
    public sealed class DataServicesTests
    {
        /// <summary>
        /// The database is dropped before the service starts and is created only midway, which
        /// makes the service pass through its not-ready state.
        /// </summary>
        private const string ProductDatabase = "DataServicesTests";

        [Fact]
        public async Task TheServiceServesTheDataServiceOnlyOnceTheDatabaseIsReady()
        {
            // A GUID makes the folder unique, so runs never share registry, certificate or config
            // files.
            string root = Path.Combine(Path.GetTempPath(), "dataservices-tests-" + Guid.NewGuid().ToString("N"));
            string config = Directory.CreateDirectory(Path.Combine(root, "Config")).FullName;
            Directory.CreateDirectory(Path.Combine(root, "Debug"));
            // The service process started later inherits these variables, so it reads the same
            // registry files and certificate store as this test.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(root, "certs"));
            // A certificate for localhost is created as PFX bytes, loaded, and added to the
            // WebHosting store together with its PFX.
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            X509Certificate2 certificate = CertificateService.ConvertStringToCertificate(pfx);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(certificate, pfx);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);

            // Port 0 lets the TDS server choose a free port, read back through server.Port. Its
            // Postgres setting comes from SQLSERVER_POSTGRES or the default.
            using var server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            server.Start();
            string ConnectionString(string database) => "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";
            using (var master = new SqlConnection(ConnectionString("master")))
            {
                master.Open();
                // Dropping the database means the connection string written into config.xml points
                // at a database that does not exist yet.
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
            }
            // The product database's connection string is stored encrypted, next to the debug
            // folder.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString(ProductDatabase))}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(root, "Debug")}\" /></OPTIONS></CONFIG>");

            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Pelrobex.Services.DataServices.dll")) { RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["DOTNET_ENVIRONMENT"] = "Development";
            using Process service = Process.Start(start);
            var output = new StringBuilder();
            // This completes on the first output line containing "Database not ready".
            // TrySetResult ignores later repeats of that line while the service keeps retrying.
            var notReady = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            service.OutputDataReceived += (_, line) =>
            {
                output.AppendLine(line.Data);
                // e.Data is null when the stream ends, so the null-conditional call and the ==
                // true comparison keep that case false.
                if (line.Data?.Contains("Database not ready") == true)
                    notReady.TrySetResult();
            };
            service.ErrorDataReceived += (_, line) => output.AppendLine(line.Data);
            service.BeginOutputReadLine();
            service.BeginErrorReadLine();

            // Only a server certificate whose thumbprint matches the one put in the store is
            // accepted, so the client also proves which certificate the service serves.
            using var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, presented, _, _) => presented.Thumbprint == certificate.Thumbprint })
            { BaseAddress = new Uri($"https://localhost:{WebConstants.DataServicePort}/") };
            // A cancel of a transform that does not run: 013 answers it without touching the database.
            Task<HttpResponseMessage> Cancel() => client.PostAsJsonAsync($"{ApiModel.DATA_SVC_CTLR_PATH}/{ApiModel.INITIATE_PREVIEW}",
                new DataServiceRequest { JobId = "NOJOB", TransformHash = "0", IsCancellationRequested = true });
            try
            {
                // The test waits up to 60 seconds for the service to report the missing database.
                // Otherwise a TimeoutException is thrown.
                await notReady.Task.WaitAsync(TimeSpan.FromSeconds(60));
                // While the database is not ready nothing answers on the HTTPS port, so the
                // request fails as an HttpRequestException rather than with an error status.
                await Assert.ThrowsAsync<HttpRequestException>(Cancel);

                using (var master = new SqlConnection(ConnectionString("master")))
                {
                    master.Open();
                    new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
                }
                using (var connection = new SqlConnection(ConnectionString(ProductDatabase)))
                {
                    connection.Open();
                    // The whole schema script runs as one command on the new database.
                    new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
                }

                HttpResponseMessage response = null;
                // The loop retries every 500 ms for up to 60 seconds until a response arrives. An
                // HttpRequestException means the port is not served yet, and the test fails at
                // once, with the output, if the service has exited.
                for (DateTime until = DateTime.UtcNow.AddSeconds(60); response == null && DateTime.UtcNow < until; await Task.Delay(500))
                {
                    try { response = await Cancel(); }
                    catch (HttpRequestException) { Assert.False(service.HasExited, "the service stopped:\n" + output); }
                }
                Assert.NotNull(response);
                // A false Status means nothing was cancelled, which is the normal answer for a
                // transform that does not run.
                Assert.False((await response.Content.ReadFromJsonAsync<DataServiceResponse>()).Status);
            }
            finally
            {
                // Kill(true) ends the whole process tree. Because this is in finally, it runs even
                // when an assertion fails, so the service never outlives the test.
                service.Kill(true);
                service.WaitForExit();
                // This removes the registry, certificate store, config and debug files written
                // under the run's folder.
                Directory.Delete(root, true);
            }
        }
    }
}
