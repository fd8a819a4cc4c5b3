using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.OM
{
    /// <summary>
    /// Thrown when no stored entity has the identifier asked for.
    /// </summary>
    [Serializable]
    public class NoMatchingEntityException : Exception
    {
        public NoMatchingEntityException(string message)
            : base(message)
        { }

        public NoMatchingEntityException(string message, Exception inner)
            : base(message, inner)
        { }

        protected NoMatchingEntityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
