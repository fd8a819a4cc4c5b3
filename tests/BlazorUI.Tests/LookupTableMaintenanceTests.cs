// 047's lookup table maintenance and the lookup field test page, through 047's own page, form and
// data managers; the calls through the proxy's routes to 062's LookupTable and LookupEntry controllers are answered
// by the test.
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
        /// Covers listing, editing and deleting the entries of the table the page makes current on
        /// load, which is the first one returned ("VAT", not "CUR").
        /// </summary>
        [Fact]
        public async Task LookupTableMaintenanceListsTheFirstTablesEntriesSavesAnEditedEntryAndDeletesIt()
        {
            // Paths are matched exactly: "/LookupEntry/VAT" lists the table's entries, the bare
            // "/LookupEntry" answers the save, and "/LookupEntry/VAT/S" answers the delete of key
            // "S". A call for the other table's entries would fall through to 404.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/LookupTable" => Json("[{\"LookupId\":\"VAT\",\"Description\":\"VAT codes\",\"LookupValueLabel\":\"Rate\",\"Fld01Enabled\":true,\"Fld01Name\":\"Ledger code\",\"Fld01Type\":1},"
                                                       + "{\"LookupId\":\"CUR\",\"Description\":\"Currencies\"}]"),
                "/entityPersistence/LookupEntry/VAT" => Json("[{\"LookupId\":\"VAT\",\"LookupKey\":\"S\",\"LookupResult\":\"20\",\"Description\":\"Standard\",\"Fld01\":\"T1\"}]"),
                "/entityPersistence/LookupEntry" => Json("{\"LookupId\":\"VAT\",\"LookupKey\":\"S\"}"),
                "/entityPersistence/LookupEntry/VAT/S" => Json("true"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<LookupTableMaintenancePage>();

            // the first table becomes current: its entries, the value column titled with its value label
            page.WaitForAssertion(() => Assert.Contains("20", page.Find("table.e-table tbody").TextContent));
            page.WaitForAssertion(() => Assert.Contains("Rate", page.Find("table.e-table thead").TextContent));
            // proxy.Asked records each requested path; the entries were fetched for the current
            // table by its LookupId in the path.
            Assert.Contains("/entityPersistence/LookupEntry/VAT", proxy.Asked);

            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Edit").ClickAsync(new MouseEventArgs());
            // The entry form labels the field editor with the table's Fld01Name.
            Assert.Contains("Ledger code", page.Find("div.lookup-entry-form").TextContent);
            // Changes the entry's result and the value of its first field.
            page.Find("input.entry-value").Change("17.5");
            page.Find("div.entry-field input.lookup-field-value").Change("T9");
            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());

            // The result is sent as the string "17.5", not as a number.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"lookupResult\":\"17.5\"")));
            Assert.Contains("\"fld01\":\"T9\"", proxy.Sent.Last());
            // The saved entry carries the current table's id.
            Assert.Contains("\"lookupId\":\"VAT\"", proxy.Sent.Last());

            // a delete names the current table and the entry's key
            await page.Find("tr.e-row").ClickAsync(new MouseEventArgs());
            // The delete path is the table id followed by the entry's LookupKey: VAT, then S.
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Delete").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/entityPersistence/LookupEntry/VAT/S", proxy.Asked));
        }

        [Fact]
        public void LookupFieldTestPageEditsItsEntrysFieldsByType()
        {
            // Every path answers 404, yet the page below still renders its three fields, so no
            // answered call is needed for them.
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));

            var page = _bunit.Render<TestLookupFieldPage>();

            var fields = page.FindAll("div.entry-field");
            Assert.Equal(new[] { "Text", "Number", "Flag" }, fields.Select(f => f.QuerySelector("label")!.TextContent));
            // The second field, "Number", renders as a number input.
            Assert.Equal("number", fields[1].QuerySelector("input")!.GetAttribute("type"));
            page.FindAll("div.entry-field input")[1].Change("12.5");
            // Reading the value attribute back after the change shows the typed value was kept and
            // rendered again.
            Assert.Equal("12.5", page.FindAll("div.entry-field input")[1].GetAttribute("value"));
        }

        /// <summary>
        /// Renders the numeric field control on its own: the entry's Fld02 holds "5", the control
        /// is read-only, and the definition bounds the value to 1..10.
        /// </summary>
        [Fact]
        public void LookupTableNumericFieldControlKeepsReadOnlyAndTheDefinitionsBounds()
        {
            // FieldIndex 2 below selects Fld02, which is why the starting value sits in that
            // property.
            var entry = new Pelrobex.Data.Model.Lookups.LookupEntryDto { Fld02 = "5" };
            var control = _bunit.Render<LookupTableNumericFieldControl>(p => p.Add(c => c.Entry, entry).Add(c => c.FieldIndex, 2)
                .Add(c => c.IsReadOnly, true).Add(c => c.FieldDefinition, new Pelrobex.Data.Model.Lookups.NumericFieldDefinitionDto { MinVal = 1, MaxVal = 10 }));

            Assert.True(control.Find("input").HasAttribute("readonly"));
            // a value past the maximum is written to the entry as the maximum
            control.Find("input").Change("50");
            // "50" is above MaxVal 10, so the entry receives "10". The change event is raised on
            // the element directly, and the clamp still applies while the control is read-only.
            Assert.Equal("10", entry.Fld02);
        }
    }
}
