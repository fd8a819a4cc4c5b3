/* Class to locate the Sage.Common.dll which exists in the Sage 200 installation directory.
 * The Assembly is required for the connector to be able to access Sage 200 databases/SDO etc.
 * The registry value to look at is:
 * HKEY_CURRENT_USER\SOFTWARE\Sage\MMS - ClientInstallLocation
 * */

using System;
using Microsoft.Win32;
using System.IO;
using System.Reflection;

namespace Pelrobex.Connectors.Sage200
{

    /// <summary>
    /// Finds the Sage client install folder through HKCU and starts Sage's own assembly resolver
    /// from Sage.Common.dll there. Nothing happens if the key, the value or the file is missing.
    /// </summary>
    internal class AssemblyFinder
    {
        const string REG_PATH = @"Software\Sage\MMS";
        const string REGKEY_VALUE = "ClientInstallLocation";
        const string DEFAULT_ASSEMBLY = @"Sage.Common.dll";
        const string ASSEMBLY_RESOLVER = "Sage.Common.Utilities.AssemblyResolver";
        const string RESOLVER_METHOD = "GetResolver";

        public static void FindCore200()
        {
            string dllFolder = string.Empty;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG_PATH);                        
            if (rk != null)
            {
                object regValue = rk.GetValue(REGKEY_VALUE);

                if (regValue != null)
                {
                    // The "as" cast yields null for non-string registry values, and the
                    // IsNullOrEmpty check below then skips loading.
                    dllFolder = regValue as string;
                }
            }

            if (!string.IsNullOrEmpty(dllFolder))
            {
                string pathToLoad = Path.Combine(dllFolder, DEFAULT_ASSEMBLY);
                if (File.Exists(pathToLoad))
                {
                    // Reflection is used so the connector has no compile-time tie to this
                    // install's Sage.Common. GetType returns null if the resolver type is absent,
                    // and the next line would then throw.
                    Type resolverType = Assembly.LoadFrom(pathToLoad).GetType(ASSEMBLY_RESOLVER);
                    MethodInfo resolverMethod = resolverType.GetMethod(RESOLVER_METHOD);
                    resolverMethod.Invoke(null, null);
                }
            }
        }
    }
}
