/*
 * Defines an internal exception that carries only a message and can be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Db
{
    [Serializable]
    internal class DbReaderFieldNotFoundException : Exception
    {
        public DbReaderFieldNotFoundException(String message) : base(message)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data when it is deserialized.
        /// </summary>
        protected DbReaderFieldNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
