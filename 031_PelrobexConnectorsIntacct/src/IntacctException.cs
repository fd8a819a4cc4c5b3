/*
 * Exception the connector throws to wrap failures in a formatted message. It is marked
 * serializable, and the protected constructor restores it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Intacct
{
    [Serializable]
    public class IntacctException : Exception
    {
        public IntacctException(string message)
            : base(message)
        {
        }

        public IntacctException(string message, Exception inner)
            : base(message, inner)
        {
        }

        // This constructor is needed for serialization.
        protected IntacctException(SerializationInfo info,
            StreamingContext context) : base(info, context)
        { }
    }
}
