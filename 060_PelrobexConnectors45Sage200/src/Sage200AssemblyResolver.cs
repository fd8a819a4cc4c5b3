/*
 * Handles assembly load failures in the current AppDomain by searching a list of folders for a
 * matching DLL. The static constructor builds the search list in order: the folder of the assembly
 * that holds ArrayUtils, the client install folder from the current user's registry, and an
 * assembly cache under local application data. It then subscribes the handler to AssemblyResolve.
 * Calling the empty AddResolver is enough to run that constructor, because the first access to a
 * static member triggers it.
 */
using System;
using Microsoft.Win32;
using Pelrobex.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
    public class Sage200AssemblyResolver
    {
        #region Constants

        private const string DEFAULT_CACHE_LOC = @"Sage\Sage200\AssemblyCache\";
        private const string RESOURCES_SUFFIX = ".resources";
        private const string REG_PATH = @"Software\Sage\MMS";
        private const string REGKEY_VALUE = "ClientInstallLocation";

        #endregion

        /// <summary>
        /// Loaded assemblies keyed by full DLL path, so each path is loaded at most once by this
        /// resolver.
        /// </summary>
        private static Dictionary<string, Assembly> _cache;
        private static List<string> _paths;

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) 
            => AssemblyResolveEventHandler(args);

        /// <summary>
        /// Empty on purpose: calling it forces the static constructor, which registers the handler.
        /// </summary>
        public static void AddResolver()
        {
        }

        static Sage200AssemblyResolver()
        {
            _cache = new Dictionary<string, Assembly>();
            _paths = new List<string>();
            List<string> paths = new List<string>();
            paths.Add(Path.GetDirectoryName(typeof(ArrayUtils).Assembly.Location));
            paths.Add(ClientInstall);
            paths.Add(AssemblyCache);
            _paths = paths;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }
        /// <summary>
        /// Strips version, culture and key from the display name, e.g. "Sage.Common, Version=...,
        /// Culture=neutral" becomes "Sage.Common".
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(ResolveEventArgs resolveArgs)
        {
            int index = resolveArgs.Name.IndexOf(",");
            string assemblyName = index > 0 ? resolveArgs.Name.Substring(0, index) : resolveArgs.Name;
            // Returning null for satellite resource assemblies lets the runtime fall back to
            // neutral resources instead of searching these folders.
            if (assemblyName.EndsWith(RESOURCES_SUFFIX))
            {
                return null;
            }
            return GetLoadAssembly(assemblyName);
        }
        /// <summary>
        /// Order of search: an assembly already loaded in the domain, then each folder in list
        /// order, checking the path cache before the disk. A load that throws is ignored and the
        /// next folder is tried. The result is null when nothing matches.
        /// </summary>
        private static Assembly GetLoadAssembly(string assemblyName)
        {
            Assembly CoreAssembly = GetFromCurrentDomain(assemblyName);
            if (CoreAssembly != null)
            {
                return CoreAssembly;
            }

            foreach (string path in _paths)
            {
                // ClientInstall and AssemblyCache give null when their source is missing, so those
                // entries are skipped.
                if (string.IsNullOrEmpty(path)) continue;
                string fullpath = Path.Combine(path, assemblyName + ".dll");

                if (_cache.TryGetValue(fullpath, out Assembly assembly))
                {
                    return assembly;
                }

                try
                {
                    if (!File.Exists(fullpath)) continue;
                    assembly = ObjectLoader.LoadAssembly(fullpath);
                    _cache.Add(fullpath, assembly);
                    return assembly;
                }
                catch (Exception)
                {
                    //ignore
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the cache folder only if it exists on disk; otherwise null.
        /// </summary>
        private static string AssemblyCache
        {
            get
            {
                string assemblyCache = Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData
                );
                if (!string.IsNullOrEmpty(assemblyCache))
                {
                    assemblyCache = Path.Combine(assemblyCache, DEFAULT_CACHE_LOC);
                    if (Directory.Exists(assemblyCache))
                    {
                        return assemblyCache;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Null when the registry key or value is absent, or when the value is not a string.
        /// </summary>
        private static string ClientInstall
        {
            get
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey sageKey = rk.OpenSubKey(REG_PATH);
                if (sageKey != null)
                {
                    object regkeyvalue = sageKey.GetValue(REGKEY_VALUE);
                    if (regkeyvalue != null)
                        return regkeyvalue as string;
                }
                return null;
            }

        }

        /// <summary>
        /// The trailing comma makes the match exact on the name, so "Sage.Common" does not match
        /// "Sage.Common.Utilities".
        /// </summary>
        private static Assembly GetFromCurrentDomain(string assemblyName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(assembly => assembly.FullName.StartsWith(assemblyName + ","));
        }
    }

    internal class AssemblyFinder2015
    {
        public static void FindCore200()
        {
            Sage.Common.Utilities.AssemblyResolver resolver = Sage.Common.Utilities.AssemblyResolver.GetResolver();
        }
    }
}
