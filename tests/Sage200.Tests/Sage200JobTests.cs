// Jobs run by IntManEng whose CSV reader's customers are written into Sage 200 by the Sage 200 connector (107, loaded
// from the add-in folder as the engine loads connectors), against the Sage 200 stand-in's store.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Sage.ObjectStore;
using Xunit;

namespace Sage200.Tests
{
    [Collection(nameof(Sage200Fixture))]
    public sealed class Sage200JobTests
    {
        private const string Company = "Demo";
        private readonly Sage200Fixture _fixture;

        public Sage200JobTests(Sage200Fixture fixture)
        {
            _fixture = fixture;
            Environment.SetEnvironmentVariable("SAGE200_STORE_ROOT", Path.Combine(fixture.Root, "sage200"));
            Directory.CreateDirectory(Path.Combine(fixture.Root, "sage200", Company));
            string addins = Directory.CreateDirectory(Path.Combine(fixture.Root, "Addins")).FullName;
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(f => Path.GetFileName(f).StartsWith("Sage.") || Path.GetFileName(f) == "Pelrobex.Connectors.Sage200.dll"))
            {
                File.Copy(dll, Path.Combine(addins, Path.GetFileName(dll)), true);
            }
            using (SqlConnection connection = fixture.Open())
            {
                new SqlCommand("IF NOT EXISTS (SELECT 1 FROM SYSTEMS WHERE SYSID = 'S200') INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, ORGID, SYSTYPE, ASSEMBLY) VALUES ('S200', 1, 'Sage 200', '" + Company + "', " + (int)eSystemTypeEnum.eSage200 + ", 'Pelrobex.Connectors.Sage200')", connection).ExecuteNonQuery();
            }
        }

        /// <summary>A job whose CSV reader reads one record type and whose Sage 200 transform imports it.</summary>
        private JobDefinition Job(string jobId, string recordId, Sage200ImportType importType, eERPUpdateOperation operation, string[] fields, params string[] lines)
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            var job = new JobDefinition { JobId = jobId, ErrorAction = eTransformErrorAction.eTransformErrorActionRejectRecord };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord(recordId);
            for (int i = 0; i < fields.Length; i++)
            {
                TransformRecordField field = record.CreateField(fields[i]);
                field.Type = IntManFieldTypeEnum.eString;
                field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            }
            TransformDefinition sage = job.CreateTransform(reader, jobId + "S", TransformTypes.eCustomConnector, 0);
            // The connector's record takes the reader's record and field hash codes, as the designer maps them.
            TransformRecordDefinition target = sage.CreateTransformRecord(recordId, record);
            foreach (string name in fields)
            {
                target.CreateField(name, record.FieldByName(name).HashCode).Type = IntManFieldTypeEnum.eString;
            }
            sage.Options.SetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT, "Pelrobex.Connectors.Sage200");
            sage.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, "S200");
            sage.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, ((int)importType).ToString());
            sage.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)operation).ToString());
            return job;
        }

        private JobDefinition CustomerJob(string jobId, eERPUpdateOperation operation, params string[] lines)
            => Job(jobId, "Customer", Sage200ImportType.eSLCustomer, operation, new[] { "Reference", "Name" }, lines);

        private string[] AuditEntries(string jobId)
            => Directory.GetFiles(Path.Combine(_fixture.Root, "msmq", "private$", "pelrobexlogqueue")).Select(File.ReadAllText)
                .Where(entry => entry.Contains("\"ProcessId\":\"" + jobId + "\"")).ToArray();

        private string Errors()
        {
            string log = Path.Combine(_fixture.Root, "Debug", "errors.log");
            return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
        }

        private static string[] StoredCustomers()
        {
            ObjectStoreFiles.CompanyFolder = Path.Combine(ObjectStoreFiles.Root, Company);
            var customers = new Sage.Accounting.SalesLedger.Customers();
            customers.Find();
            return customers.Cast<Sage.Accounting.SalesLedger.Customer>().Select(c => (string)c.Reference + ":" + (string)c.Name).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void CustomersAreWrittenAndAnUpdateFindsTheStoredAccount()
        {
            var (exitCode, output) = _fixture.Run(CustomerJob("S200ADD", eERPUpdateOperation.eUpdateInsert, "C001,Acme", "C002,Brick"));
            Assert.True(exitCode == 0, output + Errors());
            Assert.Equal(new[] { "C001:Acme", "C002:Brick" }, StoredCustomers());

            // The second job reads C001 back through the connector and changes it; an update-only job adds no account.
            (exitCode, output) = _fixture.Run(CustomerJob("S200UPD", eERPUpdateOperation.eUpdate, "C001,Acme Ltd", "C009,Nobody"));
            Assert.True(exitCode == 0, output + Errors());
            Assert.Equal(new[] { "C001:Acme Ltd", "C002:Brick" }, StoredCustomers());
        }

        [Fact]
        public void AReceiptForACustomerTheLedgerLacksIsReportedThroughTheErrorPath()
        {
            var (exitCode, output) = _fixture.Run(Job("S200RCPT", "SLReceipt", Sage200ImportType.eSLReceipt, eERPUpdateOperation.eUpdateInsert, new[] { "Customer" }, "C404"));

            Assert.True(exitCode == 0, output + Errors());
            Assert.Contains(AuditEntries("S200RCPT"), entry => entry.Contains("Customer [C404] does not exist in the Sales Ledger") && entry.Contains("\"ResultCode\":\"CustomerNotFoundException\""));
        }
    }
}
