using System;
using System.Collections.Generic;
using Chilkat;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.FTP
{
    // Server definition types for management studio

    public class FTPServer : IFtpServerController, IConnectivityTest, IDisposable
    {
        #region [Constants]
        private const int FTP_CONNECT_TIMEOUT_MS = 10000;
        private const int FTP_IDLE_TIMEOUT = 10000;
        /// <summary>
        /// A port of 0 in the settings means no port was configured.
        /// </summary>
        private const int FTP_DEFAULT_PORT = 0;
        /// <summary>
        /// 990 is the usual port for implicit FTPS.
        /// </summary>
        private const int FTP_DEFAULT_PORT_IMPLICIT_SSL = 990;
        #endregion

        private Ftp2 _ftpConnection;
        private FTPServerSettings _ftpSettings;

        public void Initialise(FTPServerSettings ftpServerSettings)
        {
            _ftpSettings = ftpServerSettings;
        }

        /// <summary>
        /// Connect to the specified FTP server
        /// </summary>
        public void Connect()
        {
            // A new Chilkat object is created on each connect, so settings from an earlier
            // connection do not carry over.
            _ftpConnection = new Ftp2();

            // Unlock the component.
            HandleFTPResult(_ftpConnection.UnlockComponent("<chilkat-unlock-code>"));

            // Connect to the FTP server.
            _ftpConnection.ConnectTimeout = _ftpSettings.ConnectTimeOut;

            // Idle timeout maximum time before connection closes
            _ftpConnection.IdleTimeoutMs = _ftpSettings.IdleTimeOut * 1000;

            // An empty user name or password leaves the component's own default in place.
            if (!string.IsNullOrEmpty(_ftpSettings.UserName))
            {
                _ftpConnection.Username = _ftpSettings.UserName;
            }
            if (!string.IsNullOrEmpty(_ftpSettings.Password))
            {
                // The stored password is encrypted and is decrypted only when it is handed to the
                // connection.
                _ftpConnection.Password = Encryption.DecryptString(_ftpSettings.Password, string.Empty); ;
            }
            _ftpConnection.Hostname = _ftpSettings.Address;
            // Both passive types use PASV/EPSV. Any other connection type runs in active mode.
            _ftpConnection.Passive = ((_ftpSettings.ConnectionType == FTPConnectionType.Passive) || (_ftpSettings.ConnectionType == FTPConnectionType.PassiveExtended));
            _ftpConnection.UseEpsv = ((_ftpSettings.ConnectionType == FTPConnectionType.PassiveExtended));
            // When the port is 0, the component's default port is kept.
            if (_ftpSettings.Port != 0)
            {
                _ftpConnection.Port = _ftpSettings.Port;
            }

            // Client side SSL - allow failure
            if (_ftpSettings.SSL)
            {
                // Implicit TLS starts encryption as soon as the connection opens, so AUTH TLS must
                // be turned off.
                if (_ftpSettings.ImplicitSSL)
                {
                    _ftpConnection.AuthTls = false;
                    _ftpConnection.Ssl = true;

                    // No port set on setting - sets to default
                    if (_ftpSettings.Port == FTP_DEFAULT_PORT)
                    {
                        // The implicit TLS default is applied only when no port was configured. An
                        // explicit port always wins.
                        _ftpConnection.Port = FTP_DEFAULT_PORT_IMPLICIT_SSL;
                    }
                }
                else
                {
                    _ftpConnection.Ssl = false;
                    // Explicit TLS connects in plain text on the normal port and then upgrades
                    // with AUTH TLS.
                    _ftpConnection.AuthTls = true;   // Explicit
                }
                // Must force passive mode (FTP in SSL_C is incompatible with active mode)
                _ftpConnection.Passive = true;
            }

            // The connect call comes last so that every setting above takes effect for this
            // session.
            HandleFTPResult(_ftpConnection.Connect());
        }

        /// <summary>
        /// Disconnect the current server
        /// </summary>
        /// <returns></returns>
        public void Disconnect()
        {
            // Does nothing if Connect was never called or the link has already dropped.
            if (Connected)
            {
                _ftpConnection.Disconnect();
            }
        }

        /// <summary>
        /// Returns whether there is a connection active or not
        /// </summary>
        /// <returns></returns>
        public bool Connected
        {
            get { return (_ftpConnection != null) && (_ftpConnection.IsConnected); }
        }

        /// <summary>
        /// Current Directory 
        /// </summary>
        public string CurrentDirectory
        {
            get
            {
                return Connected ? _ftpConnection.GetCurrentRemoteDir() : string.Empty;
            }
            set
            {
                HandleFTPResult(_ftpConnection.ChangeRemoteDir(value));
            }
        }

        /// <summary>
        /// Retrieve a list of files from the currently connected server
        /// </summary>
        /// <returns></returns>
        public List<string> GetFileListing(string pattern)
        {
            List<string> fileNames = new List<string>();

            // The pattern filters the entries returned by NumFilesAndDirs and GetFilename.
            // Directories are then skipped in the loop.
            _ftpConnection.ListPattern = pattern;

            for (int index = 0; index < _ftpConnection.NumFilesAndDirs; index++)
            {
                if (_ftpConnection.GetIsDirectory(index) == false)
                {
                    fileNames.Add(_ftpConnection.GetFilename(index));
                }
            }

            return fileNames;
        }

        /// <summary>
        /// Download a file from the ftp server
        /// </summary>
        /// <param name="remoteFile"></param>
        /// <param name="localFile"></param>
        /// <param name="delete"></param>
        public void DownloadFile(string remoteFile, string localFile, bool delete)
        {
            HandleFTPResult(_ftpConnection.GetFile(remoteFile, localFile));
            // The remote file is deleted only after GetFile has returned.
            if (delete)
            {
                DeleteRemoteFile(remoteFile);
            }
        }

        /// <summary>
        /// Upload the local file to the ftp server
        /// </summary>
        /// <param name="localFile"></param>
        /// <param name="remoteFile"></param>
        public void UploadFile(string localFile, string remoteFile, bool overWriteExisting)
        {
            if (!overWriteExisting && _ftpConnection.GetSizeByName(remoteFile) >= 0)
            {
                return;
            }
            HandleFTPResult(_ftpConnection.PutFile(localFile, remoteFile));
        }

        /// <summary>
        /// Delete a file from the ftp server
        /// </summary>
        /// <param name="remoteFile"></param>
        public void DeleteRemoteFile(string remoteFile)
        {
            HandleFTPResult(_ftpConnection.DeleteRemoteFile(remoteFile));
        }


        /// <summary>
        /// Remove a directory from the ftp server
        /// </summary>
        /// <param name="directory">Directory name</param>
        /// <param name="deleteFiles">Delete files first that are messing up the tree</param>
        public void DeleteRemoteDirectory(string directory, bool deleteFiles)
        {
            // A null or empty directory makes this a no-op.
            if (string.IsNullOrEmpty(directory) == false)
            {
                if (deleteFiles)
                {
                    // DeleteTree works on the current remote directory, so the method must change
                    // into it first.
                    string originalDirectory = CurrentDirectory;
                    CurrentDirectory = directory;
                    HandleFTPResult(_ftpConnection.DeleteTree());
                    CurrentDirectory = originalDirectory;
                }
                HandleFTPResult(_ftpConnection.RemoveRemoteDir(directory));
            }
        }

        /// <summary>
        /// Reading this property opens and closes a real connection. It returns true only when
        /// Connect returns normally.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                Connect();
                Disconnect();
                return true;
            }
        }

        /// <summary>
        /// Initialise the class with a domain object
        /// </summary>
        /// <param name="settings"></param>
        public void Initialise(DomainObject settings)
        {
            // The "as" cast yields null when the object is not an FTPServerSettings.
            _ftpSettings = settings as FTPServerSettings;
        }

        #region [Private Methods]
        /// <summary>
        /// Check the result returned from the ftp server
        /// </summary>
        /// <param name="resultCode"></param>
        private void HandleFTPResult(bool resultCode)
        {
            // Only false results are passed to the Chilkat error handler.
            if (resultCode == false)
            {
                ChilkatErrorHandler.HandleChilkatResult(resultCode, _ftpConnection);
            }
        }
        #endregion

        #region [IDisposable]
        /// <summary>
        /// The finalizer passes false, so it never touches _ftpConnection. Disconnecting happens
        /// only through Dispose.
        /// </summary>
        ~FTPServer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calling this again is harmless, because Connected checks for a null connection.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
                _ftpConnection = null;
            }
        }
        #endregion
    }
}
