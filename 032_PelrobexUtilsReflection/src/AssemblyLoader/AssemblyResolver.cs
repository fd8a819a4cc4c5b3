using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    /// <summary>
    /// Loads connector assemblies into an AssemblyLoadContext of its own. Assemblies the program
    /// itself has (the connector interfaces among them) come from the default context; the others
    /// are found by DefaultAssemblyResolver, add-in folder first.
    /// </summary>
    public class AssemblyResolver : IAssemblyResolver
    {
        private readonly IFileSystem _fileSystem;
        private readonly ObjectLoaderProvider _objectLoaderProvider;
        private readonly AssemblyLoadContext _loadContext;

        public AssemblyResolver(IFileSystem fileSystem, ObjectLoaderProvider objectLoaderProvider, bool isCollectible)
        {
            _fileSystem = fileSystem;
            _objectLoaderProvider = objectLoaderProvider;
            _loadContext = new AssemblyLoadContext(isCollectible ? "Connectors (collectible)" : "Connectors", isCollectible);
            _loadContext.Resolving += new DefaultAssemblyResolver(fileSystem, objectLoaderProvider).AssemblyResolveEventHandler;
        }

        /// <summary>
        /// Names are completed and looked up as DotNetAssemblyResolver does: ".dll" is added, and a
        /// relative name is tried in the application folder, then the add-in folder. An assembly
        /// already in this context is returned again.
        /// </summary>
        public Assembly LoadAssembly(string assemblyNameOrFile)
        {
            assemblyNameOrFile = assemblyNameOrFile.EndsWith(".dll") ? assemblyNameOrFile : $"{assemblyNameOrFile}.dll";

            if (!_fileSystem.Path.IsPathRooted(assemblyNameOrFile))
            {
                string assemblyFile = _fileSystem.Path.Combine(_objectLoaderProvider.AssemblyPath, assemblyNameOrFile);
                if (!_fileSystem.File.Exists(assemblyFile))
                {
                    assemblyFile = _fileSystem.Path.Combine(_objectLoaderProvider.AddinPath, assemblyNameOrFile);
                }

                assemblyNameOrFile = assemblyFile;
            }

            string name = _fileSystem.Path.GetFileNameWithoutExtension(assemblyNameOrFile);
            Assembly loadedAssembly = _loadContext.Assemblies.FirstOrDefault(a => a.GetName().Name == name);
            if (loadedAssembly != null)
            {
                return loadedAssembly;
            }

            // Loaded from a stream, so the file stays free to be replaced by a newer version.
            using (var stream = _fileSystem.File.OpenRead(assemblyNameOrFile))
            {
                return _loadContext.LoadFromStream(stream);
            }
        }

        /// <summary>
        /// Starts unloading a collectible context; it completes once nothing references its
        /// assemblies.
        /// </summary>
        public void Unload()
        {
            if (_loadContext.IsCollectible)
            {
                _loadContext.Unload();
            }
        }
    }
}
