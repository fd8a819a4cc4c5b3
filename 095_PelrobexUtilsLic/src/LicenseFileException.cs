using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// Raised when the licence file or the registration info file cannot be read, written or deleted.
    /// </summary>
    [Serializable]
    public class LicenseFileException : Exception
    {
        public LicenseFileException(string message) : base(message)
        {
        }

        public LicenseFileException(string message, Exception inner) : base(message, inner)
        {
        }

        protected LicenseFileException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
