using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    /// <summary>
    /// A one-shot gate: the first call to MarkReady, MarkFailed or a cancellation decides the
    /// outcome, and later calls are ignored.
    /// </summary>
    public class ReadinessGate : IReadinessGate
    {
        private readonly TaskCompletionSource<bool> _ready = new(TaskCreationOptions.RunContinuationsAsynchronously);
        private Exception _failure;

        public async Task WaitUntilReadyAsync(CancellationToken cancellationToken)
        {
            // Cancellation cancels the shared task for all waiters, not just this one.
            using (cancellationToken.Register(() => _ready.TrySetCanceled(cancellationToken)))
            {
                await _ready.Task.ConfigureAwait(false);
            }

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
