/*
 * Resolves a dependency the runtime could not find by looking in two folders: names containing
 * ".Connectors" go to the add-in folder, all others to the assembly load folder, and a missing
 * file there falls back to the add-in folder. Assemblies already loaded in the domain are reused,
 * and files this instance loads are cached by full path. Any error while resolving yields null, so
 * other resolvers or the runtime's own failure take over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    internal class DefaultAssemblyResolver : IAssemblyResolver
    {
        private const string CONNECTORS_FILE_PATTERN = ".Connectors";

        readonly string _addInPath;
        readonly string _assemblyLoadPath;

        private Dictionary<string, Assembly> _cache = new Dictionary<string, Assembly>();

        public DefaultAssemblyResolver(string addinPath, string assemblyLoadPath)
        {
            // Both folders are required; an empty or null one throws at construction.
            if (string.IsNullOrEmpty(assemblyLoadPath) || string.IsNullOrEmpty(addinPath))
            {
                throw new InvalidOperationException("Assembly path or Addin path is not set correctly.");
            }

            _addInPath = addinPath;
            _assemblyLoadPath = assemblyLoadPath;
        }

        public Assembly AssemblyResolveEventHandler(ResolveEventArgs resolveArgs)
        {
            try
            {
                var index = resolveArgs.Name.IndexOf(",");
                var assemblyName = index > 0 ? resolveArgs.Name.Substring(0, index) : resolveArgs.Name;

                // Satellite resource requests get null at once, so missing localisations fall back
                // without a file probe.
                if (assemblyName.EndsWith(".resources"))
                {
                    return null;
                }

                return GetLoadAssembly(assemblyName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Assembly GetLoadAssembly(string assemblyName)
        {
            var assembly = GetFromCurrentDomain(assemblyName);
            if (assembly != null)
            {
                return assembly;
            }

            // Case-sensitive substring test, e.g. "Foo.Connectors.Bar" is looked for as
            // Foo.Connectors.Bar.dll in the add-in folder.
            var assemblyLoadPath = assemblyName.Contains(CONNECTORS_FILE_PATTERN) ? _addInPath : _assemblyLoadPath;

            string assemblyPath = Path.Combine(assemblyLoadPath, assemblyName + ".dll");

            if (_cache.ContainsKey(assemblyPath))
            {
                return _cache[assemblyPath];
            }

            try
            {
                _cache.Add(assemblyPath, ObjectLoader.LoadAssembly(assemblyPath, _assemblyLoadPath));
            }
            catch (FileNotFoundException)
            {
                // If the first folder lacks the file, the add-in folder is tried; a failure there
                // propagates to AssemblyResolveEventHandler, which returns null.
                assemblyPath = Path.Combine(_addInPath, assemblyName + ".dll");
                _cache.Add(assemblyPath, ObjectLoader.LoadAssembly(assemblyPath, _assemblyLoadPath));
            }

            // The fallback path is a new key, so the value is read back under whichever path was
            // loaded.
            return _cache[assemblyPath];
        }

        private Assembly GetFromCurrentDomain(string assemblyName)
        {
            // The trailing comma means "Foo" matches "Foo, Version=..." but not "FooBar, ..."; the
            // version is not compared.
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.FullName.StartsWith(assemblyName + ","));
        }
    }
}
