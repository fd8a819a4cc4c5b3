// 052 AuditLog as its Program joins it (Autofac multitenant container, Startup) on a TestServer, in the Development
// start (anonymous: production validates tokens at the authorization server). The product database is made by 077's
// CreateDB.sql through the SQL Server stand-in, found by the product's WindowsConfigurationProvider through the
// registry and config.xml (DB_NET). The engine (105) runs jobs of the same database in this process; the MSMQ stand-in
// keeps the transform event queue between them under $MSMQ_QUEUE_ROOT. Requests carry the DataKey claim of tenant 1, as the validated token would.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.InternalServices.AuditLog;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SqlServer;
using Xunit;

namespace AuditLog.Tests
{
    public sealed class AuditLogFixture : IAsyncLifetime
    {
        private const string ProductDatabase = "AuditLogTests";
        private readonly string _root = Path.Combine(Path.GetTempPath(), "auditlog-tests-" + Guid.NewGuid().ToString("N"));
        private TdsServer _server;

        public IHost Host { get; private set; }

        /// <summary>The work folder of the engine (105), which keeps the files of the jobs it runs.</summary>
        public string WorkPath => Path.Combine(_root, "Work");

        public TestServer Server => Host.GetTestServer();

        public async Task InitializeAsync()
        {
            string config = Path.Combine(_root, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(WorkPath);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(_root, "msmq"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Engine_Directory, AppContext.BaseDirectory, RegistryValueKind.String);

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
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{WorkPath}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{WorkPath}\" /></OPTIONS></CONFIG>");

            Host = await new HostBuilder()
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(Program.ConfigureMultitenantContainer))
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>()
                    .ConfigureServices(services => services.AddTransient<IStartupFilter, TenantUser>()))
                .StartAsync();
        }

        public string ConnectionString(string database = ProductDatabase)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True";

        public SqlConnection Open(string database = ProductDatabase)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        public HubConnection Connection(string hub)
            => new HubConnectionBuilder()
                .WithUrl(new Uri(Server.BaseAddress, hub), HttpTransportType.LongPolling,
                    options => options.HttpMessageHandlerFactory = _ => Server.CreateHandler())
                .Build();

        public async Task<HubConnection> ConnectAsync(string hub)
        {
            HubConnection connection = Connection(hub);
            await connection.StartAsync();
            return connection;
        }

        public async Task DisposeAsync()
        {
            await Host.StopAsync();
            Host.Dispose();
            _server.Dispose();
            Directory.Delete(_root, true);
        }

        /// <summary>The user the token validation would give: tenant 1's DataKey claim.</summary>
        private sealed class TenantUser : IStartupFilter
        {
            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
            {
                app.Use((context, nextMiddleware) =>
                {
                    context.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1.") }, "Test"));
                    return nextMiddleware(context);
                });
                next(app);
            };
        }
    }

    [CollectionDefinition(nameof(AuditLogFixture))]
    public sealed class AuditLogCollection : ICollectionFixture<AuditLogFixture> { }
}
