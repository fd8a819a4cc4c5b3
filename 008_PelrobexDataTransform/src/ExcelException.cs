/*
 * Serializable exception that carries a message and optional inner exception; it also lists
 * ISerializable, and the protected constructor lets serialization recreate it.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class ExcelException : Exception, ISerializable
    {
        public ExcelException(string message) : base(message) { }

        public ExcelException(string message, Exception inner)
            : base(message, inner)
        { }

        protected ExcelException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }
    }
}
