using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Pelrobex.Connectors45.Sage200
{

    /// <summary>
    /// We need to find and preload the Sage.Common assembly. This is required as, by default, 
    /// Sage includes the core Sage assemblies in the GAC (so normal referencing isn't required). However, 
    /// Tax Transfer connector needs to interrogate the Sage core assemblies - 
    /// as Tax Transfer is in a different app pool, the assemblies won't be in the GAC
    /// 
    /// https://answers.sage.com/t5/4-3-0/Referencing-the-sage-assemblies-directly/td-p/37386
    /// </summary>
    internal class AssemblyFinder
    {
        /// <summary>
        /// Look for registry path
        /// </summary>
        private const string REG_PATH = @"Software\Sage\MMS";

        /// <summary>
        /// Registry value holding the Sage client install location
        /// </summary>
        private const string REGKEY_VALUE = "ClientInstallLocation";

        /// <summary>
        /// Look for the Sage.Common.dll - this is what we need to pre-load for Sage to find the core assemblies
        /// </summary>
        private const string DEFAULT_ASSEMBLY = "Sage.Common.dll";

        /// <summary>
        /// Call Sage.Common.Utilities.AssemblyResolver to tell it to preload all of the core assemblies
        /// </summary>
        private const string ASSEMBLY_RESOLVER = "Sage.Common.Utilities.AssemblyResolver";

        /// <summary>
        /// Call this method on the Sage.Common.Utilities.AssemblyResolver class
        /// </summary>
        private const string RESOLVER_METHOD = "GetResolver";

        /// <summary>
        /// Attempts to pre-load the Sage assemblies (which would usually be implicit in the GAC) to ensure 
        /// they don't cause a link exception in Tax Transfer
        /// </summary>
        public static void FindCore200()
        {

            string reg = string.Empty;

            // Check registry for sage
            RegistryKey hkcu = Registry.CurrentUser;
            // Only the current user's hive is read, so the path is found only when the process
            // runs as a user whose profile holds the Sage client settings.
            RegistryKey sageKey = hkcu.OpenSubKey(REG_PATH);
            if (sageKey != null)
            {
                object val = sageKey.GetValue(REGKEY_VALUE);
                // A value that is not a string becomes null here, and the check below treats it as
                // missing rather than throwing.
                if (val != null) reg = val as string;
            }

            // If no install location is found, nothing is loaded and the method returns quietly.
            if (!string.IsNullOrEmpty(reg))
            {
                string sageCommon = Path.Combine(reg, DEFAULT_ASSEMBLY);
                // The library is loaded only when the file is present in the install folder.
                if (File.Exists(sageCommon))
                {

                    // Call Sage.Common.Utilities.AssemblyResolver.GetResolver        
                    Assembly common = Assembly.LoadFrom(sageCommon);

                    /*
                     Late bind the Sage.Common.Utilities.AssemblyResolver.GetResolver - this tells Sage to resolve the assemblies 
                     from the local path.
                    */
                    Type type = common.GetType(ASSEMBLY_RESOLVER);
                    // GetType returns null if the resolver class is not in this assembly.
                    MethodInfo method = type.GetMethod(RESOLVER_METHOD);
                    // GetResolver is invoked with a null target, so it has to be static and take
                    // no parameters; any other signature makes Invoke throw.
                    method.Invoke(null,null);
                }
            }

        }

    }
}
