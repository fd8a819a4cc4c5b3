// 104/129's V4 compatibility check over the jobs of a product database on the SQL Server stand-in (SQLSERVER_PORT, default
// 1433; stubs/SqlServer/start.sh): the registry (MONO_REGISTRY_PATH) names a config folder whose config.xml holds the
// connection string and the work folder that keeps the job files beside their JOBDETAIL rows.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using V4UpgradeChecker;
using Xunit;

namespace V4UpgradeChecker.Tests
{
    public sealed class CheckJobsTests : IDisposable
    {
        private const string Database = "V4UpgradeCheckerTests";
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";
        private readonly string _root = Path.Combine(Path.GetTempPath(), "v4check-" + Guid.NewGuid().ToString("N"));

        private static string ConnectionString(string database)
            => "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        private static void Execute(string database, string sql)
        {
            using (var connection = new SqlConnection(ConnectionString(database)))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        public CheckJobsTests()
        {
            string config = Directory.CreateDirectory(Path.Combine(_root, "Config")).FullName;
            Directory.CreateDirectory(WorkPath);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            Execute("master", "DROP DATABASE IF EXISTS " + Database);
            Execute("master", "CREATE DATABASE " + Database);
            Execute(Database, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CreateDB.sql")));
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(ConnectionString(Database))}\" />" +
                $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{WorkPath}\" /></OPTIONS></CONFIG>");
        }

        private string WorkPath => Path.Combine(_root, "Work");

        /// <summary>A job of a CSV reader whose record has fields of the given import names, kept as the product keeps it.</summary>
        private void AddJob(string jobId, TransformTypes type, params string[] importNames)
        {
            var job = new JobDefinition { JobId = jobId };
            TransformDefinition transform = job.CreateTransform(null, jobId + "1", type, (int)eInputReaderType.eCSVReader);
            TransformRecordDefinition record = transform.CreateTransformRecord("Customer");
            for (int i = 0; i < importNames.Length; i++)
            {
                TransformRecordField field = record.CreateField("F" + i);
                field.Type = IntManFieldTypeEnum.eString;
                field.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, importNames[i]);
            }
            job.SaveDocument(Path.Combine(WorkPath, jobId + ".xml"));
            Execute(Database, $"INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES ('{jobId}', '{jobId} job', 1, '{jobId}.xml')");
        }

        /// <summary>The rows the main form's check adds to its grid for every job of the database.</summary>
        private static DataTable Check()
        {
            // The form's check of one job, on a form that is not shown (no display is needed).
            var form = (formMainForm)FormatterServices.GetUninitializedObject(typeof(formMainForm));
            MethodInfo checkSingleJob = typeof(formMainForm).GetMethod("CheckSingleJob", BindingFlags.Instance | BindingFlags.NonPublic);
            var table = new DataTable();
            foreach (string column in new[] { "Id", "Severity", "Job", "Message", "LinkHttp" })
                table.Columns.Add(column);
            foreach (JobEntry job in JobEntry.GetJobs())
                checkSingleJob.Invoke(form, new object[] { table, job });
            return table;
        }

        [Fact]
        public void DuplicateImportNamesAreAnErrorAndACompatibleJobGivesNoRow()
        {
            AddJob("V4OK", TransformTypes.eRead, "Code", "Name");
            AddJob("V4DUP", TransformTypes.eRead, "Code", "Name", "Code");
            AddJob("V4FLAT", TransformTypes.eFlatten, "Qty", "Qty");

            DataRow[] rows = Check().Rows.Cast<DataRow>().ToArray();

            Assert.True(!rows.Any(row => (string)row["Job"] == "V4OK"), string.Join("\n", rows.Select(row => row["Job"] + " " + row["Severity"] + " " + row["Message"])));
            DataRow duplicate = Assert.Single(rows, row => (string)row["Job"] == "V4DUP");
            Assert.Equal("Error", duplicate["Severity"]);
            Assert.Contains("Code", (string)duplicate["Message"]);
            // A flatten transform is flagged for review, and within it the same name under one import id is a duplicate.
            Assert.Equal(new[] { "Message", "Error" }, rows.Where(row => (string)row["Job"] == "V4FLAT").Select(row => (string)row["Severity"]));
        }

        private static string[] Hashes(string file)
            => new XmlDocument { InnerXml = File.ReadAllText(file) }.SelectNodes("//*[@hashcode]").Cast<XmlNode>().Select(node => node.Attributes["hashcode"].Value).ToArray();

        [Fact]
        public void RehashRestampsTheJobKeepsItsLaterVersionSavesItAndShowsSuccess()
        {
            AddJob("V4RH", TransformTypes.eRead, "Code", "Name");
            string file = Path.Combine(WorkPath, "V4RH.xml");
            string[] before = Hashes(file);
            string version = new JobDefinition(file).Version;
            // The HTTPS certificate of the setup, which names the address of the engine's metadata client.
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(_root, "certs"));
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(new X509Certificate2(pfx, string.Empty, X509KeyStorageFlags.Exportable), pfx);

            // The rehash form on a display of its own (Xvfb, ended once this process is), its Rehash button's handler run
            // once the form is shown, as a click runs it on the form's UI thread.
            Process xvfb = Process.Start(new ProcessStartInfo("sh", "-c 'Xvfb -displayfd 1 -nolisten tcp & while kill -0 $PPID; do sleep 1; done; kill $!'") { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
            string shown = null;
            var ui = new Thread(() =>
            {
                var form = new RehashForm();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // The message box the rehash ends with is read and closed, then the form.
                timer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open != form);
                    if (box != null)
                    {
                        shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                        box.Close();
                    }
                    else if (shown != null)
                        form.Close();
                };
                form.Shown += (sender, e) =>
                {
                    timer.Start();
                    typeof(RehashForm).GetMethod("RehashJob_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
                };
                Application.Run(form);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromMinutes(1)), "Rehash did not return within a minute");

            Assert.Equal("Success", shown);
            string[] after = Hashes(file);
            Assert.Equal(before.Length, after.Length);
            Assert.Empty(after.Intersect(before));
            Assert.Equal(after.Length, after.Distinct().Count());
            // A job past 4.0 is not stamped back to 4.0, so 105 runs it without upgrading it again.
            Assert.Equal(version, new JobDefinition(file).Version);
            Assert.NotEqual(GlobalResources.XML_JOB_DEF_VERSION_4_0_VAL, version);
        }

        public void Dispose()
        {
            // The rehash's sessions keep pooled connections to the test database, which the next test drops.
            SqlConnection.ClearAllPools();
            Directory.Delete(_root, true);
        }
    }
}
