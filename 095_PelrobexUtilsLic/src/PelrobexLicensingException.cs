using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// Raised when a licence cannot be created, activated, loaded or validated.
    /// </summary>
    [Serializable]
    public class PelrobexLicensingException : Exception
    {
        public PelrobexLicensingException(string message) : base(message)
        {
        }

        public PelrobexLicensingException(string message, Exception inner) : base(message, inner)
        {
        }

        protected PelrobexLicensingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
