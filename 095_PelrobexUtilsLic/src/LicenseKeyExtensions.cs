using System.Collections.Generic;
using System.Linq;
using SKM.V3;

namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// The product's checks on a licence key, beside those of the licence client.
    /// </summary>
    internal static class LicenseKeyExtensions
    {
        /// <summary>
        /// The named features of a key are the names of its data objects.
        /// </summary>
        public static IEnumerable<string> GetFeatures(this LicenseKey licenseKey)
        {
            return licenseKey.DataObjects.Select(dataObject => dataObject.Name);
        }

        /// <summary>
        /// Throws unless the licence server's signature on the key holds; true otherwise.
        /// </summary>
        public static bool CheckValid(this LicenseKey licenseKey)
        {
            if (!licenseKey.HasValidSignature)
            {
                throw new PelrobexLicensingException("The license key is not signed by the licensing server.");
            }
            return true;
        }

        public static void CheckExpired(this LicenseKey licenseKey)
        {
            if (!licenseKey.HasNotExpired().IsValid())
            {
                throw new PelrobexLicensingException(string.Format("The license expired on {0:d}.", licenseKey.Expires));
            }
        }
    }
}
