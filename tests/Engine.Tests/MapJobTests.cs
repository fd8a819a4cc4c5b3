// Jobs run by IntManEng that shape the records of a CSV reader (map, filter, sort) before a CSV writer writes them.
using System.Data.SqlClient;
using System.IO;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    /// <summary>
    /// Shares the collection's single EngineFixture, so these tests run one after another against
    /// the same database, work folder and registry settings, and each test keeps its own job id and
    /// folder name.
    /// </summary>
    [Collection(nameof(EngineFixture))]
    public sealed class MapJobTests
    {
        private readonly EngineFixture _fixture;

        public MapJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>A CSV reader of the given lines (Code, Name, Country) and a shaping transform of the given type under it.</summary>
        private (JobDefinition Job, TransformDefinition Shaper, TransformRecordDefinition Record, string Folder) Build(string jobId, TransformTypes type, params string[] lines)
        {
            // Each job gets a folder named by its id under the fixture root, so the in.csv and
            // out.csv of one test never meet another's.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            var job = new JobDefinition { JobId = jobId };
            // Reader, shaper and writer ids are all built from the job id and job.Transforms.Count
            // at the moment each is created, so callers pass no ids of their own.
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            // The Customer record is defined on the reader, and the shaper created under it is
            // then indexed by the same name to get the record it returns.
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            // CSV positions are one-based strings, so Code, Name and Country are columns 1, 2 and
            // 3 of each line.
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            AddField(record, "Country", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "3");
            TransformDefinition shaper = job.CreateTransform(reader, jobId + job.Transforms.Count, type, 0);
            return (job, shaper, shaper["Customer"], folder);
        }

        /// <summary>A field of the map whose value is the VBScript expression.</summary>
        private static void AddEvaluatedField(TransformRecordDefinition record, string name, string expression)
        {
            TransformRecordField field = record.CreateField(name);
            field.Type = IntManFieldTypeEnum.eString;
            // Flagging the field as evaluated gives it the expression's value rather than a read
            // one, and tokens such as %Name in the expression stand for the record's fields, as
            // the expected outputs show.
            field.SetAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL, true);
            field.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, expression);
        }

        /// <summary>Runs the job with a CSV writer under the shaping transform and returns the lines it wrote.</summary>
        private string[] RunToCsv(JobDefinition job, TransformDefinition shaper, string folder)
        {
            // The writer is added last and under the shaping transform, so it writes the shaped
            // records rather than the reader's.
            AddFileTransform(job, shaper, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");
            var (exitCode, output) = _fixture.Run(job);
            // The captured console text of the engine is the assertion message, so a non-zero exit
            // code shows what the job reported.
            Assert.True(exitCode == 0, output);
            return File.ReadAllLines(Path.Combine(folder, "out.csv"));
        }

        [Fact]
        public void MapSetsAFieldFromAVBScriptExpression()
        {
            var (job, map, record, folder) = Build("MAPVBS", TransformTypes.eMap, "C001,Acme,UK", "C002,Brick,FR");
            AddEvaluatedField(record, "Label", "UCase(%Name) & \"-\" & %Code");

            // Label is appended after the three read columns: UCase of Acme, a dash and C001 give
            // ACME-C001.
            Assert.Equal(new[] { "\"C001\",\"Acme\",\"UK\",\"ACME-C001\"", "\"C002\",\"Brick\",\"FR\",\"BRICK-C002\"" }, RunToCsv(job, map, folder));
        }

        [Fact]
        public void MapNumbersRecordsFromACounterAndLooksUpAnInternalLookup()
        {
            // Counter MAPINV has prefix INV, step 1, start 7 and length 6, and the internal lookup
            // MAPCOUNTRY keeps its UK and FR rows in LOOKUP.
            using (SqlConnection connection = _fixture.Open())
                new SqlCommand("INSERT INTO COUNTERS (COUNTERID, PREFIX, STEP, STARTNUM, LENGTH) VALUES ('MAPINV', 'INV', 1, 7, 6);" +
                               "INSERT INTO LOOKUPS (LOOKUPID, INTLOOKUP, INTLKUPTABLE) VALUES ('MAPCOUNTRY', 1, 'MAPCOUNTRY');" +
                               "INSERT INTO LOOKUP (LOOKUPID, LKUPKEY, LKUPRESULT) VALUES ('MAPCOUNTRY', 'UK', 'United Kingdom'), ('MAPCOUNTRY', 'FR', 'France')", connection).ExecuteNonQuery();
            var (job, map, record, folder) = Build("MAPCTR", TransformTypes.eMap, "C001,Acme,UK", "C002,Brick,FR");
            // The first record takes the start 7 and the second steps to 8, so the six-character
            // results are INV007 and INV008.
            AddEvaluatedField(record, "Invoice", "GetCounterSequence(\"MAPINV\")");
            // Lookup is given the lookup id, the result column, the record's Country as key and
            // True, and UK resolves to United Kingdom.
            AddEvaluatedField(record, "CountryName", "Lookup(\"MAPCOUNTRY\", \"LKUPRESULT\", %Country, True)");

            // The counter starts at its starting number and steps on, padded to its length after the prefix.
            Assert.Equal(new[] { "\"C001\",\"Acme\",\"UK\",\"INV007\",\"United Kingdom\"", "\"C002\",\"Brick\",\"FR\",\"INV008\",\"France\"" },
                RunToCsv(job, map, folder));
        }

        [Fact]
        public void FilterKeepsTheRecordsItsConditionHolds()
        {
            var (job, filter, record, folder) = Build("MAPFLT", TransformTypes.eFilter, "C001,Acme,UK", "C002,Brick,FR", "C003,Crane,UK");
            // The record's condition compares Country with UK, so C002 from FR is dropped and C001
            // and C003 keep their read order.
            record.SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, "%Country = \"UK\"");

            Assert.Equal(new[] { "\"C001\",\"Acme\",\"UK\"", "\"C003\",\"Crane\",\"UK\"" }, RunToCsv(job, filter, folder));
        }

        [Fact]
        public void MapRejectsTheRecordWhoseExpressionFails()
        {
            // The job's default error action rejects the record.
            var (job, map, record, folder) = Build("MAPREJ", TransformTypes.eMap, "1,Acme,UK", "X2,Brick,FR", "3,Crane,UK");
            // CInt fails on X2 for the second record only, while records 1 and 3 give 2 and 4 in
            // their read order.
            AddEvaluatedField(record, "Next", "CInt(%Code) + 1");

            Assert.Equal(new[] { "\"1\",\"Acme\",\"UK\",\"2\"", "\"3\",\"Crane\",\"UK\",\"4\"" }, RunToCsv(job, map, folder));
        }

        [Fact]
        public void FilterRejectsTheRecordWhoseConditionFails()
        {
            var (job, filter, record, folder) = Build("FLTREJ", TransformTypes.eFilter, "1,Acme,UK", "X2,Brick,FR", "3,Crane,UK");
            // The condition fails on X2 rather than evaluating to false, and only that record is
            // left out of the output.
            record.SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, "CInt(%Code) > 0");

            Assert.Equal(new[] { "\"1\",\"Acme\",\"UK\"", "\"3\",\"Crane\",\"UK\"" }, RunToCsv(job, filter, folder));
        }

        [Fact]
        public void MapExpressionThatDoesNotCompileLeavesALaterFilterWorking()
        {
            var (job, map, record, folder) = Build("MAPBADFLT", TransformTypes.eMap, "C001,Acme,UK", "C002,Brick,FR");
            // With Continue on the map, the failing field does not reject the records, and Label
            // comes out empty, as the trailing empty column in the expected line shows.
            map.AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionContinue;
            // The missing closing parenthesis keeps the expression from compiling.
            AddEvaluatedField(record, "Label", "UCase(%Name");
            // The filter is chained under the map and the writer goes under the filter, so records
            // pass the map and then the filter, and only the UK record survives, with its empty
            // Label.
            TransformDefinition filter = job.CreateTransform(map, "MAPBADFLT9", TransformTypes.eFilter, 0);
            filter["Customer"].SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, "%Country = \"UK\"");

            Assert.Equal(new[] { "\"C001\",\"Acme\",\"UK\",\"\"" }, RunToCsv(job, filter, folder));
        }

        [Fact]
        public void SortOrdersTheRecordsByItsKeys()
        {
            var (job, sort, record, folder) = Build("MAPSRT", TransformTypes.eSort, "C001,Crane,UK", "C002,Acme,FR", "C003,Brick,UK");
            // Keys run by number: Country first and descending puts UK before FR, then Name
            // ascending puts Brick before Crane within UK.
            record.FieldByName("Country").SetAttribute(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY, 1);
            record.FieldByName("Country").SetAttribute(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR, (int)SortType.Descending);
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY, 2);
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR, (int)SortType.Ascending);

            Assert.Equal(new[] { "\"C003\",\"Brick\",\"UK\"", "\"C001\",\"Crane\",\"UK\"", "\"C002\",\"Acme\",\"FR\"" }, RunToCsv(job, sort, folder));
        }
    }
}
