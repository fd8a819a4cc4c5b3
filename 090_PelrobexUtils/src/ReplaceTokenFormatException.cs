using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// A %n token names a value that was not supplied.
    /// </summary>
    [Serializable]
    public class ReplaceTokenFormatException : FormatException
    {
        public ReplaceTokenFormatException(string message)
            : base(message)
        {
        }

        protected ReplaceTokenFormatException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
