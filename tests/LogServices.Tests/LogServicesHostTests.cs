// 093 LogServices as its Main builds it (CreateLogServiceHost): the log committer and the two hubs it hosts, 080's error
// feed on :7086 and 052's audit log on :7250, over HTTPS with the certificate of the machine's WebHosting store. The
// registry names the config folder, whose config.xml holds the encrypted connection string (DB_NET) of a product database
// made by 077's CreateDB.sql through the SQL Server stand-in; the MSMQ stand-in keeps its queues under $MSMQ_QUEUE_ROOT.
// The hubs start in the Development environment (anonymous: production validates tokens at the authorization server),
// so a client there has no tenant.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;
using Pelrobex.Log;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.LogService.Dequeue.Model;
using Pelrobex.Resources;
using Pelrobex.Services.LogServices;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Messaging.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using SqlServer;
using Xunit;

namespace LogServices.Tests
{
    public sealed class LogServicesFixture : IAsyncLifetime
    {
        private const string ProductDatabase = "LogServicesTests";
        private readonly string _root = Path.Combine(Path.GetTempPath(), "logservices-tests-" + Guid.NewGuid().ToString("N"));
        private TdsServer _server;
        private IHost _host;

        public async Task InitializeAsync()
        {
            string config = Directory.CreateDirectory(Path.Combine(_root, "Config")).FullName;
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", Environments.Development);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(_root, "msmq"));
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(_root, "certs"));
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);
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
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Directory.CreateDirectory(Path.Combine(_root, "Debug")).FullName}\" /></OPTIONS></CONFIG>");

            _host = Program.CreateLogServiceHost(new string[0]);
            await _host.StartAsync();
        }

        private string ConnectionString(string database = ProductDatabase)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        public SqlConnection Open(string database = ProductDatabase)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>HTTPS to this machine, whose certificate is self-signed.</summary>
        public static HttpMessageHandler Handler()
            => new HttpClientHandler { ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator };

        /// <summary>Connects to a hub of the host, which opens its port once the database is ready.</summary>
        public static async Task<HubConnection> ConnectAsync(string url)
        {
            HubConnection connection = new HubConnectionBuilder()
                .WithUrl(url, HttpTransportType.LongPolling, options => options.HttpMessageHandlerFactory = _ => Handler())
                .Build();
            for (DateTime deadline = DateTime.UtcNow.AddSeconds(60); ; await Task.Delay(500))
            {
                try
                {
                    await connection.StartAsync();
                    return connection;
                }
                catch (HttpRequestException) when (DateTime.UtcNow < deadline)
                {
                }
            }
        }

        public async Task DisposeAsync()
        {
            await _host.StopAsync();
            _host.Dispose();
            _server.Dispose();
            Directory.Delete(_root, true);
        }
    }

    public sealed class LogServicesHostTests : IClassFixture<LogServicesFixture>
    {
        private readonly LogServicesFixture _fixture;

        public LogServicesHostTests(LogServicesFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>An entry written to the log queue as the engine writes it is committed to AUDITLOG.</summary>
        [Fact]
        public async Task LoggedEntryIsCommittedToTheAuditLog()
        {
            new QueueSend(new MessageSystem(), new CapturedValueTenantProvider(3), new LogQueueNameProvider()).WriteEntry(new ErrorEntry
            {
                LogType = LogEntryType.JobComplete, ProcessId = "LOGJOB", InstanceId = 5, TransformId = "T1", ResultCode = "0", ErrorReason = "Job complete", Source = "IntManEng"
            });

            using (var connection = _fixture.Open())
            {
                var select = new SqlCommand("SELECT LOGTYPE, INSTANCEID, TFORMID, RESULTREASON, SOURCE, TENANTID FROM AUDITLOG WHERE PROCESSID = @process", connection);
                select.Parameters.AddWithValue("@process", "LOGJOB");
                for (DateTime deadline = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < deadline; await Task.Delay(250))
                {
                    using (var reader = select.ExecuteReader())
                    {
                        if (!reader.Read())
                            continue;
                        Assert.Equal((int)LogEntryType.JobComplete, Convert.ToInt32(reader[0]));
                        Assert.Equal(5L, Convert.ToInt64(reader[1]));
                        Assert.Equal("T1", reader[2]);
                        Assert.Equal("Job complete", reader[3]);
                        Assert.Equal("IntManEng", reader[4]);
                        Assert.Equal(3, Convert.ToInt32(reader[5]));
                        Assert.False(reader.Read());
                        return;
                    }
                }
            }
            Assert.Fail("The entry did not reach AUDITLOG.");
        }

        /// <summary>The error feed on :7086 answers; its anonymous client has no tenant's DataKey claim, so it joins no
        /// integration's group.</summary>
        [Fact]
        public async Task ErrorFeedServesOnItsPort()
        {
            await using HubConnection connection = await LogServicesFixture.ConnectAsync("https://localhost:7086/hubs/errorEntries");
            await Assert.ThrowsAsync<HubException>(() => connection.InvokeAsync("JoinJob", new SignalRGroup { JobId = "FEEDJOB" }));
        }

        /// <summary>The audit log's query hub on :7250 takes a client into a query's group.</summary>
        [Fact]
        public async Task AuditLogHubServesOnItsPort()
        {
            await using HubConnection connection = await LogServicesFixture.ConnectAsync("https://localhost:7250/hubs/auditLog");
            await connection.InvokeAsync("JoinQuery", Guid.NewGuid().ToString());
            Assert.Equal(HubConnectionState.Connected, connection.State);
        }
    }
}
