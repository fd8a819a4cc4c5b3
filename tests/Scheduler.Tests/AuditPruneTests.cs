// The daily housekeeping job of the timed scheduler prunes each tenant's audit rows past its retention.
using System;
using System.Reflection;
using System.Threading.Tasks;
using Pelrobex.Scheduler;
using Pelrobex.Utils.Messaging.RabbitMQ;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>
    /// All classes in this collection share one SchedulerFixture, with its database, folders and
    /// service; xUnit runs the tests of one collection one after another, so rows written here stay
    /// visible to the others.
    /// </summary>
    [Collection(nameof(SchedulerFixture))]
    public sealed class AuditPruneTests
    {
        private readonly SchedulerFixture _fixture;

        public AuditPruneTests(SchedulerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task AuditRowsOlderThanTheTenantsRetentionArePruned()
        {
            // With a 30-day retention, the rows inserted below fall one on each side of the
            // cutoff: the row 40 days old is pruned and the row 1 day old is kept.
            _fixture.Execute("UPDATE SCHEDOPTS SET AUDITRETAINDAYS = 30 WHERE TENANTID = @tenant", ("@tenant", SchedulerFixture.TenantId));
            foreach (int daysAgo in new[] { 40, 1 })
            {
                // Each pass stamps its rows now minus daysAgo, and the same tenant and stamp go
                // into both tables.
                var stamp = ("@stamp", (object)DateTime.Now.AddDays(-daysAgo));
                var tenant = ("@tenant", (object)SchedulerFixture.TenantId);
                _fixture.Execute("INSERT INTO AUDITLOG (TENANTID, INSTANCEID, LOGTYPE, PROCESSID, TIMESTAMP) VALUES (@tenant, 1, 6, 'PRUNE', @stamp)", tenant, stamp);
                _fixture.Execute("INSERT INTO TRANSFORMEVENT (TENANTID, INTEGRATIONID, TRANSFORMTYPE, TIMESTAMP) VALUES (@tenant, 'PRUNE', 1, @stamp)", tenant, stamp);
            }
            // The scheduler as the service makes it, with a process runner that starts nothing: the prune job is run at
            // once instead of at 00:05.
            var messageQueueFactory = new RabbitMqMessageQueueFactory(new RabbitMqConnection(() => RabbitMqSettings.FromConfiguration(new WindowsConfigurationProvider())));
            // The runner lambda ignores every job it is given, so nothing the scheduler launches
            // starts a process.
            var scheduler = new TimedScheduler(new SchedulerTenantActiveTimes(), messageQueueFactory, (job, services) => { }, new SchedulerTenantPause());
            scheduler.RunScheduler();

            // RunAsyncPruneJob is private, so it is found by reflection and its Task is awaited;
            // if the method is renamed, GetMethod returns null and this line throws.
            await (Task)typeof(TimedScheduler).GetMethod("RunAuditPruneJob", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scheduler, null);

            using var connection = _fixture.Open();
            foreach (string table in new[] { "AUDITLOG", "TRANSFORMEVENT" })
            {
                var count = new System.Data.SqlClient.SqlCommand($"SELECT COUNT(*) FROM {table} WHERE TIMESTAMP < @cutoff", connection);
                // The cutoff is taken after the inserts, so the 40-day row is below it and the
                // 1-day row above it.
                count.Parameters.AddWithValue("@cutoff", DateTime.Now.AddDays(-30));
                Assert.Equal(0, (int)count.ExecuteScalar());
                // Exactly one row must be left in each table after the prune, the one stamped a
                // day ago.
                Assert.Equal(1, (int)new System.Data.SqlClient.SqlCommand($"SELECT COUNT(*) FROM {table}", connection).ExecuteScalar());
            }
        }
    }
}
