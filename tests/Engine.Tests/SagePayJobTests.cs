// A job run by IntManEng through the SagePay connector (045) against the gateway stand-in, whose store holds the
// transactions it has accepted.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using SagePayGateway;
using Xunit;

namespace Engine.Tests
{
    [Collection(nameof(EngineFixture))]
    public sealed class SagePayJobTests
    {
        private const string Connector = "Pelrobex.Connectors.SagePay";
        private readonly EngineFixture _fixture;

        public SagePayJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void AnAbortJobCancelsTheDeferredTransactionItNames()
        {
            // The folder takes the job's id and sits under the fixture's root, so the gateway
            // store and the input file of this test are kept apart from other tests' files.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "SPABORT")).FullName;
            string store = Path.Combine(folder, "gateway.json");
            // The gateway's store starts with exactly one transaction in state "deferred". Its
            // VendorTxCode D1, VPSTxId {V1} and SecurityKey K1 are the values the CSV record below
            // names, and the final assertion expects this same single entry to read "aborted".
            File.WriteAllText(store, JsonSerializer.Serialize(new[] { new StoredTransaction
                { VPSTxId = "{V1}", VendorTxCode = "D1", SecurityKey = "K1", TxAuthNo = "1", TxType = "DEFERRED", Amount = 10, State = "deferred" } }));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The gateway runs on a background thread, so it does not keep the test process alive
            // once the tests end. It is given its listening prefix and the store's path.
            new Thread(() => Program.Main(new[] { $"http://localhost:{port}/", store })) { IsBackground = true }.Start();
            // The connector reads its gateway endpoints from SagePay.config in the configuration folder.
            File.WriteAllText(Path.Combine(_fixture.Root, "Config", "SagePay.config"), "<CONFIG><OPTIONS><OPTION name=\"Timeout\" value=\"00:00:30\" />" +
                "<OPTION name=\"VerboseExceptions\" value=\"false\" />" +
                $"<OPTION name=\"EndpointAddress.Abort\" value=\"http://localhost:{port}/abort\" /><OPTION name=\"EndpointAddress.Purchase\" value=\"http://localhost:{port}/purchase\" /></OPTIONS></CONFIG>");
            // The connector's assembly is copied into an Addins folder under the fixture root.
            // Overwrite is true, so an existing copy does not make File.Copy throw.
            string addins = Directory.CreateDirectory(Path.Combine(_fixture.Root, "Addins")).FullName;
            File.Copy(Path.Combine(AppContext.BaseDirectory, Connector + ".dll"), Path.Combine(addins, Connector + ".dll"), true);
            // The SYSTEMS row 'SP' is the system the connector transform names through its SYSID
            // option below. Its password and connect string are stored encrypted, and its ASSEMBLY
            // column must equal the Connector name.
            using (SqlConnection connection = _fixture.Open())
            {
                var insert = new SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, CONNECTSTR, SYSTYPE, ASSEMBLY) " +
                    "VALUES ('SP', 1, 'SagePay', 'vendor', @pwd, @connect, @type, @assembly)", connection);
                insert.Parameters.AddWithValue("@pwd", Encryption.EncryptString("key"));
                insert.Parameters.AddWithValue("@connect", Encryption.EncryptString("server=Test"));
                insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eCustomConnector);
                insert.Parameters.AddWithValue("@assembly", Connector);
                insert.ExecuteNonQuery();
            }

            // The record names the deferred transaction by its TxType, as the gateway gave it.
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "D1,DEFERRED,{V1},K1" });
            // The job id also names the definition file SPABORT.xml and its JOBDETAIL row when the
            // fixture stores the job.
            var job = new JobDefinition { JobId = "SPABORT" };
            // The CSV reader is the job's first transform, so it has no parent. Its directory and
            // file filter point it at in.csv in the test folder.
            TransformDefinition reader = job.CreateTransform(null, "SPABORTR", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Abort");
            // Field i is read from CSV column i + 1. So for the line "D1,DEFERRED,{V1},K1",
            // VendorTxCode is D1 from column 1, TxType is DEFERRED from column 2, VPSTxId is {V1}
            // and SecurityKey is K1.
            string[] fields = { "VendorTxCode", "TxType", "VPSTxId", "SecurityKey" };
            for (int i = 0; i < fields.Length; i++)
            {
                TransformRecordField field = record.CreateField(fields[i]);
                field.Type = IntManFieldTypeEnum.eString;
                field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            }
            // The connector transform is a child of the reader and is loaded by the Connector
            // assembly name. The SYSID "SP" matches the SYSTEMS row, and the transaction type is
            // stored as the abort value's integer text.
            TransformDefinition connector = job.CreateTransform(reader, "SPABORTC", TransformTypes.eCustomConnector, 0, Connector);
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, "SP");
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, ((int)SagePayImportType.eAbort).ToString());
            // Setup runs before the RecordDefById lookup below, which expects the connector
            // transform to already hold an "Abort" record.
            new CustomConnectorTransformSetup().InitialiseTransform(connector, reader);
            TransformRecordDefinition target = connector.RecordDefById("Abort");
            // Each reader field is added to the connector's Abort record under the same name and
            // hash code, typed as a string, so both records carry matching fields.
            foreach (TransformRecordField field in record)
                target.CreateField(field.Name, field.HashCode).Type = IntManFieldTypeEnum.eString;

            var (exitCode, output) = _fixture.Run(job);
            // Main ran inside this test process, so the session builder factory is re-initialised
            // after the run, before later tests in the shared collection use it.
            Pelrobex.Utils.OM.SessionBuilderFactory.ReInitialise();

            // The engine's captured output is the failure message, so a non-zero exit code shows
            // what the engine wrote.
            Assert.True(exitCode == 0, output);
            var kept = JsonSerializer.Deserialize<StoredTransaction[]>(File.ReadAllText(store));
            // Assert.Single fails unless the store still holds exactly one transaction, and that
            // transaction's state must be "aborted".
            Assert.Equal("aborted", Assert.Single(kept).State);
        }
    }
}
