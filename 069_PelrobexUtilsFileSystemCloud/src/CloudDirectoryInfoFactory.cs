using Pelrobex.Utils.FileSystem.Model;
using System;
using System.IO;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    [Serializable]
    internal class CloudDirectoryInfoFactory : IDirectoryInfoFactory
    {
        private readonly IFileSystem _fileSystem;
        private readonly CloudClientFactory _factory;
        private readonly Pelrobex.Utils.FileSystem.Cloud.Internal.BlobPathMapper _mapper;

        public CloudDirectoryInfoFactory(IFileSystem fileSystem, 
            CloudClientFactory factory,
            Pelrobex.Utils.FileSystem.Cloud.Internal.BlobPathMapper mapper)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            // All three dependencies are required, so every descriptor it creates gets working
            // ones.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public IFileSystem FileSystem => _fileSystem;

        /// <summary>
        /// Creates a cloud directory object for the given directory name.
        /// </summary>
        /// <param name="directoryName">The name of the directory.</param>
        /// <returns>A <see cref="IDirectoryInfo"/> for the directory.</returns>
        [Obsolete("Use `IDirectoryInfoFactory.New(string)` instead")]
        public IDirectoryInfo FromDirectoryName(string directoryName)
        {   
            return New(directoryName);
        }

        /// <summary>
        /// Creates a cloud directory object for the given path.
        /// </summary>
        /// <param name="path">The path of the directory.</param>
        /// <returns>A <see cref="IDirectoryInfo"/> for the directory.</returns>
        public IDirectoryInfo New(string path)
        {
            // Nothing is checked against storage here, so the folder may not exist.
            return new CloudDirectoryInfo(_fileSystem, _factory, _mapper, path);
        }

        /// <summary>
        /// Creates a cloud directory object from the full name of an existing <see cref="System.IO.DirectoryInfo"/> instance.
        /// </summary>
        /// <param name="directoryInfo">The directory to take the full name from.</param>
        /// <returns>A <see cref="IDirectoryInfo"/> for the same path, or null when none is supplied.</returns>
        public IDirectoryInfo Wrap(DirectoryInfo directoryInfo)
        {
            if (directoryInfo == null) return null;
            // Only the local full name is carried over and handed unchanged to the cloud mapper.
            return new CloudDirectoryInfo(_fileSystem, _factory, _mapper, directoryInfo.FullName);
        }
    }
}
