// A FILEEVENTS row naming a stored file system (FILESYSTEMS row): the service's file-watch container opens it through
// 008's FileSystemFactory, whose stored configuration is decrypted with the server key, which stops at RAKy.dll.
using System;
using System.IO;
using System.Threading;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Resources;
using Xunit;

namespace Scheduler.Tests
{
    [Collection(nameof(SchedulerFixture))]
    public sealed class FileSystemEventTests
    {
        private readonly SchedulerFixture _fixture;

        public FileSystemEventTests(SchedulerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void WatchOnAStoredFileSystemStopsAtTheServerKey()
        {
            // The watch W2 below names this row through FILESYSTEMID, so its path is opened on
            // this stored file system, and the stored CONFIG text has to be decrypted with the
            // server key.
            _fixture.Execute("INSERT INTO FILESYSTEMS (ID, TENANTID, DESCRIPTION, TYPE, CONFIG) VALUES ('FS1', @tenant, 'drive', @type, 'stored')",
                ("@tenant", SchedulerFixture.TenantId), ("@type", (int)FileSystemType.OneDrive));
            _fixture.Execute("INSERT INTO FILEEVENTS (WATCHID, TENANTID, WATCHDESC, PATH, FILTER, JOBID, WATCHTYPE, FILESYSTEMID) VALUES ('W2', @tenant, 'drive', '/inbox', '*.trg', 'FILEJOB', @created, 'FS1')",
                ("@tenant", SchedulerFixture.TenantId), ("@created", (short)WatcherChangeTypes.Created));
            try
            {
                // Only the first call in the collection starts the service; later calls leave the
                // running one, which then finds this watch.
                _fixture.StartService();
                string errlog = Path.Combine(_fixture.Root, "Debug", GlobalResources.ERRLOG_LOG_FILE);
                string text = "";
                // Rereads the error log in the Debug folder every 500 ms for up to 30 seconds
                // until it mentions RAKy; a log that does not exist yet counts as empty text.
                for (DateTime end = DateTime.Now.AddSeconds(30); !text.Contains("RAKy") && DateTime.Now < end; Thread.Sleep(500))
                    text = File.Exists(errlog) ? File.ReadAllText(errlog) : "";

                Assert.Contains("RAKy", text);
            }
            finally
            {
                // The rows are removed even when the assertion fails, so the shared service does
                // not keep opening this watch in later tests; the watch goes before the file
                // system it names.
                _fixture.Execute("DELETE FROM FILEEVENTS WHERE WATCHID = 'W2'");
                _fixture.Execute("DELETE FROM FILESYSTEMS WHERE ID = 'FS1'");
            }
        }
    }
}
