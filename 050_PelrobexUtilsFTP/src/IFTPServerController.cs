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
    void Connect();
    void Disconnect();
    List<string> GetFileListing(string pattern);
    void DownloadFile(string remoteFile, string localFile, bool delete);
    void UploadFile(string localFile, string remoteFile, bool overWriteExisting);
    void DeleteRemoteFile(string remoteFile);
    void DeleteRemoteDirectory(string directory, bool deleteFiles);
  }
}
