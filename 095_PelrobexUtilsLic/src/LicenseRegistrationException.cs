/*
 * Exception type for licence registration failures, with message, message-plus-inner and
 * serialization constructors that pass straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Lic
{
    [Serializable]
    public class LicenseRegistrationException : Exception
    {
        public LicenseRegistrationException(string message) : base(message)
        {
        }

        public LicenseRegistrationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized.
        /// </summary>
        protected LicenseRegistrationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
