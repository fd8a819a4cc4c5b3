/*
 * Finds Sage 200 assemblies that the runtime cannot locate on its own. The static constructor
 * fixes the search folders and hooks AppDomain.AssemblyResolve. The folders are the connector's
 * own folder, the Sage client install folder from the registry, and the user's local assembly
 * cache. Each resolve request first tries an already loaded assembly, then each folder in turn,
 * and remembers loaded files by full path in _cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

using Microsoft.Win32;

using Pelrobex.Utils.Reflection;


namespace Pelrobex.Connectors45.Sage200
{
    public class Sage200AssemblyResolver
    {
        private const string DEFAULT_CACHE_LOC = @"Sage\Sage200\AssemblyCache\";
        private const string RESOURCES_SUFFIX = ".resources";
        private const string REG_PATH = @"Software\Sage\MMS";
        private const string REGKEY_VALUE = @"ClientInstallLocation";
        /// <summary>
        /// Keyed by full .dll path; only successful loads are stored.
        /// </summary>
        private static Dictionary<string, Assembly> _cache = new Dictionary<string, Assembly>();
        private static List<string> _paths = new List<string>();

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return AssemblyResolveEventHandler(args);
        }

        /// <summary>
        /// Has no body, but as a static member its first call runs the static constructor, which
        /// registers the resolve handler.
        /// </summary>
        public static void AddResolver()
        {
        }

        static Sage200AssemblyResolver()
        {
            // Folder order is search order; a folder that cannot be found is null here and is
            // skipped during lookup.
            _paths = new List<string>(new string[]
			{
				// direct connector dir
				Path.GetDirectoryName(typeof(ObjectLoader).Assembly.Location),
				
				// sage client install
				ClientInstall,

				// user assembly cache
				AssemblyCache
			});

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        public static Assembly AssemblyResolveEventHandler(ResolveEventArgs resolveArgs)
        {
            // Keeps the simple name before the first comma, e.g. "Sage.Accounting.Stock,
            // Version=..., Culture=neutral" becomes "Sage.Accounting.Stock".
            int idx = resolveArgs.Name.IndexOf(",");
            var assemblyName = idx > 0 ? resolveArgs.Name.Substring(0, idx) : resolveArgs.Name;

            // Satellite resource assemblies are not searched for; returning null reports them as
            // not found.
            if (assemblyName.EndsWith(RESOURCES_SUFFIX))
            {
                return null;
            }

            return GetLoadAssembly(assemblyName);
        }

        private static Assembly GetLoadAssembly(string assemblyName)
        {
            Assembly assembly = GetFromCurrentDomain(assemblyName);
            if (assembly != null)
            {
                return assembly;
            }

            foreach (string path in _paths)
            {
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }

                string assemblyPath = Path.Combine(path, assemblyName + ".dll");

                Assembly loadedAssembly;
                if (_cache.TryGetValue(assemblyPath, out loadedAssembly))
                {
                    return loadedAssembly;
                }

                // A load failure is ignored and the next folder is tried; if every folder fails,
                // the method returns null.
                try
                {
                    loadedAssembly = ObjectLoader.LoadAssembly(assemblyPath);
                    _cache.Add(assemblyPath, loadedAssembly);
                    return loadedAssembly;
                }
                catch (Exception)
                {
                }
            }

            return null;
        }

        private static string AssemblyCache
        {
            get
            {
                string localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (!string.IsNullOrEmpty(localAppDataFolder))
                {
                    localAppDataFolder = Path.Combine(localAppDataFolder, DEFAULT_CACHE_LOC);
                    // The cache folder is returned only when it exists, so a missing cache is
                    // skipped.
                    if (Directory.Exists(localAppDataFolder))
                    {
                        return localAppDataFolder;
                    }
                }

                return null;
            }
        }

        private static string ClientInstall
        {
            get
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(REG_PATH);

                if (registryKey != null)
                {
                    object regValue = registryKey.GetValue(REGKEY_VALUE);

                    if (regValue != null)
                    {
                        // A value stored as a non-string type becomes null through the as cast.
                        return regValue as string;
                    }
                }

                return null;
            }
        }

        private static Assembly GetFromCurrentDomain(string assemblyName)
        {
            var cd = AppDomain.CurrentDomain;
            var assemblies = cd.GetAssemblies();

            // Matching on the name plus a comma stops "Sage.Common" from matching
            // "Sage.Common.Utilities".
            return assemblies.FirstOrDefault(assembly => assembly.FullName.StartsWith(assemblyName + ","));
        }

    }
}
