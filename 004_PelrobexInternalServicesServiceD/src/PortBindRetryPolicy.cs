/*
 * Describes how often and how long to retry a port bind: MaxAttempts counts all attempts including
 * the first, so 1 means no retries.
 */
using System;
using Microsoft.AspNetCore.Connections;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    public sealed class PortBindRetryPolicy
    {
        private const int DEFAULT_MAX_ATTEMPTS = 15;        
        private static readonly TimeSpan DEFAULT_DELAY = TimeSpan.FromSeconds(2);

        public static PortBindRetryPolicy Default { get; } = new PortBindRetryPolicy(DEFAULT_MAX_ATTEMPTS, DEFAULT_DELAY);

        public PortBindRetryPolicy(int maxAttempts, TimeSpan delay)
        {
            if (maxAttempts < 1)
                throw new ArgumentOutOfRangeException(nameof(maxAttempts));
            if (delay < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(delay));

            MaxAttempts = maxAttempts;
            Delay = delay;
        }

        public int MaxAttempts { get; }

        public TimeSpan Delay { get; }
    }

    /// <summary>
    /// Reported to callers before each wait, with Attempt being the number of the attempt that just
    /// failed.
    /// </summary>
    public sealed record PortBindRetryAttempt(
        int Port,
        int Attempt,
        int MaxAttempts,
        TimeSpan Delay);
}
