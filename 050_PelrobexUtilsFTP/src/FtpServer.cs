/*
 * Drives an FTP session through Chilkat's Ftp2 client using the settings in an FtpDto, and reads
 * and writes local files through the injected IFileSystem. Connect must run first, because it
 * creates the client that every other member uses. It applies the port, passive and TLS settings,
 * then records the login directory as the home directory. Each Chilkat result passes through
 * HandleFTPResult, which traces the client's last error text and hands failures to
 * ChilkatErrorHandler.
 */
using System.Collections.Generic;
using Chilkat;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Log;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Resources;

namespace Pelrobex.Utils.FTP
{
  public class FTPServer : IFtpServerController
  {
    private const int FTP_CONNECT_TIMEOUT_MS = 10000; //10 seconds
    private const int FTP_IDLE_TIMEOUT = 10000;       //10 seconds
    private const int FTP_DEFAULT_PORT = 0;           // 0 indicates isDefault see ChilkatFtp
    private const int FTP_DEFAULT_PORT_IMPLICIT_SSL = 990;

    /// <summary>
    /// Created anew by each Connect call; it is null before the first Connect and after Dispose,
    /// which is what Connected checks for.
    /// </summary>
    private Ftp2 _ftpConnection;
    private FtpDto _ftpDto;
    private IFileSystem _fileSystem;
    private string _homeDirectory;
    private readonly ITracerSlim _tracer;

    public FTPServer(FtpDto ftpDto, IFileSystem fileSystem,  ITracerSlim tracer)
    {
      _ftpDto = ftpDto;
      _fileSystem = fileSystem;
      _tracer = tracer;
    }

