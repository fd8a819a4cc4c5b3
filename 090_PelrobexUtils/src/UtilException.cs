using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// A failure inside one of the utility helpers (conversion, files, Chilkat calls).
    /// </summary>
    [Serializable]
    public class UtilException : Exception
    {
        public UtilException(string message)
            : base(message)
        {
        }

        public UtilException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected UtilException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
