// Live transform events: a job run by the engine (105's Main) signals its start, each transform's end with
// its counts and its end on the transform event queue, which 052 reads: each event is written to TRANSFORMEVENT, kept in
// the catch-up cache and sent to the clients that joined its integration; a client asking for what it missed gets the
// cached events of its integration after the sequence it names.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;
using ITransformEventQueue = Pelrobex.Data.Transform.ITransformEventQueue;
using TransformEventWorkItem = Pelrobex.Data.Transform.TransformEventWorkItem;

namespace AuditLog.Tests
{
    /// <summary>
    /// Drives the AuditLog host in AuditLogFixture from three sides. It runs the engine's entry
    /// point in this process, puts work items straight onto the ITransformEventQueue taken from the
    /// host's services, and subscribes through TransformEventClient. Results are checked as they
    /// reach a SignalR client on hubs/transformevent and as rows in TRANSFORMEVENT. Hub callbacks
    /// write into unbounded channels, so the test can await each batch with a 30-second limit; if a
    /// batch doesn't arrive in time, WaitAsync throws TimeoutException and the test fails. The
    /// tests share one fixture and one database, so each uses its own integration id.
    /// </summary>
    [Collection(nameof(AuditLogFixture))]
    public sealed class TransformEventTests
    {
        private readonly AuditLogFixture _fixture;

        public TransformEventTests(AuditLogFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task JobRunByTheEngineSendsItsEventsToTheHubAndTheTable()
        {
            var events = Channel.CreateUnbounded<TransformEventDto[]>();
            await using HubConnection connection = await _fixture.ConnectAsync("hubs/transformevent");
            // TryWrite on an unbounded channel doesn't block the hub's callback; each call
            // delivers one batch, which may hold several events.
            connection.On<TransformEventDto[]>("ReceiveEvents", batch => events.Writer.TryWrite(batch));
            // The client joins before the job runs, so it is already in the integration's group
            // when the events are sent.
            await connection.InvokeAsync("JoinIntegration", "EVENTJOB");

            string folder = Directory.CreateDirectory(Path.Combine(_fixture.WorkPath, "events")).FullName;
            // Two input lines, which is why the writer's TransformEnd reports 2 processed.
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brick" });
            var job = new JobDefinition { JobId = "EVENTJOB" };
            // The reader has no parent, and the writer is created as its child; each transform's
            // id is the job id followed by the number of transforms the job has at that moment.
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            TransformRecordField field = record.CreateField("Code");
            field.Type = IntManFieldTypeEnum.eString;
            // The Code field is read from position "1" of each CSV line.
            field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            TransformDefinition writer = AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");
            // The file name is the job id plus ".xml", the same name the JOBCONFIG column of the
            // JOBDETAIL row gives.
            job.SaveDocument(Path.Combine(_fixture.WorkPath, job.JobId + ".xml"));
            using (SqlConnection db = _fixture.Open())
                new SqlCommand("INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES ('EVENTJOB', 'EVENTJOB', 1, 'EVENTJOB.xml')", db).ExecuteNonQuery();

            // Console.Out is shared by the whole process, so the engine's output is captured here
            // and the old writer is put back in finally, even when the run throws.
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Invokes the IntManEng assembly's entry point with the job id as its only
                // argument; a non-zero exit code fails the test and shows the engine's captured
                // output.
                Assert.True(0 == (int)Assembly.Load("IntManEng").EntryPoint.Invoke(null, new object[] { new[] { "EVENTJOB" } }), output.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
            }

            var received = new List<TransformEventDto>();
            // Events can come split over several batches, so reading goes on until the last one
            // received is RunEnded.
            while (received.Count == 0 || received[^1].EventKind != TransformEventKind.RunEnded)
                received.AddRange(await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { TransformEventKind.RunStarted, TransformEventKind.TransformEnd, TransformEventKind.TransformEnd, TransformEventKind.RunEnded },
                received.ConvertAll(e => e.EventKind));
            // The two TransformEnd events come in the order reader, then writer.
            Assert.Equal((reader.TransformId, writer.TransformId), (received[1].TransformId, received[2].TransformId));
            Assert.Equal(2, received[2].Processed);
            // The record metrics name the one record definition, Customer.
            Assert.Equal("Customer", Assert.Single(received[2].RecordMetrics).RecordId);
            Assert.Equal(RunOutcome.Success, received[3].RunOutcome);
            using (SqlConnection db = _fixture.Open())
                Assert.Equal(4, (int)new SqlCommand("SELECT COUNT(*) FROM TRANSFORMEVENT WHERE INTEGRATIONID = 'EVENTJOB' AND TENANTID = 1", db).ExecuteScalar());
        }

        private static TransformDefinition AddFileTransform(JobDefinition job, TransformDefinition parent, TransformTypes type, int subType, string folder, string file)
        {
            // The parent is null for a root transform; the sub-type is the reader or writer kind
            // cast to int.
            TransformDefinition transform = job.CreateTransform(parent, job.JobId + job.Transforms.Count, type, subType);
            transform.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            transform.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, file);
            return transform;
        }

