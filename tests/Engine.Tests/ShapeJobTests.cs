// Jobs run by IntManEng whose records are reshaped between a CSV reader and a CSV writer: flattened, made into a
// hierarchy, aggregated or translated.
using System.IO;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.Resources;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    [Collection(nameof(EngineFixture))]
    public sealed class ShapeJobTests
    {
        private readonly EngineFixture _fixture;

        public ShapeJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// CreateDirectory also succeeds when the folder already exists and returns its full path.
        /// Each test passes its own name, so the in.csv and out.csv files of different tests do not
        /// collide.
        /// </summary>
        private string Folder(string name) => Directory.CreateDirectory(Path.Combine(_fixture.Root, name)).FullName;

        /// <summary>A CSV reader of orders ("H" lines), each followed by its lines ("L" lines).</summary>
        private static TransformDefinition AddOrderReader(JobDefinition job, string folder)
        {
            // There are two orders: O1 has two lines (Widget 2, Bolt 5) and O2 has one line (Nut
            // 1).
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "H,O1,Acme", "L,Widget,2", "L,Bolt,5", "H,O2,Brick", "L,Nut,1" });
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            // Column 1 decides which record a line starts. Its value is matched against each
            // record's Type on-change value, "H" for Order and "L" for Line.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, "1");
            AddCsvRecord(reader.CreateTransformRecord("Order"), "H", "OrderNo", "Customer");
            // Line is created with Order as its parent, so each "L" line is read as a child of the
            // "H" line above it.
            AddCsvRecord(reader.CreateTransformRecord("Line", "Order"), "L", "Item", "Qty");
            return reader;
        }

        /// <summary>A record whose first column holds its type, followed by the given fields.</summary>
        private static void AddCsvRecord(TransformRecordDefinition record, string type, params string[] fields)
        {
            // Type is always column 1. The given fields follow from column 2, so for an Order,
            // OrderNo is column 2 and Customer is column 3.
            AddField(record, "Type", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1").SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, type);
            for (int i = 0; i < fields.Length; i++)
                AddField(record, fields[i], GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 2).ToString());
        }

        /// <summary>Runs the job with a CSV writer under the shaping transform and returns the lines it wrote.</summary>
        private string[] RunToCsv(JobDefinition job, TransformDefinition shape, string folder)
        {
            // The writer is added last, as a child of the shaping transform, so the job runs
            // reader, then shaping transform, then writer, and writes out.csv into the same
            // folder.
            AddFileTransform(job, shape, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");
            var (exitCode, output) = _fixture.Run(job);
            // The engine's output is the failure message, so a failed run shows its log instead of
            // a missing file.
            Assert.True(exitCode == 0, output);
            return File.ReadAllLines(Path.Combine(folder, "out.csv"));
        }

        [Fact]
        public void OrdersAndLinesAreFlattenedToOneRowPerLine()
        {
            string folder = Folder("flatten");
            var job = new JobDefinition { JobId = "FLATTENJOB" };
            TransformDefinition reader = AddOrderReader(job, folder);
            // Flattened to the top record by default: a row for each line, its order's fields first.
            TransformDefinition flatten = job.CreateTransform(reader, job.JobId + job.Transforms.Count, TransformTypes.eFlatten, 0);

            // There is one row per line, each with six quoted fields: the order's three, then the
            // line's three. O1 gives two rows and O2 gives one.
            Assert.Equal(new[]
            {
                "\"H\",\"O1\",\"Acme\",\"L\",\"Widget\",\"2\"",
                "\"H\",\"O1\",\"Acme\",\"L\",\"Bolt\",\"5\"",
                "\"H\",\"O2\",\"Brick\",\"L\",\"Nut\",\"1\"",
            }, RunToCsv(job, flatten, folder));
        }

        [Fact]
        public void FlatRowsAreMadeIntoOrdersWithTheirLines()
        {
            string folder = Folder("hierarchy");
            // The rows are flat and have no type column: each one repeats its order's number and
            // customer beside a line's item and quantity.
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "O1,Acme,Widget,2", "O1,Acme,Bolt,5", "O2,Brick,Nut,1" });
            var job = new JobDefinition { JobId = "HIERARCHYJOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition row = reader.CreateTransformRecord("Order");
            string[] columns = { "OrderNo", "Customer", "Item", "Qty" };
            for (int i = 0; i < columns.Length; i++)
                AddField(row, columns[i], GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            TransformDefinition hierarchy = job.CreateTransform(reader, job.JobId + job.Transforms.Count, TransformTypes.eHeirarchy, 0);
            // The hierarchy is built from the reader's Order record.
            hierarchy.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT, "Order");
            // An order is the first row of its number; each row gives a line under the order of its number.
            hierarchy["Order"].FieldByName("OrderNo").SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 1);
            // Line is created under Order. Its OrderNo takes key id 1, the same id as the order's
            // OrderNo, which ties each line to its order. Item takes key id 2.
            TransformRecordDefinition line = hierarchy.CreateTransformRecord("Line", "Order");
            AddField(line, "OrderNo", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, "OrderNo").SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 1);
            AddField(line, "Item", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, "Item").SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 2);
            AddField(line, "Qty", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, "Qty");

            // An order row keeps all four columns of its first row. Every row, the first included,
            // also gives a three-field line. So O1 yields an order row plus Widget and Bolt lines,
            // and O2 yields an order row plus a Nut line.
            Assert.Equal(new[]
            {
                "\"O1\",\"Acme\",\"Widget\",\"2\"", "\"O1\",\"Widget\",\"2\"", "\"O1\",\"Bolt\",\"5\"",
                "\"O2\",\"Brick\",\"Nut\",\"1\"", "\"O2\",\"Nut\",\"1\"",
            }, RunToCsv(job, hierarchy, folder));
        }

        [Fact]
        public void LinesOfEachOrderAreAggregatedIntoOneSummaryLine()
        {
            string folder = Folder("aggregate");
            var job = new JobDefinition { JobId = "AGGREGATEJOB" };
            TransformDefinition reader = AddOrderReader(job, folder);
            TransformDefinition aggregate = job.CreateTransform(reader, job.JobId + job.Transforms.Count, TransformTypes.eAggregate, 0);
            // One summary line per order: the first line's fields with the quantities of all lines summed; the lines go.
            TransformRecordDefinition summary = AggregateCalcRecords.Create(aggregate, aggregate["Line"], "Total", "True");
            // Qty on the summary record is marked as multi-valued and evaluated, and its value
            // comes from the SUM expression over the lines' Qty. For O1 that is 2 + 5 = 7.
            TransformRecordField qty = summary.FieldByName("Qty");
            qty.SetAttribute(GlobalResources.XML_ATTR_FLD_MULTIVALS, true);
            qty.SetAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL, true);
            qty.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, "SUM(\"Qty\", \".\")");
            // The order's Line records are deleted after aggregation, so only the summary is
            // written below each order.
            AggregateCalcRecords.SetDeleteChildRecords(aggregate, "Line", true);

            // The summary keeps the first line's type and item, with the summed quantity: Widget
            // with 7 for O1, and Nut with 1 for O2, whose only line is unchanged.
            Assert.Equal(new[]
            {
                "\"H\",\"O1\",\"Acme\"", "\"L\",\"Widget\",\"7\"",
                "\"H\",\"O2\",\"Brick\"", "\"L\",\"Nut\",\"1\"",
            }, RunToCsv(job, aggregate, folder));
        }

        [Fact]
        public void SummaryLineIsTakenFromTheFirstLineThatMeetsItsCondition()
        {
            string folder = Folder("aggregate-condition");
            var job = new JobDefinition { JobId = "AGGCONDJOB" };
            TransformDefinition reader = AddOrderReader(job, folder);
            TransformDefinition aggregate = job.CreateTransform(reader, job.JobId + job.Transforms.Count, TransformTypes.eAggregate, 0);
            // One summary line per order from its first line that is not a widget; the lines go.
            AggregateCalcRecords.Create(aggregate, aggregate["Line"], "NotWidget", "%Item <> \"Widget\"");
            // The order's Line records are dropped here too, so only the line chosen by the
            // condition is written.
            AggregateCalcRecords.SetDeleteChildRecords(aggregate, "Line", true);

            // Widget fails the condition, so O1's summary comes from Bolt 5. O2's only line, Nut
            // 1, passes it.
            Assert.Equal(new[]
            {
                "\"H\",\"O1\",\"Acme\"", "\"L\",\"Bolt\",\"5\"",
                "\"H\",\"O2\",\"Brick\"", "\"L\",\"Nut\",\"1\"",
            }, RunToCsv(job, aggregate, folder));
        }

        [Fact]
        public void LinesAreTranslatedIntoItemsOfAnotherLayout()
        {
            string folder = Folder("translate");
            var job = new JobDefinition { JobId = "TRANSLATEJOB" };
            TransformDefinition reader = AddOrderReader(job, folder);
            TransformDefinition translate = job.CreateTransform(reader, job.JobId + job.Transforms.Count, TransformTypes.eTranslate, 0);
            // The lines become items: a record of its own fields, read from the line's, without the line's type.
            translate.DeleteRecord("Line", false);
            // Item is a child of Order, and its import id "Line" makes it take its values from the
            // records the reader produced as lines.
            TransformRecordDefinition item = translate.CreateTransformRecord("Item", "Order");
            item.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, "Line");
            // Product is read from the line's Item and Quantity from the line's Qty. Type is not
            // copied, so items carry no "L" column.
            AddField(item, "Product", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, "Item");
            AddField(item, "Quantity", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, "Qty");

            // The orders come out unchanged, type included, and each item has just two fields.
            Assert.Equal(new[]
            {
                "\"H\",\"O1\",\"Acme\"", "\"Widget\",\"2\"", "\"Bolt\",\"5\"",
                "\"H\",\"O2\",\"Brick\"", "\"Nut\",\"1\"",
            }, RunToCsv(job, translate, folder));
        }
    }
}
