/* Class to locate the Sage.Common.dll which exists in the Sage 200 installation directory.
 * The Assembly is required for the connector to be able to access Sage 200 databases/SDO etc.
 * The registry value to look at is:
 * HKEY_LOCAL_MACHINE\SOFTWARE\Sage\MMS - ClientInstallLocation
 * update for 2015
 * added tracing for error checking on AppDomain Assembly Resolver
 * */

using Microsoft.Win32;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;

namespace Pelrobex.Connectors.Sage200
{

    /// <summary>
    /// Points the Sage assembly resolver at the Sage 200 client folder read from HKEY_LOCAL_MACHINE
    /// and traces each step. It also holds its own resolve handler, which looks first among already
    /// loaded assemblies and then in _probingPaths.
    /// </summary>
    internal class AssemblyFinder2015
    {
        const string REG_PATH = @"Software\Sage\MMS";
        const string REGKEY_VALUE = "ClientInstallLocation";
        const string DEFAULT_ASSEMBLY = @"Sage.Common.dll";
        const string ASSEMBLY_RESOLVER = "Sage.Common.Utilities.AssemblyResolver";
        const string RESOLVER_METHOD = "GetResolver";
        /// <summary>
        /// Looked up with IgnoreCase below, so a public instance property spelled ProbingPaths also
        /// matches.
        /// </summary>
        const string PROBING_PATHS_PROPERTY = "probingPaths";
        private static StringCollection _probingPaths = new StringCollection();
        private static bool _hasHooked = false;

        public static void FindCore200()
        {
            string dllFolder = string.Empty;
            RegistryKey rk;

            // Reads the machine hive. If the key or value is missing, or the value is not a
            // string, dllFolder stays empty and nothing is loaded.
            rk = Registry.LocalMachine.OpenSubKey(REG_PATH);

            TraceWriter.WriteTrace("FindCore200 - Install Registry key located - " + (rk != null).ToString());

            if (rk != null)
            {
                object regValue = rk.GetValue(REGKEY_VALUE);

                if (regValue != null)
                {
                    dllFolder = regValue as string;
                }

                TraceWriter.WriteTrace("FindCore200 - Sage200 Install Path - " + dllFolder);
            }

            if (!string.IsNullOrEmpty(dllFolder))
            {
                string pathToLoad = Path.Combine(dllFolder, DEFAULT_ASSEMBLY);
                if (File.Exists(pathToLoad))
                {                    
                    TraceWriter.WriteTrace("FindCore200 - Found - "+DEFAULT_ASSEMBLY);
                                                          
                    // Loads Sage.Common.dll from the install folder and calls its static
                    // parameterless GetResolver. If the type or method is not found, the chained
                    // call fails with NullReferenceException. An exception thrown inside
                    // GetResolver arrives wrapped in TargetInvocationException.
                    object resolver = Assembly.LoadFrom(pathToLoad).GetType(ASSEMBLY_RESOLVER).GetMethod(RESOLVER_METHOD).Invoke(null,null);

                    TraceWriter.WriteTrace("FindCore200 - "+RESOLVER_METHOD+" - Invoked");

                    PropertyInfo probingPathsPropInfo = resolver.GetType().GetProperty(PROBING_PATHS_PROPERTY,
                                                                     BindingFlags.Public |
                                                                     BindingFlags.Instance |
                                                                     BindingFlags.IgnoreCase);

                    // The cast requires the property to hold a StringCollection; if it holds null,
                    // no path is registered.
                    StringCollection probingPaths = (StringCollection)probingPathsPropInfo.GetValue(resolver);

                    if (probingPaths != null)
                    {
                        // Trailing backslashes are trimmed on both sides of the comparison. A
                        // stored folder ending in a backslash therefore matches the same folder
                        // without one, and the folder is not added twice.
                        dllFolder = dllFolder.TrimEnd(new char[] { '\\' });
                        bool alreadyAdded = false;
                        foreach (string s in probingPaths)
                        {
                            if (s.TrimEnd(new char[] { '\\' }) == dllFolder)
                            {
                                TraceWriter.WriteTrace("FindCore200 - probingPaths Path Already Added - "+dllFolder);
                                alreadyAdded = true;
                                break;
                            }
                        }
                        if (!alreadyAdded)
                        {
                            // Appends the folder to the resolver's own collection, so that
                            // resolver's later probing includes the Sage install folder.
                            probingPaths.Add(dllFolder);
                            TraceWriter.WriteTrace("FindCore200 - probingPaths Adding Probe Path - " + dllFolder);
                        }
                    }
                }
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Parses the requested display name. The handler returns the first match among loaded
            // assemblies, then the first hit across _probingPaths in order. It returns null
            // otherwise, leaving the runtime to report the load failure.
            var assemblyName = new AssemblyName(args.Name);
            Log("AssemblyResolver: Attempting Custom Resolve of " + assemblyName);

            Assembly assembly = GetLoadedAssembly(assemblyName);
            if (assembly == null)
            {
                foreach (string path in _probingPaths)
                {
                    assembly = LocateAndLoadAssembly(assemblyName, path);
                    if (assembly != null) break;
                }
            }

            if (assembly == null)
            {
                Log("AssemblyResolver: Failed to find " + assemblyName + " with custom resolver.");
            }

            return assembly;
        }

        private static Assembly GetLoadedAssembly(AssemblyName assemblyName)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Log("AssemblyResolver: Iterating over loaded assemblies. Qty = " + assemblies.Length);
            foreach (Assembly assembly in assemblies)
            {
                // Full names must be equal, including version, culture and public key token, so a
                // loaded copy with another version is not returned.
                if (assemblyName.FullName == assembly.FullName)
                {
                    Log("AssemblyResolver: Found " + assemblyName + " in " + assembly.FullName);
                    return assembly;
                }
            }
            return null;
        }

        private static bool IsAssemblyLoaded(AssemblyName assemblyName)
        {
            Assembly assembly = GetLoadedAssembly(assemblyName);
            return assembly != null;
        }

        private static Assembly LocateAndLoadAssembly(AssemblyName assemblyName, String path)
        {
            Assembly result = null;
            // Folders that do not exist are skipped without logging.
            if (Directory.Exists(path))
            {
                // Probes for the simple name plus .dll; the requested version is not compared
                // before loading.
                String fileName = Path.Combine(path, assemblyName.Name + ".dll");
                Log("AssemblyResolver: Probing for " + fileName);
                if (File.Exists(fileName))
                {
                    Log("AssemblyResolver: Found Assembly");
                    // These two load failures are logged and yield null, so the caller moves on to
                    // the next path; any other exception propagates out of the handler.
                    try
                    {
                        result = Assembly.LoadFrom(fileName);
                    }
                    catch (FileLoadException)
                    {
                        Log("AssemblyResolver: Failed to load assembly " + fileName);
                    }
                    catch (BadImageFormatException ex)
                    {
                        Log("AssemblyResolver: Unable to load assembly: " + ex.Message);
                    }
                }
            }

            return result;
        }

        //this is for writing info directly to tracewriterlog
        private static void Log(string value)
        {
            // Every message goes to the trace with the same FindCore200 prefix as the registration
            // steps.
            TraceWriter.WriteTrace("FindCore200 - Log - " + value);
        }
    }
}
