/*
 * Declares a serializable exception that carries a message and, optionally, the exception that
 * caused it.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class FileNameGenerationException : Exception
    {
        public FileNameGenerationException(string message) : base(message)
        {
        }

        public FileNameGenerationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Used by the runtime when rebuilding an instance from serialized data.
        /// </summary>
        protected FileNameGenerationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
