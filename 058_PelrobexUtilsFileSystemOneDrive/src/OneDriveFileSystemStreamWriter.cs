/*
 * Opens drive files as text writers over streams from the file system's stream factory, appending
 * by default and truncating when append is false.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
	public class OneDriveFileSystemStreamWriter : FileSystemStreamWriterBase
	{

      #region Fields and Properties

      readonly IFileSystem _fileSystem;

      #endregion

      public OneDriveFileSystemStreamWriter(IFileSystem fileSystem)
         : base(fileSystem)
      {
         _fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
      }

      #region Methods

      public override TextWriter CreateStreamWriter(string path)
      {
         // Append mode keeps existing content and writes after it, so this overload never
         // overwrites a file.
         return new StreamWriter(_fileSystem.FileStream.New(path, FileMode.Append));
      }

      public override TextWriter CreateStreamWriter(string path, bool append)
      {
         // With append false, Create truncates an existing file, so no old bytes remain at the end.
         return new StreamWriter(_fileSystem.FileStream.New(path, append ? FileMode.Append : FileMode.Create));
      }

      #endregion
   }
}
