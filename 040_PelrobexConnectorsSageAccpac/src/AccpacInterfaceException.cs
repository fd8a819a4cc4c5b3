/*
 * Exception raised by the ACCPAC connector, with constructors for a message, a message plus inner
 * exception, and serialization.
 */
using System;
using Pelrobex.Resources;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.SageAccpac
{
    [Serializable]
    public class AccpacInterfaceException : Exception
    {
        public AccpacInterfaceException(string message)
            : base(message)
        {
        }

        public AccpacInterfaceException(string message, Exception inner) : base(message, inner) { }
        protected AccpacInterfaceException(
    SerializationInfo info,
    StreamingContext context) : base(info, context) { }
    }
}
