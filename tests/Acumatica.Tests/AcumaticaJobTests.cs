// Jobs run by IntManEng against the Acumatica stand-in: a CSV reader's customers written by the Acumatica connector (the
// system connector transform, signed in with the OAuth password grant), then read back by the Acumatica reader. The connector is found in the add-in folder as
// the engine finds it; the system's connection string names the site's entity endpoint (Url) and the OAuth client.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Acumatica;
using Engine.Tests;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;

namespace Acumatica.Tests
{
    /// <summary>
    /// Each test gets a fresh AcumaticaServer on a free loopback port with its own store folder,
    /// and two systems in the fixture's SYSTEMS table that point at it: one with the right password
    /// and one with a wrong one. Jobs are built in memory, either as a CSV reader feeding the
    /// connector or as the connector's reader feeding a CSV writer, and run through the shared
    /// EngineFixture. They are checked by exit code, by the JSON files the server leaves in the
    /// store and by the engine's errors.log. xUnit makes a new instance, and so a new server, for
    /// every test, and Dispose disposes it.
    /// </summary>
    public sealed class AcumaticaJobTests : IClassFixture<EngineFixture>, IDisposable
    {
        private const string CONNECTOR = "Pelrobex.Connectors.Acumatica";
        private readonly EngineFixture _fixture;
        private readonly AcumaticaServer _server;
        private readonly string _store;

        public AcumaticaJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
            string addins = Directory.CreateDirectory(Path.Combine(fixture.Root, "Addins")).FullName;
            // Overwrites the DLL, since the constructor runs again for each test against the same
            // fixture root.
            File.Copy(Path.Combine(AppContext.BaseDirectory, CONNECTOR + ".dll"), Path.Combine(addins, CONNECTOR + ".dll"), true);

