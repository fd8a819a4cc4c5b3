using System.Collections.Generic;

namespace Pelrobex.Utils.FTP
{
  /// <summary>
  /// Shared contract for FTP, FTPS and SFTP; Connect must be called before the other members, and
  /// Dispose disconnects.
  /// </summary>
  public interface IFtpServerController : System.IDisposable
  {
    bool Connected { get; }
    string CurrentDirectory { get; set; }
    /// <summary>The directory the server put the session in at login.</summary>
    string HomeDirectory { get; }
    void Connect();
    void Disconnect();
    List<string> GetFileListing(string pattern);
    /// <summary>Files and subdirectories of the current directory whose names match the pattern.</summary>
    List<FtpEntry> ListEntries(string pattern);
    /// <summary>The content of a remote file, by name relative to the current directory.</summary>
    byte[] DownloadBytes(string remoteFile);
    void DownloadFile(string remoteFile, string localFile, bool delete);
    void UploadFile(string localFile, string remoteFile, bool overWriteExisting);
    void DeleteRemoteFile(string remoteFile);
    void DeleteRemoteDirectory(string directory, bool deleteFiles);
  }
}
