// Stand-in for Chilkat (ChilkatDnCore), which is not served: Ftp2, the FTP/FTPS client, handed on
// to FluentFTP. Settings are set before Connect; Ssl is implicit TLS, AuthTls explicit (AUTH TLS);
// Passive picks PASV (EPSV with UseEpsv), else active PORT. ConnectTimeout is in seconds.
// The listing (NumFilesAndDirs, GetFilename, GetIsDirectory) is of the current remote directory,
// filtered by ListPattern, and is read again after any change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FluentFTP;

namespace Chilkat
{
    public partial class Ftp2
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private FtpClient _client;
        private List<FtpListItem> _listing;
        private string _listPattern = "*";

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        public string Hostname { get; set; }
        public int Port { get; set; } = 21;
        public string Username { get; set; }
        public string Password { get; set; }
        public int ConnectTimeout { get; set; } = 30;
        public int IdleTimeoutMs { get; set; }
        public bool Passive { get; set; } = true;
        public bool UseEpsv { get; set; }
        public bool AuthTls { get; set; }
        public bool Ssl { get; set; }

        public string ListPattern
        {
            get { return _listPattern; }
            set { _listPattern = value; _listing = null; }
        }

        public bool IsConnected
        {
            get { return _client != null && _client.IsConnected; }
        }

        /// <summary>
        /// The unlock code is ignored and true is always returned; Chilkat checks the code it is
        /// given.
        /// </summary>
        public bool UnlockComponent(string unlockCode)
        {
            _log.Begin("UnlockComponent");
            _log.Info("stand-in: nothing to unlock");
            return true;
        }

        public bool Connect()
        {
            return Run("Connect", () =>
            {
                _client = new FtpClient(Hostname) { Port = Port };
                if (Username != null) _client.Credentials = new NetworkCredential(Username, Password ?? string.Empty);
                _client.Config.ConnectTimeout = ConnectTimeout > 0 ? ConnectTimeout * 1000 : 0;
                if (IdleTimeoutMs > 0) _client.Config.ReadTimeout = _client.Config.DataConnectionReadTimeout = IdleTimeoutMs;
                _client.Config.EncryptionMode = Ssl ? FtpEncryptionMode.Implicit : AuthTls ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
                _client.Config.DataConnectionType = !Passive ? FtpDataConnectionType.PORT : UseEpsv ? FtpDataConnectionType.EPSV : FtpDataConnectionType.PASV;
                _client.Connect();
                _log.Info("connected to " + Hostname + ":" + Port);
            });
        }

        public bool Disconnect()
        {
            return Run("Disconnect", () => { if (IsConnected) _client.Disconnect(); });
        }

        public string GetCurrentRemoteDir()
        {
            string dir = null;
            Run("GetCurrentRemoteDir", () => dir = _client.GetWorkingDirectory());
            return dir;
        }

        public bool ChangeRemoteDir(string remoteDirPath)
        {
            return Run("ChangeRemoteDir", () => _client.SetWorkingDirectory(remoteDirPath));
        }

        /// <summary>The number of entries of the current directory that match ListPattern; -1 on failure.</summary>
        public int NumFilesAndDirs
        {
            get { return Listing() ? _listing.Count : -1; }
        }

        public bool GetIsDirectory(int index)
        {
            return Listing() && index < _listing.Count && _listing[index].Type == FtpObjectType.Directory;
        }

        public string GetFilename(int index)
        {
            return Listing() && index < _listing.Count ? _listing[index].Name : null;
        }

        public bool GetFileBd(string remoteFilePath, BinData binData)
        {
            return Run("GetFileBd", () =>
            {
                byte[] data;
                if (!_client.DownloadBytes(out data, remoteFilePath)) throw new InvalidOperationException("Download of " + remoteFilePath + " failed");
                binData.LoadBinary(data);
            });
        }

        public bool PutFileBd(BinData binData, string remoteFilePath)
        {
            return Run("PutFileBd", () => Check(_client.UploadBytes(binData.GetBinary(), remoteFilePath, FtpRemoteExists.Overwrite), remoteFilePath));
        }

        public bool GetFile(string remoteFilePath, string localFilePath)
        {
            return Run("GetFile", () => Check(_client.DownloadFile(localFilePath, remoteFilePath), remoteFilePath));
        }

        public bool PutFile(string localFilePath, string remoteFilePath)
        {
            return Run("PutFile", () => Check(_client.UploadFile(localFilePath, remoteFilePath, FtpRemoteExists.Overwrite), remoteFilePath));
        }

        /// <summary>The size in bytes of a remote file; -1 when there is none.</summary>
        public int GetSizeByName(string filename)
        {
            long size = -1;
            Run("GetSizeByName", () => size = _client.GetFileSize(filename));
            return (int)size;
        }

        public bool DeleteRemoteFile(string remoteFilePath)
        {
            return Run("DeleteRemoteFile", () => _client.DeleteFile(remoteFilePath));
        }

        /// <summary>Deletes every file and subdirectory in the current remote directory.</summary>
        public bool DeleteTree()
        {
            return Run("DeleteTree", () =>
            {
                foreach (var item in _client.GetListing(_client.GetWorkingDirectory()))
                {
                    if (item.Type == FtpObjectType.Directory) _client.DeleteDirectory(item.FullName);
                    else _client.DeleteFile(item.FullName);
                }
            });
        }

        /// <summary>Removes a directory (RMD), which the server refuses while it still holds anything.</summary>
        public bool RemoveRemoteDir(string remoteDirPath)
        {
            return Run("RemoveRemoteDir", () =>
            {
                var reply = _client.Execute("RMD " + remoteDirPath);
                if (!reply.Success) throw new InvalidOperationException(reply.Code + " " + reply.Message);
            });
        }

        private bool Listing()
        {
            if (_listing != null) return true;
            return Run("GetDirListing", () =>
            {
                _listing = _client.GetListing(_client.GetWorkingDirectory())
                    .Where(i => ChilkatPattern.IsMatch(_listPattern, i.Name)).ToList();
                _log.Info(_listing.Count + " entries match " + _listPattern);
            });
        }

        private static void Check(FtpStatus status, string path)
        {
            if (status == FtpStatus.Failed) throw new InvalidOperationException("Transfer of " + path + " failed");
        }

        private bool Run(string method, Action action)
        {
            _log.Begin(method);
            try
            {
                action();
                if (method != "GetDirListing" && method != "GetCurrentRemoteDir") _listing = null;
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }
    }
}
