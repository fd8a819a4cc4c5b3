// Jobs run by IntManEng whose reader is a fixed width, XML or JSON file reader, its records handed to a CSV writer.
using System.IO;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    /// <summary>
    /// Shares the collection's EngineFixture, and each test reads its input from its own folder and
    /// writes out.csv beside it through RunToCsv.
    /// </summary>
    [Collection(nameof(EngineFixture))]
    public sealed class ReaderJobTests
    {
        private readonly EngineFixture _fixture;

        public ReaderJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Directory.CreateDirectory returns the existing directory when it is already there, so
        /// asking Folder again for a name does no harm.
        /// </summary>
        private string Folder(string name) => Directory.CreateDirectory(Path.Combine(_fixture.Root, name)).FullName;

        /// <summary>Runs the job with a CSV writer under the reader and returns the lines it wrote.</summary>
        private string[] RunToCsv(JobDefinition job, TransformDefinition reader, string folder)
        {
            // The CSV writer is added only after the caller has defined the reader's record, and
            // it goes directly under the reader.
            AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");
            var (exitCode, output) = _fixture.Run(job);
            Assert.True(exitCode == 0, output);
            return File.ReadAllLines(Path.Combine(folder, "out.csv"));
        }

        /// <summary>A field located by a path relative to its record's node.</summary>
        private static void AddPathField(TransformRecordDefinition record, string name, string path)
            => AddField(record, name, GlobalResources.XML_ATTR_XML_READ_XPATH, path).SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);

        [Fact]
        public void FixedWidthFileIsReadByTheJob()
        {
            string folder = Folder("fixed");
            File.WriteAllLines(Path.Combine(folder, "in.txt"), new[] { "HEADER", "C001Acme      ", "C002Brick" });
            var job = new JobDefinition { JobId = "FIXEDJOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eFixedLengthReader, folder, "in.txt");
            // The header length of 1 is set through the CSV reader's attribute name, even though
            // this reader reads fixed width lines.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, "1");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            // Positions are one-based, so Code takes characters 1 to 4 and Name 5 to 14, and
            // "C001Acme      " gives C001 and Acme, while "C002Brick" has only five characters,
            // Brick, for Name.
            AddField(record, "Code", GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, "1").SetAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH, 4);
            AddField(record, "Name", GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, "5").SetAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH, 10);

            // The header line is skipped, values are trimmed and a short last line gives what it has.
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, RunToCsv(job, reader, folder));
        }

        [Fact]
        public void XmlFileIsReadByTheJob()
        {
            string folder = Folder("xml");
            File.WriteAllText(Path.Combine(folder, "in.xml"),
                "<Customers><Customer code=\"C001\"><Name>Acme</Name></Customer><Customer code=\"C002\"><Name>Brick</Name></Customer></Customers>");
            var job = new JobDefinition { JobId = "XMLJOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eXMLReader, folder, "in.xml");
            // The initial path /Customers is where reading starts, and the record's XPath Customer
            // then takes each child element as one record.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "/Customers");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            record.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, "Customer");
            // With the relative flag, @code and Name are read from each Customer node: its code
            // attribute and its Name child element.
            AddPathField(record, "Code", "@code");
            AddPathField(record, "Name", "Name");

            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, RunToCsv(job, reader, folder));
        }

        [Fact]
        public void JsonFileIsReadByTheJob()
        {
            string folder = Folder("json");
            File.WriteAllText(Path.Combine(folder, "in.json"),
                "{\"Customers\":[{\"Code\":\"C001\",\"Name\":\"Acme\"},{\"Code\":\"C002\",\"Name\":\"Brick\"}]}");
            var job = new JobDefinition { JobId = "JSONJOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eJSONReader, folder, "in.json");
            // For JSON the same initial path option names the Customers array, without a leading
            // slash, and each of its two elements yields one record.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "Customers");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            // No record path is set here, unlike the XML reader, and the fields name the
            // properties of each element.
            AddPathField(record, "Code", "Code");
            AddPathField(record, "Name", "Name");

            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, RunToCsv(job, reader, folder));
        }
    }
}
