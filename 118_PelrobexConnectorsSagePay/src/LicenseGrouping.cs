/*
 * Supplies the fixed license group name "PaymentGateways" through IConnectorLicenseGroup.
 */
using Pelrobex.Connectors;

namespace Pelrobex.Connectors.SagePay
{
    public class LicenseGrouping : IConnectorLicenseGroup
    {
        #region IConnectorLicenseGroup Members

        public string LicenseGroup
        {
            get { return "PaymentGateways"; }
        }

        #endregion
    }
}
