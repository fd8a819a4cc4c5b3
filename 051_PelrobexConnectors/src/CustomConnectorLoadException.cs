/*
 * A serializable exception whose constructors hand a message, an inner exception or serialization
 * data straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    public class CustomConnectorLoadException : Exception
    {
        public CustomConnectorLoadException(string message) : base(message) { }

        public CustomConnectorLoadException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization uses this constructor to rebuild the exception from stored data.
        /// </summary>
        protected CustomConnectorLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
