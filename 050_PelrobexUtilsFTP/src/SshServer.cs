/*
 * Provides the same controller operations over SFTP with Chilkat's SFtp client, configured from an
 * FtpDto. Connect must run first: it authenticates, starts the SFTP subsystem and resolves the
 * starting directory, which becomes the home directory. The current directory is held in two
 * fields set together, its path and an open directory handle. Listings read the handle and filter
 * names on the client, while file operations join the path with the given name. Each result passes
 * through HandleFTPResult.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Chilkat;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Log;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Resources;

namespace Pelrobex.Utils.FTP
{
  public class SSHServer : IFtpServerController
  {
    private const string DIRECTORY_SEPARATOR = "/";
    private const int FTP_DEFAULT_PORT_SSH = 22;
    /// <summary>
    /// These are the access and creation dispositions passed to OpenFile: createNew fails if the
    /// file exists, and openExisting fails if it does not.
    /// </summary>
    private const string FTP_SSH_MODE_READ = "readOnly";
    private const string FTP_SSH_MODE_WRITE = "writeOnly";
    private const string FTP_SSH_WRITE_MODE_OVERWRITE = "createTruncate";
    private const string FTP_SSH_WRITE_MODE_WRITENEW = "createNew";
    private const string FTP_SSH_WRITE_MODE_OPEN_EXISTING = "openExisting";
    private const int FTP_DEFAULT_PORT = 0; // 0 indicates isDefault see ChilkatFtp

    /// <summary>
    /// Path of the current directory, set together with _SSHHandle, which is a handle opened on
    /// that same path.
    /// </summary>
    private string _SSHDirectory;
    private string _SSHHandle;
    private string _homeDirectory;
    private readonly FtpDto _ftpDto;
    private readonly IFileSystem _fileSystem;
    private readonly ITracerSlim _tracer;

    private SFtp _sshConnection;

    public SSHServer(FtpDto ftpDto, IFileSystem fileSystem, ITracerSlim tracer)
    {
      _ftpDto = ftpDto;
      _fileSystem = fileSystem;
      _tracer = tracer;
    }

    public void Connect()
    {
      _sshConnection = new SFtp();

      ChilkatErrorHandler.HandleChilkatResult(_sshConnection.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE"), _sshConnection);

      // Both DTO timeouts are given in seconds and scaled to milliseconds, e.g. 10 becomes 10000.
      _sshConnection.ConnectTimeoutMs = _ftpDto.ConnectTimeOut * 1000;
      _sshConnection.IdleTimeoutMs = _ftpDto.IdleTimeOut * 1000;
      _sshConnection.ForceV3 = false; //check that server really supports restart write
      _sshConnection.VerboseLogging = true;

      // A port of 0 is replaced by 22 on the shared DTO itself, so later reads of the DTO see 22.
      if (_ftpDto.Port == 0)
        _ftpDto.Port = FTP_DEFAULT_PORT_SSH;
      HandleFTPResult(_sshConnection.Connect(_ftpDto.Address, _ftpDto.Port));
      
      // Without a private key the password is used; with a key and no password, only the key is
      // used; with both, both are sent.
      if (string.IsNullOrEmpty(_ftpDto.SSHPrivateKey))
      {
        HandleFTPResult(_sshConnection.AuthenticatePw(_ftpDto.UserName, _ftpDto.Password));
      }
      else if (string.IsNullOrEmpty(_ftpDto.Password))
      {
        HandleFTPResult(_sshConnection.AuthenticatePk(_ftpDto.UserName, CreateSSHKey()));      
      }
      else
      {
        HandleFTPResult(_sshConnection.AuthenticatePwPk(_ftpDto.UserName, _ftpDto.Password, CreateSSHKey()));      
      }
      
      HandleFTPResult(_sshConnection.InitializeSftp());

      // The login directory is resolved to a path with RealPath, opened as the first directory
      // handle and kept as the home directory.
      _SSHDirectory = _sshConnection.RealPath(GlobalResources.GLOB_STR_DOT, string.Empty);
      _SSHHandle = _sshConnection.OpenDir(_SSHDirectory);
      HandleFTPResult(!string.IsNullOrEmpty(_SSHHandle));
      _homeDirectory = _SSHDirectory;
    }

    public void Disconnect()
    {
      if (Connected)
        _sshConnection.Disconnect();
    }

    public bool Connected { get { return _sshConnection != null && _sshConnection.IsConnected; } }

    public string CurrentDirectory
    {
      get {
        if (Connected)
          return _SSHDirectory;
        else
          return string.Empty;
      }
      set {
        // Null or empty values are ignored; otherwise the directory is opened and its handle
        // replaces the current one.
        if (!string.IsNullOrEmpty(value))
        {
          _SSHHandle = _sshConnection.OpenDir(value);
          HandleFTPResult(!string.IsNullOrEmpty(_SSHHandle));
          _SSHDirectory = value;
        }
      }
    }

    public string HomeDirectory { get { return _homeDirectory; } }

    public List<FtpEntry> ListEntries(string pattern)
    {
      List<FtpEntry> entries = new List<FtpEntry>();

      SFtpDir sftpDir = _sshConnection.ReadDir(_SSHHandle);
      HandleFTPResult(sftpDir != null);

      // The whole directory is read through the handle, so names are matched case-insensitively on
      // the client.
      Wildcard filePattern = new Wildcard(pattern, RegexOptions.IgnoreCase);

      for (int i = 0; i < sftpDir.NumFilesAndDirs; i++)
      {
        SFtpFile sftpFileInfo = sftpDir.GetFileObject(i);
        if (filePattern.IsMatch(sftpFileInfo.Filename))
        {
          entries.Add(new FtpEntry
          {
            Name = sftpFileInfo.Filename,
            IsDirectory = sftpFileInfo.IsDirectory,
            Size = sftpFileInfo.Size64,
            Modified = sftpFileInfo.LastModifiedTime
          });
        }
      }
      return entries;
    }

    public byte[] DownloadBytes(string remoteFile)
    {
      BinData binData = new BinData();

      HandleFTPResult(_sshConnection.DownloadBd(GenerateSSHPath(_SSHDirectory, remoteFile), binData));

      return binData.GetBinary();
    }

    public List<string> GetFileListing(string pattern)
    {
      List<string> fileListing = new List<string>();

      SFtpDir sftpDir = _sshConnection.ReadDir(_SSHHandle);
      HandleFTPResult(sftpDir != null);

      Wildcard filePattern = new Wildcard(pattern, RegexOptions.IgnoreCase);

      for (int i = 0; i < sftpDir.NumFilesAndDirs; i++)
      {
        SFtpFile sftpFileInfo = sftpDir.GetFileObject(i);
        if (!sftpFileInfo.IsDirectory)
        {
          string filename = sftpFileInfo.Filename;
          if (filePattern.IsMatch(filename))
          {
            fileListing.Add(filename);
          }
        }
      }
      return fileListing;
    }

    public void DownloadFile(string remoteFile, string localFile, bool delete)
    {
      remoteFile = GenerateSSHPath(_SSHDirectory, remoteFile);
      if (!_sshConnection.IsConnected)
        Connect();

      // Opening with openExisting makes a missing remote file fail here, before any download. The
      // handle is closed only after the local copy has been written.
      string remoteFileHandle = _sshConnection.OpenFile(remoteFile, FTP_SSH_MODE_READ, FTP_SSH_WRITE_MODE_OPEN_EXISTING);
      HandleFTPResult(!string.IsNullOrEmpty(remoteFileHandle));

      BinData binData = new BinData();

      HandleFTPResult(_sshConnection.DownloadBd(remoteFile, binData));

      _fileSystem.File.WriteAllBytes(localFile, binData.GetBinary());

      HandleFTPResult(_sshConnection.CloseHandle(remoteFileHandle));

      if (delete)
      {
        DeleteRemoteSSHFile(remoteFile);
      }
    }

    public void UploadFile(string localFile, string remoteFile, bool overWriteExisting)
    {
      // E.g. with current directory /home/u and name a.txt, the target becomes /home/u/a.txt.
      remoteFile = GenerateSSHPath(_SSHDirectory, remoteFile);

      byte[] bytes = _fileSystem.File.ReadAllBytes(localFile);
      BinData bd = new BinData();
      bd.LoadBinary(bytes);

      if (!overWriteExisting)
      {
        // createNew fails when the remote file already exists.
        string newFileHandle = _sshConnection.OpenFile(remoteFile, FTP_SSH_MODE_WRITE, FTP_SSH_WRITE_MODE_WRITENEW);
        HandleFTPResult(!string.IsNullOrEmpty(newFileHandle));
        // The probe creates the file empty and closes its handle at once; UploadBd then writes the
        // content.
        HandleFTPResult(_sshConnection.CloseHandle(newFileHandle));
      }

      HandleFTPResult(_sshConnection.UploadBd(bd, remoteFile));
    }

    public void DeleteRemoteFile(string remoteFile)
    {
      DeleteRemoteSSHFile(GenerateSSHPath(_SSHDirectory, remoteFile));
    }

    public void DeleteRemoteDirectory(string directory, bool deleteFiles)
    {
      // Only plain files are deleted, by name within the directory, and subdirectories are left in
      // place.
      if (deleteFiles)
      {
        string currentDir = CurrentDirectory;
        try
        {
          CurrentDirectory = directory;
          List<string> files = GetFileListing("*");
          foreach (var file in files)
          {
            DeleteRemoteFile(file);
          }
        }
        finally
        {
          // Restores the previous directory even when a delete fails. An empty previous directory,
          // as when disconnected, is ignored by the setter.
          CurrentDirectory = currentDir;
        }
      }
      // The directory is passed as given and is not joined to the current directory.
      HandleFTPResult(_sshConnection.RemoveDir(directory));
    }

    public bool CanConnect
    {
      get
      {
        // Returns true once both calls return; failures show only through ChilkatErrorHandler.
        Connect();
        Disconnect();
        return true;
      }
    }

    private int SSHProtocolVersion { get { return _sshConnection.ProtocolVersion; } }

    private SshKey CreateSSHKey()
    {
      // The key's passphrase comes from SSHKeyPassword, which is separate from the login Password.
      return SshKeyLoader.Load(_ftpDto.SSHPrivateKey, _ftpDto.SSHKeyPassword);
    }
    
    private void DeleteRemoteSSHFile(string remoteFile)
    {
      HandleFTPResult(_sshConnection.RemoveFile(remoteFile));
    }

    private string GenerateSSHPath(string path, string file)
    {
      // Adds a separator only when the path lacks a trailing one: /data and x give /data/x, while
      // / and x give /x.
      return path + (StringUtils.Right(path, 1) != DIRECTORY_SEPARATOR ? DIRECTORY_SEPARATOR : string.Empty) + file;
    }

    private void HandleFTPResult(bool resultCode)
    {
      // The last error text is traced under the SshTrace tag after every call, and only a false
      // result reaches ChilkatErrorHandler.
      string message = ChilkatErrorHandler.GenerateTextMessage(_sshConnection.LastErrorText);
      _tracer.WriteTrace(TraceType.PlainText, TraceLevel.Trace, "SshTrace", message);

      if (!resultCode)
      {
        ChilkatErrorHandler.HandleChilkatResult(resultCode, _sshConnection);
      }
    }

    #region destructor
    ~SSHServer()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // An explicit Dispose disconnects and clears the client, after which Connected is false.
      if (disposing)
      {
        Disconnect();

        _sshConnection = null;
      }
    }
    #endregion destructor
  }
}
