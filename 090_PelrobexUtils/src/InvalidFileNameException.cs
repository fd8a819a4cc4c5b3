using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// A file name that the file system will not accept.
    /// </summary>
    [Serializable]
    public class InvalidFileNameException : Exception
    {
        public InvalidFileNameException(string message)
            : base(message)
        {
        }

        public InvalidFileNameException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected InvalidFileNameException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
