/*
 * Wraps a single default-context resolver created with the factory and returns it for either
 * collectibility flag; Recycle does nothing because nothing can be unloaded.
 */
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    public class DotNetAssemblyResolverFactory : IAssemblyResolverFactory
    {
        private readonly DotNetAssemblyResolver _dotNetAssemblyResolver;

        public DotNetAssemblyResolverFactory(ObjectLoaderProvider objectLoaderProvider, IFileSystem fileSystem)
        {
            // Constructing the resolver here registers its AppDomain resolve handler as soon as
            // the factory exists.
            _dotNetAssemblyResolver = new DotNetAssemblyResolver(objectLoaderProvider, fileSystem);
        }

        public IAssemblyResolver GetAssemblyResolver(bool isCollectible)
        {
            return _dotNetAssemblyResolver;
        }

        /// <summary>
        /// The default context cannot unload, so there is nothing to renew.
        /// </summary>
        public void Recycle()
        {
        }
    }
}
