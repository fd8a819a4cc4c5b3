using Microsoft.AspNetCore.SignalR.Client;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Retry policy that provides faster reconnection in the initial phase and steady retry thereafter.
/// </summary>
public partial class InfiniteRetryPolicy : IRetryPolicy
{
    /// <summary>
    /// Delays used first for fast reconnection; later attempts use the steady-state delay.
    /// </summary>
    private static readonly TimeSpan[] INITIAL_DELAYS;

    private static readonly TimeSpan STEADY_STATE_DELAY;
}
