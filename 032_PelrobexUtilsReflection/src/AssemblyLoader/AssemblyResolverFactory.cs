/*
 * Hands out assembly resolvers keyed by the collectibility flag, creating each on first request
 * and reusing it afterwards. Recycle unloads and forgets only the collectible resolver, so the
 * next collectible request builds a new one while the non-collectible one lives on.
 */
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    public class AssemblyResolverFactory : IAssemblyResolverFactory
    {
        private readonly IFileSystem _fileSystem;
        private readonly ObjectLoaderProvider _objectLoaderProvider;
        /// <summary>
        /// Null until the first collectible request; Recycle sets it back to null.
        /// </summary>
        private IAssemblyResolver _collectibleResolver;
        private IAssemblyResolver _nonCollectibleResolver;

        public AssemblyResolverFactory(IFileSystem fileSystem, ObjectLoaderProvider objectLoaderProvider)
        {
            _fileSystem = fileSystem;
            _objectLoaderProvider = objectLoaderProvider;
        }

        /// <summary>
        /// Each flag value maps to one cached instance; repeated calls with the same flag return
        /// the same object until Recycle clears the collectible one.
        /// </summary>
        public IAssemblyResolver GetAssemblyResolver(bool isCollectible)
        {
            if (isCollectible)
            {
                if (_collectibleResolver == null)
                {
                    _collectibleResolver = new AssemblyResolver(_fileSystem, _objectLoaderProvider, isCollectible);
                }

                return _collectibleResolver;
            }

            if (_nonCollectibleResolver == null)
            {
                _nonCollectibleResolver = new AssemblyResolver(_fileSystem, _objectLoaderProvider, isCollectible);
            }

            return _nonCollectibleResolver;
        }

        /// <summary>
        /// Unloads the collectible context; the next request builds a new one. The non-collectible
        /// resolver cannot unload and is kept.
        /// </summary>
        public void Recycle()
        {
            (_collectibleResolver as AssemblyResolver)?.Unload();
            _collectibleResolver = null;
        }
    }
}
