/*
 * Checks that TextTraceWriter, named HttpListener and given a temporary DebugPath, appends exactly
 * one line to HttpListener.log in that folder. The line must carry a timestamp and thread prefix.
 * After disposal, no listener of that name may remain in the global Trace.Listeners collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Moq;
using Pelrobex.Log;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Xunit;

namespace Log.Tests
{
    /// <summary>
    /// The file log that the HTTP listener keeps through TextTraceWriter, under DebugPath.
    /// </summary>
    public class TextTraceWriterTests : IDisposable
    {
        private readonly string _debugPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "log-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_debugPath, true);
        }

        [Fact]
        public void EntryIsAppendedToTheNamedLogFileWithTimeAndThreadPrefix()
        {
            var configuration = Mock.Of<IConfigurationProvider>(c => c.DebugPath == _debugPath);
            var services = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), configuration);
            // The writer is disposed before the file is read and before Trace.Listeners is
            // checked, so both assertions see the state after disposal.
            using (var writer = new TextTraceWriter("HttpListener", services))
            {
                writer.WriteLine("job-1", "tfm-1", "request received");
            }

            string line = File.ReadAllLines(Path.Combine(_debugPath, "HttpListener.log")).Single();
            // The time part ends with a colon and seven fractional digits rather than a dot. The
            // thread id, process id, transform id and text follow, each joined by " - ".
            Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}:\d{7} - \d+ - job-1 - tfm-1 - request received$", line);
            Assert.DoesNotContain(Trace.Listeners.Cast<TraceListener>(), l => l.Name == "HttpListener");
        }
    }
}
