/*
 * Signals that a FileWatcher could not watch its configured directory. It carries the job id, a
 * formatted invalid-link message and the original ArgumentException. Message and GetBaseException
 * return those stored values, and fall back to the base exception when the string-only
 * constructors left them null. The three fields are written and read back under fixed keys so they
 * survive serialization.
 */
using Pelrobex.Resources;
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Scheduler
{
    public class InvalidFileWatchPathException : Exception, ISerializable
    {
        private const string SERIALIZE_ORIG_EXCEPT_KEY = "serializeorigexcept";
        private const string SERIALIZE_MESSAGE_KEY = "serializemessage";
        private const string SERIALIZE_JOBID_KEY = "serializejobid";

        private readonly string _jobId;
        private readonly string _message;
        private readonly ArgumentException _originalException;

        public InvalidFileWatchPathException(string message) : base(message)
        {
        }

        public InvalidFileWatchPathException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The base constructor gets no message and no inner exception; Message and
        /// GetBaseException supply them from these fields instead.
        /// </summary>
        public InvalidFileWatchPathException(ArgumentException ex, FileWatcherConfig watcherConfig)
        {
            _originalException = ex;
            _jobId = watcherConfig.JobId;
            _message = String.Format(GlobalResources.FileWatcher_Msg_LinkInvalid,
                                     watcherConfig.Path,
                                     watcherConfig.WatcherId);
        }

        /// <summary>
        /// Reads back the three values that GetObjectData writes under the same keys.
        /// </summary>
        protected InvalidFileWatchPathException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _originalException =
                (ArgumentException) info.GetValue(SERIALIZE_ORIG_EXCEPT_KEY, typeof(ArgumentException));
            _message = info.GetString(SERIALIZE_MESSAGE_KEY);
            _jobId = info.GetString(SERIALIZE_JOBID_KEY);
        }

        #region Overrides of Exception

        public override string Message
        {
            get { return _message ?? base.Message; }
        }

        public override Exception GetBaseException()
        {
            return _originalException ?? base.GetBaseException();
        }

        #endregion

        public string JobId
        {
            get { return _jobId; }
        }

        #region Implementation of ISerializable

        /// <summary>
        /// Because the class lists ISerializable again, calls through the interface reach this
        /// method, which adds the three fields after the base data.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_MESSAGE_KEY, _message);
            info.AddValue(SERIALIZE_ORIG_EXCEPT_KEY, _originalException);
            info.AddValue(SERIALIZE_JOBID_KEY, _jobId);
        }

        #endregion
    }
}
