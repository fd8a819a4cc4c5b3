// The Blazor explorer's calls (/entityPersistence/FileSystemOps/*, which the proxy hands to 062's host as
// entity-api/FileSystemOps/*) answered on 062's own host by 064's FileSystemOpsController.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace EntityPersistence.Tests
{
    /// <summary>
    /// Tests in this collection share one EntityApiFixture instance, and xUnit does not run them in
    /// parallel with other classes in the same collection.
    /// </summary>
    [Collection(nameof(EntityApiFixture))]
    public sealed class FileSystemOpsTests
    {
        private readonly EntityApiFixture _api;

        public FileSystemOpsTests(EntityApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task ExplorerReadOnTheEntityHostListsALocalFolder()
        {
            // A GUID-named folder keeps runs from colliding. The folder holds one file and one
            // subfolder, so the listing must show both kinds of entry.
            string folder = Path.Combine(Path.GetTempPath(), "entity-host-explorer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "abc");
            try
            {
                // The folder path is sent with a trailing "/", and "default" is passed as the
                // fileSystemId inside customData.
                var read = await _api.Send<JsonElement>("POST", "/entity-api/FileSystemOps/FileOperations",
                    new { action = "read", path = folder + "/", customData = new { fileSystemId = "default" } });
                Assert.Equal(HttpStatusCode.OK, read.Status);
                // The names are sorted so the assertion does not depend on the order the listing
                // returns.
                var names = read.Body.GetProperty("files").EnumerateArray().Select(f => f.GetProperty("name").GetString()).OrderBy(n => n);
                Assert.Equal(new[] { "a.txt", "sub" }, names);
            }
            finally
            {
                // The recursive delete removes "sub" and "a.txt" even when an assertion above has
                // failed.
                Directory.Delete(folder, true);
            }
        }
    }
}
