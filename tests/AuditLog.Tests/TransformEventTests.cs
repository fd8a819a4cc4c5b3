// Job LG3, live transform events: an event on 052's transform event queue is written to TRANSFORMEVENT, kept in the
// catch-up cache and sent to the clients that joined its integration; a client asking for what it missed gets the
// cached events of its integration after the sequence it names.
using System;
using System.Data.SqlClient;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.InternalServices.AuditLog.Services;
using Xunit;

namespace AuditLog.Tests
{
    [Collection(nameof(AuditLogFixture))]
    public sealed class TransformEventTests
    {
        private readonly AuditLogFixture _fixture;

        public TransformEventTests(AuditLogFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task QueuedEventIsStoredAndReachesTheIntegrationsClients()
        {
            var events = Channel.CreateUnbounded<TransformEventDto[]>();
            var catchUps = Channel.CreateUnbounded<long>();
            await using HubConnection connection = await _fixture.ConnectAsync("hubs/transformevent");
            connection.On<TransformEventDto[]>("ReceiveEvents", batch => events.Writer.TryWrite(batch));
            connection.On<long, long>("CatchUpComplete", (since, current) => catchUps.Writer.TryWrite(current));
            await connection.InvokeAsync("JoinIntegration", "TEJOB1");

            var queue = _fixture.Host.Services.GetRequiredService<ITransformEventQueue>();
            await queue.QueueAsync(new TransformEventWorkItem { IntegrationId = "TEJOB2", InstanceId = "4", TransformId = "T9", TransformType = 1, Timestamp = DateTime.UtcNow, TenantId = "1." });
            await queue.QueueAsync(new TransformEventWorkItem { IntegrationId = "TEJOB1", InstanceId = "5", TransformId = "T1", TransformType = 1, Timestamp = DateTime.UtcNow, Processed = 3, Inserted = 2, Errors = 1, TenantId = "1." });

            TransformEventDto live = Assert.Single(await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal(("TEJOB1", "5", 3, 2, 1), (live.IntegrationId, live.InstanceId, live.Processed, live.Inserted, live.Errors));
            using (SqlConnection db = _fixture.Open())
                Assert.Equal(3, (int)new SqlCommand("SELECT PROCESSED FROM TRANSFORMEVENT WHERE INTEGRATIONID = 'TEJOB1' AND TENANTID = 1", db).ExecuteScalar());

            await connection.InvokeAsync("RequestMissedEventsForIntegration", "TEJOB1", live.Sequence - 2);
            TransformEventDto missed = Assert.Single(await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal(live.Sequence, missed.Sequence);
            Assert.Equal(live.Sequence, await catchUps.Reader.ReadAsync());

            await connection.InvokeAsync("RequestMissedEventsForIntegration", "TEJOB1", live.Sequence);
            Assert.Equal(live.Sequence, await catchUps.Reader.ReadAsync());
            Assert.False(events.Reader.TryRead(out _));
        }
    }
}
