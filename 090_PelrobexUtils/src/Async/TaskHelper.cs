/*
 * Runs asynchronous work against a time limit in two ways. AwaitWithTimeout races a task against a
 * delay and reports the outcome through callbacks, without stopping the task. The
 * CancelAfterTimeout overloads start an operation with a new cancellation token, set that token to
 * cancel after the given time, and then await the operation. The limit therefore only takes effect
 * if the operation watches the token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Async
{
    public static class TaskHelper
    {
        /// <summary>
        /// On timeout, error() runs and the task is left running unobserved. For example, with
        /// timeoutMilliseconds 500 and a task needing 2 seconds, error() is called at about 500 ms
        /// and this method then completes.
        /// </summary>
        public static async Task AwaitWithTimeout( this Task task, Int32 timeoutMilliseconds, Action success, Action error )
        {
            Task Timeout = Task.Delay( timeoutMilliseconds );

            Task CompletedTask = await Task.WhenAny( task, Timeout );

            // If the task faulted or was canceled in time, awaiting it rethrows that outcome and
            // success() is not called.
            if ( CompletedTask == task )
            {
                await task;
                success();
            } else
            {
                error();
            }
        }

        #region Task Core

        /// <summary>
        /// The operation is called before CancelAfter, so its synchronous part runs before the
        /// timer starts. The returned task's outcome, including any cancellation exception the
        /// operation raises, passes straight to the caller through the await.
        /// </summary>
        public static async Task CancelAfterTimeout( Func<CancellationToken, Task> operation, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token );
            cts.CancelAfter( timeout );
            await op;
        }

        public static async Task CancelAfterTimeout<T>( Func<CancellationToken, T, Task> operation, T arg, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token, arg );
            cts.CancelAfter( timeout );
            await op;
        }

        public static async Task CancelAfterTimeout<T1, T2>( Func<CancellationToken, T1, T2, Task> operation, T1 arg1, T2 arg2, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token, arg1, arg2 );
            cts.CancelAfter( timeout );
            await op;
        }

        #endregion

        #region Task<T> Core

        /// <summary>
        /// Follows the same sequence as the Task overloads and returns the operation's result when
        /// it finishes.
        /// </summary>
        public static async Task<T> CancelAfterTimeout<T>( Func<CancellationToken, Task<T>> operation, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token );
            cts.CancelAfter( timeout );
            return await op;
        }

        public static async Task<T> CancelAfterTimeout<T, T1>( Func<CancellationToken, T1, Task<T>> operation, T1 arg, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token, arg );
            cts.CancelAfter( timeout );
            return await op;
        }

        public static async Task<T> CancelAfterTimeout<T, T1, T2>( Func<CancellationToken, T1, T2, Task<T>> operation, T1 arg1, T2 arg2, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token, arg1, arg2 );
            cts.CancelAfter( timeout );
            return await op;
        }

        public static async Task<T> CancelAfterTimeout<T, T1, T2, T3>( Func<CancellationToken, T1, T2, T3, Task<T>> operation, T1 arg1, T2 arg2, T3 arg3, TimeSpan timeout )
        {
            var cts = new CancellationTokenSource();
            var op = operation( cts.Token, arg1, arg2, arg3 );
            cts.CancelAfter( timeout );
            return await op;
        }

        #endregion
    }
}
