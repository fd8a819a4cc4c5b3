/*
 * Checks how transforms are shaped: a record created beside an existing one gets its parent and a
 * new hash, while a child transform copies its parent's records with their hashes. Moving a
 * transform under a parent renumbers priorities, and setting the type again must not add a second
 * IO controller node.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;

namespace JobDefinition.Tests
{
    /// <summary>Shaping a transform: its records, its place among its siblings and its type.</summary>
    public class TransformDefinitionTests
    {
        [Fact]
        public void SiblingRecordGetsItsOwnHashWhileARecordTakenFromTheParentTransformKeepsItsHash()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            TransformDefinition reader = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            TransformRecordDefinition order = reader.CreateTransformRecord("Order");
            order.CreateField("OrderNo").Type = IntManFieldTypeEnum.eString;
            TransformRecordDefinition line = reader.CreateTransformRecord("Line", "Order");
            line.CreateField("Item").Type = IntManFieldTypeEnum.eString;

            // Passing the Line definition rather than a parent id makes Note a sibling of Line: it
            // takes Line's parent, Order, but gets a hash of its own.
            TransformRecordDefinition note = reader.CreateTransformRecord("Note", line);
            // The flatten is created after the reader's records exist, so it copies Order with the
            // same hash.
            TransformDefinition flatten = jobDef.CreateTransform(reader, "FLT00001", TransformTypes.eFlatten, 0);

            Assert.Equal("Order", note.ParentRecordId);
            Assert.NotEqual(line.HashCode, note.HashCode);
            Assert.Equal(order.HashCode, flatten.RecordDefById("Order").HashCode);
        }

        [Fact]
        public void TransformMovedUnderAParentClosesTheGapAmongItsFormerSiblings()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            TransformDefinition writer = jobDef.CreateTransform(null, "WRT00001", TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter);
            TransformDefinition reader = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);

            writer.ParentId = reader.TransformId;

            // With the writer moved, the reader is the only top-level transform and must have
            // priority 1.
            Assert.Equal(1, reader.Priority);
            Assert.Equal(1, writer.Priority);
            // The writer is now the reader's only child, so 1 is its only valid priority and 2 is
            // out of range.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => writer.Priority = 2);
        }

        [Fact]
        public void SettingTheTypeAgainLeavesOneControllerInTheDefinition()
        {
            var jobDef = new Pelrobex.JobDefinition.JobDefinition();
            TransformDefinition reader = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);

            // The type is set to the value it already has.
            reader.TransformType = TransformTypes.eRead;

            // Exactly one IO controller node must remain, so setting the type replaces the
            // existing node rather than adding another.
            Assert.Equal(1, reader.GetXmlNode().SelectNodes(GlobalResources.XML_IOCTRL_OUTER_NODE).Count);
        }
    }
}
