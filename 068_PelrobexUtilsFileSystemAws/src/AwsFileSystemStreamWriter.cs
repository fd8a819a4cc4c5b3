/*
 * Creates text writers for S3-backed paths by opening a stream through the file system's stream
 * factory and wrapping it in a StreamWriter.
 */
using System;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    public class AwsFileSystemStreamWriter : FileSystemStreamWriterBase
    {
        private readonly IFileSystem _fileSystem;

        public AwsFileSystemStreamWriter(IFileSystem fileSystem)
            : base(fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public override System.IO.TextWriter CreateStreamWriter(string path)
        {
            // Without an append flag, the path is always opened in Append mode and never
            // truncated.
            return new System.IO.StreamWriter(
                _fileSystem.FileStream.New(path, System.IO.FileMode.Append));
        }

        public override System.IO.TextWriter CreateStreamWriter(string path, bool append)
        {
            // false maps to Create, which replaces existing content; no FileAccess is passed, so
            // the two-argument factory overload is used.
            return new System.IO.StreamWriter(
                append
                    ? _fileSystem.FileStream.New(path, System.IO.FileMode.Append)
                    : _fileSystem.FileStream.New(path, System.IO.FileMode.Create));
        }
    }
}
