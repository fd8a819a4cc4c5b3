/*
 * Opens text readers on files by creating the stream through the given file system's FileStream
 * factory.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Windows
{
    public class WindowsFileSystemStreamReader : FileSystemStreamReaderBase
    {
        private readonly IFileSystem _fileSystem;

        public WindowsFileSystemStreamReader(IFileSystem fileSystem)
            : base(fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public override TextReader CreateStreamReader(string path)
        {
            // Opening for read fails when the file is missing; the returned reader owns the stream
            // and closes it when disposed.
            return new StreamReader(_fileSystem.FileStream.New(path, FileMode.Open, FileAccess.Read));
        }
    }
}
