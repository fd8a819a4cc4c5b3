/*
 * Opens drive files as text readers by wrapping a read-only stream from the file system's stream
 * factory; a null file system is rejected.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
   public class OneDriveFileSystemStreamReader : FileSystemStreamReaderBase
   {

        #region Fields and Properties

        readonly IFileSystem _fileSystem;

       #endregion

        public OneDriveFileSystemStreamReader(IFileSystem fileSystem)
            : base(fileSystem)
        {
            // The base constructor has already received the argument before this null check runs.
            _fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
        }

        #region Methods

        public override TextReader CreateStreamReader(string path)
        {
            // Open means reading a missing path throws rather than creating it.
            return new StreamReader(_fileSystem.FileStream.New(path, FileMode.Open, FileAccess.Read));
        }

        #endregion

    }
}
