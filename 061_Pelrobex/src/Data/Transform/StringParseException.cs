/*
 * Exception type for string parsing failures, holding a message and optional inner exception, with
 * serialization support.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable()]
    public class StringParseException : Exception
    {
        public StringParseException(string message) : base(message) { }
        public StringParseException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Rebuilds the base exception state when deserializing.
        /// </summary>
        protected StringParseException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
