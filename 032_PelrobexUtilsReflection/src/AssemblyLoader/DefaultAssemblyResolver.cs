/*
 * Resolves load requests raised by an AssemblyLoadContext. It first reuses an assembly already
 * loaded in that context with the same full name. Otherwise it opens a matching .dll from the
 * addin path, then the assembly path. Satellite resource requests and any exception give null,
 * which leaves the name unresolved.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    public class DefaultAssemblyResolver : IAssemblyResolverHandler
    {
        private readonly IFileSystem _fileSystem;
        private readonly ObjectLoaderProvider _objectLoaderProvider;
        /// <summary>
        /// Search order is fixed here: addin folder first, then assembly folder; the first existing
        /// file wins.
        /// </summary>
        private readonly string[] _assemblyLoadPaths;

        public DefaultAssemblyResolver(IFileSystem fileSystem, ObjectLoaderProvider objectLoaderProvider)
        {
            _fileSystem = fileSystem;
            _objectLoaderProvider = objectLoaderProvider;
            _assemblyLoadPaths = new[] { _objectLoaderProvider.AddinPath, _objectLoaderProvider.AssemblyPath };
        }

        public Assembly AssemblyResolveEventHandler(AssemblyLoadContext loadContext, AssemblyName assemblyName)
        {
            try
            {
                // If a comma appears past index 0, only the text before it is kept, e.g. "Foo,
                // Culture=neutral" gives "Foo"; otherwise the whole name is used.
                int indexOfAssemblyName = assemblyName.Name.IndexOf(",");
                string name = indexOfAssemblyName > 0 ? assemblyName.Name.Substring(0, indexOfAssemblyName) : assemblyName.Name;

                // Satellite resource assemblies are declined without searching the folders.
                if (name.EndsWith(".resources"))
                {
                    return null;
                }

                return GetLoadAssembly(loadContext, assemblyName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Assembly GetLoadAssembly(AssemblyLoadContext loadContext, AssemblyName assemblyName)
        {
            // Compares full names, so the same simple name with a different version or public key
            // token is not reused.
            Assembly loadedAssembly = loadContext.Assemblies
                .FirstOrDefault(a => a.GetName().FullName == assemblyName.FullName);

            if (loadedAssembly != null)
            {
                return loadedAssembly;
            }

            foreach (string loadPath in _assemblyLoadPaths)
            {
                // Appends .dll unless already present, e.g. "Foo" gives "Foo.dll" and "Foo.dll"
                // stays as is.
                string dllName = assemblyName.Name + (assemblyName.Name.EndsWith(".dll") ? string.Empty : ".dll");
                string assemblyPath = _fileSystem.Path.Combine(loadPath, dllName);

                if (_fileSystem.File.Exists(assemblyPath))
                {
                    FileSystemStream fs = _fileSystem.File.OpenRead(assemblyPath);
                    // Loads from a stream opened through the file system abstraction rather than
                    // from a raw path.
                    return loadContext.LoadFromStream(fs);
                }
            }
            return null;
        }
    }
}
