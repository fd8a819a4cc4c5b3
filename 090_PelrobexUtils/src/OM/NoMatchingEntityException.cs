using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// No stored entity has the identifier that was asked for.
    /// </summary>
    [Serializable]
    public class NoMatchingEntityException : Exception
    {
        public NoMatchingEntityException(string message)
            : base(message)
        {
        }

        public NoMatchingEntityException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected NoMatchingEntityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
