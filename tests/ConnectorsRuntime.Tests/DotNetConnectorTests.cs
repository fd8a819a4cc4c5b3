/*
 * Tests ConnectorDotNet add-ins, which implement IDotNetCustomMetaExtender and
 * IDotNetTransformProcess yet reach the engine as ICustomMetaExtender and ITransformProcess. The
 * constructor compiles one such add-in, Acme.ConnectorDotNet.Orders, into a fresh AddinFolder for
 * each test. The first test creates the meta extender through MetaPresenterFactory for a system
 * and checks that the metadata is built from that system's settings and that the extender is kept
 * by job and transform id. The second builds a one-record transform with two transactions, runs
 * the process over a mocked audit controller and checks the inserts, warning and trace the engine
 * receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.DTO;
using Xunit;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using ICustomMetaExtender = Pelrobex.Connectors.ICustomMetaExtender;
using ITransformProcess = Pelrobex.Connectors.ITransformProcess;
using MetaPresenterFactory = Pelrobex.Connectors.Runtime.MetaPresenterFactory;

namespace ConnectorsRuntime.Tests
{
    /// <summary>
    /// "*.ConnectorDotNet*" add-ins: the engine reaches them through its shims, the interop thunk, the .NET client (081)
    /// and the COM objects of 100, as the metadata service and the transform engine do.
    /// </summary>
    public class DotNetConnectorTests : IDisposable
    {
        /// <summary>
        /// The metadata import name reads ConnectorSettings.Company, so settings must be set before
        /// MetaDataDocument is read. Process raises a warning for a transaction whose Qty is "0"
        /// and skips it, and inserts any other with its Qty prefixed by the company and a dash.
        /// </summary>
        private const string CONNECTOR = @"
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.InteropDotNetClient;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
namespace Acme
{
    public class Meta : IDotNetCustomMetaExtender
    {
        public byte[] ConnectorBitmap => null;
        public List<string> CustomRecordAttributes => new List<string> { ""key"" };
        public List<string> CustomFieldAttributes => new List<string>();
        public SystemConnectorDTO ConnectorSettings { get; set; }
        public string ImportType { get; set; }
        public MetaDataDocument MetaDataDocument
        {
            get
            {
                var import = new SystemImport(""ORD"", ""Orders of "" + ConnectorSettings.Company, eERPUpdateOperation.eInsert);
                import.Add(new RecordAttributes(""ORDER"", """", ""Order""));
                var document = new MetaDataDocument();
                document.AddImport(import);
                return document;
            }
        }
        public List<SystemImport> PermittedImports => new List<SystemImport>(MetaDataDocument);
        public string PrettifiedConnectorName(string language) => ""Acme Orders ("" + language + "")"";
    }
    public class Orders : IDotNetTransformProcess
    {
        private readonly PropertyBagInterop _bag;
        private readonly SystemConnectorDTO _system;
        public Orders(PropertyBagInterop bag, SystemConnectorDTO system, bool testMode, eTransformErrorAction errorAction, eERPUpdateOperation operation)
        {
            _bag = bag;
            _system = system;
        }
        public void Process(TransactionIterator iterator, TransformAuditThunker auditController)
        {
            string transformId = _bag.TransformId;
            auditController.WriteTrace(transformId, ""logged on to "" + _system.SystemId);
            while (iterator.Read())
            {
                Transaction transaction = iterator.Item;
                if ((string)transaction.GetFieldValues(""Qty"") == ""0"")
                {
                    LogCollectionThunk warnings = auditController.CreateCollection();
                    LogEntryInterop entry = warnings.CreateNewLogEntry();
                    entry.ErrorReason = ""nothing to order"";
                    warnings.Add(entry);
                    auditController.OnWarning(transformId, warnings, transaction);
                    continue;
                }
                object value = _system.Company + ""-"" + transaction.GetFieldValues(""Qty"");
                transaction.SetFieldValue(""Qty"", ref value);
                auditController.OnInsert(ref transformId, ref transaction);
            }
        }
    }
}";

        private readonly AddinFolder _folder = new AddinFolder();

        public DotNetConnectorTests()
        {
            // Compiled in the constructor, so every test starts with the add-in already in place.
            _folder.Compile("Acme.ConnectorDotNet.Orders", CONNECTOR);
        }

        public void Dispose() => _folder.Dispose();

        [Fact]
        public void MetaPresenterReadsTheMetadataOfTheSystemSetOnTheAddin()
        {
            // The write presenter loader is a bare mock because only the connector meta extender
            // is created here.
            var presenters = new MetaPresenterFactory(_folder.CreateLoader(), Mock.Of<ITransformWritePresenterLoader>(),
                new CustomMetaExtenderCache(new DictionaryCache<ICustomMetaExtender>()));
            var system = new SystemConnectorDTO { SystemId = "ERP1", Company = "ACME", Assembly = "Acme.ConnectorDotNet.Orders" };
            var tenant = Mock.Of<ITenantInfo>(t => t.Id == 7);

            // The system given here is expected to become the add-in's ConnectorSettings, which is
            // why the import name below reads "Orders of ACME".
            ICustomMetaExtender extender = presenters.CreateConnectorMetaExtender("JOB1", "CON00001", false, system, tenant);

            SystemImport import = Assert.Single(extender.MetaDataDocument);
            Assert.Equal("ORD", import.Id);
            Assert.Equal("Orders of ACME", import.Name);
            // Enumerating the import yields its views, and the single one is ORDER.
            Assert.Equal("ORDER", Assert.Single(import).Id);
            Assert.Equal(new[] { "key" }, extender.CustomRecordAttributes);
            Assert.Equal("Acme Orders (en-GB)", extender.PrettifiedConnectorName("en-GB"));
            // Looking up the same job and transform id for the tenant returns the very extender
            // created above.
            Assert.Same(extender, presenters.GetMetaExtender("JOB1", "CON00001", tenant));
        }

        [Fact]
        public void TransformProcessWritesEachTransactionThroughTheAddinAndAuditsIt()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            TransformDefinition tfmDef = jobDef.CreateTransform(null, "CON00001", TransformTypes.eCustomConnector, 0);
            tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, "1");
            TransformRecordDefinition record = tfmDef.CreateTransformRecord("ORDER");
            // Qty is a string field because the add-in casts the field value to string before
            // comparing it with "0".
            record.CreateField("Qty").Type = IntManFieldTypeEnum.eString;
            var transactions = new TransactionFactory(tfmDef, _folder.Services);
            // Two transactions: 5 should be inserted, and 0 should only be warned about.
            foreach (string qty in new[] { "5", "0" })
            {
                Transaction transaction = transactions.CreateNewTransaction(record);
                transaction.SetFieldValue("Qty", qty, true);
                TransactionFactory.InsertTransaction(transactions.Data, transaction);
            }
            var audit = new Mock<ITransformAuditController>();
            var inserted = new List<object>();
            // The callback records Qty as it stands at the moment of OnInsert, after the add-in
            // has rewritten it.
            audit.Setup(a => a.OnInsert(tfmDef.TransformId, It.IsAny<Transaction>())).Callback<string, Transaction>((id, t) => inserted.Add(t.GetValue("Qty")));
            List<ErrorEntry> warnings = null;
            // Only the last warning list is kept; with one zero quantity there is only one.
            audit.Setup(a => a.OnWarning(tfmDef.TransformId, It.IsAny<List<ErrorEntry>>(), It.IsAny<Transaction>()))
                .Callback<string, List<ErrorEntry>, Transaction>((id, entries, t) => warnings = entries);
            var system = new SystemConnectorDTO { SystemId = "ERP1", Company = "ACME", Assembly = "Acme.ConnectorDotNet.Orders" };

            ITransformProcess process = _folder.CreateLoader().LoadTransformProcess(system.Assembly, tfmDef, system, false,
                eTransformErrorAction.eTransformErrorActionContinue, eERPUpdateOperation.eInsert);
            process.Process(transactions.CreateTransactionIterator(), audit.Object);

            // ACME-5 is the company, a dash and the original Qty, and the 0 transaction never
            // reaches OnInsert because the add-in skips it.
            Assert.Equal(new object[] { "ACME-5" }, inserted);
            ErrorEntry warning = Assert.Single(warnings);
            Assert.Equal("nothing to order", warning.ErrorReason);
            // The add-in set only ErrorReason, so the transform id and the Error type are filled
            // in on the way from LogEntryInterop to ErrorEntry.
            Assert.Equal(tfmDef.TransformId, warning.TransformId);
            Assert.Equal(LogEntryType.Error, warning.LogType);
            // The add-in's two-argument WriteTrace reaches the engine as the five-argument call,
            // with a fixed type, level and category.
            audit.Verify(a => a.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "AccpacTrace", "logged on to ERP1"));
        }
    }
}
