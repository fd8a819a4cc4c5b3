using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// A quoted field or token was opened and never closed.
    /// </summary>
    [Serializable]
    public class UnterminatedQuoteException : Exception
    {
        public UnterminatedQuoteException(string message)
            : base(message)
        {
        }

        public UnterminatedQuoteException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected UnterminatedQuoteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
