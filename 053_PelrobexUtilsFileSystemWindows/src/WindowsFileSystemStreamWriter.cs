/*
 * Opens text writers on files through the given file system's FileStream factory.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Windows
{
    public class WindowsFileSystemStreamWriter : FileSystemStreamWriterBase
    {
        private readonly IFileSystem _fileSystem;

        public WindowsFileSystemStreamWriter(IFileSystem fileSystem)
            : base(fileSystem)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public override TextWriter CreateStreamWriter(string path)
        {
            // Without an explicit flag a writer appends rather than overwrites.
            return CreateStreamWriter(path, true);
        }

        public override TextWriter CreateStreamWriter(string path, bool append)
        {
            // Append creates a missing file and writes at its end; Create makes a new file or
            // truncates an existing one to empty.
            return new StreamWriter(_fileSystem.FileStream.New(path, append ? FileMode.Append : FileMode.Create));
        }
    }
}
