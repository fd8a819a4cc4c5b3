/*
 * Bounds async work in time in two ways. AwaitWithTimeout races an already started task against a
 * delay and reports the outcome through callbacks. The CancelAfterTimeout overloads instead start
 * the operation with a fresh cancellation token, arm that token to cancel after the timeout and
 * then await the operation. A timeout there only stops work if the operation observes its token.
 * The overloads differ only in how many arguments they forward and whether they return a result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.AsyncUtils
{
    public static class TaskHelper
    {
        /// <summary>
        /// Waits for whichever finishes first: the task or a delay of timeoutMilliseconds. The task
        /// itself keeps running after a timeout, and its exceptions are not observed here.
        /// </summary>
        public static async Task AwaitWithTimeout(this Task task, int timeoutMilliseconds, Action success, Action error)
        {
            // Reference equality with the original task tells completion from timeout; a faulted
            // or cancelled task is rethrown by the await, and success() is not called.
            if (await Task.WhenAny(task, Task.Delay(timeoutMilliseconds)) == task)
            {
                await task;
                success();
            }
            else
            {
                // Runs only when the delay wins; a timeoutMilliseconds of -1 makes Task.Delay wait
                // indefinitely, so error() is then never called.
                error();
            }
        }

        /// <summary>
        /// If the operation ignores the token, it runs to completion, and its result or exception
        /// reaches the caller unchanged.
        /// </summary>
        public static async Task CancelAfterTimeout(Func<CancellationToken, Task> operation, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token);
            // The timer is armed only after operation returns its task, so any synchronous work
            // done before that first return is not counted against the timeout.
            cts.CancelAfter(timeout);
            await task;
        }

        public static async Task CancelAfterTimeout<T>(Func<CancellationToken, T, Task> operation, T arg, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token, arg);
            cts.CancelAfter(timeout);
            await task;
        }

        public static async Task CancelAfterTimeout<T1, T2>(Func<CancellationToken, T1, T2, Task> operation, T1 arg1, T2 arg2, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token, arg1, arg2);
            cts.CancelAfter(timeout);
            await task;
        }

        /// <summary>
        /// On timeout the caller gets whatever the operation's task throws when cancelled, not a
        /// default value.
        /// </summary>
        public static async Task<T> CancelAfterTimeout<T>(Func<CancellationToken, Task<T>> operation, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token);
            cts.CancelAfter(timeout);
            return await task;
        }

        public static async Task<T> CancelAfterTimeout<T, T1>(Func<CancellationToken, T1, Task<T>> operation, T1 arg, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token, arg);
            cts.CancelAfter(timeout);
            return await task;
        }

        public static async Task<T> CancelAfterTimeout<T, T1, T2>(Func<CancellationToken, T1, T2, Task<T>> operation, T1 arg1, T2 arg2, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token, arg1, arg2);
            cts.CancelAfter(timeout);
            return await task;
        }

        public static async Task<T> CancelAfterTimeout<T, T1, T2, T3>(Func<CancellationToken, T1, T2, T3, Task<T>> operation, T1 arg1, T2 arg2, T3 arg3, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            var task = operation(cts.Token, arg1, arg2, arg3);
            cts.CancelAfter(timeout);
            return await task;
        }
    }
}
