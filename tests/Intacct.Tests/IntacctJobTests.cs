// Jobs run by IntManEng against the Intacct stand-in: a CSV reader's customers written by the Intacct connector (the
// system connector transform), then read back by the Intacct reader into a CSV file. The connector is found in the
// add-in folder as the engine finds it; the system's connection string names the stand-in's gateway (Url). The
// connector's meta extender is also given its system as the designer gives it, and looks up an object's fields.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Engine.Tests;
using Intacct;
using Pelrobex.Connectors.Intacct;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Xunit;

namespace Intacct.Tests
{
    /// <summary>
    /// IClassFixture shares one EngineFixture and its database across this class's tests. The
    /// constructor and Dispose still run per test, so each test gets its own store folder and
    /// server URL, and the system rows are rewritten each time.
    /// </summary>
    public sealed class IntacctJobTests : IClassFixture<EngineFixture>, IDisposable
    {
        /// <summary>
        /// The assembly name serves as the copied dll's name, the SYSTEMS.ASSEMBLY value and the
        /// transform's connector name.
        /// </summary>
        private const string CONNECTOR = "Pelrobex.Connectors.Intacct";
        private readonly EngineFixture _fixture;
        private readonly IntacctServer _server;
        private readonly string _store;
        private readonly string _url;

        public IntacctJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
            string addins = Directory.CreateDirectory(Path.Combine(fixture.Root, "Addins")).FullName;
            // Overwrite is on because the constructor runs for each test and the dll is already
            // there after the first one.
            File.Copy(Path.Combine(AppContext.BaseDirectory, CONNECTOR + ".dll"), Path.Combine(addins, CONNECTOR + ".dll"), true);

