using System;
using System.Threading.Tasks;

namespace Pelrobex.Utils.AsyncUtils
{
    /// <summary>
    /// Runs asynchronous work from synchronous code and blocks until it completes.
    /// </summary>
    public static class AsyncHelpers
    {
        /// <summary>
        /// The work runs on the thread pool, so a caller's synchronization context (WebForms, WinForms)
        /// cannot deadlock it; its exception is rethrown unwrapped.
        /// </summary>
        public static void RunSync(Func<Task> task)
        {
            Task.Run(task).GetAwaiter().GetResult();
        }

        public static T RunSync<T>(Func<Task<T>> task)
        {
            return Task.Run(task).GetAwaiter().GetResult();
        }
    }
}
