/*
 * Runs the FTP controller and the FTP file system against the local server from FtpServerFixture,
 * which IClassFixture shares across the whole class. Each test makes its own world-writable folder
 * with NewFolder and connects an anonymous passive controller. It then acts on the remote path
 * "/name" and checks the result in the server's local folder, because FTP "/" is the fixture's
 * Root. Each test gives its folder a distinct name, so the tests can share one server without
 * clashing.
 */
using System;
using System.IO;
using System.Linq;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Ftp;
using Pelrobex.Utils.FTP;
using Xunit;

namespace Ftp.Tests
{
    /// <summary>
    /// FTP tasks (upload, download, delete) and the FTP file system against a local FTP server.
    /// </summary>
    public class FtpTests : IClassFixture<FtpServerFixture>
    {
        private readonly FtpServerFixture _server;
        private readonly Pelrobex.Utils.FileSystem.Windows.FileSystem _localDisk = new Pelrobex.Utils.FileSystem.Windows.FileSystem();

        public FtpTests(FtpServerFixture server)
        {
            _server = server;
        }

        private IFtpServerController Controller(int port)
        {
            // Anonymous login with no password, in passive mode, against the loopback address
            // where the fixture listens.
            var settings = new FtpDto { Address = "127.0.0.1", Port = port, UserName = "anonymous", ConnectionType = FTPConnectionType.Passive };
            return new FTPServerControllerFactory(null, _localDisk).CreateFtpServerController(settings, new NullTracerSlim());
        }

        /// <summary>
        /// Writes the contents to a unique temp file and returns its path as the local source for
        /// UploadFile.
        /// </summary>
        private static string LocalFile(string contents)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            File.WriteAllText(path, contents);
            return path;
        }

        [Fact]
        public void UploadedFilesAreListedByPattern()
        {
            string folder = _server.NewFolder("upload");
            using (IFtpServerController ftp = Controller(_server.Port))
            {
                ftp.Connect();
                ftp.CurrentDirectory = "/upload";
                ftp.UploadFile(LocalFile("id,qty\n1,5\n"), "orders.csv", true);
                ftp.UploadFile(LocalFile("note"), "notes.txt", true);

                // The listing filters by pattern and returns bare file names, so notes.txt is left
                // out and no folder prefix appears.
                Assert.Equal(new[] { "orders.csv" }, ftp.GetFileListing("*.csv"));
            }
            Assert.Equal("id,qty\n1,5\n", File.ReadAllText(Path.Combine(folder, "orders.csv")));
        }

        [Fact]
        public void UploadWithoutOverwriteKeepsTheExistingRemoteFile()
        {
            string folder = _server.NewFolder("keep");
            File.WriteAllText(Path.Combine(folder, "orders.csv"), "old");
            using (IFtpServerController ftp = Controller(_server.Port))
            {
                ftp.Connect();
                ftp.CurrentDirectory = "/keep";
                // With overwrite false, the existing orders.csv keeps "old", but notes.txt, which
                // does not exist yet, is still uploaded.
                ftp.UploadFile(LocalFile("new"), "orders.csv", false);
                ftp.UploadFile(LocalFile("note"), "notes.txt", false);
            }
            Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "orders.csv")));
            Assert.Equal("note", File.ReadAllText(Path.Combine(folder, "notes.txt")));
        }

        [Fact]
        public void DownloadWithDeleteWritesTheLocalFileAndRemovesTheRemoteOne()
        {
            string remote = Path.Combine(_server.NewFolder("download"), "in.csv");
            File.WriteAllText(remote, "a,b");
            string local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            using (IFtpServerController ftp = Controller(_server.Port))
            {
                ftp.Connect();
                ftp.CurrentDirectory = "/download";
                // With true as the last argument the remote file is removed after the download, as
                // the check at the end shows.
                ftp.DownloadFile("in.csv", local, true);
            }

            Assert.Equal("a,b", File.ReadAllText(local));
            Assert.False(File.Exists(remote));
        }

        [Fact]
        public void DeletingARemoteFolderWithItsFilesRemovesIt()
        {
            // the parent must be writable for the folder to be removed from it
            _server.NewFolder("trash");
            string folder = _server.NewFolder("trash/old");
            File.WriteAllText(Path.Combine(folder, "a.csv"), "a");

            using (IFtpServerController ftp = Controller(_server.Port))
            {
                ftp.Connect();
                // True deletes the folder's files along with the folder itself.
                ftp.DeleteRemoteDirectory("/trash/old", true);
            }

            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void DeletingARemoteFolderByItsRelativeNameRemovesIt()
        {
            _server.NewFolder("attic");
            string folder = _server.NewFolder("attic/old");
            File.WriteAllText(Path.Combine(folder, "a.csv"), "a");

            using (IFtpServerController ftp = Controller(_server.Port))
            {
                ftp.Connect();
                ftp.CurrentDirectory = "/attic";
                ftp.DeleteRemoteDirectory("old", true);
                // Deleting by a relative name leaves the current directory where it was.
                Assert.Equal("/attic", ftp.CurrentDirectory);
            }

            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void ConnectingToAPortNobodyListensOnFails()
        {
            // Nothing is expected to listen on port 1, so Connect throws UtilException and
            // Connected stays false.
            using (IFtpServerController ftp = Controller(1))
            {
                Assert.Throws<UtilException>(() => ftp.Connect());
                Assert.False(ftp.Connected);
            }
        }

        [Fact]
        public void FtpFileSystemListsAndReadsRemoteFilesAndRefusesWrites()
        {
            string folder = _server.NewFolder("browse");
            File.WriteAllText(Path.Combine(folder, "a.csv"), "x,y");
            File.WriteAllText(Path.Combine(folder, "skip.txt"), "-");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "b.csv"), "z");

            // The controller is handed over unconnected, and no Connect call is made before the
            // reads below.
            using (var fileSystem = new FtpFileSystem(Controller(_server.Port)))
            {
                // AllDirectories recurses into sub and "*.csv" drops skip.txt. The results are
                // full remote paths, sorted before they are compared.
                Assert.Equal(new[] { "/browse/a.csv", "/browse/sub/b.csv" },
                    fileSystem.Directory.GetFiles("/browse", "*.csv", SearchOption.AllDirectories).OrderBy(p => p));
                Assert.Equal("x,y", fileSystem.File.ReadAllText("/browse/a.csv"));
                Assert.Equal(3, fileSystem.FileInfo.New("/browse/a.csv").Length);
                Assert.True(fileSystem.Directory.Exists("/browse/sub"));
                // File.Exists is false for a path that names a directory.
                Assert.False(fileSystem.File.Exists("/browse/sub"));
                // This file system is read-only here, so a write throws NotSupportedException
                // instead of reaching the server.
                Assert.Throws<NotSupportedException>(() => fileSystem.File.WriteAllText("/browse/c.csv", "c"));
            }
        }
    }
}
