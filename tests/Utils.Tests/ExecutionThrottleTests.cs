/*
 * Checks that the throttle paces callers that arrive together. Three tasks are released by one
 * gate at the same moment and each records the clock time at which RegisterAction lets it pass.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils;
using Xunit;

namespace Utils.Tests
{
    // The web service throttle paces requests so that they go out one at a time, its TTL apart.
    public class ExecutionThrottleTests
    {
        [Fact]
        public void CallersArrivingTogetherAreSpacedByTheTtl()
        {
            using var throttle = new ExecutionThrottle(1, 300);
            // Every task waits on this gate, so all three reach RegisterAction together and any
            // spread in their times comes from the throttle.
            using var start = new ManualResetEventSlim(false);
            var clock = Stopwatch.StartNew();
            Task<long>[] callers = Enumerable.Range(0, 3).Select(_ => Task.Run(() =>
            {
                start.Wait();
                throttle.RegisterAction();
                return clock.ElapsedMilliseconds;
            })).ToArray();
            start.Set();
            // WhenAll keeps task order, not pass order, so sorting puts the first pass at index 0
            // and the last at index 2.
            long[] passed = Task.WhenAll(callers).Result.OrderBy(t => t).ToArray();
            // With passes held 300 ms apart they land near 0, 300 and 600 ms; at least 500 leaves
            // room for timer slack.
            Assert.True(passed[2] - passed[0] >= 500, string.Join(", ", passed));
        }
    }
}
