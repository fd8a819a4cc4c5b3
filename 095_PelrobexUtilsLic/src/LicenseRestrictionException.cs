/*
 * Exception type for licence restriction breaches; its constructors forward to Exception, and
 * CheckJobs in LicenseRestrictionUnlimited throws it when the job count exceeds the licensed
 * maximum.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Lic
{
    [Serializable]
    public class LicenseRestrictionException:Exception
    {
        #region Constructors

        public LicenseRestrictionException(string message) : base(message)
        {
        }

        public LicenseRestrictionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected LicenseRestrictionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

    }
}
