namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    /// Procides a group name for bootstrapping our connector
    /// </summary>
    public class LicenseGrouping : IConnectorLicenseGroup
    {
        #region Members
        /// <summary>
        /// Gets the licensing group for everything inside our connector
        /// </summary>
        public string LicenseGroup { get { return "PaymentGateways"; } }
        #endregion
    }
}
