// The PelrobexDataService process (125) as the README starts it, on a free port: the registry (MONO_REGISTRY_PATH) names
// a config folder whose config.xml holds the product database (077's CreateDB.sql on the SQL Server stand-in,
// SQLSERVER_PORT, default 1433), the work, debug and data cache folders and the data service URI its clients read.
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;

namespace DataServiceWcf.Tests
{
    public sealed class DataServiceFixture : IDisposable
    {
        private const string Database = "DataServiceWcfTests";
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";
        private readonly Process _service;
        private readonly int _port;

        public DataServiceFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "dataservice-wcf-" + Guid.NewGuid().ToString("N"));
            string config = Directory.CreateDirectory(Path.Combine(Root, "Config")).FullName;
            Directory.CreateDirectory(WorkPath);
            Directory.CreateDirectory(Path.Combine(Root, "Debug"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Root, "msmq"));
            // Mono writes registry changes to its files lazily: flushed here, before the service process reads them.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey($@"Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}"))
            {
                key.SetValue(GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
                key.SetValue(GlobalResources.RegKey_Engine_Directory, AppDomain.CurrentDomain.BaseDirectory, RegistryValueKind.String);
                key.Flush();
            }

            Execute("master", "DROP DATABASE IF EXISTS " + Database);
            Execute("master", "CREATE DATABASE " + Database);
            Execute(Database, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CreateDB.sql")));

            // The data service listens on the port, the meta presenter on the next one and (under Mono) the connection tester on
            // the one after.
            int port = FreePorts();
            _port = port;
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString)}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{WorkPath}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(Root, "Debug")}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DATA_SVC_CACHE_PATH_OPT}\" value=\"{Path.Combine(Root, "Cache")}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT}\" value=\"net.tcp://localhost:{port}/{GlobalResources.SVC_DATASERVICE_URI_REL_PATH}/\" />" +
                "<OPTION name=\"TRANSLATEDVBSCRIPT\" value=\"True\" /></OPTIONS></CONFIG>");

            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pelrobex.DataService.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // The service reads this run's registry and queues: handed to it explicitly, not left to inheritance.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "registry");
            start.EnvironmentVariables["MSMQ_QUEUE_ROOT"] = Path.Combine(Root, "msmq");
            _service = Process.Start(start);
            Output = new System.Text.StringBuilder();
            _service.OutputDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
            _service.ErrorDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
            _service.BeginOutputReadLine();
            _service.BeginErrorReadLine();
            for (int i = 0; i < 600 && !(Listening(port) && Listening(port + 1) && Listening(port + 2)); i++)
            {
                Assert.False(_service.HasExited, "the data service stopped: " + Output);
                Thread.Sleep(100);
            }
        }

        public string Root { get; }

        public string WorkPath => Path.Combine(Root, "Work");

        public System.Text.StringBuilder Output { get; }

        public string ConnectionString
            => "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + Database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        public string OdbcConnectionString(string port)
            => "Driver={FreeTDS};Server=127.0.0.1;Port=" + port + ";Database=" + Database + ";Uid=sa;Pwd=unused;TDS_Version=7.4;";

        public string SqlServerPort => Port;

        public void Execute(string database, string sql)
        {
            // Mono's WCF client leaves an ambient transaction on the thread after a call: these statements stay out of it
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (var connection = new SqlConnection(database == Database ? ConnectionString : ConnectionString.Replace(Database, database)))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        // Mono's net.tcp listener can lose a client that connects while the service is still closing the last session's
        // channel: a test opens its session only once the service has let go of the one before.
        public void WaitForSessionsToClose()
        {
            for (int i = 0; i < 100 && Array.Exists(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(),
                connection => connection.LocalEndPoint.Port == _port && (connection.State == TcpState.Established || connection.State == TcpState.CloseWait)); i++)
                Thread.Sleep(100);
            Thread.Sleep(200);
        }

        // Read from the system's socket table rather than by connecting: the service's listeners see no connection that
        // closes before its preamble.
        private static bool Listening(int port)
            => Array.Exists(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(), endpoint => endpoint.Port == port);

        private static int FreePorts()
        {
            while (true)
            {
                var first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                try
                {
                    for (int next = 1; next <= 2; next++)
                    {
                        var other = new TcpListener(IPAddress.Loopback, port + next);
                        other.Start();
                        other.Stop();
                    }
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    first.Stop();
                }
            }
        }

        public void Dispose()
        {
            if (!_service.HasExited)
                _service.Kill();
            _service.WaitForExit(5000);
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition(nameof(DataServiceFixture))]
    public sealed class DataServiceCollection : ICollectionFixture<DataServiceFixture> { }
}
