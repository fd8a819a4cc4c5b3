/*
 * Reads one named value from the product's key under Wow6432Node in the 64-bit view of
 * HKEY_LOCAL_MACHINE and returns it as text.
 */
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;

namespace Pelrobex.Utils.Windows.Implementation
{
    public class RegistryKeyProvider
    {
        public static String GetRegistryKey(string regKey)
        {
            var subKey2 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            try
            {
                var pelrobexKeyPath = $@"Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}";

                subKey2 = subKey2.OpenSubKey(pelrobexKeyPath);
                // A missing key makes OpenSubKey return null, so this throws and is rewrapped
                // below; a missing value gives an empty string.
                return Convert.ToString(subKey2.GetValue(regKey));

            }
            catch (Exception ex)
            {
                throw new MissingConfigSettingException(regKey, ex);
            }
        }

    }
}
