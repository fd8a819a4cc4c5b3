/*
 * An exception that can record the job id and transform hash behind a failed transform, and keeps
 * both through runtime serialization. The serialization constructor reads the two values under the
 * same keys that GetObjectData writes them with. Renaming a key on only one side would lose that
 * value on a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.DataService.Model
{
    [Serializable]
    public class TransformProcessException : Exception, ISerializable
    {
        private const string SERIALIZE_JOBID_KEY = "serializejobid";
        private const string SERIALIZE_TFM_HASH_KEY = "serializetfmhash";
        /// <summary>
        /// The message-only and message-with-inner constructors leave JobId and TransformHashCode
        /// null.
        /// </summary>
        public TransformProcessException(string message)
            : base(message)
        {
        }

        public TransformProcessException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public TransformProcessException(string jobId, string transformHashCode, string message)
            : base(message)
        {
            JobId = jobId;
            TransformHashCode = transformHashCode;
        }

        public TransformProcessException(string jobId, string transformHashCode, string message, Exception inner)
            : base(message, inner)
        {
            JobId = jobId;
            TransformHashCode = transformHashCode;
        }

        protected TransformProcessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            JobId = info.GetString(SERIALIZE_JOBID_KEY);
            TransformHashCode = info.GetString(SERIALIZE_TFM_HASH_KEY);
        }
        public string JobId { get; }
        public string TransformHashCode { get; }

        /// <summary>
        /// The base call writes Exception's own fields first, and then the two extra values are
        /// added under their keys.
        /// </summary>
        void ISerializable.GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_TFM_HASH_KEY, TransformHashCode);
            info.AddValue(SERIALIZE_JOBID_KEY, JobId);
        }
    }
}
