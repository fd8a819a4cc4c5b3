// The product as 105 IntManEng finds it (as tests/Engine.Tests set it up, on a database of its own): the registry names the
// config folder, whose config.xml holds the connection string of a product database made by 077's CreateDB.sql.
// and the work folder where a job's definition file is kept beside its JOBDETAIL row. A job is run by IntManEng's own Main.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SqlServer;
using Xunit;

namespace Sage200.Tests
{
    public sealed class Sage200Fixture : IDisposable
    {
        private const string ProductDatabase = "Sage200Tests";
        private readonly TdsServer _server;

        public Sage200Fixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "sage200-tests-" + Guid.NewGuid().ToString("N"));
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(WorkPath);
            Directory.CreateDirectory(Path.Combine(Root, "Debug"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Root, "msmq"));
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
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(Root, "Debug")}\" />" +
                "<OPTION name=\"TRANSLATEDVBSCRIPT\" value=\"True\" /></OPTIONS></CONFIG>");
        }

        public string Root { get; }

        public string WorkPath => Path.Combine(Root, "Work");

        public string ConnectionString(string database = null)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + (database ?? ProductDatabase) + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True";

        public SqlConnection Open(string database = null)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>Keeps a job as the product does (its file in the work folder, its JOBDETAIL row naming it) and runs it
        /// with IntManEng, returning the exit code and what it wrote.</summary>
        public (int ExitCode, string Output) Run(JobDefinition job)
        {
            job.SaveDocument(Path.Combine(WorkPath, job.JobId + ".xml"));
            using (var connection = Open())
            {
                var insert = new SqlCommand("INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES (@id, @id, 1, @file)", connection);
                insert.Parameters.AddWithValue("@id", job.JobId);
                insert.Parameters.AddWithValue("@file", job.JobId + ".xml");
                insert.ExecuteNonQuery();
            }
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                int exitCode = (int)Assembly.Load("IntManEng").EntryPoint.Invoke(null, new object[] { new[] { job.JobId } });
                return (exitCode, output.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
            }
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition(nameof(Sage200Fixture))]
    public sealed class Sage200Collection : ICollectionFixture<Sage200Fixture> { }
}
