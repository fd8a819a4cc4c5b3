/*
 * Serves a file system by calling the delegate given at construction on every Get, holding no
 * cache of its own.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Data.Transform
{
    public class SecureFileSystemFactory : ISecureFileSystemFactory
    {
        /// <summary>
        /// Whether calls share or create instances, and who disposes them, is decided by this
        /// delegate.
        /// </summary>
        private readonly Func<IFileSystem> _fileSystemSource;

        public SecureFileSystemFactory(Func<IFileSystem> fileSystemSource)
        {
            _fileSystemSource = fileSystemSource;
        }

        public IFileSystem Get()
        {
            //  Call to get the file system interface
            return _fileSystemSource();
        }
    }
}