            // A store folder of its own per test, so that a Customer.json written by one test is
            // never seen by another; RefusedLogonFailsTheJob relies on that when it asserts the
            // file is absent.
            _store = Directory.CreateDirectory(Path.Combine(fixture.Root, "acumatica-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(_store, "users.xml"), "<users><user name=\"admin\" password=\"secret\" client=\"pelrobex\" secret=\"s3\" /></users>");
            // Binding port 0 lets the OS choose a free port; the listener is stopped again so that
            // the server can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _server = new AcumaticaServer(site, _store);
            // Both systems name the same site, so they differ only in the password they send.
            AddSystem("ACUMATICA", "secret", site + "entity/Default/20.200.001");
            AddSystem("ACUMATICABAD", "wrong", site + "entity/Default/20.200.001");
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Gives an empty string when no log was written, so it can be appended to assertion
        /// messages as it is.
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
                // The SYSTEMS rows outlive a single test in the fixture's database, so a later
                // test only updates CONNECTSTR, which carries this test's port; the stored
                // password stays as first inserted.
                var insert = new SqlCommand("IF NOT EXISTS (SELECT 1 FROM SYSTEMS WHERE SYSID = @id) INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, CONNECTSTR, SYSTYPE, ASSEMBLY) " +
                    "VALUES (@id, 1, 'Ledger', 'admin', @pwd, @conn, @type, @assembly) ELSE UPDATE SYSTEMS SET CONNECTSTR = @conn WHERE SYSID = @id", connection);
                insert.Parameters.AddWithValue("@id", systemId);
                // The password and the connection string are stored encrypted with
                // Encryption.EncryptString.
                insert.Parameters.AddWithValue("@pwd", Encryption.EncryptString(password));
                insert.Parameters.AddWithValue("@conn", Encryption.EncryptString("Url=" + url + ";ClientId=pelrobex;ClientSecret=s3;Trace=False"));
                insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eCustomConnector);
                insert.Parameters.AddWithValue("@assembly", CONNECTOR);
                insert.ExecuteNonQuery();
            }
        }

        /// <summary>A job: a CSV reader of customers (CustomerID, CustomerName) and the Acumatica connector writing them.</summary>
        private JobDefinition WriteJob(string jobId, string systemId, params string[] lines) =>
            WriteJob(jobId, systemId, "Customer", new[] { "CustomerID", "CustomerName" }, eERPUpdateOperation.eUpdateInsert, lines);

        /// <summary>A job: a CSV reader of records of the given fields and the Acumatica connector writing them.</summary>
        private JobDefinition WriteJob(string jobId, string systemId, string recordType, string[] fields, eERPUpdateOperation operation, string[] lines)
        {
            // Each job reads its own folder under the fixture root, holding only in.csv.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            var job = new JobDefinition { JobId = jobId };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord(recordType);
            // CSV positions count from 1, so with CustomerID and CustomerName the first column is
            // CustomerID and the second CustomerName.
            for (int i = 0; i < fields.Length; i++)
                AddField(record, fields[i]).SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            TransformDefinition writer = job.CreateTransform(reader, jobId + "W", TransformTypes.eCustomConnector, 0, CONNECTOR);
            // The writer is told which system to sign in to, which record type to send and the
            // update operation, given as its integer value.
            writer.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId);
            writer.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, recordType);
            writer.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)operation).ToString());
            // Abort makes the first failing record stop the job instead of going on to the next.
            writer.AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionAbort;
            // With its import chosen, the connector takes the reader's records as the designer adds them.
            new CustomConnectorTransformSetup().InitialiseTransform(writer, reader);
            // Copies each reader field by name and hash code, with the reader's type, into the
            // writer's record of the same type.
            foreach (TransformRecordField field in record)
                writer[recordType].CreateField(field.Name, field.HashCode).Type = field.Type;
            return job;
        }

        private static TransformRecordField AddField(TransformRecordDefinition record, string name)
        {
            TransformRecordField field = record.CreateField(name);
            // Every field is read as a string, including OrderNbr, so "000001" keeps its leading
            // zeros.
            field.Type = IntManFieldTypeEnum.eString;
            return field;
        }

        /// <summary>A job: the Acumatica reader of customers and a CSV writer of what it read.</summary>
        private JobDefinition ReadJob(string jobId, string folder)
        {
            var job = new JobDefinition { JobId = jobId };
            // The connector's own reader, always on system ACUMATICA and always for Customer.
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCustomReader, CONNECTOR);
            reader.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, "ACUMATICA");
            reader.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, "Customer");
            reader.AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionAbort;
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "CustomerID");
            AddField(record, "CustomerName");
            // The CSV writer puts what the reader returns into out.csv in the given folder.
            TransformDefinition csv = job.CreateTransform(reader, jobId + "W", TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter);
            csv.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            csv.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "out.csv");
            return job;
        }

        [Fact]
        public void CustomersWrittenByTheConnectorAreReadBackByItsReader()
        {
            // Two customers are written; the store then holds them as a JSON array with each field
            // wrapped as an object with a value, so stored[1] is C002 with CustomerName "Brick".
            var (written, output) = _fixture.Run(WriteJob("ACWRITE", "ACUMATICA", "C001,Acme", "C002,Brick"));
            Assert.True(written == 0, output + Errors());
            JsonArray stored = (JsonArray)JsonNode.Parse(File.ReadAllText(Path.Combine(_store, "Customer.json")));
            Assert.Equal("Brick", (string)stored[1]["CustomerName"]["value"]);

            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "ACREAD")).FullName;
            var (read, readOutput) = _fixture.Run(ReadJob("ACREAD", folder));
            Assert.True(read == 0, readOutput + Errors());
            // The CSV writer quotes each value, so the lines come back as "C001","Acme" and
            // "C002","Brick", in the order written.
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }

        [Fact]
        public void SyncOfAnOrderTheSiteDoesNotHoldYetCreatesIt()
        {
            // The order SO 000001 is compared on InventoryID under implicit synchronisation; since
            // the store starts empty for this test, no match can exist and the order has to be
            // created.
            var (exitCode, output) = _fixture.Run(WriteJob("ACSYNC", "ACUMATICA", "SalesOrder", new[] { "OrderType", "OrderNbr", "UpdateComparisonField" },
                eERPUpdateOperation.eSynchroniseImplicit, new[] { "SO,000001,InventoryID" }));

            Assert.True(exitCode == 0, output + Errors());
            JsonArray stored = (JsonArray)JsonNode.Parse(File.ReadAllText(Path.Combine(_store, "SalesOrder.json")));
            Assert.Equal("000001", (string)stored[0]["OrderNbr"]["value"]);
        }

        [Fact]
        public void RefusedLogonFailsTheJob()
        {
            // ACUMATICABAD signs in with the password "wrong", so the password grant is refused.
            var (exitCode, output) = _fixture.Run(WriteJob("ACREFUSE", "ACUMATICABAD", "C009,Crane"));

            Assert.True(exitCode == 10, output);
            // invalid_grant is the OAuth 2.0 error code for refused resource-owner credentials,
            // and it is expected to reach errors.log.
            Assert.Contains("invalid_grant", Errors());
            // Nothing was stored, so no Customer.json exists in this test's store.
            Assert.False(File.Exists(Path.Combine(_store, "Customer.json")));
        }
    }
}
