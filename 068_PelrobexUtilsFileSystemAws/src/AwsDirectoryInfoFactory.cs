/*
 * Builds AwsDirectoryInfo objects that share one file system, S3 client and path mapper, each
 * checked for null in the constructor. New wraps a path exactly as given. Wrap keeps only a
 * DirectoryInfo's FullName and returns null for null. The obsolete FromDirectoryName forwards to
 * New.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Aws.Internal;
using Amazon.S3;
using Amazon.S3.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    [Serializable]
    internal class AwsDirectoryInfoFactory : IDirectoryInfoFactory
    {
        private readonly IFileSystem _fileSystem;
        private readonly IAmazonS3 _s3Client;
        private readonly S3PathMapper _mapper;

        public AwsDirectoryInfoFactory(IFileSystem fileSystem, IAmazonS3 s3Client, S3PathMapper mapper)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _s3Client = s3Client ?? throw new ArgumentNullException(nameof(s3Client));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }
        public IFileSystem FileSystem => _fileSystem;
        [Obsolete("Use `IDirectoryInfoFactory.New(string)` instead")]
        public IDirectoryInfo FromDirectoryName(string directoryName) => New(directoryName);
        /// <summary>
        /// No S3 request is made here, and a null path throws ArgumentNullException from the
        /// AwsDirectoryInfo constructor.
        /// </summary>
        public IDirectoryInfo New(string path) => new AwsDirectoryInfo(_fileSystem, _s3Client, _mapper, path);
        public IDirectoryInfo Wrap(DirectoryInfo directoryInfo) => directoryInfo == null ? null : new AwsDirectoryInfo(_fileSystem, _s3Client, _mapper, directoryInfo.FullName);
    }
}
