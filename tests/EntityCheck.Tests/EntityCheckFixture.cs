// 007 EntityCheck as its Program starts it (Autofac multitenant container, its Startup), on a TestServer in the
// Development environment (no authorization server). The registry names the config folder, whose config.xml holds the
// encrypted connection string (DB_NET) of a product database made by 077's CreateDB.sql through the SQL Server stand-in;
// the machine's WebHosting store holds the HTTPS certificate whose host name the service addresses are built on.
// A request carries the tenant claim (DataKey) that the authorization server's token would carry.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Newtonsoft.Json;
using Pelrobex.InternalServices.EntityCheck;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using SqlServer;
using Xunit;

namespace EntityCheck.Tests
{
    /// <summary>
    /// One instance is shared by every test class in the collection defined below, so the server,
    /// database and host are created once and removed in Dispose.
    /// </summary>
    public sealed class EntityCheckFixture : IDisposable
    {
        public const string ProductDatabase = "EntityCheckTests";
        private readonly TdsServer _server;
        private readonly IHost _host;

        public EntityCheckFixture()
        {
            // A new GUID-named folder for each run keeps this run's config, registry and
            // certificate files apart from other runs; Dispose deletes it.
            Root = Path.Combine(Path.GetTempPath(), "entitycheck-tests-" + Guid.NewGuid().ToString("N"));
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            // Both variables name folders under Root and are set before the certificate store and
            // registry calls below.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Root, "certs"));
            // The same PFX bytes are used twice: once to build the certificate object and once
            // passed as-is to the store's Add.
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);
            // The registry value holds the config folder path, and config.xml is written into that
            // folder before the host starts.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);

            // The server listens on port 0, which lets the operating system choose a free port
            // that is then read back through Port; SQLSERVER_POSTGRES, when set, replaces the
            // default second argument.
            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            using (var master = new SqlConnection(ConnectionString("master")))
            {
                master.Open();
                // The database is dropped first, so one left over from an earlier run does not
                // make CREATE fail.
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            using (var connection = new SqlConnection(ConnectionString(ProductDatabase)))
            {
                connection.Open();
                // The whole schema script is sent as a single command.
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
            }
            // The connection string is stored encrypted, and TRANSLATEDVBSCRIPT is switched on;
            // the custom script test depends on the translated engine.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString(ProductDatabase))}\" />" +
                "<OPTION name=\"TRANSLATEDVBSCRIPT\" value=\"True\" /></OPTIONS></CONFIG>");

            // The host starts last, after the registry, certificate, database and config file are
            // all in place.
            _host = new HostBuilder()
                .UseServiceProviderFactory<ContainerBuilder>(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>())
                .Start();
        }

        public string Root { get; }

        public int SqlPort => _server.Port;

        /// <summary>
        /// Encrypt=Yes together with TrustServerCertificate=Yes encrypts the connection without
        /// validating the server's certificate.
        /// </summary>
        public string ConnectionString(string database)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        /// <summary>A request of tenant 1 to the service; the JSON body (if any) as the UI sends it.</summary>
        public async Task<T> Send<T>(string method, string path, object body = null)
        {
            HttpContext context = await _host.GetTestServer().SendAsync(c =>
            {
                // The identity has no authentication type, so IsAuthenticated is false; the
                // request carries only the DataKey claim.
                c.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1.") }));
                c.Request.Method = method;
                c.Request.Path = path;
                if (body != null)
                {
                    c.Request.ContentType = "application/json";
                    // Newtonsoft.Json's default settings keep property names as they are declared
                    // in the request types.
                    c.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)));
                }
            });
            // The body is read before the status check, so a failure message can include the
            // response text.
            string response = await new StreamReader(context.Response.Body).ReadToEndAsync();
            // Any status other than 200 fails the test at this point, so callers only ever get a
            // deserialized result.
            Assert.True(context.Response.StatusCode == 200, context.Response.StatusCode + ": " + response);
            return JsonConvert.DeserializeObject<T>(response);
        }

        public void Dispose()
        {
            // The host is disposed before the SQL server it connects to, and then the temporary
            // folder is removed recursively.
            _host.Dispose();
            _server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition(nameof(EntityCheckFixture))]
    public sealed class EntityCheckCollection : ICollectionFixture<EntityCheckFixture> { }
}
