// Editing a tiered lookup tier by tier (/Setup/TieredLookups) through 047's own page, tier editors and
// store as its Program registers them; the calls through the proxy's routes to 062's LookupKeyDefinitionController
// and LookupKeyController are answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// Builds one definition row as JSON, with the value wrapped as a typed ValueType and Value
        /// pair. The doubled braces produce literal braces, so Definition(4, "TAX", "Tax codes",
        /// "Country", 5) yields
        /// {"Id":4,"LookupId":"TAX","LookupValue":{"ValueType":"System.String","Value":"Tax
        /// codes"},"KeyName":"Country","LookupKeyType":5}.
        /// </summary>
        private static string Definition(int id, string lookupId, string value, string keyName, int keyType) =>
            $"{{\"Id\":{id},\"LookupId\":\"{lookupId}\",\"LookupValue\":{{\"ValueType\":\"System.String\",\"Value\":\"{value}\"}},\"KeyName\":\"{keyName}\",\"LookupKeyType\":{keyType}}}";

        /// <summary>Two tiered lookups; TAX has the values UK and FR, and under UK a key tier with the key Product.</summary>
        private ProxyAnswers TieredLookupProxy()
        {
            // The variable is declared first so that the lambda can read proxy.Sent. The lambda
            // captures the variable, which is assigned before any request arrives.
            ProxyAnswers proxy = null;
            // GetNextKeyDefinitions answers according to the last body sent. If the body contains
            // "UK", the reply is the key tier, definition 7 keyed by Product. Otherwise it is the
            // value tier, UK as 5 and FR as 6. UpdateDefinitionsForValue returns that tier plus DE
            // as 8. GetKeys and UpdateKeys both return the single key 9, which maps Books to T0.
            proxy = Proxy(path => path switch
            {
                "/entityPersistence/LookupKeyDefinition/GetEntryDefinitions" =>
                    Json($"[{Definition(4, "TAX", "Tax codes", "Country", 5)},{Definition(20, "VAT", "Vat rates", "Region", 5)}]"),
                "/entityPersistence/LookupKeyDefinition/GetNextKeyDefinitions" => proxy.Sent[^1].Contains("\"UK\"")
                    ? Json($"{{\"IsLookupValueResult\":false,\"LookupKeyDefinitions\":[{Definition(7, "TAX", "", "Product", 0)}],\"DistinctKeyNames\":[]}}")
                    : Json($"{{\"IsLookupValueResult\":true,\"LookupKeyDefinitions\":[{Definition(5, "TAX", "UK", "Country", 13)},{Definition(6, "TAX", "FR", "Country", 13)}],\"DistinctKeyNames\":[]}}"),
                "/entityPersistence/LookupKeyDefinition/UpdateDefinitionsForValue" =>
                    Json($"{{\"LookupKeyDefinitions\":[{Definition(5, "TAX", "UK", "Country", 13)},{Definition(6, "TAX", "FR", "Country", 13)},{Definition(8, "TAX", "DE", "Country", 13)}]}}"),
                "/entityPersistence/LookupKey/HasKeys" => Json("{\"LookupId\":\"TAX\",\"HasKeys\":true}"),
                "/entityPersistence/LookupKeyDefinition/DeleteFromParent" => Json("{\"Success\":true,\"DistinctKeyNames\":[]}"),
                "/entityPersistence/LookupKey/GetKeys" or "/entityPersistence/LookupKey/UpdateKeys" =>
                    Json("[{\"Id\":9,\"LookupId\":\"TAX\",\"Key3Min\":{\"ValueType\":\"System.String\",\"Value\":\"Books\"},\"ResultValue\":{\"ValueType\":\"System.String\",\"Value\":\"T0\"}}]"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            return proxy;
        }

        /// <summary>Opens /Setup/TieredLookups through the router, picks TAX and selects its value UK.</summary>
        private async Task<IRenderedComponent<Router>> OpenTaxUnderUk()
        {
            await StartStore();
            // When a route matches, the router renders its page through a RouteView; 0 and 1 are
            // the render-tree sequence numbers.
            RenderFragment<RouteData> found = routeData => builder =>
            {
                builder.OpenComponent<RouteView>(0);
                builder.AddAttribute(1, nameof(RouteView.RouteData), routeData);
                builder.CloseComponent();
            };
            // The router finds routable pages in App's assembly. It is rendered before the
            // navigation so that it reacts to the location change.
            var router = _bunit.Render<Router>(p => p.Add(r => r.AppAssembly, typeof(App).Assembly).Add(r => r.Found, found));
            _bunit.Services.GetRequiredService<NavigationManager>().NavigateTo("/Setup/TieredLookups");

            // The dropdown is filled once GetEntryDefinitions has returned; "Tax codes" is the
            // value of TAX.
            router.WaitForAssertion(() => Assert.Contains("Tax codes", router.Find("span.e-ddl select").TextContent));
            // Picking TAX sends a body without "UK", so the proxy answers with the value tier UK
            // and FR.
            await router.Find("span.e-ddl select").ChangeAsync(new ChangeEventArgs { Value = "TAX" });
            router.WaitForAssertion(() => Assert.Equal(new[] { "UK", "FR" }, router.FindAll("button.lookup-value").Select(b => b.TextContent)));
            // Selecting UK sends a body containing "UK", which loads the key tier; GetKeys for
            // context UK then fills the grid with Books.
            await router.FindAll("button.lookup-value")[0].ClickAsync(new MouseEventArgs());
            router.WaitForAssertion(() => Assert.Contains("Books", router.Find("div.grid-type-list-view").TextContent));
            return router;
        }

        /// <summary>
        /// Finds the one dialog whose text holds the title, then its single footer button labelled
        /// exactly as given. Single throws if there is no match or more than one.
        /// </summary>
        private static Task ConfirmDialog(IRenderedComponent<Router> router, string title, string button) =>
            router.FindAll("div.e-dialog").Single(d => d.TextContent.Contains(title))
                .QuerySelectorAll("div.e-footer-content button").Single(b => b.TextContent == button).ClickAsync(new MouseEventArgs());

        [Fact]
        public async Task TieredLookupsPageOpensTheValueTierThenTheKeysOfTheSelectedValue()
        {
            var proxy = TieredLookupProxy();

            var router = await OpenTaxUnderUk();

            Assert.Single(router.FindComponents<TieredLookupsPage>());
            Assert.Contains("Product", router.Find("div.lookup-key-columns").TextContent);
            Assert.Contains("T0", router.Find("div.grid-type-list-view li").TextContent);
            // Exactly two loads happened: one for the TAX entry and one for the UK value.
            Assert.Equal(2, proxy.Asked.Count(a => a == "/entityPersistence/LookupKeyDefinition/GetNextKeyDefinitions"));
            Assert.Contains("/entityPersistence/LookupKey/GetKeys?lookupId=TAX&lookupKeyContext=UK", proxy.Asked);
        }

        [Fact]
        public async Task PendingKeyChangesAreSentWithTheContextOnlyWhenSaved()
        {
            var proxy = TieredLookupProxy();
            var router = await OpenTaxUnderUk();
            // Save starts disabled because nothing is pending yet.
            Assert.True(router.Find("button.lookup-keys-save").HasAttribute("disabled"));

            // a stored key deleted and a new one added stay pending until Save
            await router.Find("button.lookup-key-delete").ClickAsync(new MouseEventArgs());
            await ConfirmDialog(router, "Delete key", "OK");
            await router.Find("button.lookup-key-add").ClickAsync(new MouseEventArgs());
            // The new-key editor's OK button is found among all buttons by its trimmed text, and
            // there must be only one.
            await router.FindAll("button.e-btn").Single(b => b.TextContent.Trim() == "OK").ClickAsync(new MouseEventArgs());
            // Neither the deletion nor the addition has been sent yet.
            Assert.DoesNotContain("/entityPersistence/LookupKey/UpdateKeys", proxy.Asked);

            await router.Find("button.lookup-keys-save").ClickAsync(new MouseEventArgs());
            router.WaitForAssertion(() => Assert.Contains("/entityPersistence/LookupKey/UpdateKeys", proxy.Asked));
            // This is taken as the UpdateKeys body because it is the last one sent.
            var sent = proxy.Sent[^1];
            Assert.Contains("\"lookupKeyContext\":[\"UK\"]", sent);
            // The deleted key 9 goes with entry type 1, and the added key goes with entry type 0
            // and id 0, under TAX.
            Assert.Contains("\"lookupKeyBatchUpdateEntryType\":1,\"lookupKey\":{\"id\":9", sent);
            Assert.Contains("\"lookupKeyBatchUpdateEntryType\":0,\"lookupKey\":{\"id\":0,\"lookupId\":\"TAX\"", sent);
            // After the save nothing is pending, so Save is disabled again.
            router.WaitForAssertion(() => Assert.True(router.Find("button.lookup-keys-save").HasAttribute("disabled")));
        }

        [Fact]
        public async Task OpeningAnotherLookupWithUnsavedKeysAsksAndSavesFirst()
        {
            var proxy = TieredLookupProxy();
            var router = await OpenTaxUnderUk();
            await router.Find("button.lookup-key-delete").ClickAsync(new MouseEventArgs());
            await ConfirmDialog(router, "Delete key", "OK");

            // Changing the lookup while a deletion is pending asks for confirmation first instead
            // of saving straight away.
            await router.Find("span.e-ddl select").ChangeAsync(new ChangeEventArgs { Value = "VAT" });
            Assert.DoesNotContain("/entityPersistence/LookupKey/UpdateKeys", proxy.Asked);
            await ConfirmDialog(router, "Unsaved changes", "OK");

            // The VAT load is recognised by its definition's value "Vat rates" appearing in the
            // last body.
            router.WaitForAssertion(() => Assert.Contains("Vat rates", proxy.Sent[^1]));
            var saved = proxy.Asked.IndexOf("/entityPersistence/LookupKey/UpdateKeys");
            // UpdateKeys comes before the final GetNextKeyDefinitions, so the pending keys were
            // saved before VAT was loaded.
            Assert.True(saved >= 0 && saved < proxy.Asked.LastIndexOf("/entityPersistence/LookupKeyDefinition/GetNextKeyDefinitions"));
            // The batch was saved under the lookup that was being left, TAX, not the newly chosen
            // VAT.
            Assert.Contains("\"lookupId\":\"TAX\"", proxy.Sent[proxy.Sent.FindIndex(s => s.Contains("lookupKeyBatchEntries"))]);
        }

        [Fact]
        public async Task ValuesAreAddedUnderTheirParentAndDeletedAfterAWarningOfTheirKeys()
        {
            var proxy = TieredLookupProxy();
            var router = await OpenTaxUnderUk();

            // a new value is sent with the rest of its tier, under the lookup's entry definition
            await router.Find("button.lookup-value-add").ClickAsync(new MouseEventArgs());
            await router.Find("div.lookup-value-control input[type=text]").ChangeAsync(new ChangeEventArgs { Value = "DE" });
            await router.Find("button.lookup-value-save").ClickAsync(new MouseEventArgs());
            router.WaitForAssertion(() => Assert.Equal(new[] { "UK", "FR", "DE" }, router.FindAll("button.lookup-value").Select(b => b.TextContent)));
            // The latest body carrying lookupKeyDefinitions is the value-tier update.
            var sent = proxy.Sent.Last(s => s.Contains("\"lookupKeyDefinitions\""));
            // Both the parent definition and the parent point to id 4, the TAX entry definition.
            // The existing FR in the body shows that the whole tier is sent along with the new
            // value.
            Assert.Contains("\"parentLookupKeyDefinition\":{\"id\":4", sent);
            Assert.Contains("\"parent\":{\"id\":4", sent);
            Assert.Contains("\"Value\":\"FR\"", sent);

            // deleting a value that has keys warns of them first
            await router.FindAll("button.lookup-value-delete")[1].ClickAsync(new MouseEventArgs());
            router.WaitForAssertion(() => Assert.Contains("/entityPersistence/LookupKey/HasKeys?lookupId=TAX&lookupKeyContext=FR", proxy.Asked));
            // HasKeys answers true, so the confirmation warns that linked keys will be deleted,
            // and nothing is deleted before OK.
            Assert.Contains("any linked lookup keys for the values will be deleted", router.FindAll("div.e-dialog").Single().TextContent);
            Assert.DoesNotContain("/entityPersistence/LookupKeyDefinition/DeleteFromParent", proxy.Asked);
            await ConfirmDialog(router, "Delete value", "OK");
            router.WaitForAssertion(() => Assert.Equal(new[] { "UK", "DE" }, router.FindAll("button.lookup-value").Select(b => b.TextContent)));
            // The last body names id 6, which is FR's definition.
            Assert.Contains("\"id\":6", proxy.Sent[^1]);
        }
    }
}
