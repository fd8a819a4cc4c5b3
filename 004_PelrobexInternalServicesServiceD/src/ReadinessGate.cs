using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    /// <summary>
    /// A one-shot gate: the first call to MarkReady or MarkFailed decides the outcome, and later
    /// calls are ignored. A cancelled token ends only its own caller's wait.
    /// </summary>
    public class ReadinessGate : IReadinessGate
    {
        private readonly TaskCompletionSource<bool> _ready = new(TaskCreationOptions.RunContinuationsAsynchronously);
        private Exception _failure;

        public async Task WaitUntilReadyAsync(CancellationToken cancellationToken)
        {
            // Cancellation ends only this caller's wait; the shared task is left for other waiters.
            await _ready.Task.WaitAsync(cancellationToken).ConfigureAwait(false);

            // Checked after the await, so a failure comes out as InvalidOperationException with
            // the original as its inner exception.
            if (_failure != null)
            {
                throw new InvalidOperationException(ConfigurationsRsrc.READINESS_GATE_FAILED, _failure);
            }
        }

        public void MarkReady()
        {
            _ready.TrySetResult(true);
        }

        public void MarkFailed(Exception failure)
        {
            // _failure is set before the task completes, so a woken waiter reads it.
            _failure = failure ?? throw new ArgumentNullException(nameof(failure));
            _ready.TrySetResult(true);
        }
    }
}
