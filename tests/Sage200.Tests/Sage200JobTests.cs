// Jobs run by IntManEng whose CSV reader's customers are written into Sage 200 by the Sage 200 connectors, loaded from
// the add-in folder as the engine loads connectors, against the Sage 200 stand-in's store: 107 (Pelrobex.Connectors.Sage200)
// and 060 (Pelrobex.Connectors45.Sage200), the .NET-interop add-in that 092's loader takes by its "*.ConnectorDotNet*" file
// name and runs through its shim, the interop thunk and 081's client.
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
    /// <summary>
    /// The class joins the Sage200Fixture collection, so every test here shares one fixture: one
    /// temporary root, one product database and one registry setting. xUnit runs tests of one
    /// collection one at a time, which matters because Run swaps Console.Out and StoredCustomers
    /// sets the static ObjectStoreFiles.CompanyFolder.
    /// </summary>
    [Collection(nameof(Sage200Fixture))]
    public sealed class Sage200JobTests
    {
        /// <summary>
        /// Company folder of system S200. It is written to that system's ORGID and read back by
        /// StoredCustomers and StoredBills.
        /// </summary>
        private const string Company = "Demo";
        private const string Connector = "Pelrobex.Connectors.Sage200";
        /// <summary>
        /// File name under which 060's build is copied into Addins. It is also the ASSEMBLY of
        /// system S200N and the assembly option of its jobs.
        /// </summary>
        private const string DotNetConnector = "Pelrobex.ConnectorDotNet.Sage200";
        /// <summary>
        /// Second company, so the two connectors never write into each other's store and the
        /// customer and bill checks of each test see only their own connector's work.
        /// </summary>
        private const string DotNetCompany = "Demo45";
        private readonly Sage200Fixture _fixture;

        /// <summary>
        /// xUnit builds a new instance for each test while the fixture lives on, so every step here
        /// must tolerate being repeated. CreateDirectory leaves existing folders, File.Copy
        /// overwrites, and AddSystem skips rows already present.
        /// </summary>
        public Sage200JobTests(Sage200Fixture fixture)
        {
            _fixture = fixture;
            // IntManEng runs inside this process (Run invokes its Main), so an environment
            // variable set here is seen by the connectors it loads.
            Environment.SetEnvironmentVariable("SAGE200_STORE_ROOT", Path.Combine(fixture.Root, "sage200"));
            Directory.CreateDirectory(Path.Combine(fixture.Root, "sage200", Company));
            Directory.CreateDirectory(Path.Combine(fixture.Root, "sage200", DotNetCompany));
            string addins = Directory.CreateDirectory(Path.Combine(fixture.Root, "Addins")).FullName;
            // Copies every Sage.* assembly and 107's connector from the test output into the
            // Addins folder beside Config under the fixture's root.
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(f => Path.GetFileName(f).StartsWith("Sage.") || Path.GetFileName(f) == Connector + ".dll"))
            {
                File.Copy(dll, Path.Combine(addins, Path.GetFileName(dll)), true);
            }
            // 060's build goes into the add-ins under the file name of its runtime kind.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Pelrobex.Connectors45.Sage200.dll"), Path.Combine(addins, DotNetConnector + ".dll"), true);
            // Registers two systems on the fixture's database: S200 points at company Demo through
            // 107, and S200N points at Demo45 through the .NET connector's file name.
            using (SqlConnection connection = fixture.Open())
            {
                AddSystem(connection, "S200", Company, Connector);
                AddSystem(connection, "S200N", DotNetCompany, DotNetConnector);
            }
        }

        /// <summary>
        /// The IF NOT EXISTS guard lets each test's constructor call this again without a second
        /// row. A row already present is left as it is, so a changed company or assembly for an
        /// existing SYSID takes effect only on a fresh fixture database.
        /// </summary>
        private static void AddSystem(SqlConnection connection, string systemId, string company, string assembly)
        {
            var insert = new SqlCommand("IF NOT EXISTS (SELECT 1 FROM SYSTEMS WHERE SYSID = @id) INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, ORGID, SYSTYPE, ASSEMBLY) VALUES (@id, 1, 'Sage 200', @company, @type, @assembly)", connection);
            insert.Parameters.AddWithValue("@id", systemId);
            insert.Parameters.AddWithValue("@company", company);
            insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eSage200);
            insert.Parameters.AddWithValue("@assembly", assembly);
            insert.ExecuteNonQuery();
        }

        /// <summary>A job whose CSV reader reads one record type and whose Sage 200 transform imports it.</summary>
        private JobDefinition Job(string jobId, string recordId, Sage200ImportType importType, eERPUpdateOperation operation, string[] fields, params string[] lines)
            => Job(jobId, "S200", Connector, recordId, importType, operation, fields, lines);

        /// <summary>
        /// Builds a two-transform job. A CSV reader reads the in.csv of the job's own folder into
        /// one record. A custom connector transform, fed by the reader, gets the connector
        /// assembly, system id, import type and update operation as options. Example: fields {
        /// "Reference", "Name" } and line "C001,Acme" give Reference = C001 (position 1) and Name =
        /// Acme (position 2).
        /// </summary>
        private JobDefinition Job(string jobId, string systemId, string assembly, string recordId, Sage200ImportType importType, eERPUpdateOperation operation, string[] fields, params string[] lines)
        {
            // Each test uses its own job id, so folders and in.csv files of different tests stay
            // apart under the shared root.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            // Job-wide error action is reject-record. The price test overrides it on the
            // connector's own audit definition.
            var job = new JobDefinition { JobId = jobId, ErrorAction = eTransformErrorAction.eTransformErrorActionRejectRecord };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord(recordId);
            for (int i = 0; i < fields.Length; i++)
            {
                TransformRecordField field = record.CreateField(fields[i]);
                field.Type = IntManFieldTypeEnum.eString;
                // CSV positions are 1-based, in the order the fields are given.
                field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            }
            TransformDefinition sage = job.CreateTransform(reader, jobId + "S", TransformTypes.eCustomConnector, 0);
            // The connector's record takes the reader's record and field hash codes, as the designer maps them.
            TransformRecordDefinition target = sage.CreateTransformRecord(recordId, record);
            foreach (string name in fields)
            {
                // Every reader field gets its counterpart here, including the delete flag column
                // of the bill-of-materials jobs.
                target.CreateField(name, record.FieldByName(name).HashCode).Type = IntManFieldTypeEnum.eString;
            }
            sage.Options.SetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT, assembly);
            sage.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId);
            // Import type and update operation are stored as the decimal text of their enum
            // values.
            sage.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, ((int)importType).ToString());
            sage.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)operation).ToString());
            return job;
        }

        /// <summary>
        /// Customer import on system S200: column 1 is Reference and column 2 is Name.
        /// </summary>
        private JobDefinition CustomerJob(string jobId, eERPUpdateOperation operation, params string[] lines)
            => Job(jobId, "Customer", Sage200ImportType.eSLCustomer, operation, new[] { "Reference", "Name" }, lines);

        /// <summary>
        /// The fixture points MSMQ_QUEUE_ROOT under its root, and each log message is a file in
        /// private$/pelrobexlogqueue. Entries from earlier tests stay in that folder, so they are
        /// matched to one job by the ProcessId text in their JSON.
        /// </summary>
        private string[] AuditEntries(string jobId)
            => Directory.GetFiles(Path.Combine(_fixture.Root, "msmq", "private$", "pelrobexlogqueue")).Select(File.ReadAllText)
                .Where(entry => entry.Contains("\"ProcessId\":\"" + jobId + "\"")).ToArray();

        /// <summary>
        /// errors.log lies in the Debug folder that config.xml names. It is read only to add to
        /// failure messages, and is empty when nothing was logged.
        /// </summary>
        private string Errors()
        {
            string log = Path.Combine(_fixture.Root, "Debug", "errors.log");
            return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
        }

        /// <summary>
        /// Sets the static CompanyFolder before Customers is built, so the Find reads the given
        /// company. Each customer becomes "Reference:Name", such as "C001:Acme", sorted so the
        /// check does not depend on store order.
        /// </summary>
        private static string[] StoredCustomers(string company = Company)
        {
            ObjectStoreFiles.CompanyFolder = Path.Combine(ObjectStoreFiles.Root, company);
            var customers = new Sage.Accounting.SalesLedger.Customers();
            customers.Find();
            return customers.Cast<Sage.Accounting.SalesLedger.Customer>().Select(c => (string)c.Reference + ":" + (string)c.Name).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void CustomersAreWrittenAndAnUpdateFindsTheStoredAccount()
        {
            // First job, insert-or-update: both CSV lines become new accounts.
            var (exitCode, output) = _fixture.Run(CustomerJob("S200ADD", eERPUpdateOperation.eUpdateInsert, "C001,Acme", "C002,Brick"));
            // The message carries IntManEng's console output and errors.log, so a failing run
            // shows its reason.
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
            // Receipt for C404, a customer never written to Demo.
            var (exitCode, output) = _fixture.Run(Job("S200RCPT", "SLReceipt", Sage200ImportType.eSLReceipt, eERPUpdateOperation.eUpdateInsert, new[] { "Customer" }, "C404"));

            // The failed record does not fail the run: exit code 0, with the error reaching the
            // audit queue instead.
            Assert.True(exitCode == 0, output + Errors());
            Assert.Contains(AuditEntries("S200RCPT"), entry => entry.Contains("Customer [C404] does not exist in the Sales Ledger") && entry.Contains("\"ResultCode\":\"CustomerNotFoundException\""));
        }

        [Fact]
        public void APriceThatFailsBeforeItIsFoundIsNotCountedAsUpdatedUnderContinue()
        {
            JobDefinition job = Job("S200PRICE", "PBSellingPrices", Sage200ImportType.ePBSellPricing, eERPUpdateOperation.eUpdateInsert, new[] { "Item", "PriceBand", "Price" }, "X404,Standard,1.5");
            // Transforms.Last() is the connector, the second transform Job creates; only its error
            // action becomes continue.
            job.Transforms.Last().AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionContinue;

            var (exitCode, output) = _fixture.Run(job);

            // The item lookup fails, so no price is saved: the connector's end event counts an error and no update.
            Assert.True(exitCode == 0, output + Errors());
            // Transform events are files in msmq/pelrobextransformevents, without private$. Single
            // requires exactly one end event for this job id and the connector, so the job id must
            // stay unique within the fixture's lifetime.
            string end = Directory.GetFiles(Path.Combine(_fixture.Root, "msmq", "pelrobextransformevents")).Select(File.ReadAllText)
                .Single(e => e.Contains("\"IntegrationId\":\"S200PRICE\"") && e.Contains("\"TransformId\":\"Custom connector\""));
            // Checks counts by substring, which depends on the JSON keys Updated, Deleted and
            // Errors following one another in that order.
            Assert.Contains("\"Updated\":0,\"Deleted\":0,\"Errors\":1,", end);
        }

        [Fact]
        public void TheDotNetConnectorWritesCustomersAndAnUpdateFindsTheStoredAccount()
        {
            // Same flow as the first customer test, through system S200N, the .NET connector and
            // company Demo45.
            var (exitCode, output) = _fixture.Run(Job("S45ADD", "S200N", DotNetConnector, "Customer", Sage200ImportType.eSLCustomer, eERPUpdateOperation.eUpdateInsert, new[] { "Reference", "Name" }, "D001,Acme", "D002,Brick"));
            Assert.True(exitCode == 0, output + Errors());
            Assert.Equal(new[] { "D001:Acme", "D002:Brick" }, StoredCustomers(DotNetCompany));

            (exitCode, output) = _fixture.Run(Job("S45UPD", "S200N", DotNetConnector, "Customer", Sage200ImportType.eSLCustomer, eERPUpdateOperation.eUpdate, new[] { "Reference", "Name" }, "D001,Acme Ltd", "D009,Nobody"));
            Assert.True(exitCode == 0, output + Errors());
            Assert.Equal(new[] { "D001:Acme Ltd", "D002:Brick" }, StoredCustomers(DotNetCompany));
        }

        /// <summary>
        /// Reads every BomRecord saved in the given company and returns its StockCode. Like
        /// StoredCustomers, it leaves the static CompanyFolder pointing at that company.
        /// </summary>
        private static string[] StoredBills(string company)
        {
            ObjectStoreFiles.CompanyFolder = Path.Combine(ObjectStoreFiles.Root, company);
            return ObjectStoreFiles.Load(typeof(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord)).Select(b => (string)b["StockCode"]).ToArray();
        }

        [Fact]
        public void ABillOfMaterialsFlaggedForDeleteIsDeleted()
        {
            // CompanyFolder must name Demo before Update, so the seeded bill lands where system
            // S200's job will look.
            ObjectStoreFiles.CompanyFolder = Path.Combine(ObjectStoreFiles.Root, Company);
            var bill = new Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord();
            bill["StockCode"] = "B001";
            bill.Update();

            // The second column is the system delete field; "true" on B001 under update operation
            // eAll asks the connector to delete the bill.
            var (exitCode, output) = _fixture.Run(Job("S200BOMDEL", "BillOfMaterials", Sage200ImportType.eBillOfMaterials, eERPUpdateOperation.eAll, new[] { "StockCode", GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN }, "B001,true"));

            Assert.True(exitCode == 0, output + Errors());
            Assert.Empty(StoredBills(Company));
        }

        [Fact]
        public void TheDotNetConnectorDeletesABillOfMaterialsFlaggedForDelete()
        {
            // Seeds B001 in Demo45, the company of system S200N.
            ObjectStoreFiles.CompanyFolder = Path.Combine(ObjectStoreFiles.Root, DotNetCompany);
            var bill = new Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord();
            bill["StockCode"] = "B001";
            bill.Update();

            var (exitCode, output) = _fixture.Run(Job("S45BOMDEL", "S200N", DotNetConnector, "BillOfMaterials", Sage200ImportType.eBillOfMaterials, eERPUpdateOperation.eAll, new[] { "StockCode", GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN }, "B001,true"));

            Assert.True(exitCode == 0, output + Errors());
            Assert.Empty(StoredBills(DotNetCompany));
        }

        [Fact]
        public void AnImportTypeWithoutAnImportIsReportedAsInvalid()
        {
            // Sales-order allocation with one DocumentNo column, run through 107 on S200.
            var (exitCode, output) = _fixture.Run(Job("S200ALLOC", "SalesOrder", Sage200ImportType.eSOAllocate, eERPUpdateOperation.eUpdateInsert, new[] { "DocumentNo" }, "SO1"));

            // The exit code is not checked. The message is looked for in the console output,
            // errors.log and this job's audit entries together, so any of them may carry it.
            Assert.Contains("did not resolve to a valid import", output + Errors() + string.Concat(AuditEntries("S200ALLOC")));
        }

        [Fact]
        public void TheDotNetConnectorReportsAReceiptForAnUnknownCustomerThroughTheErrorPath()
        {
            // Receipt for D404, absent from Demo45, through the .NET connector.
            var (exitCode, output) = _fixture.Run(Job("S45RCPT", "S200N", DotNetConnector, "SLReceipt", Sage200ImportType.eSLReceipt, eERPUpdateOperation.eUpdateInsert, new[] { "Customer" }, "D404"));

            Assert.True(exitCode == 0, output + Errors());
            // Same error text and result code as 107 gives for C404.
            Assert.Contains(AuditEntries("S45RCPT"), entry => entry.Contains("Customer [D404] does not exist in the Sales Ledger") && entry.Contains("\"ResultCode\":\"CustomerNotFoundException\""));
        }
    }
}