    public void Connect()
    {
      _ftpConnection = new Ftp2();

      ChilkatErrorHandler.HandleChilkatResult(_ftpConnection.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"), _ftpConnection);

      _ftpConnection.ConnectTimeout = _ftpDto.ConnectTimeOut;
      // IdleTimeOut is given in seconds and scaled to milliseconds, e.g. 30 becomes 30000.
      _ftpConnection.IdleTimeoutMs = _ftpDto.IdleTimeOut * 1000;

      // Blank credentials are not set, so the client's own values stay in place.
      if (!string.IsNullOrEmpty(_ftpDto.UserName))
      {
        _ftpConnection.Username = _ftpDto.UserName;
      }
      if (!string.IsNullOrEmpty(_ftpDto.Password))
      {
        _ftpConnection.Password = _ftpDto.Password;
      }
        
      _ftpConnection.Hostname = _ftpDto.Address;
      // Both passive connection types turn on passive mode, while EPSV is enabled only for the
      // extended one.
      _ftpConnection.Passive =
        _ftpDto.ConnectionType == Resources.FTPConnectionType.Passive ||
        _ftpDto.ConnectionType == Resources.FTPConnectionType.ExtendedPassive;

      _ftpConnection.UseEpsv = _ftpDto.ConnectionType == Resources.FTPConnectionType.ExtendedPassive;
      // A port of 0 keeps the client's default port.
      if (_ftpDto.Port != FTP_DEFAULT_PORT)
        _ftpConnection.Port = _ftpDto.Port;

      if (_ftpDto.SSL)
      {
        // Implicit SSL starts TLS at connect time and uses port 990 when no port was given;
        // otherwise explicit AUTH TLS upgrades a plain connection.
        if (_ftpDto.ImplicitSSL)
        {
          _ftpConnection.AuthTls = false;
          _ftpConnection.Ssl = true;
          if(_ftpDto.Port == FTP_DEFAULT_PORT)
            _ftpConnection.Port = FTP_DEFAULT_PORT_IMPLICIT_SSL;
        }
        else
        {
          _ftpConnection.Ssl = false;
          _ftpConnection.AuthTls = true;
        }
        // With SSL, passive mode is forced on whatever the connection type, so Active plus SSL
        // still connects passively.
        _ftpConnection.Passive = true;
      }

      HandleFTPResult(_ftpConnection.Connect());
      // Read right after login so that HomeDirectory reflects where the server placed the session.
      _homeDirectory = _ftpConnection.GetCurrentRemoteDir();
    }

    public void Disconnect()
    {
      if (Connected)
      {
        _ftpConnection.Disconnect();
      }
    }

    public bool Connected { get { return _ftpConnection != null && _ftpConnection.IsConnected; } }

    public string CurrentDirectory
    {
      get
      {
        if (Connected)
          return _ftpConnection.GetCurrentRemoteDir();
        else
          return string.Empty;
      }
      set
      {
        HandleFTPResult(_ftpConnection.ChangeRemoteDir(value));
      }
    }

    public string HomeDirectory { get { return _homeDirectory; } }

    public List<FtpEntry> ListEntries(string pattern)
    {
      List<FtpEntry> entries = new List<FtpEntry>();

      // The count is read after the pattern is set, so it refers to the matches for this pattern.
      _ftpConnection.ListPattern = pattern;

      // A failed listing reports -1 entries.
      int count = _ftpConnection.NumFilesAndDirs;
      HandleFTPResult(count >= 0);

      for (int i = 0; i < count; i++)
      {
        entries.Add(new FtpEntry
        {
          Name = _ftpConnection.GetFilename(i),
          IsDirectory = _ftpConnection.GetIsDirectory(i),
          Size = _ftpConnection.GetSize64(i),
          Modified = _ftpConnection.GetLastModifiedTime(i)
        });
      }

      return entries;
    }

    public byte[] DownloadBytes(string remoteFile)
    {
      // The whole file is buffered in memory before its bytes are returned.
      BinData binData = new BinData();

      HandleFTPResult(_ftpConnection.GetFileBd(remoteFile, binData));

      return binData.GetBinary();
    }

    public List<string> GetFileListing(string pattern)
    {
      List<string> fileListing = new List<string>();

      _ftpConnection.ListPattern = pattern;

      // NumFilesAndDirs is read again on each pass, and a failed listing's -1 ends the loop at
      // once with an empty list. Directories are skipped, and an empty file name is treated as a
      // failed result.
      for (int i = 0; i < _ftpConnection.NumFilesAndDirs; i++)
      {
        if (!_ftpConnection.GetIsDirectory(i))
        {
          string filename = _ftpConnection.GetFilename(i);
          HandleFTPResult(!string.IsNullOrEmpty(filename));
          fileListing.Add(_ftpConnection.GetFilename(i));
        }
      }

      return fileListing;
    }

    public void DownloadFile(string remoteFile, string localFile, bool delete)
    {
      BinData binData = new BinData();

      HandleFTPResult(_ftpConnection.GetFileBd(remoteFile, binData));

      // The local copy is written before any remote delete, so the remote file is removed only
      // after WriteAllBytes returns.
      _fileSystem.File.WriteAllBytes(localFile, binData.GetBinary());
      
      if (delete)
      {
        DeleteRemoteFile(remoteFile);
      }
    }

    public void UploadFile(string localFile, string remoteFile, bool overWriteExisting)
    {
      // An existing remote file is left untouched unless overwriting is allowed.
      if (!overWriteExisting && _ftpConnection.GetSizeByName(remoteFile) >= 0)
      {
        // A size of 0 or more means the file exists, and the method then returns without reporting
        // anything.
        return;
      }

      byte[] bytes = _fileSystem.File.ReadAllBytes(localFile);
      BinData bd = new BinData();
      bd.AppendBinary(bytes);

      HandleFTPResult(_ftpConnection.PutFileBd(bd, remoteFile));
    }

    public void DeleteRemoteFile(string remoteFile)
    {
      HandleFTPResult(_ftpConnection.DeleteRemoteFile(remoteFile));
    }

    public void DeleteRemoteDirectory(string directory, bool deleteFiles)
    {
      // A null or empty directory makes the call do nothing.
      if (!string.IsNullOrEmpty(directory))
      {
        if (deleteFiles)
        {
          // DeleteTree works on the current remote directory, so the target is entered first
          // and the previous directory is restored afterwards.
          string previousDirectory = CurrentDirectory;
          CurrentDirectory = directory;
          HandleFTPResult(_ftpConnection.DeleteTree());
          CurrentDirectory = previousDirectory;
        }
        HandleFTPResult(_ftpConnection.RemoveRemoteDir(directory));
      }
    }

    public bool CanConnect
    {
      get
      {
        // Returns true once Connect and Disconnect both return; a failed connect surfaces only
        // through what ChilkatErrorHandler does with it.
        Connect();
        Disconnect();
        return true;
      }
    }

    private void HandleFTPResult(bool resultCode)
    {
      // The last error text is traced under the FtpTrace tag after every call, whether it
      // succeeded or not; only a false result is forwarded to ChilkatErrorHandler.
      string message = ChilkatErrorHandler.GenerateTextMessage(_ftpConnection.LastErrorText);
      _tracer.WriteTrace(TraceType.PlainText, TraceLevel.Trace, "FtpTrace", message);

      if (!resultCode)
      {
        ChilkatErrorHandler.HandleChilkatResult(resultCode, _ftpConnection);   
      }
    }

    #region destructor
    ~FTPServer()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Only an explicit Dispose disconnects, and clearing the client then makes Connected false.
      if (disposing)
      {
        Disconnect();

        _ftpConnection = null;
      }
    }
    #endregion destructor
  }
}
