/*
 * Exception type for data conversion failures, carrying a message and optional inner exception,
 * with serialization support.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class DataConverterException : Exception, ISerializable
    {
        public DataConverterException(string message) : base(message) { }
        public DataConverterException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Deserialization constructor; the base Exception restores message and inner exception
        /// from the stored data.
        /// </summary>
        protected DataConverterException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
