using System;

namespace Pelrobex.Utils.FTP
{
  /// <summary>
  /// One entry of a remote directory listing: a file or a subdirectory, with the size and last
  /// modification time the server reports.
  /// </summary>
  public class FtpEntry
  {
    public string Name { get; set; }
    public bool IsDirectory { get; set; }
    public long Size { get; set; }
    public DateTime Modified { get; set; }
  }
}
