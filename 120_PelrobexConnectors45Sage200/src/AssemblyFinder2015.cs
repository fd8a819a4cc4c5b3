/*
 * Finds the installed Sage 200 client assemblies and hooks AppDomain.AssemblyResolve, so
 * assemblies the default loader cannot find are loaded from the matching probing directories.
 * FindCore200 reads the client install folder from the local machine registry and then asks Sage's
 * AssemblyResolver for its exported properties. For each existing probingPaths directory it loads
 * Sage.Common.dll and keeps that directory only if the install folder name ends with that
 * assembly's version. Kept directories go into a static collection, which the resolve handler
 * reads later. The handler first reuses an already loaded assembly with the same full name and
 * otherwise probes each kept directory in order.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using Microsoft.Win32;
using Sage.Common.Utilities;

namespace Pelrobex.Connectors45.Sage200
{
    internal class AssemblyFinder2015
    {
        private const string REG_PATH = @"Software\Sage\MMS";
        private const string REGKEY_VALUE = "ClientInstallLocation";
        private const string DEFAULT_ASSEMBLY = "Sage.Common.dll";
        private const string ASSEMBLY_RESOLVER = "Sage.Common.Utilities.AssemblyResolver";
        private const string RESOLVER_METHOD = "GetResolver";
        private const string PROBING_PATHS_PROPERTY = "probingPaths";
        /// <summary>
        /// Written by FindCore200 and read by the resolve handler. Add does not check for
        /// duplicates, so calling FindCore200 again can list the same directory twice.
        /// </summary>
        private static StringCollection _probingPaths = new StringCollection();
        /// <summary>
        /// Ensures the resolve handler is attached to the AppDomain only once, however often
        /// FindCore200 runs.
        /// </summary>
        private static bool _hasHooked;

        public static void FindCore200()
        {
            // Stays empty when the registry key or value is missing. No version then matches in
            // the check below, so no probing path is kept.
            var installDir = string.Empty;
            var localMachine = Registry.LocalMachine;
            var mMSSubKey = localMachine.OpenSubKey(REG_PATH);

            TraceWriter.WriteTrace("FindCore200 - Try Open Assembly Resolver");
            var assemblyResolver = AssemblyResolver.GetResolver();            
            TraceWriter.WriteTrace("FindCore200 - Success - Open Assembly Resolver");
            
            if (mMSSubKey?.GetValue(REGKEY_VALUE) != null)
            {               
                installDir = mMSSubKey.GetValue(REGKEY_VALUE).ToString();
                // A trailing backslash is added for consistency with the trace output. The version
                // comparison trims it off again.
                if(!installDir.EndsWith(@"\"))
                    installDir = installDir + @"\";
            }

            if (assemblyResolver?.ExportedProperties != null)
            {
                foreach (var property in (string[])assemblyResolver.ExportedProperties)
                {
                    // Every exported property value is cast to string, not only the probingPaths
                    // value.
                    string probingPath = (string)assemblyResolver.GetProperty(property);
                    if (property.Equals(PROBING_PATHS_PROPERTY) && Directory.Exists(probingPath))
                    {
                        // make sure this version of the assembly is being pointed to
                        var filePath = Path.Combine(probingPath, DEFAULT_ASSEMBLY);
                        TraceWriter.WriteTrace("FindCore200 - Try Load... " + filePath);
                        // LoadFile throws if Sage.Common.dll is absent from the directory. Nothing
                        // catches that here, so the exception leaves FindCore200.
                        var assembly = Assembly.LoadFile(filePath);
                        var fileioPerm = new FileIOPermission(FileIOPermissionAccess.Read, assembly.Location);
                        // Demand throws a SecurityException if read access to the loaded file's
                        // location is not granted.
                        fileioPerm.Demand();
                        var version = assembly.GetName().Version;
                        TraceWriter.WriteTrace("FindCore200 - Load Ok... " + filePath);
                        var installDirName = installDir.TrimEnd('\\');
                        // The folder name must end with the version as "major.minor" or as the
                        // digits of major, minor and build run together. For example, version
                        // 1.2.3 matches folders ending in "1.2" or "123".
                        if (installDirName.EndsWith(version.Major + @"." + version.Minor) || installDirName.EndsWith(version.Major.ToString() + version.Minor + version.Build))
                        {
                            TraceWriter.WriteTrace("FindCore200 - Detected... " + installDir);
                            _probingPaths.Add(probingPath);
                        }
                    }
                    else if (property.Equals(PROBING_PATHS_PROPERTY) && !Directory.Exists(probingPath))
                    {
                        TraceWriter.WriteTrace("FindCore200 - Directory does not exist - " + probingPath);
                    }
                }
            }
            else
            {
                TraceWriter.WriteTrace("FindCore200 - Assembly Resolver is NULL");
            }

            // Returns without hooking, so a later call that finds valid paths can still attach the
            // handler.
            if (_probingPaths.Count == 0)
            {
                TraceWriter.WriteTrace("FindCore200 - No valid probing paths found");
                return;
            }

            var domain = AppDomain.CurrentDomain;
            // This check comes after the path scan, so a repeat call still adds newly found paths
            // without subscribing the handler a second time.
            if (_hasHooked) return;

            domain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            _hasHooked = true;
            TraceWriter.WriteTrace("FindCore200 - Hooked");
        }

        /// <summary>
        /// Returning null tells the runtime this handler could not resolve the assembly, and the
        /// original load failure stands.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            Log("AssemblyResolver: Attempting Custom Resolve of " + assemblyName);

            // Matching on the exact full name, including version and public key token, avoids
            // loading a second copy of an assembly that is already in the domain.
            Assembly assembly = GetLoadedAssembly(assemblyName);

            if (assembly == null)
            {
                // Directories are tried in the order FindCore200 added them, and the first
                // successful load wins.
                foreach (string probingPath in _probingPaths)
                {
                    assembly = LocateAndLoadAssembly(assemblyName, probingPath);
                    if (assembly != null) break;
                }
            }

            if (assembly == null)
                Log("AssemblyResolver: Failed to find " + assemblyName + " with custom resolver.");

            return assembly;
        }

        private static Assembly GetLoadedAssembly(AssemblyName assemblyName)
        {
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            Log("AssemblyResolver: Iterating over loaded assemblies. Qty = " + loadedAssemblies.Length);
            foreach (Assembly assembly in loadedAssemblies)
            {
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
            return GetLoadedAssembly(assemblyName) != null;
        }

        /// <summary>
        /// Probes only for "&lt;simple name&gt;.dll" in the given directory. It returns null if the
        /// directory or file is missing, or if loading fails with FileLoadException or
        /// BadImageFormatException. Any other exception propagates to the resolve handler.
        /// </summary>
        private static Assembly LocateAndLoadAssembly(AssemblyName assemblyName, string path)
        {
            Assembly assembly = null;
            if (Directory.Exists(path))
            {
                string fullPath = Path.Combine(path, assemblyName.Name + ".dll");
                Log("AssemblyResolver: Probing for " + fullPath);
                if (!File.Exists(fullPath))  
                    return assembly;

                Log("AssemblyResolver: Found Assembly");
                try
                {
                    assembly = Assembly.LoadFrom(fullPath);
                }
                catch (FileLoadException)
                {
                    Log("AssemblyResolver: Failed to load assembly " + fullPath);
                }
                catch (BadImageFormatException e)
                {
                    Log("AssemblyResolver: Unable to load assembly: " + e.Message);
                }
            }
            return assembly;
        }

        /// <summary>
        /// Prefixes every resolver message so the trace output can be filtered alongside the
        /// FindCore200 messages.
        /// </summary>
        private static void Log(string value)
        {
            TraceWriter.WriteTrace("FindCore200 - Log - " + value);            
        }
    }
}
