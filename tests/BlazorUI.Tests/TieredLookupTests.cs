// The tiered lookups through 047's own pages and services as its Program registers them; their calls
// through the proxy's routes to 062's LookupKeyDefinitionController are answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Syncfusion.Blazor.Grids;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        private const string TieredLookupRows =
            "[{\"Id\":4,\"LookupId\":\"TAX\",\"LookupValue\":{\"ValueType\":\"System.String\",\"Value\":\"Tax codes\"},\"KeyName\":\"Country\",\"LookupKeyType\":5}]";

        [Fact]
        public async Task TieredLookupSetupListsTheEntryDefinitionsAndRefusesAnEmptyName()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/LookupKeyDefinition/GetEntryDefinitions" => Json(TieredLookupRows),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            _bunit.Services.AddScoped<TieredLookupDataManager>();
            await StartStore();
            var page = _bunit.Render<TieredLookupsGridPage>();

            page.WaitForAssertion(() => Assert.Contains("Tax codes", page.Find("table.e-table tbody").TextContent));

            // a new lookup with no name is not sent to CreateUpdateEntryDefinition
            await page.FindAll("div.e-toolbar button").Single(b => b.TextContent == "Add").ClickAsync(new MouseEventArgs());
            var grid = page.FindComponent<SfGrid<LookupKeyDefinitionDto>>().Instance;
            await page.InvokeAsync(grid.EndEditAsync);
            page.WaitForAssertion(() => Assert.Contains("Lookup name is required.", page.FindAll("div.validation-message").Select(m => m.TextContent)));
            Assert.DoesNotContain("/entityPersistence/LookupKeyDefinition/CreateUpdateEntryDefinition", proxy.Asked);
        }
    }
}
