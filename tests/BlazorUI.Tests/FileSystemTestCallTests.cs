// The file system form's connection test (047 FileSystemEditForm): the record as the form holds it goes to the
// proxy's entityPersistence/FileSystem/test route (062's host), and the result it gives is shown.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task FileSystemTestSendsTheEditedSettingsAndShowsWhyTheConnectionFailed()
        {
            // Config is a JSON string nested inside the record, hence the doubled escaping. The
            // test route replies with a failure and its message.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/FileSystem" => Json("[{\"Id\":\"s3\",\"Description\":\"S3 store\",\"Type\":3,\"Config\":\"{\\\"region\\\":\\\"eu-west-2\\\",\\\"bucket\\\":\\\"orders\\\"}\"}]"),
                "/entityPersistence/FileSystem/test" => Json("{\"Ok\":false,\"ExceptionMessage\":\"The bucket 'orders-2' does not exist.\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            // The grid lists the stored record by its Description once the list request answers.
            var page = _bunit.Render<FileSystemPage>();
            page.WaitForAssertion(() => Assert.Contains("S3 store", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            // Selecting the row and then pressing Edit opens the edit dialog, which shows the S3
            // settings parsed from Config.
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // Only the bucket is changed; the region stays as loaded.
            await page.Find("div.e-edit-dialog input[placeholder='Bucket']").ChangeAsync(new ChangeEventArgs { Value = "orders-2" });
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());

            // The reply's ExceptionMessage becomes the shown result text.
            page.WaitForAssertion(() => Assert.Contains("does not exist", page.Find("p.test-result").TextContent));
            Assert.Contains("/entityPersistence/FileSystem/test", proxy.Asked);
            // The test request must carry both the edited bucket and the unchanged region, which
            // shows that it sends the form's current record rather than the stored one.
            Assert.Contains(proxy.Sent, body => body.Contains("orders-2") && body.Contains("eu-west-2"));
        }
    }
}
