// Jobs run by IntManEng whose system connector transform writes to a Sage 50 company through the Sage 50
// connector (108), against the SDO stand-in's company folder; what is written is read back with the connector's lookup.
using System;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Linq;
using Engine.Tests;
using Pelrobex.Connectors.Sage50;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;

namespace Sage50.Tests
{
    /// <summary>
    /// Joins EngineFixture's collection: these tests share that fixture's root, database and Run,
    /// and run one at a time with the other tests of the collection.
    /// </summary>
    [Collection(nameof(EngineFixture))]
    public sealed class Sage50JobTests
    {
        /// <summary>
        /// Company folder name under SAGE50_STORE_ROOT; its encrypted form is also the system's
        /// connect string.
        /// </summary>
        private const string Company = "ACCDATA";
        private readonly EngineFixture _fixture;
        /// <summary>
        /// Full path of the company folder. Each test writes the table XML files it needs here
        /// before running its job.
        /// </summary>
        private readonly string _company;

        /// <summary>
        /// Runs once per test, so the users.xml file and table files from one test may still be in
        /// the company folder for the next, unless that test rewrites them.
        /// </summary>
        public Sage50JobTests(EngineFixture fixture)
        {
            _fixture = fixture;
            string store = Path.Combine(fixture.Root, "sage50");
            Environment.SetEnvironmentVariable("SAGE50_STORE_ROOT", store);
            _company = Directory.CreateDirectory(Path.Combine(store, Company)).FullName;
            // MANAGER/letmein matches the USERNAME and the encrypted PASSWORD that AddSystem
            // stores.
            File.WriteAllText(Path.Combine(_company, "users.xml"), "<users><user name=\"MANAGER\" password=\"letmein\" /></users>");
            // The engine loads connectors from the add-in folder beside the configuration folder.
            string addins = Directory.CreateDirectory(Path.Combine(fixture.Root, "Addins")).FullName;
            // The connector and its interop assembly are copied with overwrite, since this runs
            // again for every test.
            foreach (string file in new[] { "Pelrobex.Connectors.Sage50.dll", "interop.sage50.dll" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(addins, file), true);
            using (SqlConnection connection = fixture.Open())
            {
                // Removes every S50* system first, so the plain INSERT below leaves exactly one
                // S50 row however many tests have run.
                new SqlCommand("DELETE FROM SYSTEMS WHERE SYSID LIKE 'S50%'", connection).ExecuteNonQuery();
                // The data path is stored encrypted once; the job and the lookup both read this one system.
                AddSystem(connection, "S50", Encryption.EncryptString(Company));
            }
        }

        /// <summary>
        /// Row for system id: fixed user MANAGER, encrypted password, the given connect string,
        /// ORGID 'Company', Sage 50 type, and the Sage 50 connector as ASSEMBLY.
        /// </summary>
        private static void AddSystem(SqlConnection connection, string id, string connect)
        {
            var insert = new SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, CONNECTSTR, ORGID, SYSTYPE, ASSEMBLY) " +
                "VALUES (@id, 1, 'Sage 50', 'MANAGER', @pwd, @connect, 'Company', @type, 'Pelrobex.Connectors.Sage50')", connection);
            insert.Parameters.AddWithValue("@id", id);
            insert.Parameters.AddWithValue("@pwd", Encryption.EncryptString("letmein"));
            insert.Parameters.AddWithValue("@connect", connect);
            insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eSage50);
            insert.ExecuteNonQuery();
        }

        /// <summary>A CSV reader of one record type feeding the Sage 50 connector with the given import type.</summary>
        private JobDefinition Job(string jobId, string recordId, Sage50ImportType importType, string[] fields, params string[] lines)
        {
            // Each job reads its own folder named by the job id, holding one in.csv of the given
            // lines.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            var job = new JobDefinition { JobId = jobId, ErrorAction = eTransformErrorAction.eTransformErrorActionRejectRecord };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord(recordId);
            // CSV positions are 1-based in field order. For example { "ACCOUNT_REF", "NAME",
            // "TELEPHONE" } with "C001,Acme,0123" gives ACCOUNT_REF = C001 and TELEPHONE = 0123.
            for (int i = 0; i < fields.Length; i++)
            {
                TransformRecordField field = record.CreateField(fields[i]);
                field.Type = IntManFieldTypeEnum.eString;
                field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            }
            // Here the connector assembly is passed when the transform is created, not set as an
            // option as in the Sage 200 tests.
            TransformDefinition connector = job.CreateTransform(reader, jobId + "C", TransformTypes.eCustomConnector, 0, "Pelrobex.Connectors.Sage50");
            // S50 is the single system the constructor inserts.
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, "S50");
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, ((int)importType).ToString());
            // As the designer does once an import type is chosen: the connector takes the reader's records, and the
            // fields mapped to the import's fields.
            new CustomConnectorTransformSetup().InitialiseTransform(connector, reader);
            // The record InitialiseTransform made from the reader's record of the same id; the
            // mapping below then gives it every reader field by name and hash code.
            TransformRecordDefinition target = connector.RecordDefById(recordId);
            foreach (TransformRecordField field in record)
                target.CreateField(field.Name, field.HashCode).Type = IntManFieldTypeEnum.eString;
            return job;
        }

        /// <summary>A CSV reader of headers ("H" lines), each followed by its lines ("L" lines), feeding the connector.</summary>
        private JobDefinition HeaderLineJob(string jobId, Sage50ImportType importType, string header, string[] headerFields, string line, string[] lineFields, params string[] lines)
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            var job = new JobDefinition { JobId = jobId, ErrorAction = eTransformErrorAction.eTransformErrorActionRejectRecord };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            // Column 1 decides which record a CSV line belongs to.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, "1");
            // Two records: a header with no parent, chosen by "H", and a line record under that
            // header, chosen by "L".
            foreach (var (id, parent, type, fields) in new[] { (header, (string)null, "H", headerFields), (line, header, "L", lineFields) })
            {
                TransformRecordDefinition record = parent == null ? reader.CreateTransformRecord(id) : reader.CreateTransformRecord(id, parent);
                // "Type" is put first, so every other column shifts by one. Header fields {
                // ACCOUNT_REF, CARR_NET, CARR_TAX_CODE } take positions 2 to 4, so "H,C007,0,0"
                // gives ACCOUNT_REF = C007.
                string[] columns = new[] { "Type" }.Concat(fields).ToArray();
                for (int i = 0; i < columns.Length; i++)
                {
                    TransformRecordField field = record.CreateField(columns[i]);
                    field.Type = IntManFieldTypeEnum.eString;
                    field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
                    // Only the Type column carries the H or L value that selects the record.
                    if (i == 0)
                        field.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, type);
                }
            }
            TransformDefinition connector = job.CreateTransform(reader, jobId + "C", TransformTypes.eCustomConnector, 0, "Pelrobex.Connectors.Sage50");
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, "S50");
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, ((int)importType).ToString());
            new CustomConnectorTransformSetup().InitialiseTransform(connector, reader);
            // Maps both records, header and line, to the connector's records of the same id.
            foreach (TransformRecordDefinition record in reader)
            {
                TransformRecordDefinition target = connector.RecordDefById(record.RecordId);
                foreach (TransformRecordField field in record)
                    target.CreateField(field.Name, field.HashCode).Type = IntManFieldTypeEnum.eString;
            }
            return job;
        }

        private string[] AuditEntries(string jobId)
            => Directory.GetFiles(Path.Combine(_fixture.Root, "msmq", "private$", "pelrobexlogqueue")).Select(File.ReadAllText)
                .Where(entry => entry.Contains("\"ProcessId\":\"" + jobId + "\"")).ToArray();

        [Fact]
        public void CustomersWrittenByTheJobAreReadBackByTheLookup()
        {
            // C002 already exists with another name, while C001 is new.
            File.WriteAllText(Path.Combine(_company, "SalesRecord.xml"), "<table key=\"ACCOUNT_REF\"><record ACCOUNT_REF=\"C002\" NAME=\"Old name\" /></table>");
            JobDefinition job = Job("S50CUST", "Customer", Sage50ImportType.eCustomer, new[] { "ACCOUNT_REF", "NAME", "TELEPHONE" }, "C001,Acme,0123", "C002,Brick,0456");

            var (exitCode, output) = _fixture.Run(job);

            // The message joins the output and every file in the Debug folder.
            Assert.True(exitCode == 0, output + string.Join("\n", Directory.GetFiles(Path.Combine(_fixture.Root, "Debug")).Select(File.ReadAllText)));
            Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(Pelrobex.Utils.OM.SessionBuilderType.NonHttp);
            using (var lookup = new Sage50Lookup())
            {
                string[] fields = { "NAME", "TELEPHONE" };
                // LookupReturnInterop returns the requested fields of the account whose
                // ACCOUNT_REF matches, in the order asked.
                Assert.Equal(new[] { "Acme", "0123" }, lookup.LookupReturnInterop("S50", "SalesRecord", "ACCOUNT_REF", "C001", ref fields, true));
                // An existing account is updated in place.
                Assert.Equal(new[] { "Brick", "0456" }, lookup.LookupReturnInterop("S50", "SalesRecord", "ACCOUNT_REF", "C002", ref fields, true));
                // C009 was never written, so the lookup throws.
                Assert.Throws<Sage50LookupException>(() => lookup.LookupReturnInterop("S50", "SalesRecord", "ACCOUNT_REF", "C009", ref fields, true));
            }
        }

        [Fact]
        public void ANewCustomerWithAnEmptyCurrencyIsCreated()
        {
            // Empty sales table, so the job has to create the account.
            File.WriteAllText(Path.Combine(_company, "SalesRecord.xml"), "<table key=\"ACCOUNT_REF\" />");
            // The trailing comma leaves CURRENCY as an empty string.
            JobDefinition job = Job("S50CURR", "Customer", Sage50ImportType.eCustomer, new[] { "ACCOUNT_REF", "NAME", "CURRENCY" }, "C011,Acme,");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output + string.Join("\n", Directory.GetFiles(Path.Combine(_fixture.Root, "Debug")).Select(File.ReadAllText)));
            // Exactly one record may be in the table afterwards.
            XElement customer = Assert.Single(XElement.Load(Path.Combine(_company, "SalesRecord.xml")).Elements("record"));
            Assert.Equal("C011", (string)customer.Attribute("ACCOUNT_REF"));
        }

        [Fact]
        public void ReceiptToABankCodeTheLedgerLacksFailsToPostAndIsReported()
        {
            File.WriteAllText(Path.Combine(_company, "SalesRecord.xml"), "<table key=\"ACCOUNT_REF\"><record ACCOUNT_REF=\"C005\" NAME=\"Acme\" CURRENCY=\"0\" /></table>");
            File.WriteAllText(Path.Combine(_company, "SetupData.xml"), "<table><record BASE_CURRENCY=\"0\" /></table>");
            File.WriteAllText(Path.Combine(_company, "CurrencyData.xml"), "<table><record EXCHANGE_RATE=\"1\" /></table>");
            // Only nominal account 1200 exists, so of the two receipts only the one to bank 1200
            // can post; 9999 has no nominal record.
            File.WriteAllText(Path.Combine(_company, "NominalRecord.xml"), "<table key=\"ACCOUNT_REF\"><record ACCOUNT_REF=\"1200\" /></table>");
            JobDefinition job = Job("S50RCPT", "Receipt", Sage50ImportType.eSalesReceipt, new[] { "ACCOUNT_REF", "BANK_CODE", "NET_AMOUNT" }, "C005,9999,10.00", "C005,1200,25.00");

            var (exitCode, output) = _fixture.Run(job);

            // The failed receipt is rejected as a record, and the run still exits with 0.
            Assert.True(exitCode == 0, output + string.Join("\n", Directory.GetFiles(Path.Combine(_fixture.Root, "Debug")).Select(File.ReadAllText)));
            Assert.Contains(AuditEntries(job.JobId), entry => entry.Contains("Error whilst updating Receipt.") && entry.Contains("\"ResultCode\":\"Sage50ImportException\""));
            // Only the receipt to the ledger's bank account is posted.
            XElement posted = Assert.Single(XElement.Load(Path.Combine(_company, "HeaderData.xml")).Elements("record"));
            Assert.Equal("1200", (string)posted.Attribute("BANK_CODE"));
        }

        [Fact]
        public void AnInvoiceLineWithoutAStockCodeTakesTheCustomersNominalCode()
        {
            // C007 carries DEF_NOM_CODE 4000 and DEF_TAX_CODE 1. These are the defaults the
            // invoice line is expected to inherit.
            File.WriteAllText(Path.Combine(_company, "SalesRecord.xml"), "<table key=\"ACCOUNT_REF\"><record ACCOUNT_REF=\"C007\" NAME=\"Acme\" CURRENCY=\"0\" DEF_NOM_CODE=\"4000\" DEF_TAX_CODE=\"1\" DEPT_NUMBER=\"0\" DISCOUNT_RATE=\"0\" DEL_NAME=\"\" DEL_ADDRESS_1=\"\" DEL_ADDRESS_2=\"\" DEL_ADDRESS_3=\"\" DEL_ADDRESS_4=\"\" DEL_ADDRESS_5=\"\" ADDRESS_1=\"\" ADDRESS_2=\"\" ADDRESS_3=\"\" ADDRESS_4=\"\" ADDRESS_5=\"\" TELEPHONE=\"\" CONTACT_NAME=\"\" DUNS_NUMBER=\"\" SETTLEMENT_DISC_RATE=\"0\" SETTLEMENT_DUE_DAYS=\"0\" /></table>");
            File.WriteAllText(Path.Combine(_company, "SetupData.xml"), "<table><record BASE_CURRENCY=\"0\" INVOICE_CARR_NOMINAL=\"4000\" INVOICE_CARR_DEPT=\"0\" /></table>");
            File.WriteAllText(Path.Combine(_company, "CurrencyData.xml"), "<table><record EXCHANGE_RATE=\"1\" /></table>");
            // T1_RATE 20 is read together with the customer's DEF_TAX_CODE 1; see the tax
            // assertion below.
            File.WriteAllText(Path.Combine(_company, "ControlData.xml"), "<table><record T0_RATE=\"0\" T1_RATE=\"20\" /></table>");
            File.WriteAllText(Path.Combine(_company, "NominalRecord.xml"), "<table key=\"ACCOUNT_REF\"><record ACCOUNT_REF=\"4000\" /></table>");
            // "H,C007,0,0" is a header for C007 with no carriage. "L,1,,Consulting,Two days,2,50"
            // is a service line with an empty STOCK_CODE, 2 units at 50, so its net is 100.
            JobDefinition job = HeaderLineJob("S50INV", Sage50ImportType.eSalesInvoice, "SLInvoice", new[] { "ACCOUNT_REF", "CARR_NET", "CARR_TAX_CODE" },
                "SLInvoiceDetail", new[] { "SERVICE_FLAG", "STOCK_CODE", "DESCRIPTION", "DETAIL_TEXT", "QTY_ORDER", "UNIT_PRICE" }, "H,C007,0,0", "L,1,,Consulting,Two days,2,50");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output + string.Join("\n", Directory.GetFiles(Path.Combine(_fixture.Root, "Debug")).Select(File.ReadAllText)));
            // The one line must yield exactly one invoice item.
            XElement item = Assert.Single(XElement.Load(Path.Combine(_company, "InvoiceItem.xml")).Elements("record"));
            Assert.Equal("4000", (string)item.Attribute("NOMINAL_CODE"));
            // The customer's default tax code (20%) on the 100.00 line.
            Assert.Equal(20m, (decimal)item.Attribute("TAX_AMOUNT"));
        }

        [Fact]
        public void AMovementOutMovesTheQuantityOfTheRecord()
        {
            // Stock item P001 exists and there are no transactions, so the single record
            // afterwards is this job's.
            File.WriteAllText(Path.Combine(_company, "StockRecord.xml"), "<table key=\"STOCK_CODE\"><record STOCK_CODE=\"P001\" /></table>");
            File.WriteAllText(Path.Combine(_company, "StockTran.xml"), "<table />");
            // TYPE 9 is a movement out.
            JobDefinition job = Job("S50MOVE", "SCStockTransfer", Sage50ImportType.eStockTransfer, new[] { "STOCK_CODE", "TYPE", "QUANTITY" }, "P001,9,3");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output + string.Join("\n", Directory.GetFiles(Path.Combine(_fixture.Root, "Debug")).Select(File.ReadAllText)));
            XElement movement = Assert.Single(XElement.Load(Path.Combine(_company, "StockTran.xml")).Elements("record"));
            // The movement keeps the CSV quantity of 3.
            Assert.Equal(3m, (decimal)movement.Attribute("QUANTITY"));
        }
    }
}
