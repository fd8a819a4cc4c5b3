/*
 * Holds a one-time readiness signal shared between the startup check and any code that must wait
 * for the database: MarkReady, MarkFailed and MarkCancel each complete the same task, and waiters
 * learn the outcome from whether a failure was recorded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    public interface IDatabaseReadinessState
    {
        Task WaitUntilReadyAsync(CancellationToken cancellationToken);

        void MarkReady();

        void MarkFailed(Exception exception);

        void MarkCancel();
    }

    public sealed class DatabaseReadinessState : IDatabaseReadinessState
    {
        /// <summary>
        /// Continuations run asynchronously so the thread that completes the task does not run
        /// waiters' code inline; TrySetResult turns repeated marks into no-ops.
        /// </summary>
        private readonly TaskCompletionSource<bool> _readyTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private Exception _failure;

        public async Task WaitUntilReadyAsync(CancellationToken cancellationToken)
        {
            // Cancelling the token ends only this caller's wait; the shared task is left as is
            // for other waiters.
            var cancelTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (cancellationToken.Register(() => cancelTcs.TrySetCanceled()))
            {
                var completed = await Task.WhenAny(_readyTcs.Task, cancelTcs.Task).ConfigureAwait(false);
                // Awaiting the winner rethrows a cancellation if the token fired first; otherwise
                // it completes normally.
                await completed.ConfigureAwait(false);
                if (_failure != null)
                    throw new InvalidOperationException("Database readiness check failed.", _failure);
            }
        }

        public void MarkReady()
        {
            _readyTcs.TrySetResult(true);
        }
        
        public void MarkFailed(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException(nameof(ex));

            _failure = ex;
            _readyTcs.TrySetResult(true);
        }
        
        /// <summary>
        /// Cancelling records no failure, so current waiters resume as if the database were ready.
        /// </summary>
        public void MarkCancel()
        {
            _readyTcs.TrySetResult(true);
        }       
    }
}
