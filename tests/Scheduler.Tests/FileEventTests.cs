// A file arriving in a watched folder (FILEEVENTS row) makes the service run the row's job through IntManEng.
using System.IO;
using Xunit;

namespace Scheduler.Tests
{
    [Collection(nameof(SchedulerFixture))]
    public sealed class FileEventTests
    {
        private readonly SchedulerFixture _fixture;

        public FileEventTests(SchedulerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void FileArrivingInTheWatchedFolderRunsTheJob()
        {
            string data = Directory.CreateDirectory(Path.Combine(_fixture.Root, "filejob")).FullName;
            string watched = Directory.CreateDirectory(Path.Combine(_fixture.Root, "inbox")).FullName;
            File.WriteAllLines(Path.Combine(data, "in.csv"), new[] { "F001", "F002" });
            _fixture.AddJob(_fixture.CopyJob("FILEJOB", data));
            _fixture.Execute("INSERT INTO FILEEVENTS (WATCHID, TENANTID, WATCHDESC, PATH, FILTER, JOBID, WATCHTYPE) VALUES ('W1', @tenant, 'inbox', @path, '*.trg', 'FILEJOB', @created)",
                ("@tenant", SchedulerFixture.TenantId), ("@path", watched), ("@created", (short)WatcherChangeTypes.Created));
            _fixture.StartService();

            // The watchers are loaded from the table every five seconds; until then a file raises nothing.
            string[] output = null;
            for (int attempt = 0; output == null && attempt < 6; attempt++)
            {
                File.WriteAllText(Path.Combine(watched, "go" + attempt + ".trg"), "go");
                output = SchedulerFixture.WaitForFile(Path.Combine(data, "out.csv"), 10);
            }

            Assert.Equal(new[] { "\"F001\"", "\"F002\"" }, output);
        }
    }
}
