// 091 Integration as its Program starts it (default host, Autofac multitenant container, its Startup), on a TestServer in
// the Development environment: anonymous, and its Development user (user "1"). The registry names the config folder,
// whose config.xml holds the encrypted connection string (DB_NET) of a product database made by 077's CreateDB.sql
// through the SQL Server stand-in and the work folder where job definitions are kept; the machine's WebHosting store holds
// the HTTPS certificate the service addresses are built on. The designer's palette and the VBScript parser take the
// connector catalogue from the metadata service: 073's own Startup on a second TestServer, to which the service's HTTP
// client factory is pointed (in the product the address is 073's port behind the proxy).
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
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using SqlServer;
using Xunit;

namespace Integration.Tests
{
    public sealed class IntegrationFixture : IDisposable
    {
        public const string ProductDatabase = "IntegrationTests";
        private readonly TdsServer _server;
        private readonly IHost _metaData;
        private readonly IHost _host;

        public IntegrationFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "integration-tests-" + Guid.NewGuid().ToString("N"));
            string config = Directory.CreateDirectory(Path.Combine(Root, "Config")).FullName;
            Work = Directory.CreateDirectory(Path.Combine(Root, "Work")).FullName;
            Directory.CreateDirectory(Path.Combine(Root, "Addins"));
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", Environments.Development);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Root, "certs"));
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);
            string key = $@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}";
            Registry.SetValue(key, GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            Registry.SetValue(key, GlobalResources.RegKey_Engine_Directory, AppContext.BaseDirectory, RegistryValueKind.String);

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
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{Work}\" />" +
                "<OPTION name=\"TRANSLATEDVBSCRIPT\" value=\"True\" /></OPTIONS></CONFIG>");

            _metaData = new HostBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Pelrobex.InternalServices.MetaData.Program.ConfigureMultitenantContainer))
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Pelrobex.InternalServices.MetaData.Startup>())
                .Start();
            _host = Host.CreateDefaultBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Pelrobex.InternalServices.Integration.Program.ConfigureMultitenantContainer))
                .ConfigureWebHostDefaults(web => web.UseTestServer().UseStartup<Pelrobex.InternalServices.Integration.Startup>())
                .ConfigureContainer<ContainerBuilder>(builder =>
                    builder.RegisterDecorator<IHttpClientFactory>((context, parameters, factory) => new MetaDataRoute(_metaData.GetTestServer())))
                .Start();
        }

        public string Root { get; }

        /// <summary>The work folder of config.xml, where the job definition files are kept.</summary>
        public string Work { get; }

        public string ConnectionString(string database = ProductDatabase)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        public SqlConnection Open(string database = ProductDatabase)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>A request of tenant 1 to the service; the JSON body (if any) as the designer sends it.</summary>
        public async Task<T> Send<T>(string method, string path, object body = null)
        {
            HttpContext context = await _host.GetTestServer().SendAsync(c =>
            {
                c.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1.") }));
                c.Request.Method = method;
                c.Request.Path = new PathString(path.Split('?')[0]);
                c.Request.QueryString = new QueryString(path.Contains('?') ? path.Substring(path.IndexOf('?')) : string.Empty);
                if (body != null)
                {
                    c.Request.ContentType = "application/json";
                    c.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)));
                }
            });
            string response = await new StreamReader(context.Response.Body).ReadToEndAsync();
            Assert.True(context.Response.StatusCode == 200, context.Response.StatusCode + ": " + response);
            return JsonConvert.DeserializeObject<T>(response);
        }

        public void Dispose()
        {
            _host.Dispose();
            _metaData.Dispose();
            _server.Dispose();
            Directory.Delete(Root, true);
        }

        /// <summary>The service's HTTP clients, with the metadata service's TestServer as their transport.</summary>
        private sealed class MetaDataRoute : IHttpClientFactory
        {
            private readonly TestServer _metaData;

            public MetaDataRoute(TestServer metaData)
            {
                _metaData = metaData;
            }

            public HttpClient CreateClient(string name) => _metaData.CreateClient();
        }
    }

    [CollectionDefinition(nameof(IntegrationFixture))]
    public sealed class IntegrationCollection : ICollectionFixture<IntegrationFixture> { }
}
