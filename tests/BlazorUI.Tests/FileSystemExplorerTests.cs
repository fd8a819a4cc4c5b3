// 047's file-system explorer: its toolbar's operations posted to the file operations service (the proxy's
// entityPersistence/FileSystemOps route), and the write actions a picker leaves out.
using System.Net;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor.Components;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// The path that the fake proxy answers. The explorer appends ?fileSystemId=... to it, as
        /// the last assertion of the next test shows.
        /// </summary>
        private const string FILE_OPERATIONS = "/entityPersistence/FileSystemOps/FileOperations";

        [Fact]
        public async Task ExplorerToolbarDeletesTheSelectedFileThroughTheFileOperationsService()
        {
            // proxy is declared before it is assigned so that the reply lambda can read its own
            // Sent list. Once a delete body has been posted, the listing omits orders.csv, as a
            // server would after deleting it.
            ProxyAnswers proxy = null!;
            proxy = Proxy(path => path != FILE_OPERATIONS
                ? new HttpResponseMessage(HttpStatusCode.NotFound)
                : Json("{\"RootPath\":\"/data\",\"AllowDelete\":true,\"AllowCreate\":true,\"Files\":["
                    + (proxy.Sent.Any(body => body.Contains("\"action\":\"delete\"")) ? "" : "{\"Name\":\"orders.csv\",\"IsFile\":true},")
                    + "{\"Name\":\"archive\",\"IsFile\":false}]}"));

            var explorer = _bunit.Render<FileSystemExplorer>(parameters => parameters.Add(e => e.FileSystemId, "local"));
            // Two items: the file and the archive folder.
            explorer.WaitForAssertion(() => Assert.Equal(2, explorer.FindAll("li.e-list-item").Count));
            // Clicking the first item selects orders.csv, which becomes the target of Delete.
            await explorer.Find("li.e-list-item").ClickAsync(new MouseEventArgs());
            await explorer.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Delete").ClickAsync(new MouseEventArgs());

            explorer.WaitForAssertion(() => Assert.Single(explorer.FindAll("li.e-list-item")));
            // Single fails if no delete, or more than one, was posted.
            var delete = JsonDocument.Parse(proxy.Sent.Single(body => body.Contains("\"action\":\"delete\""))).RootElement;
            // The delete names the current folder as "/" even though RootPath is /data, and it
            // lists the file by its name alone.
            Assert.Equal("/", delete.GetProperty("path").GetString());
            Assert.Equal("orders.csv", delete.GetProperty("names").EnumerateArray().Single().GetString());
            Assert.Equal("/entityPersistence/FileSystemOps/FileOperations?fileSystemId=local", proxy.Asked[^1]);
        }

        [Fact]
        public async Task BrowseDialogPickerOffersNoWriteActionsEvenWhereTheFileSystemAllowsThem()
        {
            // Every write flag is set, so any write button that is missing comes from the picker
            // and not from the server.
            Proxy(path => path == FILE_OPERATIONS
                ? Json("{\"RootPath\":\"/\",\"AllowDelete\":true,\"AllowUpload\":true,\"AllowDownload\":true,\"AllowCreate\":true,"
                    + "\"AllowRename\":true,\"AllowMoveCopy\":true,\"Files\":[{\"Name\":\"orders.csv\",\"IsFile\":true}]}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            var dialog = _bunit.Render<FileSystemBrowseDialog>();

            // The browse task is discarded; the test only needs the dialog to open.
            _ = _bunit.Services.GetRequiredService<IFileSystemBrowseService>().BrowseAsync("local", null);

            dialog.WaitForAssertion(() => Assert.Single(dialog.FindAll("li.e-list-item")));
            // The exact set and order of toolbar buttons, so an added write action would fail
            // this.
            Assert.Equal(new[] { "Up", "Back", "Forward", "Sort By", "Refresh", "View", "Details" },
                dialog.FindAll("div.e-toolbar button").Select(b => b.TextContent));
            // No upload label or form appears in the toolbar either.
            Assert.Empty(dialog.FindAll("div.e-toolbar label, div.e-toolbar form"));
            await dialog.Find("li.e-list-item").ContextMenuAsync(new MouseEventArgs());
            // The item's context menu likewise offers only read actions.
            Assert.Equal(new[] { "Open", "Details" }, dialog.FindAll("ul.e-contextmenu button").Select(b => b.TextContent));
        }
    }
}
