using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    /// <summary>
    /// Startup gate between services: one side marks ready or failed, and the other side waits on
    /// it.
    /// </summary>
    public interface IReadinessGate
    {
        /// <summary>
        /// Cancelling the token ends the wait with cancellation.
        /// </summary>
        Task WaitUntilReadyAsync(CancellationToken cancellationToken);
        void MarkReady();

        /// <summary>
        /// Signals that a dependency failed during startup; waiters observe a readiness exception
        /// instead of hanging until their deadline.
        /// </summary>
        void MarkFailed(Exception failure);
    }

}
