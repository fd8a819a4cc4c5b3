/*
 * Error type returned by AccpacInterface's wrappers, carrying session or library error text.
 * Sharing the namespace GenerateAccpacError checks, it passes through that method unchanged.
 */
using System;

namespace Pelrobex.Connectors45.Sage300
{
    [Serializable]
    public class AccpacInterfaceException : Exception
    {
        public AccpacInterfaceException(string message)
            : base(message)
        {
        }

        public AccpacInterfaceException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected AccpacInterfaceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
