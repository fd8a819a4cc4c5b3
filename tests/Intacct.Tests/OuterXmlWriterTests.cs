// 031's writer choice for sales documents, as PushDataInterop builds it: in Update mode a document that is not found is
// skipped, and its lines with it. (No document template ships, so InitClass can't transpose one here.)
using System;
using Pelrobex.Connectors.Intacct;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Xunit;

namespace Intacct.Tests
{
    public class OuterXmlWriterTests
    {
        [Fact]
        public void InUpdateModeTheLinesOfADocumentNotFoundAreSkippedWithIt()
        {
            var job = new JobDefinition { JobId = "IASODOC" };
            TransformDefinition tfmDef = job.CreateTransform(null, "IASODOCW", TransformTypes.eCustomConnector, 0, "Pelrobex.Connectors.Intacct");
            tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)eERPUpdateOperation.eUpdate).ToString());
            tfmDef.Options.SetProperty("importid", "SODOCUMENT");
            tfmDef.CreateTransformRecord("SODOCUMENT").CreateField("DOCNO").Type = IntManFieldTypeEnum.eString;
            tfmDef.CreateTransformRecord("SOTRANSITEM", "SODOCUMENT").CreateField("ITEMID").Type = IntManFieldTypeEnum.eString;
            var factory = new TransactionFactory(tfmDef);
            Transaction document = factory.CreateNewTransaction(tfmDef.RecordDefById("SODOCUMENT"));
            document.SetFieldValue("DOCNO", "SO-1");
            Transaction line = factory.CreateNewTransaction(tfmDef.RecordDefById("SOTRANSITEM"));
            line.SetFieldValue("ITEMID", "WIDGET");
            var writer = new OuterXmlWriter(typeof(PushDataInterop).Assembly, new SystemConnectorDTO(), tfmDef, null, null);

            // No check field is set, so the document is not found and is skipped.
            writer.WriteRecord(document);

            Assert.Null(Record.Exception(() => writer.WriteRecord(line)));
        }
    }
}
