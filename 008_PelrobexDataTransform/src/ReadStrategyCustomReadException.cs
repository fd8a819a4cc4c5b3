/*
 * Exception raised on the custom-reader read path when a system cannot be looked up or its reader
 * cannot be created, so ReadStrategyCustomReader can catch these apart from other failures.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ReadStrategyCustomReadException : Exception
    {
        public ReadStrategyCustomReadException(string message)
            : base(message)
        {
        }

        public ReadStrategyCustomReadException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ReadStrategyCustomReadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
