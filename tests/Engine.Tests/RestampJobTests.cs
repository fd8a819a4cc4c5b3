// 001 ConfFileUpdater re-stamps the hash codes of a stored job (the job id on its standard input); IntManEng then runs the
// job as before.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    /// <summary>
    /// Shares the collection's EngineFixture, whose work folder holds the job file that
    /// ConfFileUpdater rewrites.
    /// </summary>
    [Collection(nameof(EngineFixture))]
    public sealed class RestampJobTests
    {
        private readonly EngineFixture _fixture;

        public RestampJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        private static string RunConfFileUpdater(string jobId)
        {
            // Console input and output are saved and replaced so that the updater reads the job id
            // as a typed line and its messages can be returned, and the finally block restores
            // both even when Main throws.
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(jobId + Environment.NewLine));
            Console.SetOut(output);
            try
            {
                // Main is found as a non-public static method of ConfFileUpdater.Program and
                // invoked with an empty argument array, so any exception it throws reaches the
                // test wrapped in a TargetInvocationException.
                Assembly.Load("ConfFileUpdater").GetType("ConfFileUpdater.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return output.ToString();
        }

        [Fact]
        public void RestampedJobRunsAsBeforeAndKeepsItsDescription()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "restamp")).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brick" });
            var job = new JobDefinition { JobId = "RESTAMP" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            TransformDefinition map = job.CreateTransform(reader, "RESTAMPMAP", TransformTypes.eMap, 0);
            TransformRecordField label = map["Customer"].CreateField("Label");
            label.Type = IntManFieldTypeEnum.eString;
            label.SetAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL, true);
            label.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, "UCase(%Name)");
            AddFileTransform(job, map, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");
            // The description differs from the job id, so the check at the end can tell that
            // JOBDESC survived the update.
            _fixture.Store(job, "Customer export");

            Assert.Contains("Job [RESTAMP] successfully updated.", RunConfFileUpdater("RESTAMP"));
            // record.HashCode is the value held in memory from before the update, so its absence
            // from the rewritten file shows the hash codes were replaced.
            Assert.DoesNotContain("hashcode=\"" + record.HashCode + "\"", File.ReadAllText(Path.Combine(_fixture.WorkPath, "RESTAMP.xml")));

            var (exitCode, output) = _fixture.Run("RESTAMP");
            Assert.True(exitCode == 0, output);
            // The map's UCase(%Name) label still evaluates after the re-stamp and is appended as a
            // third column.
            Assert.Equal(new[] { "\"C001\",\"Acme\",\"ACME\"", "\"C002\",\"Brick\",\"BRICK\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
            using (SqlConnection connection = _fixture.Open())
                Assert.Equal("Customer export", new SqlCommand("SELECT JOBDESC FROM JOBDETAIL WHERE JOBID = 'RESTAMP'", connection).ExecuteScalar());
        }
    }
}
