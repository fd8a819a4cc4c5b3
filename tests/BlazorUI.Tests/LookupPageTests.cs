// 047's lookup table list and edit form, rendered as PageTests renders the other pages; the calls
// through the proxy's routes are answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// Walks one table through its edit form: a field whose name is blanked must be refused by
        /// the field editor before anything is sent, and the renamed field must then come back in
        /// the table's save together with the job authorisation the table already had.
        /// </summary>
        [Fact]
        public async Task LookupTablesEditAFieldRefuseAnEmptyNameAndSaveItToTheTablesColumns()
        {
            // The table list holds one table whose Fld01 is enabled and named "Code", with one
            // authorisation (Id 7) for job "orders"; the job list offers "orders" and "stock". Any
            // other path answers 404.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/LookupTable" => Json("[{\"LookupId\":\"VAT\",\"Description\":\"VAT codes \",\"LookupValueLabel\":\"Rate\",\"Fld01Enabled\":true,\"Fld01Name\":\"Code\",\"Fld01Type\":1,"
                                                       + "\"LookupAuthorisation\":{\"0\":{\"Id\":7,\"JobId\":\"orders\"}}}]"),
                "/entityPersistence/IntegrationEssence" => Json("[{\"IntegrationId\":\"orders\",\"Description\":\"Orders to ledger\"},{\"IntegrationId\":\"stock\",\"Description\":\"Stock levels\"}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<LookupTablesPage>();

            // WaitForAssertion retries until the asynchronous load has rendered the row; a plain
            // Find straight after Render could run before the answer arrives.
            page.WaitForAssertion(() => Assert.Contains("VAT codes", page.Find("table.e-table tbody").TextContent));
            // The row is selected first so that the toolbar's Edit has a record to open.
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // the table's first field column, and the jobs: the one allowed and the other
            page.WaitForAssertion(() => Assert.Contains("Stock levels", page.Find("div.security-section").TextContent));
            // The name read from Fld01Name shows as a row of the fields grid.
            Assert.Contains("Code", page.Find("div.lookup-table-fields tbody").TextContent);
            await page.Find("div.lookup-table-fields tr.e-row").ClickAsync(new MouseEventArgs());

            // The blank name must be refused by the field's own save, and the field editor stays
            // open, since the next steps still find #txtFieldName in it.
            page.Find("#txtFieldName input").Change("");
            await page.Find("button.field-save").ClickAsync(new MouseEventArgs());
            Assert.Contains("'Name' must not be empty.", page.Find("div.lookup-field-edit p.error").TextContent);

            // Once the name is valid the field save is accepted, and the dialog's Save then sends
            // the whole table.
            page.Find("#txtFieldName input").Change("Rate code");
            await page.Find("button.field-save").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());

            // the field goes back to its column; the job kept keeps its authorisation id
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"fld01Name\":\"Rate code\"")));
            // proxy.Sent.Last() is the table save. Properties are matched in camel case as the
            // save writes them, while the answers above are read in Pascal case.
            Assert.Contains("\"jobId\":\"orders\"", proxy.Sent.Last());
            // Id 7 in the body shows the existing authorisation was sent back with its id, not as
            // a new one.
            Assert.Contains("\"id\":7", proxy.Sent.Last());
        }

        /// <summary>
        /// The same edit as above, but the job list answers 500; the authorisation the table
        /// already has must still be in the save and not be dropped because no listed job matched
        /// it.
        /// </summary>
        [Fact]
        public async Task LookupTablesKeepTheirJobAuthorisationsWhenTheJobsFailedToLoad()
        {
            // Only the job list fails; the table list is the same as in the test above.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/LookupTable" => Json("[{\"LookupId\":\"VAT\",\"Description\":\"VAT codes\",\"LookupValueLabel\":\"Rate\",\"Fld01Enabled\":true,\"Fld01Name\":\"Code\",\"Fld01Type\":1,"
                                                       + "\"LookupAuthorisation\":{\"0\":{\"Id\":7,\"JobId\":\"orders\"}}}]"),
                "/entityPersistence/IntegrationEssence" => new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent("database unavailable") },
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<LookupTablesPage>();

            page.WaitForAssertion(() => Assert.Contains("VAT codes", page.Find("table.e-table tbody").TextContent));
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());

            // the form says the jobs did not load, and a field edited and saved leaves the table's job as allowed
            page.WaitForAssertion(() => Assert.Contains("Error loading jobs", page.Find("div.security-section p.error").TextContent));
            // With the jobs missing, the field grid still opens its editor for the row.
            await page.Find("div.lookup-table-fields tr.e-row").ClickAsync(new MouseEventArgs());
            page.Find("#txtFieldName input").Change("Rate code");
            await page.Find("button.field-save").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());

            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"fld01Name\":\"Rate code\"")));
            // The job id read with the table is sent back although no job list was ever loaded.
            Assert.Contains("\"jobId\":\"orders\"", proxy.Sent.Last());
            Assert.Contains("\"id\":7", proxy.Sent.Last());
        }
    }
}
