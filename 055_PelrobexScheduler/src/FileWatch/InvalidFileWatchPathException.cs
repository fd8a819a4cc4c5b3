/*
 * Signals a file-watch path that cannot be used. The config constructor stores the job id, builds
 * its message from the watcher's path and id, and keeps the ArgumentException so that
 * GetBaseException returns it.
 */
using Pelrobex.Resources;

namespace Pelrobex.Scheduler.FileWatch
{
    using System;

    public class InvalidFileWatchPathException : Exception
    {
        private readonly string _jobId;
        private readonly string _message;
        private readonly ArgumentException _originalException;


        public InvalidFileWatchPathException(string message) : base(message)
        {
        }

        public InvalidFileWatchPathException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Nothing is passed to the base constructor here; Message and GetBaseException read the
        /// fields this constructor sets.
        /// </summary>
        public InvalidFileWatchPathException(ArgumentException ex, FileWatcherConfiguration watcherConfig)
        {
            _originalException = ex;
            _jobId = watcherConfig.JobId;
            _message = string.Format(GlobalResources.FileWatcher_Msg_LinkInvalid, watcherConfig.Path,
                watcherConfig.WatcherId);
        }

        /// <summary>
        /// Comes from _message, which only the config constructor sets; the other constructors
        /// fall back to the message they were given.
        /// </summary>
        public override string Message => _message ?? base.Message;

        public override Exception GetBaseException()
        {
            return _originalException ?? base.GetBaseException();
        }

        /// <summary>
        /// Null unless the config constructor was used.
        /// </summary>
        public string JobId => _jobId;
    }
}
