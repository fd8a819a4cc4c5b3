// The file explorer's operations (064 FileSystemOpsController, called by the Blazor file explorer) on the local disk:
// list, write (upload), read (download) and delete, with the rules they rest on: the product's own folders stay
// hidden, and each write action needs its right.
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Xunit;

namespace FileOperations.Tests
{
    /// <summary>
    /// The fixture and its Root are shared. Each test works in its own folder (listed, uploads,
    /// deletions) so they don't collide.
    /// </summary>
    [Collection(nameof(FileOperationsFixture))]
    public sealed class FileSystemOpsTests
    {
        private const AuthPPermissions View = AuthPPermissions.FileExplorerView;
        private const AuthPPermissions Edit = AuthPPermissions.FileExplorerEdit;
        private readonly FileOperationsFixture _api;

        public FileSystemOpsTests(FileOperationsFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// customData.fileSystemId picks the file system. "default" is the local disk under the
        /// fixture's Root.
        /// </summary>
        private static object Request(string action, string path, params string[] names)
            => new { action, path, names, customData = new { fileSystemId = "default" } };

        [Fact]
        public async Task ReadListsAFolderWithoutTheProductsConfigurationFolders()
        {
            Directory.CreateDirectory(Path.Combine(_api.Root, "listed", "sub"));
            File.WriteAllText(Path.Combine(_api.Root, "listed", "a.txt"), "abc");

            var folder = await _api.FileOperation(Request("read", _api.VirtualPath("listed")), View);
            var files = folder.GetProperty("files").EnumerateArray().ToDictionary(f => f.GetProperty("name").GetString());
            // Files and folders are listed alike. Names are sorted because the listing order is
            // not part of the contract.
            Assert.Equal(new[] { "a.txt", "sub" }, files.Keys.OrderBy(n => n));
            Assert.True(files["a.txt"].GetProperty("isFile").GetBoolean());
            // Size is in bytes: "abc" is 3.
            Assert.Equal(3, files["a.txt"].GetProperty("size").GetInt64());
            Assert.True(folder.GetProperty("allowUpload").GetBoolean());

            var root = await _api.FileOperation(Request("read", _api.VirtualPath()), View);
            var names = root.GetProperty("files").EnumerateArray().Select(f => f.GetProperty("name").GetString()).ToList();
            Assert.Contains("listed", names);
            // The product's folders are left out of the root listing. The next request shows they
            // are also refused when addressed directly.
            Assert.DoesNotContain("Config", names);
            Assert.DoesNotContain("Cache", names);
            var config = await _api.FileOperation(Request("read", _api.VirtualPath("Config")), View);
            Assert.Equal("Path is not accessible.", config.GetProperty("error").GetProperty("message").GetString());
        }

        [Fact]
        public async Task UploadedFileIsDownloadedAgainAndNotOverwritten()
        {
            Directory.CreateDirectory(Path.Combine(_api.Root, "uploads"));
            // Each send gets a new body, so the second upload posts the same name and content.
            MultipartFormDataContent Upload() => new MultipartFormDataContent
            {
                { new StringContent(_api.VirtualPath("uploads")), "path" },
                { new StringContent("default"), "fileSystemId" },
                { new ByteArrayContent(Encoding.UTF8.GetBytes("written")), "uploadFiles", "b.txt" },
            };

            Assert.Equal(200, (await _api.Send("POST", "/entity-api/FileSystemOps/Upload", Upload(), Edit)).Status);
            Assert.Equal("written", File.ReadAllText(Path.Combine(_api.Root, "uploads", "b.txt")));
            // A second upload of the same name gets 409, and the existing file stays as it was.
            Assert.Equal(409, (await _api.Send("POST", "/entity-api/FileSystemOps/Upload", Upload(), Edit)).Status);

            // Download takes its request as JSON in the downloadInput form field, serialised with
            // the fixture's JSON options.
            string downloadInput = System.Text.Json.JsonSerializer.Serialize(Request("download", _api.VirtualPath("uploads"), "b.txt"), FileOperationsFixture.Json);
            var download = await _api.Send("POST", "/entity-api/FileSystemOps/Download",
                new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("downloadInput", downloadInput) }), View);
            Assert.Equal((200, "written"), download);
        }

        [Fact]
        public async Task DeleteRemovesItemsOnlyForAUserWithTheDeleteRight()
        {
            string file = Path.Combine(_api.Root, "deletions", "c.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "c");

            // View plus Edit does not allow deleting. The refusal comes in the body with code
            // "401", and the file stays.
            var refused = await _api.FileOperation(Request("delete", _api.VirtualPath("deletions"), "c.txt"), View, Edit);
            Assert.Equal("401", refused.GetProperty("error").GetProperty("code").GetString());
            Assert.True(File.Exists(file));

            // FileExplorerDelete is the right delete needs. The reply lists the removed item.
            var deleted = await _api.FileOperation(Request("delete", _api.VirtualPath("deletions"), "c.txt"), View, AuthPPermissions.FileExplorerDelete);
            Assert.Equal("c.txt", Assert.Single(deleted.GetProperty("files").EnumerateArray()).GetProperty("name").GetString());
            Assert.False(File.Exists(file));
        }
    }
}
