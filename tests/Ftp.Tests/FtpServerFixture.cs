using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ftp.Tests
{
    /// <summary>
    /// A vsftpd (Debian package vsftpd) on 127.0.0.1 serving a temporary folder to anonymous users,
    /// who may upload, create and delete; passive transfers.
    /// </summary>
    public sealed class FtpServerFixture : IDisposable
    {
        private const string VSFTPD = "/usr/sbin/vsftpd";
        private readonly Process _server;
        private readonly string _folder;

        public FtpServerFixture()
        {
            if (!File.Exists(VSFTPD))
                throw new InvalidOperationException("The FTP tests need vsftpd: apt-get install vsftpd");

            _folder = Path.Combine(Path.GetTempPath(), "ftp-tests-" + Guid.NewGuid().ToString("N"));
            // vsftpd refuses an anonymous root that its user can write to; the folders below it are open.
            Root = Path.Combine(_folder, "root");
            Directory.CreateDirectory(Root);
            Port = FreePort();
            string config = Path.Combine(_folder, "vsftpd.conf");
            File.WriteAllLines(config, new[]
            {
                "listen=YES", "listen_ipv6=NO", "listen_address=127.0.0.1", "listen_port=" + Port, "background=NO",
                "anonymous_enable=YES", "local_enable=NO", "no_anon_password=YES", "anon_root=" + Root,
                "write_enable=YES", "anon_upload_enable=YES", "anon_mkdir_write_enable=YES", "anon_other_write_enable=YES",
                "anon_umask=022", "pasv_enable=YES", "pasv_address=127.0.0.1", "seccomp_sandbox=NO",
                "secure_chroot_dir=/var/run/vsftpd/empty",
            });
            Directory.CreateDirectory("/var/run/vsftpd/empty");
            _server = Process.Start(new ProcessStartInfo(VSFTPD, config) { UseShellExecute = false, RedirectStandardError = true });

            for (int i = 0; i < 50; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("vsftpd did not start: " + _server.StandardError.ReadToEnd());
        }

        public int Port { get; }

        /// <summary>The served folder on this machine; "/" to FTP clients.</summary>
        public string Root { get; }

        /// <summary>A new folder under the root that anonymous users may write to; returns its local path.</summary>
        public string NewFolder(string name)
        {
            string path = Path.Combine(Root, name);
            Directory.CreateDirectory(path);
            File.SetUnixFileMode(path, (UnixFileMode)Convert.ToInt32("777", 8));
            return path;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!_server.HasExited)
                _server.Kill();
            _server.Dispose();
            Directory.Delete(_folder, true);
        }
    }
}
