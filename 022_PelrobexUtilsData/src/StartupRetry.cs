using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.Utils.Data {
    /// <summary>
    /// Production <see cref="IStartupRetry"/> implementation. Runs an initial retry schedule of
    /// 1s, 5s, 10s, 15s, and 1m, then continues retrying once per minute indefinitely (or until the
    /// supplied cancellation token is signalled). Any exception raised by the
    /// action is treated as transient and retried; cancellation honours the supplied token between
    /// delays and does not retry after the cooperation point.
    /// </summary>
    public sealed class StartupRetry : IStartupRetry {
        /// <summary>
        /// Five initial waits adding up to 91 seconds before the steady once-a-minute cadence
        /// begins.
        /// </summary>
        private static readonly int[] InitialDelaysSeconds = {
            1,
            5,
            10,
            15,
            60,
        };

        private const int SteadyStateDelaySeconds = 60;

        /// <summary>
        /// Execute the supplied action using the production retry-once-per-minute schedule.
        /// </summary>
        /// <param name="action">Action that opens the managed database connection and runs the migration check.</param>
        /// <param name="onRetry">Function to invoke between actions to log the expected pause.</param>
        /// <param name="cancellationToken">Cancellation token to abort retrying if the host stops first.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="action"/> is null.</exception>
        public async Task ExecuteAsync(Action action, Action<Exception, int, int> onRetry, CancellationToken cancellationToken = default) {
            // onRetry may be null and is then skipped; action may not.
            if (action == null) {
                throw new ArgumentNullException(nameof(action));
            }

            int attempt = 0;
            foreach (var delay in InitialDelaysSeconds) {
                // Each failure sleeps for this slot's delay, so the sixth attempt runs about 91
                // seconds after the first failure.
                if (TryAction(action, onRetry, ref attempt, delay, cancellationToken)) {
                    return;
                }
            }

            // Steady state: retry forever, a minute apart, until success or shutdown.
            while (!TryAction(action, onRetry, ref attempt, SteadyStateDelaySeconds, cancellationToken)) {
            }
        }

        /// <summary>
        /// Attempt the action once. Returns true to signal success (caller should stop retrying),
        /// false to signal a transient failure that should be retried after the delay.
        /// </summary>
        private static bool TryAction(Action action, Action<Exception, int, int> onRetry, ref int attempt, int delaySeconds,
            CancellationToken cancellationToken) {
            try {
                action();
                return true;
            } catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
                return true;
            } catch (IManDatabaseVersionException) {
                // A version or compatibility failure is rethrown at once, since retrying cannot
                // change the server.
                throw; // unsupported DB, never recoverable; fall through to startup fatal
            } catch (Exception ex) {
                // attempt counts failures from 1 and keeps rising across the initial and steady
                // phases.
                attempt++;
                onRetry?.Invoke(ex, attempt, delaySeconds);
                try {
                    // Blocks the calling thread for the delay; the method stays synchronous
                    // because attempt is passed by ref.
                    AsyncHelpers.RunSync(async () => {
                        await Task.Delay(TimeSpan.FromSeconds(delaySeconds), cancellationToken).ConfigureAwait(false);
                    });
                } catch (OperationCanceledException) {
                    // Returning true ends ExecuteAsync normally on shutdown, so callers cannot
                    // tell cancellation from success by the task alone.
                    return true; // shutdown during the wait; let caller exit gracefully
                }
                return false;
            }
        }
    }
}
