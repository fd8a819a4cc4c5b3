/*
 * Internal serializable exception with message, message-plus-inner-exception and serialization
 * constructors. The constructors only pass their arguments on to Exception and add no state.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ListenerNotInitialisedException : Exception
    {
        public ListenerNotInitialisedException(string message) : base(message)
        {
        }

        public ListenerNotInitialisedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ListenerNotInitialisedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
