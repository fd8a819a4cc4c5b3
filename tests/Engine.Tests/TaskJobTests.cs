// Jobs run by IntManEng where a record fails (its transform's error action decides between rejecting the record and
// stopping the job) and jobs that run tasks: a file task, a VBScript task and a process task.
using System.IO;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    /// <summary>
    /// Shares the EntityCheck-free EngineFixture collection, so these tests never run in parallel
    /// with the other tests in it; this matters most for the relative folder test, which changes
    /// the process's current directory.
    /// </summary>
    [Collection(nameof(EngineFixture))]
    public sealed class TaskJobTests
    {
        private readonly EngineFixture _fixture;

        public TaskJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Creates the folder under the fixture's root, or reuses it (CreateDirectory does not fail
        /// on an existing folder), and returns its full path; each test passes its own name so one
        /// test's files do not meet another's.
        /// </summary>
        private string Folder(string name)
            => Directory.CreateDirectory(Path.Combine(_fixture.Root, name)).FullName;

        /// <summary>A CSV reader of customers (code, name) from in.csv of the folder.</summary>
        private static TransformDefinition AddCustomerReader(JobDefinition job, string folder, params string[] lines)
        {
            // The lines are written with no header line, so each line becomes one record.
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            // The null parent makes the reader a root transform; the writers and tasks below take
            // it, or a task fed by it, as their parent.
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            // The record is named Customer, which is the name the process task's command uses in
            // %[Customer.Code].
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            return reader;
        }

        /// <summary>A fixed width writer of out.txt whose Code column is 4 characters that may not be cut, so a longer
        /// code fails its record.</summary>
        private static TransformDefinition AddFixedWidthWriter(JobDefinition job, TransformDefinition reader, string folder)
        {
            // The writer's top record is looked up by field name below, so it has to carry the
            // Code and Name fields that the reader defines.
            TransformDefinition writer = AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eFixedLengthWriter, folder, "out.txt");
            // With the header off, out.txt holds only data lines, which the reject test compares
            // line by line.
            writer.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT, bool.FalseString);
            TransformRecordField code = writer.TopRecordDefinition.FieldByName("Code");
            // Code is 4 characters wide and may not be truncated: "C001" fits exactly, while
            // "C00002" has 6 characters and fails its record instead of being cut to "C000".
            code.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH, "4");
            code.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE, bool.FalseString);
            // Name starts right after the 4-character code, so the record C001,Acme is written as
            // the line "C001Acme".
            writer.TopRecordDefinition.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS, "5");
            return writer;
        }

        /// <summary>The audit entries the job's run queued.</summary>
        private string[] AuditEntries(string jobId)
            => Directory.GetFiles(Path.Combine(_fixture.Root, "msmq", "private$", "pelrobexlogqueue")).Select(File.ReadAllText)
                .Where(entry => entry.Contains("\"ProcessId\":\"" + jobId + "\"")).ToArray();

        [Fact]
        public void RecordThatFailsIsRejectedAndTheOthersAreWritten()
        {
            string folder = Folder("reject");
            // With reject as the job's error action, a record that fails is dropped and the
            // remaining records still go on to the writer.
            var job = new JobDefinition { JobId = "REJECTJOB", ErrorAction = eTransformErrorAction.eTransformErrorActionRejectRecord };
            // Only the middle record fails, because its 6-character code is wider than the
            // writer's 4-character column.
            TransformDefinition reader = AddCustomerReader(job, folder, "C001,Acme", "C00002,Bad", "C003,Brick");
            AddFixedWidthWriter(job, reader, folder);

            var (exitCode, output) = _fixture.Run(job);

            // The engine's output is passed as the message, so a failed run shows what the engine
            // printed.
            Assert.True(exitCode == 0, output);
            // TrimEnd strips any trailing padding on the fixed width lines; only the two valid
            // records are expected, in their input order.
            Assert.Equal(new[] { "C001Acme", "C003Brick" }, File.ReadAllLines(Path.Combine(folder, "out.txt")).Select(line => line.TrimEnd()));
            // The rejected record must leave an audit entry for this run whose result code names
            // the fixed width writer's exception; entries are matched on the job id in ProcessId.
            Assert.Contains(AuditEntries(job.JobId), entry => entry.Contains("\"ResultCode\":\"FixedWidthWriterException\""));
        }

        [Fact]
        public void RecordThatFailsAbortsTheJob()
        {
            string folder = Folder("abort");
            // No job-level error action is set here; the abort comes from the writer's own audit
            // definition.
            var job = new JobDefinition { JobId = "ABORTJOB" };
            TransformDefinition reader = AddCustomerReader(job, folder, "C001,Acme", "C00002,Bad");
            // Abort on the writer's audit definition makes the bad record stop the whole job
            // rather than being rejected.
            AddFixedWidthWriter(job, reader, folder).AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionAbort;

            var (exitCode, output) = _fixture.Run(job);

            // An aborted job is expected to end with exit code 10, where the passing runs end with
            // 0.
            Assert.Equal(10, exitCode);
            // out.txt must not exist even though the first record, C001, was valid; if it does
            // exist, the engine's output is shown.
            Assert.False(File.Exists(Path.Combine(folder, "out.txt")), output);
        }

        [Fact]
        public void FailedTransformStopsOnlyItsBranchWhenTheJobContinues()
        {
            string folder = Folder("continue");
            // Continue as the transform fail action keeps the job running when one transform
            // fails, so only that transform's branch stops.
            var job = new JobDefinition { JobId = "CONTJOB", TransformFailAction = eTransformFailure.eTransformFailureContinue };
            TransformDefinition reader = AddCustomerReader(job, folder, "C001,Acme", "C00002,Bad");
            AddFixedWidthWriter(job, reader, folder).AuditDefinition.ErrorAction = eTransformErrorAction.eTransformErrorActionAbort;
            // A second, plain CSV writer on the same reader forms its own branch, which has no
            // width limit to fail on.
            AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "all.csv");

            var (exitCode, output) = _fixture.Run(job);

            // The job still ends with exit code 0 although the fixed width branch aborted.
            Assert.True(exitCode == 0, output);
            Assert.False(File.Exists(Path.Combine(folder, "out.txt")));
            // all.csv gets both records, including the 6-character code the fixed width writer
            // refused, with every value quoted.
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C00002\",\"Bad\"" }, File.ReadAllLines(Path.Combine(folder, "all.csv")));
        }

        [Fact]
        public void FileTaskMovesTheFile()
        {
            string source = Folder("filetask-in"), destination = Folder("filetask-out");
            File.WriteAllText(Path.Combine(source, "data.txt"), "moved");
            var job = new JobDefinition { JobId = "FILETASK" };
            // A file system task with no parent transform; its options choose the move operation,
            // the source folder and filter, and the destination.
            TransformDefinition task = job.CreateTransform(null, "FILETASK1", TransformTypes.eTaskFileSystem, 0);
            // The task type is stored as the enum's numeric value, written as text.
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT, ((int)eNonDataFileSystemTask.eFileTaskMoveFile).ToString());
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT, source);
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT, "*.txt");
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT, destination);

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            // The move is checked from both sides: the file is gone from the source and its
            // content is unchanged in the destination.
            Assert.False(File.Exists(Path.Combine(source, "data.txt")));
            Assert.Equal("moved", File.ReadAllText(Path.Combine(destination, "data.txt")));
        }

        [Fact]
        public void FileTaskMovesTheFileOfARelativeFolderUnderTheNameOfTheRenameFilter()
        {
            string source = Folder("filerename-in"), destination = Folder("filerename-out");
            File.WriteAllText(Path.Combine(source, "data.txt"), "renamed");
            var job = new JobDefinition { JobId = "FILERENAME" };
            TransformDefinition task = job.CreateTransform(null, "FILERENAME1", TransformTypes.eTaskFileSystem, 0);
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT, ((int)eNonDataFileSystemTask.eFileTaskMoveFile).ToString());
            // The source folder is given relative to the working folder, the fixture's root.
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT, "filerename-in");
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT, "*.txt");
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT, destination);
            // The destination filter puts "-done" between the file name token and the extension
            // token, so data.txt arrives as data-done.txt.
            task.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT,
                GlobalResources.TASK_FILESYS_FILENAME_REPLACEMENT + "-done" + GlobalResources.TASK_FILESYS_FILEEXT_REPLACEMENT);

            // The current directory is shared by the whole process, so it is saved here and
            // restored in the finally block, even if the run throws.
            string workingFolder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(_fixture.Root);
            (int ExitCode, string Output) run;
            try
            {
                run = _fixture.Run(job);
            }
            finally
            {
                Directory.SetCurrentDirectory(workingFolder);
            }

            Assert.True(run.ExitCode == 0, run.Output);
            Assert.Equal("renamed", File.ReadAllText(Path.Combine(destination, "data-done.txt")));
        }

        [Fact]
        public void ScriptTaskChangesTheRecordsTheWriterWrites()
        {
            string folder = Folder("scripttask");
            var job = new JobDefinition { JobId = "SCRIPTTASK" };
            TransformDefinition reader = AddCustomerReader(job, folder, "C001,Acme", "C002,Brick");
            // The script task takes the reader as its parent and is itself the writer's parent, so
            // every record passes through the script before it is written.
            TransformDefinition script = job.CreateTransform(reader, "SCRIPTTASK1", TransformTypes.eTaskScript, 0);
            // The script loops over the records through TranSelect and stores each Name
            // upper-cased before the writer receives it.
            script.Options.SetPropertyList(ScriptTaskSetup.VBSCRIPT_SCRIPT_OPT, new[]
            {
                "Do While TranSelect.Read()",
                "  TranSelect.Item.SetFieldValue \"Name\", UCase(TranSelect.Item.GetFieldValues(\"Name\"))",
                "Loop",
                // The last line is the script's result.
                "True"
            }.ToList(), true);
            AddFileTransform(job, script, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            // Codes are unchanged and names are upper-cased: Acme becomes ACME and Brick becomes
            // BRICK.
            Assert.Equal(new[] { "\"C001\",\"ACME\"", "\"C002\",\"BRICK\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }

        [Fact]
        public void ProcessTaskRunsACommandPerRecord()
        {
            string folder = Folder("processtask");
            var job = new JobDefinition { JobId = "PROCTASK" };
            TransformDefinition reader = AddCustomerReader(job, folder, "C001,Acme", "C002,Brick");
            TransformDefinition process = job.CreateTransform(reader, "PROCTASK1", TransformTypes.eTaskExecute, 0);
            // %[Customer.Code] is filled from each record, so the command runs as touch C001 and
            // then as touch C002.
            process.Options.SetProperty(ProcessTaskSetup.TASK_PROCESS_COMMAND_OPT, "/usr/bin/touch %[Customer.Code]");
            // The working directory puts touch's relative file names into the test folder, which
            // is where the assert looks for them.
            process.Options.SetProperty(ProcessTaskSetup.TASK_PROCESS_WORKING_DIR_OPT, folder);

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            Assert.True(File.Exists(Path.Combine(folder, "C001")) && File.Exists(Path.Combine(folder, "C002")), output);
        }
    }
}
