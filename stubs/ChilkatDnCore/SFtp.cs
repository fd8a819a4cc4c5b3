// Stand-in for Chilkat (ChilkatDnCore), which is not served: SFtp (SFTP client), SFtpDir, SFtpFile
// and SshKey, handed on to SSH.NET. Connect checks that the host answers; SSH.NET opens the SSH
// session and logs in as one step, which the Authenticate* calls do. Handles from OpenDir/OpenFile
// are names this object keeps: a directory handle holds its path, a file handle an open stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace Chilkat
{
    public class SFtp
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private readonly Dictionary<string, string> _dirHandles = new Dictionary<string, string>();
        private readonly Dictionary<string, SftpFileStream> _fileHandles = new Dictionary<string, SftpFileStream>();
        private int _lastHandle;
        private string _host;
        private int _port;
        private bool _reached;
        private SftpClient _client;

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        public int ConnectTimeoutMs { get; set; } = 30000;
        public int IdleTimeoutMs { get; set; }
        /// <summary>
        /// Nothing in this stub reads ForceV3 or VerboseLogging. In Chilkat, ForceV3 holds the
        /// session to SFTP protocol version 3, and VerboseLogging puts more detail into
        /// LastErrorText.
        /// </summary>
        public bool ForceV3 { get; set; } = true;
        public bool VerboseLogging { get; set; }

        public bool IsConnected
        {
            // Between Connect and a login, this reports true only because the host answered once.
            // Unlike Chilkat, no connection is held open in that time, so a host that goes away is
            // noticed only when an Authenticate call fails.
            get { return _client != null ? _client.IsConnected : _reached; }
        }

        public int ProtocolVersion
        {
            get { return _client != null && _client.IsConnected ? _client.ProtocolVersion : 0; }
        }

        public bool UnlockComponent(string unlockCode)
        {
            _log.Begin("UnlockComponent");
            _log.Info("stand-in: nothing to unlock");
            return true;
        }

        public bool Connect(string domainName, int port)
        {
            return Run("Connect", () =>
            {
                Disconnect();
                // The probe connection is closed again as soon as the host answers. Chilkat keeps
                // the connection it makes in Connect and runs the SSH handshake on it. Here the
                // login opens a second connection, so handshake and host-key errors come from the
                // Authenticate calls, not from Connect.
                using (var tcp = new TcpClient())
                {
                    if (!tcp.ConnectAsync(domainName, port).Wait(ConnectTimeoutMs > 0 ? ConnectTimeoutMs : -1))
                        throw new TimeoutException("No answer from " + domainName + ":" + port);
                }
                _host = domainName;
                _port = port;
                _reached = true;
                _log.Info(domainName + ":" + port + " answers");
            });
        }

        public bool AuthenticatePw(string login, string password)
        {
            return Run("AuthenticatePw", () => Login(new PasswordAuthenticationMethod(login, password ?? string.Empty)));
        }

        public bool AuthenticatePk(string username, SshKey privateKey)
        {
            return Run("AuthenticatePk", () => Login(new PrivateKeyAuthenticationMethod(username, privateKey.Key)));
        }

        public bool AuthenticatePwPk(string username, string password, SshKey privateKey)
        {
            return Run("AuthenticatePwPk", () => Login(
                new PasswordAuthenticationMethod(username, password ?? string.Empty),
                new PrivateKeyAuthenticationMethod(username, privateKey.Key)));
        }

        /// <summary>SSH.NET starts the SFTP subsystem on login: this checks that it is up.</summary>
        public bool InitializeSftp()
        {
            return Run("InitializeSftp", () =>
            {
                if (_client == null || !_client.IsConnected) throw new InvalidOperationException("Not logged in");
                _log.Info("SFTP protocol version " + _client.ProtocolVersion);
            });
        }

        public bool Disconnect()
        {
            foreach (var stream in _fileHandles.Values) stream.Dispose();
            _fileHandles.Clear();
            _dirHandles.Clear();
            if (_client != null)
            {
                if (_client.IsConnected) _client.Disconnect();
                _client.Dispose();
                _client = null;
            }
            _reached = false;
            return true;
        }

        /// <summary>A handle on a directory (an empty path is the login directory); null on failure.</summary>
        public string OpenDir(string path)
        {
            string handle = null;
            Run("OpenDir", () =>
            {
                var dir = string.IsNullOrEmpty(path) ? "." : path;
                if (!_client.GetAttributes(dir).IsDirectory) throw new InvalidOperationException(dir + " is not a directory");
                handle = NewHandle();
                _dirHandles[handle] = dir;
            });
            return handle;
        }

        public SFtpDir ReadDir(string handle)
        {
            SFtpDir listing = null;
            Run("ReadDir", () =>
            {
                string dir;
                if (handle == null || !_dirHandles.TryGetValue(handle, out dir)) throw new InvalidOperationException("Not a directory handle: " + handle);
                listing = new SFtpDir(_client.ListDirectory(dir)
                    .Where(f => f.Name != "." && f.Name != "..")
                    .Select(f => new SFtpFile(f)).ToList());
            });
            return listing;
        }

        public string RealPath(string originalPath, string composePath)
        {
            string path = null;
            Run("RealPath", () =>
            {
                var target = string.IsNullOrEmpty(composePath) ? originalPath : originalPath.TrimEnd('/') + "/" + composePath;
                path = string.IsNullOrEmpty(target) || target == "." ? _client.WorkingDirectory : _client.Get(target).FullName;
            });
            return path;
        }

        /// <summary>
        /// Opens a remote file. access: readOnly, writeOnly or readWrite; createDisposition: openExisting,
        /// createTruncate, createNew, openOrCreate or appendToExisting. Returns a handle, or null on failure.
        /// </summary>
        public string OpenFile(string remotePath, string access, string createDisposition)
        {
            string handle = null;
            Run("OpenFile", () =>
            {
                FileAccess fileAccess;
                switch (access)
                {
                    case "readOnly": fileAccess = FileAccess.Read; break;
                    case "writeOnly": fileAccess = FileAccess.Write; break;
                    case "readWrite": fileAccess = FileAccess.ReadWrite; break;
                    default: throw new ArgumentException("Unknown access: " + access);
                }
                FileMode mode;
                switch (createDisposition)
                {
                    case "openExisting": mode = FileMode.Open; break;
                    case "createTruncate": mode = FileMode.Create; break;
                    case "createNew": mode = FileMode.CreateNew; break;
                    case "openOrCreate": mode = FileMode.OpenOrCreate; break;
                    case "appendToExisting": mode = FileMode.Append; break;
                    default: throw new ArgumentException("Unknown create disposition: " + createDisposition);
                }
                var stream = _client.Open(remotePath, mode, fileAccess);
                handle = NewHandle();
                _fileHandles[handle] = stream;
            });
            return handle;
        }

        public bool CloseHandle(string handle)
        {
            return Run("CloseHandle", () =>
            {
                SftpFileStream stream;
                if (handle != null && _fileHandles.TryGetValue(handle, out stream))
                {
                    stream.Dispose();
                    _fileHandles.Remove(handle);
                }
                else if (handle == null || !_dirHandles.Remove(handle))
                    throw new InvalidOperationException("Unknown handle: " + handle);
            });
        }

        public bool DownloadBd(string remoteFilePath, BinData binData)
        {
            return Run("DownloadBd", () =>
            {
                using (var data = new MemoryStream())
                {
                    _client.DownloadFile(remoteFilePath, data);
                    binData.LoadBinary(data.ToArray());
                }
            });
        }

        public bool UploadBd(BinData binData, string remoteFilePath)
        {
            return Run("UploadBd", () =>
            {
                using (var data = new MemoryStream(binData.GetBinary()))
                    _client.UploadFile(data, remoteFilePath, true);
            });
        }

        /// <summary>Reads the rest of an open file handle into a local file.</summary>
        public bool DownloadFile(string handle, string toFilename)
        {
            return Run("DownloadFile", () =>
            {
                using (var local = File.Create(toFilename))
                    FileStream(handle).CopyTo(local);
            });
        }

        /// <summary>Writes a local file to an open file handle.</summary>
        public bool UploadFile(string handle, string fromFilename)
        {
            return Run("UploadFile", () =>
            {
                using (var local = File.OpenRead(fromFilename))
                    local.CopyTo(FileStream(handle));
            });
        }

        public bool RemoveFile(string filePath)
        {
            return Run("RemoveFile", () => _client.DeleteFile(filePath));
        }

        public bool RemoveDir(string path)
        {
            return Run("RemoveDir", () => _client.DeleteDirectory(path));
        }

        private void Login(params AuthenticationMethod[] methods)
        {
            if (!_reached) throw new InvalidOperationException("Connect first");
            var info = new ConnectionInfo(_host, _port, methods[0].Username, methods);
            if (ConnectTimeoutMs > 0) info.Timeout = TimeSpan.FromMilliseconds(ConnectTimeoutMs);
            var client = new SftpClient(info);
            if (IdleTimeoutMs > 0) client.OperationTimeout = TimeSpan.FromMilliseconds(IdleTimeoutMs);
            try
            {
                client.Connect();
            }
            catch
            {
                client.Dispose();
                throw;
            }
            _client = client;
            _log.Info("logged in as " + methods[0].Username);
        }

        private SftpFileStream FileStream(string handle)
        {
            SftpFileStream stream;
            if (handle == null || !_fileHandles.TryGetValue(handle, out stream)) throw new InvalidOperationException("Not a file handle: " + handle);
            return stream;
        }

        private string NewHandle()
        {
            return (++_lastHandle).ToString("X8");
        }

        private bool Run(string method, Action action)
        {
            _log.Begin(method);
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }
    }

    public class SFtpDir
    {
        private readonly List<SFtpFile> _entries;

        internal SFtpDir(List<SFtpFile> entries)
        {
            _entries = entries;
        }

        public int NumFilesAndDirs
        {
            get { return _entries.Count; }
        }

        public SFtpFile GetFileObject(int index)
        {
            return index >= 0 && index < _entries.Count ? _entries[index] : null;
        }
    }

    public partial class SFtpFile
    {
        internal SFtpFile(string filename, bool isDirectory)
        {
            Filename = filename;
            IsDirectory = isDirectory;
        }

        public string Filename { get; private set; }
        public bool IsDirectory { get; private set; }
    }

    public class SshKey
    {
        private readonly ChilkatLog _log = new ChilkatLog();

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        /// <summary>The passphrase of an encrypted private key; set before loading it.</summary>
        public string Password { get; set; }

        internal PrivateKeyFile Key { get; private set; }

        /// <summary>Loads a private key in OpenSSH (or PEM) text form.</summary>
        public bool FromOpenSshPrivateKey(string keyStr)
        {
            _log.Begin("FromOpenSshPrivateKey");
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(keyStr)))
                    Key = new PrivateKeyFile(stream, string.IsNullOrEmpty(Password) ? null : Password);
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }
    }
}
