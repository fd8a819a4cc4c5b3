// The function text that calls the tiered lookup being edited, through 047's own component and Fluxor
// store as its Program registers them.
using System.Net;
using Bunit;
using Fluxor;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.TieredLookup;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task TieredLookupFunctionNamesTheLookupsKeysAndIsRedrawnAndCopiedWhenItsTiersChange()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            var entry = new LookupKeyDefinitionDto { Id = 4, LookupId = "TAX", LookupValue = "Tax codes", KeyName = "Country", LookupKeyType = LookupKeyType.Tiered };
            // the tiered lookup the page has initialised
            _bunit.Services.GetRequiredService<IStore>().Features.Values.OfType<IFeature<EditState>>().Single().RestoreState(
                new EditState(false, 0, entry, [], [], [], new List<LookupKeyBatchUpdateEntryDto>()));

            var function = _bunit.Render<TieredLookupFunctionMaterialisation>();

            function.WaitForAssertion(() => Assert.Contains("Array(\"Country\")", function.Find("pre.tiered-lookup-function-text").TextContent));

            // a second tier keyed by product is loaded: the function now names both keys
            var dispatcher = _bunit.Services.GetRequiredService<IDispatcher>();
            var product = new LookupKeyDefinitionDto { Id = 5, LookupId = "TAX", KeyName = "Product", Parent = entry };
            await function.InvokeAsync(() =>
            {
                dispatcher.Dispatch(new GetNextLookupKeyDefinitionsResult(new GetNextKeysResult { LookupKeyDefinitions = [product] }, 1, ["Country", "Product"]));
                dispatcher.Dispatch(new LookupKeyDefinitionStateSetAction());
            });
            function.WaitForAssertion(() => Assert.Contains("Array(%[Country], %[Product])", function.Find("pre.tiered-lookup-function-text").TextContent));

            // Copy puts the call on one line, as a transform's expression takes it
            await function.Find("div.tiered-lookup-function button").ClickAsync(new MouseEventArgs());
            var copied = _bunit.JSInterop.Invocations["navigator.clipboard.writeText"].Single();
            Assert.Equal("TieredLookup(\"TAX\", \"\", Array(\"Country\", \"Product\"), Array(%[Country], %[Product]), True)", copied.Arguments[0]);
        }
    }
}
