/*
 * Builds AwsFileInfo objects that share this factory's file system, S3 client and path mapper;
 * New, FromFileName and Wrap all produce the same kind of instance, and the constructor rejects
 * null dependencies.
 */
using System;
using System.IO;
using Amazon.S3;
using Pelrobex.Utils.FileSystem.Aws.Internal;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    [Serializable]
    internal class AwsFileInfoFactory : IFileInfoFactory
    {
        private readonly IFileSystem _fileSystem;
        private readonly IAmazonS3 _s3Client;
        private readonly S3PathMapper _mapper;

        public AwsFileInfoFactory(IFileSystem fileSystem, IAmazonS3 s3Client, S3PathMapper mapper)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _s3Client = s3Client ?? throw new ArgumentNullException(nameof(s3Client));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public IFileSystem FileSystem => _fileSystem;

        [Obsolete("Use `IFileInfoFactory.New(string)` instead")]
        public IFileInfo FromFileName(string fileName)
            => New(fileName);

        /// <summary>
        /// No S3 request happens here; metadata loads on first property access, so a missing object
        /// still yields an instance.
        /// </summary>
        public IFileInfo New(string fileName) => new AwsFileInfo(_fileSystem, _s3Client, _mapper, fileName);

        /// <summary>
        /// A null FileInfo returns null; otherwise only its FullName is kept.
        /// </summary>
        public IFileInfo Wrap(FileInfo fileInfo)
            => fileInfo != null ? new AwsFileInfo(_fileSystem, _s3Client, _mapper, fileInfo.FullName) : null;
    }
}