        [Fact]
        public async Task QueuedEventIsStoredAndReachesTheIntegrationsClients()
        {
            var events = Channel.CreateUnbounded<TransformEventDto[]>();
            // Carries the current sequence each CatchUpComplete reports.
            var catchUps = Channel.CreateUnbounded<long>();
            await using HubConnection connection = await _fixture.ConnectAsync("hubs/transformevent");
            connection.On<TransformEventDto[]>("ReceiveEvents", batch => events.Writer.TryWrite(batch));
            connection.On<long, long>("CatchUpComplete", (since, current) => catchUps.Writer.TryWrite(current));
            await connection.InvokeAsync("JoinIntegration", "TEJOB1");

            var queue = _fixture.Host.Services.GetRequiredService<ITransformEventQueue>();
            // This event is for TEJOB2, which this client didn't join. If it reached the client,
            // the first batch read below would fail the single-event check or the integration
            // check.
            await queue.QueueAsync(new TransformEventWorkItem { IntegrationId = "TEJOB2", InstanceId = "4", TransformId = "T9", TransformType = 1, Timestamp = DateTime.UtcNow, TenantId = "1." });
            await queue.QueueAsync(new TransformEventWorkItem { IntegrationId = "TEJOB1", InstanceId = "5", TransformId = "T1", TransformType = 1, Timestamp = DateTime.UtcNow, Processed = 3, Inserted = 2, Errors = 1, TenantId = "1.",
                EventKind = Pelrobex.Data.Transform.TransformEventKind.RunEnded, RunOutcome = Pelrobex.Data.Transform.RunOutcome.Failed });

            TransformEventDto live = Assert.Single(await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal(("TEJOB1", "5", 3, 2, 1), (live.IntegrationId, live.InstanceId, live.Processed, live.Inserted, live.Errors));
            using (SqlConnection db = _fixture.Open())
                Assert.Equal(3, (int)new SqlCommand("SELECT PROCESSED FROM TRANSFORMEVENT WHERE INTEGRATIONID = 'TEJOB1' AND TENANTID = 1", db).ExecuteScalar());

            // The request asks for TEJOB1's cached events after a point two below the live event's
            // sequence. The live event is above that point, and TEJOB2's event, whichever sequence
            // it took, belongs to another integration, so the reply batch holds only the live
            // event.
            await connection.InvokeAsync("RequestMissedEventsForIntegration", "TEJOB1", live.Sequence - 2);
            TransformEventDto missed = Assert.Single(await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal((live.Sequence, TransformEventKind.RunEnded, RunOutcome.Failed), (missed.Sequence, missed.EventKind, missed.RunOutcome));
            // The catch-up reports the live event's sequence as current, as nothing later was
            // queued.
            Assert.Equal(live.Sequence, await catchUps.Reader.ReadAsync());

            // Asking from the live event's own sequence leaves nothing after it, yet completion is
            // still reported. The empty channel is checked only once that report has arrived.
            await connection.InvokeAsync("RequestMissedEventsForIntegration", "TEJOB1", live.Sequence);
            Assert.Equal(live.Sequence, await catchUps.Reader.ReadAsync());
            Assert.False(events.Reader.TryRead(out _));
        }

        [Fact]
        public async Task OneOfAnIntegrationsTwoSubscribersLeavingKeepsTheOthersEvents()
        {
            var events = Channel.CreateUnbounded<TransformEventDto[]>();
            await using var client = new TransformEventClient(new Connections(_fixture), new TransformEventSubscribers());
            // A null writer makes this subscriber drop its batches; it is the one that leaves.
            var leaving = new Subscriber("TEJOB3", null);
            await client.SubscribeAsync(leaving);
            await client.SubscribeAsync(new Subscriber("TEJOB3", events.Writer));
            // Two subscribers share TEJOB3, so removing one must keep the other receiving.
            await client.UnsubscribeAsync(leaving);

            await _fixture.Host.Services.GetRequiredService<ITransformEventQueue>().QueueAsync(new TransformEventWorkItem
                { IntegrationId = "TEJOB3", InstanceId = "6", TransformId = "T1", TransformType = 1, Timestamp = DateTime.UtcNow, TenantId = "1." });

            Assert.Equal("TEJOB3", Assert.Single(await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(30))).IntegrationId);
        }

        private sealed class Subscriber(string integrationId, ChannelWriter<TransformEventDto[]> events) : ITransformEventSubscriber
        {
            public string IntegrationId => integrationId;
            /// <summary>
            /// The null-conditional call lets a subscriber without a channel ignore batches.
            /// </summary>
            public void OnEventsReceived(TransformEventDto[] batch) => events?.TryWrite(batch);
            public void OnCatchUpComplete(long fromSequence, long currentSequence) { }
        }

        private sealed class Connections(AuditLogFixture fixture) : ITransformEventHubConnectionFactory
        {
            /// <summary>
            /// Each call builds a new, unstarted connection whose HTTP goes to the fixture's
            /// TestServer.
            /// </summary>
            public HubConnection Create() => fixture.Connection("hubs/transformevent");
        }
    }
}
