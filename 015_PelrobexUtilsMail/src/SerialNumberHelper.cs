using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Mail;

internal class SerialNumberHelper
{
    /// <summary>
    /// Returns an empty string instead of throwing when licence information cannot be read.
    /// </summary>
    public static string SerialNumber(ConfigurationServices configurationServices)
    {
        if (LicensingInfoProvider.TryLicenseInfo(configurationServices, out RegistrationInfo registrationInfo))
        {
            return registrationInfo.SerialNumber;
        }

        return string.Empty;
    }
}
