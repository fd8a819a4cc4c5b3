// The scheduler service as it runs on a machine: the registry names the config folder (config.xml with the encrypted
// connection string of a product database made by 077's CreateDB.sql through the SQL Server stand-in) and the engine
// folder (this folder, where 105 IntManEng's apphost is); Program.Main runs the service, which starts IntManEng for
// each job it launches.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SqlServer;
using Xunit;

namespace Scheduler.Tests
{
    public sealed class SchedulerFixture : IDisposable
    {
        private const string ProductDatabase = "SchedulerTests";
        public const int TenantId = 1;
        private readonly TdsServer _server;
        private Thread _service;

        public SchedulerFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "scheduler-tests-" + Guid.NewGuid().ToString("N"));
            string config = Path.Combine(Root, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(WorkPath);
            Directory.CreateDirectory(Path.Combine(Root, "Debug"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Root, "msmq"));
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
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")));
            // The tenant's scheduling options: without a row the scheduler treats the tenant as paused.
            Execute("INSERT INTO SCHEDOPTS (ID, TENANTID, PAUSESCHED) VALUES (1, @tenant, 0)", ("@tenant", TenantId));

            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString())}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{WorkPath}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{Path.Combine(Root, "Debug")}\" /></OPTIONS></CONFIG>");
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

        public void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = Open();
            var command = new SqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            command.ExecuteNonQuery();
        }

        /// <summary>Keeps a job as the product does: its file in the work folder, its JOBDETAIL row naming it.</summary>
        public void AddJob(JobDefinition job)
        {
            job.SaveDocument(Path.Combine(WorkPath, job.JobId + ".xml"));
            Execute("INSERT INTO JOBDETAIL (JOBID, TENANTID, JOBDESC, NEXTNO, JOBCONFIG) VALUES (@id, @tenant, @id, 1, @file)",
                ("@id", job.JobId), ("@tenant", TenantId), ("@file", job.JobId + ".xml"));
        }

        /// <summary>A job that copies in.csv of a folder to out.csv of the same folder.</summary>
        public JobDefinition CopyJob(string jobId, string folder)
        {
            var job = new JobDefinition { JobId = jobId };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordField field = reader.CreateTransformRecord("Line").CreateField("Code");
            field.Type = IntManFieldTypeEnum.eString;
            field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            TransformDefinition writer = job.CreateTransform(reader, jobId + "W", TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter);
            writer.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            writer.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "out.csv");
            return job;
        }

        public Exception ServiceError { get; private set; }

        /// <summary>Runs the service through its Program.Main, once for all the tests.</summary>
        public void StartService()
        {
            if (_service != null)
                return;
            _service = new Thread(() =>
            {
                try
                {
                    Pelrobex.Scheduler.Program.Main(new string[0]);
                }
                catch (Exception ex)
                {
                    // A service that does not start leaves the tests waiting in vain; the reason is kept for them.
                    ServiceError = ex;
                }
            }) { IsBackground = true };
            _service.Start();
        }

        /// <summary>Waits up to <paramref name="seconds"/> for the file, and returns its lines (null when it never came).</summary>
        public static string[] WaitForFile(string path, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
            {
                try
                {
                    if (File.Exists(path))
                        return File.ReadAllLines(path);
                }
                catch (IOException)
                {
                }
            }
            return null;
        }

        public void Dispose()
        {
            _server.Dispose();
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
                // The service still running in this process may be writing its logs there.
            }
        }
    }

    [CollectionDefinition(nameof(SchedulerFixture))]
    public sealed class SchedulerCollection : ICollectionFixture<SchedulerFixture> { }
}
