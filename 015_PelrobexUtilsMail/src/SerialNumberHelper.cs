/*
 * Gets the licence serial number by late binding to a licensing provider type loaded by name. It
 * returns an empty string when the type is missing or reports no licence.
 */
using System;
using System.Reflection;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Mail;

internal class SerialNumberHelper
{
    // Pelrobex.Utils.Lic references this assembly through Pelrobex.JobDefinition, so its provider is bound at run time.
    private const string LICENSING_INFO_PROVIDER = "Pelrobex.Utils.Lic.LicensingInfoProvider, Pelrobex.Utils.Lic";

    public static string SerialNumber(ConfigurationServices configurationServices)
    {
        var provider = Type.GetType(LICENSING_INFO_PROVIDER);
        var args = new object[] { configurationServices, null };
        try
        {
            // TryLicenseInfo is invoked as a static method with an out parameter. args[1] receives
            // the info object, whose SerialNumber property is read by reflection.
            if (provider != null && (bool)provider.GetMethod("TryLicenseInfo").Invoke(null, args))
            {
                return (string)args[1].GetType().GetProperty("SerialNumber").GetValue(args[1], null);
            }
        }
        catch (TargetInvocationException ex)
        {
            // Rethrows the provider's own exception instead of the reflection wrapper.
            throw ex.InnerException;
        }

        return string.Empty;
    }
}
