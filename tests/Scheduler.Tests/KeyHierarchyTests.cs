// The service refuses to start while the secrets key hierarchy is locked: here an active key whose key encryption key
// (a certificate) is not on this machine.
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Scheduler;
using Pelrobex.Utils.Secrets.Keys;
using Xunit;

namespace Scheduler.Tests
{
    [Collection(nameof(SchedulerFixture))]
    public sealed class KeyHierarchyTests
    {
        private readonly SchedulerFixture _fixture;

        public KeyHierarchyTests(SchedulerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task ServiceDoesNotStartWhileTheKeyHierarchyIsLocked()
        {
            // One active key row for the tenant with scope '*', whose KEKLOCATOR names a
            // certificate this machine does not hold, so the hierarchy stays locked.
            _fixture.Execute("INSERT INTO SECRETKEYS (TENANTID, SCOPE, GENERATION, WRAPPEDDEK, KEKLOCATOR, ALGORITHM, STATE, CREATEDUTC) " +
                             "VALUES (@tenant, '*', 1, 0x01, 'cert:0000000000000000000000000000000000000000', 'AES-256-GCM', @active, @now)",
                ("@tenant", SchedulerFixture.TenantId), ("@active", (int)SecretKeyState.Active), ("@now", DateTime.UtcNow));
            try
            {
                // A service object of its own, started directly rather than through the fixture's
                // Program.Main thread, so its start-up exception reaches the test.
                var service = new PelrobexScheduler();
                Exception error = await Record.ExceptionAsync(() => service.StartAsync(CancellationToken.None));
                // If StartAsync returns without error, the service is stopped before the assertion
                // fails, so it does not keep running in the test process.
                if (error == null)
                    await service.StopAsync(CancellationToken.None);

                Assert.IsType<KeyHierarchyLockedException>(error);
            }
            finally
            {
                // Deletes every SECRETKEYS row, not only this tenant's, so later tests of the
                // collection start without a locked hierarchy.
                _fixture.Execute("DELETE FROM SECRETKEYS");
            }
        }
    }
}
