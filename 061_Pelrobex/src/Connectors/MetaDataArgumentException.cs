/*
 * Exception raised by MetaDataDocument when a required attribute is missing from a node of the
 * meta data XML.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    public class MetaDataArgumentException : Exception
    {
        public MetaDataArgumentException(string message) : base(message)
        {
        }

        public MetaDataArgumentException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the exception be rebuilt when it is deserialized.
        /// </summary>
        protected MetaDataArgumentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
