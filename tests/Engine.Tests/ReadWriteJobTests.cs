// Jobs run by IntManEng end to end: a reader's file read, its records handed to a writer, the writer's file written.
using System.IO;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;

namespace Engine.Tests
{
    [Collection(nameof(EngineFixture))]
    public sealed class ReadWriteJobTests
    {
        private readonly EngineFixture _fixture;

        public ReadWriteJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>A file transform reading or writing one file of a folder.</summary>
        internal static TransformDefinition AddFileTransform(JobDefinition job, TransformDefinition parent, TransformTypes type, int subType, string folder, string file)
        {
            TransformDefinition transform = job.CreateTransform(parent, job.JobId + job.Transforms.Count, type, subType);
            transform.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            transform.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, file);
            return transform;
        }

        /// <summary>A text field with the attribute that places it in the reader's lines.</summary>
        internal static TransformRecordField AddField(TransformRecordDefinition record, string name, string placeAttribute, string place)
        {
            TransformRecordField field = record.CreateField(name);
            field.Type = IntManFieldTypeEnum.eString;
            field.SetAttribute(placeAttribute, place);
            return field;
        }

        [Fact]
        public void CsvFileIsReadAndWrittenByTheJob()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "csv")).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brick" });
            var job = new JobDefinition { JobId = "CSVJOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            // Strings are quoted by default.
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }
    }
}
