using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Chilkat;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.FTP
{
    /// <summary>
    /// SFTP (SSH) server wrapper - using chilkat
    /// </summary>
    public class SSHServer : IFtpServerController, IConnectivityTest, IDisposable
    {
        /// <summary>
        /// _SSHDirectory is the base used to build full remote paths. _SSHHandle is the open
        /// directory handle that listings read from.
        /// </summary>
        private string _SSHDirectory;
        private string _SSHHandle;
        private FTPServerSettings _ftpSettings;
        private SFtp _sshConnection;

        #region [Constants]
        private const string DIRECTORY_SEPARATOR = "/";
        #endregion

        #region [Public Methods]
        public void Initialise(FTPServerSettings ftpServerSettings)
        {
            _ftpSettings = ftpServerSettings;
        }

        /// <summary>
        /// Connect to the specified FTP server
        /// </summary>
        public void Connect()
        {
            _sshConnection = new SFtp();
            // Unlock the component.
            HandleFTPResult(_sshConnection.UnlockComponent("<chilkat-unlock-code>"));

            //// Set some timeouts measured in milliseconds
            _sshConnection.ConnectTimeoutMs = _ftpSettings.ConnectTimeOut * 1000;
            // The settings hold seconds. For example, 30 becomes 30000 ms for both timeouts.
            _sshConnection.IdleTimeoutMs = _ftpSettings.IdleTimeOut * 1000;

            // V3 is supported by the legacy server
            _sshConnection.ForceV3 = false;
            // Verbose logging gives more detail in the Chilkat error text that the error handler
            // receives.
            _sshConnection.VerboseLogging = true;

            // Connect to the SSH server
            if (_ftpSettings.Port == GlobalResources.FTP_DEFAULT_PORT) _ftpSettings.Port = GlobalResources.FTP_DEFAULT_PORT_SSH;
            // The line above writes the SSH default port back into the shared settings object, so
            // later users of the same settings see that port.
            HandleFTPResult(_sshConnection.Connect(_ftpSettings.Address, _ftpSettings.Port));

            // Select authentication type - where no password use private key
            if (string.IsNullOrEmpty(_ftpSettings.SSHPrivateKey))             
            {
                // With no private key, password login is used. With a key and no password,
                // key-only login is used. When both are set, both are sent.
                HandleFTPResult(_sshConnection.AuthenticatePw(_ftpSettings.UserName, Encryption.DecryptString(_ftpSettings.Password, string.Empty)));
            }
            else if (string.IsNullOrEmpty(_ftpSettings.Password))
            {
                HandleFTPResult(_sshConnection.AuthenticatePk(_ftpSettings.UserName, CreateSSHKey()));
            }
            else
            {
                HandleFTPResult(_sshConnection.AuthenticatePwPk(_ftpSettings.UserName, Encryption.DecryptString(_ftpSettings.Password, string.Empty), CreateSSHKey()));
            }

            // SFTP must be initialised after authentication and before any file or directory call.
            HandleFTPResult(_sshConnection.InitializeSftp());
            // RealPath(".") resolves the login directory to an absolute path. That path becomes
            // the base for relative file names.
            _SSHDirectory = _sshConnection.RealPath(GlobalResources.GLOB_STR_DOT, string.Empty);
            _SSHHandle = _sshConnection.OpenDir(CurrentDirectory);
        }

        /// <summary>
        /// Disconnect the current server
        /// </summary>
        /// <returns></returns>
        public void Disconnect()
        {
            if (Connected)
            {
                _sshConnection.Disconnect();
            }
        }

        /// <summary>
        /// Returns whether there is a connection active or not
        /// </summary>
        /// <returns></returns>
        public bool Connected
        {
            get { return (_sshConnection != null) && (_sshConnection.IsConnected); }
        }

        /// <summary>
        /// Current Directory 
        /// </summary>
        public string CurrentDirectory
        {
            get
            {
                // Returns an empty string when not connected, whatever the stored path is.
                return Connected ? _SSHDirectory : string.Empty;
            }
            set
            {
                // A null or empty value is ignored and the previous directory is kept.
                if (string.IsNullOrEmpty(value) == false)
                {
                    // Opening the directory checks that it exists and provides the handle that
                    // GetFileListing reads. The value is stored as given, not resolved.
                    _SSHHandle = _sshConnection.OpenDir(value);
                    if (string.IsNullOrEmpty(_SSHHandle))
                    {
                        HandleFTPResult(false);
                    }
                    _SSHDirectory = value;
                }
            }
        }

        /// <summary>
        /// Retrieve a list of files from the currently connected server
        /// </summary>
        /// <returns></returns>
        public List<string> GetFileListing(string pattern)
        {
            List<string> fileNames = new List<string>();

            // The listing comes from the handle opened by the last directory change or connect. It
            // does not come from a path.
            SFtpDir dirListing = _sshConnection.ReadDir(_SSHHandle);
            if (dirListing == null)
            {
                HandleFTPResult(false);
            }
            // Unlike FTP, the pattern is applied here on the client side, and matching ignores
            // case.
            Wildcard wildCard = new Wildcard(pattern, RegexOptions.IgnoreCase);
            for (int index = 0; index < dirListing.NumFilesAndDirs; index++)
            {
                SFtpFile dirFile = dirListing.GetFileObject(index);
                if (dirFile.IsDirectory == false)
                {
                    string filename = dirFile.Filename;
                    if (wildCard.IsMatch(filename))
                    {
                        fileNames.Add(filename);
                    }
                }
            }

            return fileNames;
        }

        /// <summary>
        /// Download a file from the SFTP server
        /// </summary>
        /// <param name="remoteFile"></param>
        /// <param name="localFile"></param>
        /// <param name="delete"></param>
        public void DownloadFile(string remoteFile, string localFile, bool delete)
        {
            // Generate path including current directory
            remoteFile = GenerateSSHPath(_SSHDirectory, remoteFile);

            // Open file so can delete afterwards - slightly more complex
            string writeHandle = _sshConnection.OpenFile(remoteFile, FTP_SSH_MODE_READ, FTP_SSH_WRITE_MODE_OPEN_EXISTING);
            // An empty handle means the remote file could not be opened.
            if (string.IsNullOrEmpty(writeHandle))
            {
                HandleFTPResult(false);
            }

            HandleFTPResult(_sshConnection.DownloadFile(writeHandle, localFile));
            // The handle is closed before any delete, so the server does not see an open file.
            HandleFTPResult(_sshConnection.CloseHandle(writeHandle));

            // Delete the remote file after download
            if (delete)
            {
                // remoteFile is already a full path, so the private delete is used.
                // DeleteRemoteFile would prepend the directory a second time.
                DeleteRemoteSSHFile(remoteFile);
            }
        }

        /// <summary>
        /// Upload the local file to the SFTP server
        /// </summary>
        /// <param name="localFile"></param>
        /// <param name="remoteFile"></param>
        public void UploadFile(string localFile, string remoteFile, bool overWriteExisting)
        {
            // "createTruncate" replaces an existing file. "createNew" fails if the file already
            // exists.
            string writeMode = string.Empty;
            if (overWriteExisting)
            {
                writeMode = FTP_SSH_WRITE_MODE_OVERWRITE;
            }
            else
            {
                writeMode = FTP_SSH_WRITE_MODE_WRITENEW;
            }
            // Generate path including current directory
            remoteFile = GenerateSSHPath(_SSHDirectory, remoteFile);
            string writeHandle = _sshConnection.OpenFile(remoteFile, FTP_SSH_MODE_WRITE, writeMode);
            if (string.IsNullOrEmpty(writeHandle))
            {
                HandleFTPResult(false);
            }

            HandleFTPResult(_sshConnection.UploadFile(writeHandle, localFile));
            HandleFTPResult(_sshConnection.CloseHandle(writeHandle));
        }

        /// <summary>
        /// Delete a file from the ftp server
        /// </summary>
        /// <param name="remoteFile"></param>
        public void DeleteRemoteFile(string remoteFile)
        {
            // A relative name is joined to the current directory before deleting.
            DeleteRemoteSSHFile(GenerateSSHPath(_SSHDirectory, remoteFile));
        }

        /// <summary>
        /// Delete a remote directory from the ftp server - including all files if required
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="deleteFiles"></param>
        public void DeleteRemoteDirectory(string directory, bool deleteFiles)
        {
            // SFTP removes only empty directories, so the files are deleted first. Subdirectories
            // are not removed, because the listing skips them.
            if (deleteFiles)
            {
                // Lodge current directory
                string currentDir = CurrentDirectory;

                try
                {
                    // Change to the directory to delete files in
                    CurrentDirectory = directory;
                    // Use time consuming method of retrieving the files to delete
                    foreach (var file in GetFileListing("*"))
                    {
                        DeleteRemoteFile(file);
                    }
                }
                finally
                { 
                    // Restore the current directory
                    CurrentDirectory = currentDir;
                }
            }

            // Delete the actual directory
            HandleFTPResult(_sshConnection.RemoveDir(directory));
        }

        public void Initialise(DomainObject settings)
        {
            _ftpSettings = settings as FTPServerSettings;
        }

        /// <summary>
        /// Say whether the server can connect or not - based upon the current settings
        /// </summary>
        /// <returns></returns>
        public bool CanConnect
        {
            get
            {
                Connect();
                Disconnect();
                return true;
            }
        }
        #endregion

        #region [Private Methods]

        private const int FTP_DEFAULT_PORT_SSH = 22;

        private const string FTP_SSH_MODE_READ = "readOnly";
        private const string FTP_SSH_MODE_WRITE = "writeOnly";

        private const string FTP_SSH_WRITE_MODE_OVERWRITE = "createTruncate";
        private const string FTP_SSH_WRITE_MODE_WRITENEW = "createNew";
        private const string FTP_SSH_WRITE_MODE_OPEN_EXISTING = "openExisting";

        private int SSHProtocolVersion
        {
            get { return _sshConnection.ProtocolVersion;  }
        } 

        /// <summary>
        /// Create a SSH key based upon the
        /// </summary>
        /// <returns></returns>
        private SshKey CreateSSHKey()
        {
            string privateKey = Encryption.DecryptString(_ftpSettings.SSHPrivateKey, string.Empty);

            SshKey sshKey = new SshKey();

            // The decrypted key text must be in OpenSSH private key format.
            ChilkatErrorHandler.HandleChilkatResult(sshKey.FromOpenSshPrivateKey(privateKey), sshKey);

            return sshKey;
        }

        /// <summary>
        /// Delete a file from the ssh2 server
        /// </summary>
        /// <param name="remoteFile"></param>
        private void DeleteRemoteSSHFile(string remoteFile)
        {
            HandleFTPResult(_sshConnection.RemoveFile(remoteFile));
        }

        

        /// <summary>
        /// Generate a ssh path - based upon a current directory and a file name
        /// </summary>
        /// <param name="path"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        private string GenerateSSHPath(string path, string file)
        {
            // A separator is added only when the path does not already end in one. "/home/u" with
            // "a.txt" gives "/home/u/a.txt", and "/" with "a.txt" gives "/a.txt".
            return path + // Current Directory
                (StringUtils.Right(path, 1) != DIRECTORY_SEPARATOR ? DIRECTORY_SEPARATOR : string.Empty) + // Check for root directory - add / or not
                file;  // Put the file (with path and as a ssh path)
        }

        private void HandleFTPResult(bool resultCode)
        {
            if (!resultCode) 
            {
                // Only false results reach the handler, which takes an int, so the value passed is
                // always 0.
                ChilkatErrorHandler.HandleChilkatResult(Convert.ToInt32(resultCode), _sshConnection); 
            }
        }
        #endregion

        #region [IDisposable]
        ~SSHServer()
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
                _sshConnection = null;
            }
        }
        #endregion
    }
}
