/*
 * Runs the audit log path over queues kept under a per-test temporary folder. QueueSend writes an
 * entry for tenant 7 to the log queue, and LogQueueReceive drains it into an AUDITLOG insert on a
 * mocked IDurableDbConnection. Whether that insert succeeds decides whether the entry leaves the
 * queue, and a Connected reconnect event makes the receiver try a failed entry once more. The
 * sending and receiving sides use separate MessageSystem instances, which meet only through the
 * queue names and MSMQ_QUEUE_ROOT.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using Pelrobex.Log;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using Xunit;

namespace Log.Tests
{
    /// <summary>
    /// The audit log job: an entry written through QueueSend (as the engine and HTTP listener write
    /// it) is drained by LogQueueReceive (as 093's LogCommitterService runs it) from the MSMQ
    /// stand-in into the AUDITLOG insert. The database connection is a recording double, since the
    /// product database is not part of this test.
    /// </summary>
    public class LogQueueTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own queue folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string _queueRoot = Path.Combine(Path.GetTempPath(), "log-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LogQueueNameProvider _names = new LogQueueNameProvider();
        private readonly IMessageSystem _messageSystem = new MessageSystem();

        public LogQueueTests()
        {
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", _queueRoot);
        }

        public void Dispose()
        {
            if (Directory.Exists(_queueRoot))
                Directory.Delete(_queueRoot, true);
        }

        private void Send(ErrorEntry entry)
        {
            // The mocked tenant reports Id 7, and the receiver later writes that value as
            // @TENANTID.
            var tenant = Mock.Of<ITenantProvider>(t => t.GetTenant() == Mock.Of<ITenantInfo>(i => i.Id == 7));
            new QueueSend(_messageSystem, tenant, _names).WriteEntry(entry);
        }

        /// <summary>
        /// Starts a receiver whose insert callback records the command and signals, then waits up
        /// to 30 seconds for the first insert. The result is null if no insert came in time.
        /// </summary>
        private async Task<SqlCommand> RunReceiverUntilInsert(bool insertSucceeds)
        {
            SqlCommand insert = null;
            var inserted = new ManualResetEventSlim(false);
            var db = new Mock<IDurableDbConnection>();
            db.Setup(d => d.ExecuteNonQuery(It.IsAny<SqlCommand>()))
                .Callback<SqlCommand>(cmd => { insert = cmd; inserted.Set(); })
                .Returns(insertSucceeds);
            var receiver = new LogQueueReceive(new MessageSystem(), null, db.Object, _names);
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                var run = Task.Run(() => receiver.Run(cts.Token));
                // The blocking event wait runs on a pool thread, so the test's own thread stays
                // free while it waits.
                await Task.Run(() => inserted.Wait(TimeSpan.FromSeconds(30)));
                if (insertSucceeds)
                {
                    // On success the token is cancelled and Run is awaited before Dispose, so the
                    // receiver is never disposed while its loop is still running.
                    cts.Cancel();
                    await run;
                    receiver.Dispose();
                }
                // A failed insert leaves the receiver waiting for the database to reconnect.
            }
            return insert;
        }

        private Task<IMessage<ErrorEntry>> PeekLogQueue() =>
            _messageSystem.MessageQueueFactory.Create(_names.LogQueueName).Peek<ErrorEntry>(0);

        [Fact]
        public async Task QueuedEntryIsInsertedIntoTheAuditLogWithItsTenantAndLeavesTheQueue()
        {
            Send(new ErrorEntry { LogType = LogEntryType.JobComplete, ProcessId = "job-1", TransformId = "tfm-1", InstanceId = 42, ResultCode = "0", ErrorReason = "done", Source = "engine" });

            SqlCommand insert = await RunReceiverUntilInsert(true);

            Assert.NotNull(insert);
            Assert.Contains("[AUDITLOG]", insert.CommandText);
            Assert.Equal((int)LogEntryType.JobComplete, insert.Parameters["@LOGTYPE"].Value);
            Assert.Equal("job-1", insert.Parameters["@PROCESSID"].Value);
            Assert.Equal("tfm-1", insert.Parameters["@TFORMID"].Value);
            Assert.Equal(42L, insert.Parameters["@INSTANCEID"].Value);
            Assert.Equal("done", insert.Parameters["@RESULTREASON"].Value);
            Assert.Equal("engine", insert.Parameters["@SOURCE"].Value);
            // The receiver was given no tenant provider, so tenant 7 must have travelled with the
            // queued message.
            Assert.Equal(7, insert.Parameters["@TENANTID"].Value);
            // A null peek shows that the successful insert removed the entry from the log queue.
            Assert.Null(await PeekLogQueue());
            // The log view queue keeps its own copy for the log viewers.
            IMessage<ErrorEntry> viewCopy = await _messageSystem.MessageQueueFactory.Create(_names.LogViewQueueName).Peek<ErrorEntry>(0);
            Assert.Equal("done", viewCopy.Body.ErrorReason);
        }

        [Fact]
        public async Task EntryWhoseInsertFailsStaysOnTheQueue()
        {
            Send(new ErrorEntry { ProcessId = "job-2", ErrorReason = "kept" });

            SqlCommand insert = await RunReceiverUntilInsert(false);

            // The failed insert still built the full command, so its parameters can be checked.
            Assert.Equal("kept", insert.Parameters["@RESULTREASON"].Value);
            IMessage<ErrorEntry> kept = await PeekLogQueue();
            // After the failed insert, the same entry is still readable on the log queue.
            Assert.Equal("kept", kept.Body.ErrorReason);
        }

        [Fact]
        public async Task AfterAReconnectAFailingInsertWaitsForTheNextOne()
        {
            Send(new ErrorEntry { ProcessId = "job-3", ErrorReason = "retried" });
            int inserts = 0;
            var db = new Mock<IDurableDbConnection>();
            db.Setup(d => d.ExecuteNonQuery(It.IsAny<SqlCommand>())).Callback(() => Interlocked.Increment(ref inserts)).Returns(false);
            // DebugPath names the per-test folder, created here, so this receiver's configuration
            // points at an existing directory that Dispose later removes.
            var configuration = Mock.Of<IConfigurationProvider>(c => c.DebugPath == Directory.CreateDirectory(_queueRoot).FullName);
            var services = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), configuration);
            var receiver = new LogQueueReceive(new MessageSystem(), services, db.Object, _names);
            _ = Task.Run(() => receiver.Run(CancellationToken.None));
            // The first insert fails, and the receiver then waits instead of retrying the entry
            // straight away.
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref inserts) == 1, TimeSpan.FromSeconds(30)));

            // Raising the reconnect event with Connected should cause one more attempt on the
            // pending entry.
            db.Raise(d => d.DbReconnectEvent += null, null, new DurableDbReconnectEventArgs(DurableDbReconnectEventEnum.Connected));
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref inserts) >= 2, TimeSpan.FromSeconds(30)));
            // The one-second pause leaves room for any further attempt. The count must still be 2,
            // which shows a failed retry waits for the next reconnect rather than looping.
            await Task.Delay(1000);

            Assert.Equal(2, Volatile.Read(ref inserts));
        }
    }
}
