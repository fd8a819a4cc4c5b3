// The multi-key editors of a tiered lookup's key column through 047's own components, Fluxor store and
// RemoteDataSource as its Program registers them; their calls through the proxy's routes to 062's
// LookupMultiKeyController are answered by the test.
using System.Globalization;
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>Renders key column 2's multi-key picklist over a stored set "Regions" (North, South) and picks it.</summary>
        private async Task<(IRenderedComponent<MultiValuePicklistFormControl> Picklist, ProxyAnswers Proxy, LookupKeyDto Key)> PickRegions()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/LookupMultiKey/GetMultiKeysWithHeaders" => Json("[{\"Id\":7,\"Description\":\"Regions\",\"Values\":[]}]"),
                "/entityPersistence/LookupMultiKey/GetById" => Json("{\"Id\":7,\"Description\":\"Regions\",\"Values\":[{\"Id\":1,\"LookupValue\":\"North\"},{\"Id\":2,\"LookupValue\":\"South\"}]}"),
                "/entityPersistence/LookupMultiKey/AddOrUpdate" => Json("{\"Id\":7,\"Description\":\"Regions\",\"Values\":[]}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();
            var key = new LookupKeyDto();
            var picklist = _bunit.Render<MultiValuePicklistFormControl>(p => p.Add(c => c.KeyId, 2).Add(c => c.LookupKey, key)
                .Add(c => c.LookupKeyDefinition, new LookupKeyDefinitionDto { Id = 5, LookupKeyType = LookupKeyType.MultiKey }));
            picklist.WaitForAssertion(() => Assert.Contains("Regions", picklist.Find("select").TextContent));
            picklist.Find("select").Change("7");
            picklist.WaitForAssertion(() => Assert.Equal(["North", "South"], Chips(picklist)));
            return (picklist, proxy, key);
        }

        private static IEnumerable<string> Chips(IRenderedComponent<MultiValuePicklistFormControl> picklist) => picklist.FindAll("span.e-chip").Select(c => c.TextContent);

        /// <summary>Types the text and clicks the editor's Add; several entries over stored values ask first.</summary>
        private static async Task TypeAndAdd(IRenderedComponent<MultiValuePicklistFormControl> picklist, string text)
        {
            // the list separator of the culture splits what is typed
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            picklist.Find("div.multi-value input.e-input").Change(text);
            await picklist.FindAll("div.multi-value > button").Single(b => b.TextContent == "Add").ClickAsync(new MouseEventArgs());
            picklist.WaitForAssertion(() => Assert.NotEmpty(picklist.FindAll("div.e-dialog div.e-footer-content button")));
        }

        [Fact]
        public async Task MultiKeyColumnTakesTheSetPickedSplitsTypedValuesIntoChipsAndSavesTheSet()
        {
            var (picklist, proxy, key) = await PickRegions();
            Assert.Equal(7, key.Key2MultiKey.Id);
            Assert.Contains("/entityPersistence/LookupMultiKey/GetById?id=7", proxy.Asked);

            // "a, b" is two values; the set holds values already, so the user chooses to add them
            await TypeAndAdd(picklist, "a, b");
            await picklist.FindAll("div.e-dialog div.e-footer-content button").Single(b => b.TextContent == "Add").ClickAsync(new MouseEventArgs());
            picklist.WaitForAssertion(() => Assert.Equal(["North", "South", "a", "b"], Chips(picklist)));

            await picklist.FindAll("div.multi-value > button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs());
            picklist.WaitForAssertion(() => Assert.Contains("/entityPersistence/LookupMultiKey/AddOrUpdate", proxy.Asked));
            var sent = proxy.Sent.Single();
            Assert.Contains("\"Id\":7", sent, StringComparison.OrdinalIgnoreCase);
            Assert.All(new[] { "North", "South", "a", "b" }, v => Assert.Contains("\"LookupValue\":\"" + v + "\"", sent, StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public async Task ReplacingKeepsEachRepeatedValueOnceAndLeavesTheOthers()
        {
            var (picklist, _, _) = await PickRegions();

            await TypeAndAdd(picklist, "South, West");
            await picklist.FindAll("div.e-dialog div.e-footer-content button").Single(b => b.TextContent == "Replace").ClickAsync(new MouseEventArgs());

            picklist.WaitForAssertion(() => Assert.Equal(["North", "South", "West"], Chips(picklist).Order()));
        }
    }
}
