namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Licence details for display; the expiry date is held as text.
    /// </summary>
    public class LicenseInfoDto
    {
        /// <summary>
        /// The actual license key
        /// </summary>
        public string LicenseKey { get; set; }

        /// <summary>
        /// The license type description in the application
        /// </summary>
        public string LicenseType { get; set; }

        /// <summary>
        /// Expiry date
        /// </summary>
        public string ExpiryDateText { get; set; }

        /// <summary>
        /// Maximum number of integrations
        /// </summary>
        public int MaxIntegrations { get; set; }

        /// <summary>
        /// Current number of integrations
        /// </summary>
        public int CurrentIntegrations { get; set; }

        /// <summary>
        /// Tells whether the license has been activated so it can obtain a real license key
        /// </summary>
        public bool IsActivated { get; set; }
    }
}
