/*
 * Checks the local-disk file system wrappers against the real temp folder. A watcher made from
 * LocalDisk.FileSystem must report only created files that match its filter, and the stream writer
 * factory must append by default and overwrite when passed false. Each test works on its own
 * GUID-named temp path and deletes it in a finally block, so a failed assertion leaves nothing
 * behind.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using Pelrobex.Utils.FileSystem.Windows;
using Xunit;

namespace FileSystem.Tests
{
    public class LocalFileSystemTests
    {
        [Fact]
        public void WatcherOfLocalFileSystemReportsCreatedFileMatchingFilter()
        {
            IFileSystem fileSystem = LocalDisk.FileSystem;
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            fileSystem.Directory.CreateDirectory(folder);
            var created = new BlockingCollection<string>();

            try
            {
                using (IFileSystemWatcher watcher = fileSystem.FileSystemWatcher.New(folder, "*.txt"))
                {
                    Assert.IsType<WindowsFileSystemWatcher>(watcher);
                    watcher.Created += (sender, e) => created.Add(e.Name);
                    watcher.EnableRaisingEvents = true;

                    // The .log file is written first, before the matching file, and must raise no
                    // Created event because the filter is "*.txt".
                    fileSystem.File.WriteAllText(Path.Combine(folder, "skipped.log"), "x");
                    fileSystem.File.WriteAllText(Path.Combine(folder, "order.txt"), "hello");

                    Assert.True(created.TryTake(out string name, TimeSpan.FromSeconds(10)));
                    Assert.Equal("order.txt", name);
                    // A half-second wait for a second event must come back empty, which shows that
                    // skipped.log was filtered out rather than reported late.
                    Assert.False(created.TryTake(out _, TimeSpan.FromMilliseconds(500)));
                }
            }
            finally
            {
                fileSystem.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void StreamWriterAppendsUnlessToldNotToAndStreamReaderReadsBack()
        {
            var fileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");

            try
            {
                // Passing false creates or truncates the file, while the one-argument overload
                // below appends, so "a" followed by "b" reads back as "ab".
                using (TextWriter writer = fileSystem.StreamWriter.CreateStreamWriter(file, false)) writer.Write("a");
                using (TextWriter writer = fileSystem.StreamWriter.CreateStreamWriter(file)) writer.Write("b");
                using (TextReader reader = fileSystem.StreamReader.CreateStreamReader(file)) Assert.Equal("ab", reader.ReadToEnd());

                // False again truncates, so only "c" remains.
                using (TextWriter writer = fileSystem.StreamWriter.CreateStreamWriter(file, false)) writer.Write("c");
                using (TextReader reader = fileSystem.StreamReader.CreateStreamReader(file)) Assert.Equal("c", reader.ReadToEnd());
            }
            finally
            {
                fileSystem.File.Delete(file);
            }
        }
    }
}
