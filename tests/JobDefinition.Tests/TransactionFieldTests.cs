/*
 * The tests build real transactions from a CSV reader transform and a TransactionFactory. The
 * first places a binary field's data in a temporary file, writes that file's path into the field's
 * XML node, and checks that a later SetFieldValue leaves the data unchanged. The second sets only
 * the record's last field and checks that the transaction still counts as not empty.
 */
using System.IO;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using Xunit;

namespace JobDefinition.Tests
{
    /// <summary>Setting the fields of a transaction.</summary>
    public class TransactionFieldTests
    {
        [Fact]
        public void ABinaryFieldThatIsSetAndNotOverwritableKeepsItsData()
        {
            var job = new Pelrobex.JobDefinition.JobDefinition { JobId = "BINKEEP" };
            TransformDefinition reader = job.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            TransformRecordField body = reader.CreateTransformRecord("Doc").CreateField("Body");
            body.Type = IntManFieldTypeEnum.eBinary;
            // The configuration services take a Windows file system and a null configuration
            // provider; neither test reads settings.
            var factory = new TransactionFactory(reader, new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), null));
            Transaction doc = factory.CreateNewTransaction(reader.RecordDefById("Doc"));
            // The field already holds the file of a value read earlier.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2 });
            // The node is found through the field's HashCode and filled in directly, as a reader
            // would leave it, without going through SetFieldValue.
            XmlNode node = doc.Data[body.HashCode];
            node.InnerText = path;
            // With the "null" attribute removed, the field counts as set.
            node.Attributes.RemoveNamedItem("null");

            // This new value of one byte must not replace the two bytes already there.
            doc.SetFieldValue("Body", new byte[] { 9 });

            // Reading {1, 2} back shows that the node still names the original file and that the
            // file was not rewritten.
            Assert.Equal(new byte[] { 1, 2 }, doc.GetBinaryValue("Body"));
            File.Delete(path);
        }

        [Fact]
        public void ATransactionWhoseOnlySetFieldIsTheLastIsNotEmpty()
        {
            var job = new Pelrobex.JobDefinition.JobDefinition { JobId = "LASTSET" };
            TransformDefinition reader = job.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            record.CreateField("Code").Type = IntManFieldTypeEnum.eString;
            record.CreateField("Name").Type = IntManFieldTypeEnum.eString;
            var factory = new TransactionFactory(reader, new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), null));
            Transaction customer = factory.CreateNewTransaction(reader.RecordDefById("Customer"));

            // "Name" was created after "Code", so only the record's last field holds a value.
            customer.SetFieldValue("Name", "Acme");

            // IsEmpty must check the fields after the first one; if it did not, this transaction
            // would count as empty.
            Assert.False(customer.IsEmpty());
        }
    }
}
