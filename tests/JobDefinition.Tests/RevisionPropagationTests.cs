/*
 * Checks that RevisionPropagator carries a field rename from a reader down to its child flatten
 * transform, so a later delete that names the field by its new name removes it there as well.
 */
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Xunit;

namespace JobDefinition.Tests
{
    public class RevisionPropagationTests
    {
        [Fact]
        public void FlattenedFieldRenamedUpstreamIsDeletedUnderItsNewName()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            TransformDefinition reader = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            record.CreateField("Code").Type = IntManFieldTypeEnum.eString;
            record.CreateField("Name").Type = IntManFieldTypeEnum.eString;
            // The flatten is created after the reader's fields exist, so it starts with Customer
            // holding Code and Name.
            TransformDefinition flatten = jobDef.CreateTransform(reader, "FLT00001", TransformTypes.eFlatten, 0);
            // The factory is given nine null arguments as they stand.
            var propagator = new RevisionPropagator(new TableAdapterFactory(null, null, null, null, null, null, null, null, null), reader);

            // The rename is made on the reader first, then the same change is sent down as a
            // revision naming old and new names.
            record.FieldByName("Code").Name = "CustomerCode";
            propagator.PropagateRevision(new RecordRevision("Code", "CustomerCode", RevisionType.RenameField)
                { RecordId = "Customer", FieldType = IntManFieldTypeEnum.eString }, false);
            // The delete names the field only by its new name.
            propagator.PropagateRevision(new RecordRevision("CustomerCode", string.Empty, RevisionType.DeleteField)
                { RecordId = "Customer" }, false);

            // Had the rename not reached the flatten, its field would still be Code and the delete
            // of CustomerCode would leave it there.
            Assert.False(flatten.RecordDefById("Customer").HasField("Code"));
            Assert.True(flatten.RecordDefById("Customer").HasField("Name"));
        }
    }
}
