/*
 * Two internal exception types for failures to load a paging body and for too-many-requests
 * conditions. Each carries only a message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Marked serializable, with the standard protected constructor, so an instance can be restored
    /// from SerializationInfo.
    /// </summary>
    [Serializable]
    internal class PagingBodyLoadException : Exception
    {
        public PagingBodyLoadException(string message) : base(message)
        {
        }

        public PagingBodyLoadException(string message, Exception inner) : base(message, inner)
        {
        }

        protected PagingBodyLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries no retry delay or status code, only text and an optional inner exception.
    /// </summary>
    [Serializable]
    internal class TooManyRequestsException : Exception
    {
        public TooManyRequestsException(string message) : base(message)
        {
        }

        public TooManyRequestsException(string message, Exception inner) : base(message, inner)
        {
        }

        protected TooManyRequestsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