            // A new store per test keeps one test's CUSTOMER.xml out of another. users.xml holds
            // the single accepted user and password.
            _store = Directory.CreateDirectory(Path.Combine(fixture.Root, "intacct-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(_store, "users.xml"), "<users><user id=\"admin\" company=\"ACME\" password=\"secret\" /></users>");
            // Binding port 0 makes the OS pick a free port. Stopping the probe frees it, so
            // IntacctServer can take that port in the URL.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/ia/xml/xmlgw.phtml/";
            probe.Stop();
            _server = new IntacctServer(_url, _store);
            // Both systems point at the same URL. IACCT carries the password users.xml accepts,
            // and IACCTBAD carries "wrong" for the refused-logon test.
            AddSystem("IACCT", "secret", _url);
            AddSystem("IACCTBAD", "wrong", _url);
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Appended to assertion messages; it returns an empty string when no errors.log exists.
        /// </summary>
        private string Errors()
        {
            string log = Path.Combine(_fixture.Root, "Debug", "errors.log");
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        private void AddSystem(string systemId, string password, string url)
        {
            using (SqlConnection connection = _fixture.Open())
            {
                // Rows persist in the shared database while the URL changes per test. An existing
                // row therefore only has its CONNECTSTR updated, and its password and other
                // columns keep their first values.
                var insert = new SqlCommand("IF NOT EXISTS (SELECT 1 FROM SYSTEMS WHERE SYSID = @id) INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, CONNECTSTR, ORGID, SYSTYPE, ASSEMBLY) " +
                    "VALUES (@id, 1, 'Ledger', 'admin', @pwd, @conn, 'ACME', @type, @assembly) ELSE UPDATE SYSTEMS SET CONNECTSTR = @conn WHERE SYSID = @id", connection);
                insert.Parameters.AddWithValue("@id", systemId);
                insert.Parameters.AddWithValue("@pwd", Encryption.EncryptString(password));
                insert.Parameters.AddWithValue("@conn", Encryption.EncryptString("Url=" + url));
                insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eCustomConnector);
                insert.Parameters.AddWithValue("@assembly", CONNECTOR);
                insert.ExecuteNonQuery();
            }
        }

        /// <summary>A job: a CSV reader of customers (CUSTOMERID, NAME) and the Intacct connector writing them.</summary>
        private JobDefinition WriteJob(string jobId, string systemId, params string[] lines)
        {
            // Each job gets a folder named after its id under the fixture root, and in.csv holds
            // the raw lines, e.g. "C001,Acme".
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            var job = new JobDefinition { JobId = jobId };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("CUSTOMER");
            // The CSV positions map columns to fields, so "C002,Brick" gives CUSTOMERID C002 and
            // NAME Brick.
            AddField(record, "CUSTOMERID").SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "NAME").SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            // The writer's parent is the reader, and it is named by the connector assembly with a
            // subtype of 0.
            TransformDefinition writer = job.CreateTransform(reader, jobId + "W", TransformTypes.eCustomConnector, 0, CONNECTOR);
            SetSystem(writer, systemId);
            writer.AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionAbort;
            // The update operation is stored as the enum's integer rendered as a string.
            writer.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)eERPUpdateOperation.eInsert).ToString());
            // With its import chosen, the connector takes the reader's records as the designer adds them.
            new CustomConnectorTransformSetup().InitialiseTransform(writer, reader);
            // Each reader field is copied into the writer's CUSTOMER record with the same name,
            // hash code and type.
            foreach (TransformRecordField field in record)
                writer["CUSTOMER"].CreateField(field.Name, field.HashCode).Type = field.Type;
            return job;
        }

        private static void SetSystem(TransformDefinition transform, string systemId)
        {
            // Shared by the reader and writer jobs. The system id selects the SYSTEMS row, and the
            // transaction type is CUSTOMER.
            transform.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId);
            transform.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, "CUSTOMER");
        }

        private static TransformRecordField AddField(TransformRecordDefinition record, string name)
        {
            // Every field in these jobs is a string.
            TransformRecordField field = record.CreateField(name);
            field.Type = IntManFieldTypeEnum.eString;
            return field;
        }

        /// <summary>A job: the Intacct reader of customers (one transform, whose last download the connector keeps) and a CSV
        /// writer of what it read.</summary>
        private JobDefinition ReadJob(string jobId, string folder)
        {
            var job = new JobDefinition { JobId = jobId };
            // The reader always uses system IACCT whatever the job id, so both read runs share
            // that system's row.
            TransformDefinition reader = job.CreateTransform(null, "IAREADER", TransformTypes.eRead, (int)eInputReaderType.eCustomReader, CONNECTOR);
            SetSystem(reader, "IACCT");
            reader.AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionAbort;
            TransformRecordDefinition record = reader.CreateTransformRecord("CUSTOMER");
            AddField(record, "CUSTOMERID");
            AddField(record, "NAME");
            // The CSV writer takes the reader's records into out.csv in the folder the caller
            // passes.
            TransformDefinition csv = job.CreateTransform(reader, jobId + "W", TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter);
            csv.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            csv.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "out.csv");
            return job;
        }

        [Fact]
        public void CustomersWrittenByTheConnectorAreReadBackByItsReader()
        {
            // This one folder is shared by the IAREAD0 and IAREAD1 runs.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "IAREAD")).FullName;
            // The reader downloads what was created since its last run; its first run marks the start.
            var (firstRead, firstOutput) = _fixture.Run(ReadJob("IAREAD0", folder));
            // The process output and errors.log are attached as the message, so a failure shows
            // why the run did not exit 0.
            Assert.True(firstRead == 0, firstOutput + Errors());

            var (written, output) = _fixture.Run(WriteJob("IAWRITE", "IACCT", "C001,Acme", "C002,Brick"));
            Assert.True(written == 0, output + Errors());
            var stored = new System.Xml.XmlDocument();
            // The written customers are checked in the store's CUSTOMER.xml before anything reads
            // them back.
            stored.Load(Path.Combine(_store, "CUSTOMER.xml"));
            Assert.Equal("Brick", stored.SelectSingleNode("/records/CUSTOMER[CUSTOMERID='C002']/NAME")?.InnerText);

            // The first run's file is removed so that the lines compared below come from IAREAD1
            // alone.
            File.Delete(Path.Combine(folder, "out.csv"));
            var (read, readOutput) = _fixture.Run(ReadJob("IAREAD1", folder));
            Assert.True(read == 0, readOutput + Errors());
            // The CSV writer quotes every value, one customer per line in the order written.
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }

        [Fact]
        public void RefusedLogonFailsTheJobWithIntacctsMessage()
        {
            // "wrong" does not match the "secret" held in users.xml.
            var (exitCode, output) = _fixture.Run(WriteJob("IAREFUSE", "IACCTBAD", "C009,Crane"));

            Assert.Equal(10, exitCode);
            Assert.Contains("Sign-in information is incorrect", Errors());
            // The store is new for this test, so no CUSTOMER.xml means nothing was written after
            // the refusal.
            Assert.False(File.Exists(Path.Combine(_store, "CUSTOMER.xml")));
        }

        [Fact]
        public void ConnectorExtenderLooksUpWithTheSystemsChangedPassword()
        {
            // This seeds the store with one customer record before the extender looks the object
            // up.
            File.WriteAllText(Path.Combine(_store, "CUSTOMER.xml"), "<records><CUSTOMER><RECORDNO>1</RECORDNO><CUSTOMERID>C001</CUSTOMERID><NAME>Acme</NAME></CUSTOMER></records>");
            var extender = new PushMetaExtender();
            extender.ConnectorSettings = new SystemConnectorDTO { SystemId = "IACCT", UserId = "admin", Company = "ACME", Password = "secret", ConnectionString = "Url=" + _url };
            // The system's password is changed in Intacct and then in the system, which the designer sets again.
            File.WriteAllText(Path.Combine(_store, "users.xml"), "<users><user id=\"admin\" company=\"ACME\" password=\"renewed\" /></users>");
            // Settings are assigned again with the new password after users.xml changes. The
            // lookup below must succeed with "renewed", the only password the store now accepts.
            extender.ConnectorSettings = new SystemConnectorDTO { SystemId = "IACCT", UserId = "admin", Company = "ACME", Password = "renewed", ConnectionString = "Url=" + _url };

            // Set after the final settings, just before MetaDataDocument is read.
            extender.ImportType = "CUSTOMER";

            // The object's lookup (Intacct's labels) describes the fields.
            Assert.Equal("NAME  (NAME)", extender.MetaDataDocument["CUSTOMER"].Records.Single().Fields.Single(f => f.Id == "NAME").Description);
        }
    }
}
