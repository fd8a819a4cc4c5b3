/*
 * Registers the constant key with Syncfusion's licence provider; ExcelConnector's static
 * constructor calls it.
 */
using Syncfusion.Licensing;

namespace Pelrobex.Connectors.Excel
{
    public static class SyncfusionLicence
    {
        private const string LICENCE_KEY =
            "YOUR_SYNCFUSION_LICENSE_KEY";

        public static void Register()
        {
            SyncfusionLicenseProvider.RegisterLicense(LICENCE_KEY);
        }
    }
}
