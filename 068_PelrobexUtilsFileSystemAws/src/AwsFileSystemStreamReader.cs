/*
 * Creates text readers for S3-backed paths by opening a stream through the file system's stream
 * factory and wrapping it in a StreamReader.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    public class AwsFileSystemStreamReader : FileSystemStreamReaderBase
    {
        private readonly IFileSystem _fileSystem;

        public AwsFileSystemStreamReader(IFileSystem fileSystem)
            : base(fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public override System.IO.TextReader CreateStreamReader(string path)
        {
            // OpenOrCreate is passed rather than Open, with read access; disposing the reader also
            // disposes the stream.
            return new System.IO.StreamReader(
                _fileSystem.FileStream.New(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read));
        }
    }
}
