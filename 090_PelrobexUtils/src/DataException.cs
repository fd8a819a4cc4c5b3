using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// The product database cannot be used: no session factory, a failed factory build, or a database at the wrong version.
    /// </summary>
    [Serializable]
    public class DataException : Exception
    {
        public DataException(string message)
            : base(message)
        {
        }

        public DataException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected DataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
