// 062's entity API as its Program starts it (Autofac multitenant container, its Startup), on a TestServer in the
// Development environment (anonymous: production needs the authorization server). The product's own
// WindowsConfigurationProvider finds the database as on a machine: the registry names the config folder, whose
// config.xml holds DB_NET, the connection string of a database made by 077's CreateDB.sql through the SQL Server
// stand-in. Each request carries the DataKey claim of tenant 1, as the authorization server's tokens do.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.InternalServices.EntityPersistence;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using SqlServer;
using Xunit;

namespace EntityPersistence.Tests
{
    public sealed class EntityApiFixture : IAsyncLifetime
    {
        private const string ProductDatabase = "EntityPersistenceTests";
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        private readonly string _root = Path.Combine(Path.GetTempPath(), "entity-api-tests-" + Guid.NewGuid().ToString("N"));
        private TdsServer _server;
        private IHost _host;

        public async Task InitializeAsync()
        {
            string config = Path.Combine(_root, "Config");
            Directory.CreateDirectory(config);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(_root, "msmq"));
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", Environments.Development);
            // The machine's HTTPS certificate, whose host name the service URLs (OAuth BFF, authorisation) are built on.
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(_root, "certs"));
            Directory.CreateDirectory(Path.Combine(_root, "certs", "WebHosting"));
            File.WriteAllBytes(Path.Combine(_root, "certs", "WebHosting", "https.pfx"), CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);

            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            using (var master = Open("master"))
            {
                new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
            }
            using (var connection = Open())
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" /></OPTIONS></CONFIG>");

            // Program.Main's host, with the test server in place of its Kestrel endpoint.
            _host = await Host.CreateDefaultBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHostDefaults(web => web.UseTestServer().UseStartup<Startup>())
                .StartAsync();
        }

        /// <summary>The services of the running host (its endpoints as Startup maps them).</summary>
        public IServiceProvider Services => _host.Services;

        public string ConnectionString(string database = ProductDatabase)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        public SqlConnection Open(string database = ProductDatabase)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>One request to entity-api as a signed-in user of tenant 1; the status and the JSON body read as T.</summary>
        public async Task<(HttpStatusCode Status, T Body)> Send<T>(string method, string pathAndQuery, object body = null)
        {
            HttpContext context = await _host.GetTestServer().SendAsync(c =>
            {
                c.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1") }, "Bearer"));
                c.Request.Method = method;
                string[] parts = pathAndQuery.Split('?', 2);
                c.Request.Path = parts[0];
                if (parts.Length > 1)
                    c.Request.QueryString = new QueryString("?" + parts[1]);
                if (body != null)
                {
                    c.Request.ContentType = "application/json";
                    c.Request.Body = new MemoryStream(JsonSerializer.SerializeToUtf8Bytes(body, body.GetType(), Json));
                }
            });
            string text = await new StreamReader(context.Response.Body).ReadToEndAsync();
            bool json = context.Response.ContentType?.StartsWith("application/json") == true;
            return ((HttpStatusCode)context.Response.StatusCode, json && typeof(T) != typeof(string) ? JsonSerializer.Deserialize<T>(text, Json) : typeof(T) == typeof(string) ? (T)(object)text : default);
        }

        public async Task DisposeAsync()
        {
            if (_host != null)
            {
                await _host.StopAsync();
                _host.Dispose();
            }
            _server?.Dispose();
            Directory.Delete(_root, true);
        }
    }

    [CollectionDefinition(nameof(EntityApiFixture))]
    public sealed class EntityApiCollection : ICollectionFixture<EntityApiFixture> { }
}
