using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// A save would duplicate a key that must be unique.
    /// </summary>
    [Serializable]
    public class UniquenessViolationException : Exception
    {
        public UniquenessViolationException(string message)
            : base(message)
        {
        }

        public UniquenessViolationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected UniquenessViolationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
