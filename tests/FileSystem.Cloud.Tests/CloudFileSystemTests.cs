/*
 * Integration tests that run CloudFileSystem against a local Azure Blob storage emulator, using
 * the development-storage connection string unless AZURE_STORAGE_TEST_CONNECTION is set. Each test
 * gets a new container name, "t" plus a GUID, and every path starts with it, so the first segment
 * selects the container and the rest names the blob. The tests cover write and read, appending
 * through a text writer, listings that hide folder markers, subfolder creation, file and folder
 * moves, deletes, and upload errors.
 */
using System;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Cloud;
using Xunit;

namespace FileSystem.Cloud.Tests
{
    /// <summary>
    /// Runs against the Blob storage emulator (Azurite) on this machine; AZURE_STORAGE_TEST_CONNECTION
    /// overrides the emulator's standard connection string.
    /// </summary>
    public class CloudFileSystemTests
    {
        private readonly CloudFileSystem _fs = new CloudFileSystem(new AzureBlobOptions
        {
            AuthMode = AzureAuthMode.AccountKey,
            ConnectionString = Environment.GetEnvironmentVariable("AZURE_STORAGE_TEST_CONNECTION") ?? "UseDevelopmentStorage=true"
        });

        /// <summary>
        /// The "N" format GUID is lowercase hex without hyphens, so the name is a valid container
        /// name and differs for every test.
        /// </summary>
        private readonly string _container = "t" + Guid.NewGuid().ToString("N");

        [Fact]
        public void WrittenFileReadsBack()
        {
            var path = _container + "/in/a.txt";
            _fs.File.WriteAllText(path, "hello");

            Assert.True(_fs.File.Exists(path));
            Assert.Equal("hello", _fs.File.ReadAllText(path));
        }

        [Fact]
        public void TextWriterAppendsAndTextReaderReads()
        {
            var path = _container + "/log.txt";
            // false creates or replaces the blob and true appends, so the two writers together
            // leave "one;two".
            using (var writer = _fs.StreamWriter.CreateStreamWriter(path, false)) writer.Write("one;");
            using (var writer = _fs.StreamWriter.CreateStreamWriter(path, true)) writer.Write("two");

            using var reader = _fs.StreamReader.CreateStreamReader(path);
            Assert.Equal("one;two", reader.ReadToEnd());
        }

        [Fact]
        public void ListingHidesFolderMarkerAndRecursesOnRequest()
        {
            // CreateDirectory makes an empty folder exist. The listing must not return its marker
            // as a file, so root shows only a.csv while both empty and sub appear as folders.
            _fs.Directory.CreateDirectory(_container + "/root/empty");
            _fs.File.WriteAllText(_container + "/root/a.csv", "a");
            _fs.File.WriteAllText(_container + "/root/sub/b.csv", "b");

            Assert.Equal(new[] { _container + "/root/a.csv" }, _fs.Directory.GetFiles(_container + "/root"));
            Assert.Equal(new[] { _container + "/root/empty", _container + "/root/sub" },
                _fs.Directory.GetDirectories(_container + "/root").OrderBy(d => d));
            // The recursive search counts a.csv and sub/b.csv, which is 2.
            Assert.Equal(2, _fs.Directory.GetFiles(_container + "/root", "*.csv", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void EmptyFolderDeletesWithoutRecursionAndNestedFoldersAreListed()
        {
            _fs.Directory.CreateDirectory(_container + "/top/empty");
            _fs.File.WriteAllText(_container + "/top/a/b/c.txt", "c");

            // The recursive listing must include a, which exists only as part of the blob
            // a/b/c.txt, along with the empty folder.
            Assert.Equal(new[] { _container + "/top/a", _container + "/top/a/b", _container + "/top/empty" },
                _fs.Directory.GetDirectories(_container + "/top", "*", SearchOption.AllDirectories).OrderBy(d => d));
            // Deleting without recursion succeeds here because empty holds nothing but its marker.
            _fs.Directory.Delete(_container + "/top/empty");
            Assert.False(_fs.Directory.Exists(_container + "/top/empty"));
        }

        [Fact]
        public void CreatedSubdirectoryExists()
        {
            // FullName is the parent path joined to the new name with a forward slash.
            var sub = _fs.DirectoryInfo.New(_container + "/base").CreateSubdirectory("made");

            Assert.Equal(_container + "/base/made", sub.FullName);
            Assert.True(_fs.Directory.Exists(_container + "/base/made"));
        }

        [Fact]
        public void MovedFileInfoFollowsTheFile()
        {
            _fs.File.WriteAllText(_container + "/old.txt", "moved");
            var file = _fs.FileInfo.New(_container + "/old.txt");
            Assert.True(file.Exists);

            // MoveTo must update this same FileInfo, so afterwards FullName, Exists and OpenText
            // all refer to new.txt.
            file.MoveTo(_container + "/new.txt");

            Assert.Equal(_container + "/new.txt", file.FullName);
            Assert.True(file.Exists);
            using var reader = file.OpenText();
            Assert.Equal("moved", reader.ReadToEnd());
        }

        [Fact]
        public void FailedUploadReachesTheWriter()
        {
            // Uppercase letters and an underscore make an invalid container name, so the service
            // rejects the upload and RequestFailedException must reach the caller.
            Assert.ThrowsAny<Azure.RequestFailedException>(() => _fs.File.WriteAllText("Not_A_Container/a.txt", "a"));
        }

        [Fact]
        public void DirectoryMovesAndOnlyRecursiveDeleteEmptiesIt()
        {
            _fs.File.WriteAllText(_container + "/from/x/y.txt", "y");
            // Moving the folder moves every blob under its prefix, including the nested x/y.txt.
            _fs.Directory.Move(_container + "/from", _container + "/to");

            Assert.False(_fs.Directory.Exists(_container + "/from"));
            Assert.Equal("y", _fs.File.ReadAllText(_container + "/to/x/y.txt"));

            // to still holds a file, so the non-recursive delete throws IOException.
            Assert.Throws<IOException>(() => _fs.Directory.Delete(_container + "/to"));
            _fs.Directory.Delete(_container + "/to", true);
            Assert.False(_fs.Directory.Exists(_container + "/to"));
        }
    }
}
