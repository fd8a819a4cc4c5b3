/*
 * Supplies SignalR's automatic reconnect delays: 0, 2, 5 and 10 seconds for the first four
 * attempts, then 30 seconds for each later attempt, without end.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client;

public partial class InfiniteRetryPolicy
{
    static InfiniteRetryPolicy()
    {
        INITIAL_DELAYS = new[] { TimeSpan.Zero, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10) };
        STEADY_STATE_DELAY = TimeSpan.FromSeconds(30);
    }

    /// <summary>
    /// Never returns null, so the connection keeps trying to reconnect.
    /// </summary>
    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        // For example, PreviousRetryCount 3 gives INITIAL_DELAYS[3], 10 seconds; a count of 4 or
        // more gives 30 seconds.
        return retryContext.PreviousRetryCount < INITIAL_DELAYS.Length
            ? INITIAL_DELAYS[retryContext.PreviousRetryCount]
            : STEADY_STATE_DELAY;
    }
}
