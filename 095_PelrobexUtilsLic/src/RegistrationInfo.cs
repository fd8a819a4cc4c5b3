/*
 * Holds an installation's registration details as plain settable properties. IManLic.Number takes
 * SerialNumber from it through LicensingInfoProvider.TryLicenseInfo, and returns an empty string
 * when no info can be read.
 */
namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// The registration details kept beside the licence key (LicensingInfoProvider's info file).
    /// </summary>
    public class RegistrationInfo
    {
        public string SerialNumber { get; set; }
        public string Company { get; set; }
        public string AddressOne { get; set; }
        public string AddressTwo { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public string PrimaryContact { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public bool RegisterMailList { get; set; }
    }
}
