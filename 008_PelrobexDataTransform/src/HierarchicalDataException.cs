/*
 * Exception for hierarchy loading errors. The loader throws it when an insert context is given
 * without an additional context value.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    class HierarchicalDataException : Exception
    {
        public HierarchicalDataException(string message) : base(message) {}
        public HierarchicalDataException(string message, Exception inner) : base(message, inner) { }
        protected HierarchicalDataException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
