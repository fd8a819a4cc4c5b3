namespace Pelrobex.Utils.FileSystem.Ftp {
  using System.IO;
  using Pelrobex.Utils.FileSystem.Model;

  /// <summary>
  /// A <see cref="FileSystemStream"/> over a downloaded remote file held in memory.
  /// </summary>
  public class FtpFileStream : FileSystemStream {
    /// <summary>
    /// The name is the remote path; the final false is passed through to the base as given.
    /// </summary>
    public FtpFileStream(MemoryStream inner, string name) : base(inner, name, false) {
    }
  }
}
