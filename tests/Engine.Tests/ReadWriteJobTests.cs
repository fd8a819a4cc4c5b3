// Jobs run by IntManEng end to end: a reader's file read, its records handed to a writer, the writer's file written.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// Shares the collection's EngineFixture, and its helpers are internal static so that the other
    /// job test classes import them with using static.
    /// </summary>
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
            // A null parent makes the transform a root, as every reader here is, while a writer
            // passes the transform whose records it receives.
            TransformDefinition transform = job.CreateTransform(parent, job.JobId + job.Transforms.Count, type, subType);
            // The folder and the file name, set as a file filter, both go on the IO controller, so
            // readers and writers name their file the same way.
            transform.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            transform.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, file);
            return transform;
        }

        /// <summary>A text field with the attribute that places it in the reader's lines.</summary>
        internal static TransformRecordField AddField(TransformRecordDefinition record, string name, string placeAttribute, string place)
        {
            // The caller picks the attribute that places the field, such as a CSV position, a
            // fixed width position or an XPath, and gets the field back to add more attributes
            // such as a length.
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
            // Only the reader defines the record, yet the writer added under it writes both
            // fields, as the expected output shows.
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            // Strings are quoted by default.
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }

        [Fact]
        public void JobOfAnOlderVersionIsUpgradedAndRun()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "v4")).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme" });
            var job = new JobDefinition { JobId = "V4JOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            AddField(reader.CreateTransformRecord("Customer"), "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            TransformDefinition writer = AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");
            // A job of version 4.0 (as 104's Rehash stamps a job), whose CSV writer keeps that version's true/false quoting.
            writer.Options.SetProperty(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS, "True");
            // Store writes the job file to the work folder and adds its JOBDETAIL row, so the file
            // can be edited on disk before the run loads it.
            _fixture.Store(job, "V4JOB");
            string file = Path.Combine(_fixture.WorkPath, "V4JOB.xml");
            var document = new XmlDocument();
            document.Load(file);
            ((XmlElement)document.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT)).SetAttribute(GlobalResources.XML_JOB_DEF_VERSION_ATTR, GlobalResources.XML_JOB_DEF_VERSION_4_0_VAL);
            document.Save(file);

            // The upgrade's metadata client takes its address from the setup's HTTPS certificate (README Setup).
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(_fixture.Root, "certs"));
            // The same PFX bytes serve twice: converted into a certificate object, and passed as
            // the raw data that Add stores with it.
            byte[] pfx = CertificateService.CreateCertificate("localhost", CertificateType.HttpsCertificate);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
                store.Add(CertificateService.ConvertStringToCertificate(pfx), pfx);

            // The run goes by job id, not by the definition object, so the engine reads the edited
            // file from the work folder.
            var (exitCode, output) = _fixture.Run("V4JOB");

            Assert.True(exitCode == 0, output);
            // Only Code is defined, so each output line carries one quoted column.
            Assert.Equal(new[] { "\"C001\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }
    }
}
