using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Data {
    /// <summary>
    /// Abstraction over the startup connect/migrate retry policy, so tests can run the loop instantly without sleeping for tens of seconds. Production implementation is <see cref="StartupRetry"/>.
    /// </summary>
    public interface IStartupRetry {
        /// <summary>
        /// Execute the supplied action with the configured startup-retry schedule. Retries until the action succeeds or a non-retryable exception is raised, in which case the original exception is propagated to the caller.
        /// </summary>
        /// <param name="action">Action that opens the managed database connection and runs the migration check.</param>
        /// <param name="onRetry">Function to invoke between actions to log the expected pause.</param>
        /// <param name="cancellationToken">Cancellation token; when cancelled the retry loop stops even if <c>action</c> keeps throwing.</param>
        /// <returns>A task that completes once <c>action</c> returns normally or the retry loop bails on a non-retryable exception.</returns>
        System.Threading.Tasks.Task ExecuteAsync(System.Action action, System.Action<System.Exception, int, int> onRetry, System.Threading.CancellationToken cancellationToken);
    }
}
