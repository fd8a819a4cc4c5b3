/*
 * Loads assemblies into the default context and answers AppDomain resolve requests. A request is
 * first matched against assemblies already in the current domain. Failing that, a file is loaded
 * from the assembly or addin folder, and the result is cached by its path. The constructor
 * subscribes the handler on the current domain, so each instance takes part in resolution from
 * creation on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    public class DotNetAssemblyResolver : IAssemblyResolver
    {
        /// <summary>
        /// Names containing this text are looked up in the addin folder instead of the assembly
        /// folder.
        /// </summary>
        private const string CONNECTORS_FILE_PATTERN = ".Connectors";
        private readonly ObjectLoaderProvider _objectLoaderProvider;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Keyed by the full file path built in GetLoadAssembly, not by assembly name.
        /// </summary>
        private readonly Dictionary<string, Assembly> _cache = new Dictionary<string, Assembly>();

        public DotNetAssemblyResolver(ObjectLoaderProvider objectLoaderProvider, IFileSystem fileSystem)
        {
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveEventHandler;
            
            _objectLoaderProvider = objectLoaderProvider;
            _fileSystem = fileSystem;
        }

        public Assembly LoadAssembly(string assemblyNameOrFile)
        {
            // Example: "Foo" becomes "Foo.dll"; a relative name is then tried in the assembly
            // folder and, if absent there, the addin folder.
            assemblyNameOrFile = assemblyNameOrFile.EndsWith(".dll") ? assemblyNameOrFile : $"{assemblyNameOrFile}.dll";

            if (!_fileSystem.Path.IsPathRooted(assemblyNameOrFile))
            {
                string assemblyFile = _fileSystem.Path.Combine(_objectLoaderProvider.AssemblyPath, assemblyNameOrFile);
                if (!_fileSystem.File.Exists(assemblyFile))
                {
                    // The addin path is used without an existence check, so a file missing from
                    // both folders is passed on as the addin path.
                    assemblyFile = _fileSystem.Path.Combine(_objectLoaderProvider.AddinPath, assemblyNameOrFile);
                }

                assemblyNameOrFile = assemblyFile;
            }

            return _objectLoaderProvider.LoadAssemblyDefaultContext(assemblyNameOrFile);
        }

        public Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs resolveArgs)
        {
            try
            {
                int indexOfAssemblyName = resolveArgs.Name.IndexOf(",", StringComparison.Ordinal);
                string name = indexOfAssemblyName > 0 ? resolveArgs.Name.Substring(0, indexOfAssemblyName) : resolveArgs.Name;

                if (name.EndsWith(".resources"))
                {
                    return null;
                }

                // Special case for mscorlib
                if (name == "System.Private.CoreLib")
                {
                    name = "mscorlib";
                }
                
                return GetLoadAssembly(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Assembly GetLoadAssembly(string assemblyName)
        {
            Assembly assembly = GetFromCurrentDomain(assemblyName);
            if (assembly != null)
            {
                return assembly;
            }

            string assemblyPath;
            if (assemblyName.Contains(CONNECTORS_FILE_PATTERN))
            {
                assemblyPath = Path.Combine(_objectLoaderProvider.AddinPath, $"{assemblyName}.dll");
            }
            else
            {
                assemblyPath = Path.Combine(_objectLoaderProvider.AssemblyPath, $"{assemblyName}.dll");
            }

            if (_cache.ContainsKey(assemblyPath))
            {
                return _cache[assemblyPath];
            }

            try
            {
                // The load runs before Add, so a load that throws leaves no cache entry.
                _cache.Add(assemblyPath, _objectLoaderProvider.LoadAssemblyDefaultContext(assemblyPath));
            }
            catch (FileNotFoundException)
            {
                assemblyPath = Path.Combine(_objectLoaderProvider.AddinPath, $"{assemblyName}.dll");
                _cache.Add(assemblyPath, _objectLoaderProvider.LoadAssemblyDefaultContext(assemblyPath));
            }

            return _cache[assemblyPath];
        }

        private Assembly GetFromCurrentDomain(string assemblyName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(assembly => assembly.FullName.StartsWith($"{assemblyName},"));
        }
    }
}
