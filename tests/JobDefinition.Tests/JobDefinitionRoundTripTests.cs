/*
 * Checks that a JobDefinition survives a save to an XML file and a reload: transforms, records,
 * fields, their order, types and hash codes come back unchanged. Field renames must move the
 * by-name lookup to the new name, reject a name already used in the record and, on a loaded
 * definition, reach the field's XML attribute.
 */
using System.IO;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;

namespace JobDefinition.Tests
{
    public class JobDefinitionRoundTripTests
    {
        [Fact]
        public void SavedDefinitionLoadsBackWithItsTransformsRecordsAndFields()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            // A null parent makes a top-level transform; "RDR00001" is the hash the loaded copy is
            // looked up by.
            TransformDefinition reader = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            record.CreateField("Code").Type = IntManFieldTypeEnum.eString;
            record.CreateField("Balance").Type = IntManFieldTypeEnum.eDecimal;
            // A random temp name keeps parallel runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            jobDef.SaveDocument(file);

            var loaded = new Pelrobex.JobDefinition.JobDefinition(file);
            // The file is deleted as soon as the constructor has read it; every later check runs
            // on the loaded copy.
            File.Delete(file);

            TransformDefinition loadedReader = loaded.TransformDefinitionByHash("RDR00001");
            Assert.Equal(TransformTypes.eRead, loadedReader.TransformType);
            Assert.Equal((int)eInputReaderType.eCSVReader, loadedReader.TransformSubType);
            // The delimiter is never set in this test yet reads back as ",", so a new CSV reader
            // is given that option and it is saved with the definition.
            Assert.Equal(",", loadedReader.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER));
            TransformRecordDefinition loadedRecord = loadedReader.RecordDefById("Customer");
            Assert.Equal(record.HashCode, loadedRecord.HashCode);
            // Fields come back in creation order.
            Assert.Equal(new[] { "Code", "Balance" }, loadedRecord.Select(f => f.Name).ToArray());
            Assert.Equal(IntManFieldTypeEnum.eDecimal, loadedRecord.FieldByName("Balance").Type);
            // The field's hash is kept through save and load, not generated again.
            Assert.Equal(record.FieldByName("Balance").HashCode, loadedRecord.FieldByName("Balance").HashCode);
        }
    
        [Fact]
        public void RenamedFieldIsFoundUnderItsNewNameOnlyAndNamesStayUnique()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            TransformRecordDefinition record = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader)
                .CreateTransformRecord("Customer");
            TransformRecordField code = record.CreateField("Code");
            record.CreateField("Name");

            // Renaming is done through the Name property alone; no separate update call is made.
            code.Name = "CustomerCode";

            Assert.Same(code, record.FieldByName("CustomerCode"));
            Assert.False(record.HasField("Code"));
            // "Name" is already taken in this record, so the rename throws and the field keeps
            // "CustomerCode", as FieldIds below shows.
            Assert.Throws<JobDefinitionException>(() => code.Name = "Name");
            Assert.Equal(new[] { "CustomerCode", "Name" }, record.FieldIds().ToArray());
        }

        [Fact]
        public void FieldLeftWithoutATypeLoadsBackAndARenamedLoadedFieldReadsItsNewName()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader)
                .CreateTransformRecord("Customer").CreateField("Code");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            jobDef.SaveDocument(file);

            var loaded = new Pelrobex.JobDefinition.JobDefinition(file);
            File.Delete(file);
            TransformRecordField code = loaded.TransformDefinitionByHash("RDR00001").RecordDefById("Customer").FieldByName("Code");
            code.Name = "CustomerCode";

            // The rename must reach the XML attribute of the loaded field's node, not only its
            // in-memory name.
            Assert.Equal("CustomerCode", code.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME));
        }
    }
}
