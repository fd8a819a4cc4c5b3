// The markup written for components whose .razor held only a comment (issues 18/19), rendered where 047 places them.
using System.Net;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor.Components;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task BrowseDialogExplorerListsTheFolderTheFileOperationsServiceReads()
        {
            var proxy = Proxy(path => path == "/entityPersistence/FileSystemOps/FileOperations"
                ? Json("{\"RootPath\":\"/\",\"AllowDownload\":true,\"CWD\":{\"Name\":\"/\",\"IsFile\":false},"
                    + "\"Files\":[{\"Name\":\"orders.csv\",\"IsFile\":true},{\"Name\":\"archive\",\"IsFile\":false}]}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            var dialog = _bunit.Render<FileSystemBrowseDialog>();

            var browse = _bunit.Services.GetRequiredService<IFileSystemBrowseService>().BrowseAsync("local", null);

            dialog.WaitForAssertion(() => Assert.Equal(2, dialog.FindAll("li.e-list-item").Count));
            Assert.Contains("orders.csv", dialog.Find("li.e-list-item").TextContent);
            Assert.Contains("/entityPersistence/FileSystemOps/FileOperations?fileSystemId=local", proxy.Asked);
            Assert.False(browse.IsCompleted);
        }
    }
}
