// 047's shared components that no page of this version renders yet (the secret reveal inputs, the API error
// renderer), rendered through their own code and 047's services as its Program registers them; the reveal
// calls through the proxy's routes are answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.Secrets;
using Pelrobex.IManWebUI.Blazor.Model;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// Clicking the reveal button fetches the secret once and shows it in clear text. Clicking
        /// it again puts the mask back from the component's own state, so the test counts exactly
        /// one request in all.
        /// </summary>
        [Fact]
        public async Task SecretInputRevealTheStoredSecretThroughTheRevealServiceAndHideItWithoutACall()
        {
            // Only the exact reveal path gets an answer, the JSON string "s3cret"; every other
            // path gets 404. Seeing "s3cret" in the input therefore proves the component built the
            // path from area DataSources, id erp and field Password.
            var proxy = Proxy(path => path == "/entityPersistence/SecretReveal/DataSources/erp/Password"
                ? Json("\"s3cret\"")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            // Value holds the mask text. RevealArea, RevealId and RevealField together form the
            // coordinate that the reveal path is built from.
            var input = _bunit.Render<SecretInput>(p => p.Add(s => s.Value, "********").Add(s => s.RevealArea, "DataSources")
                .Add(s => s.RevealId, "erp").Add(s => s.RevealField, "Password"));
            // While masked, the input is a password field whose value is the mask text itself.
            Assert.Equal("password", input.Find("input").GetAttribute("type"));
            Assert.Equal("********", input.Find("input").GetAttribute("value"));

            // The reveal is an asynchronous HTTP call, so the new value is awaited with
            // WaitForAssertion rather than checked straight after the click.
            await input.Find("button.reveal").ClickAsync(new MouseEventArgs());
            input.WaitForAssertion(() => Assert.Equal("s3cret", input.Find("input").GetAttribute("value")));
            Assert.Equal("text", input.Find("input").GetAttribute("type"));
            Assert.Equal(SecretInputMode.Revealed, input.Instance.Mode);

            // The second click toggles back to the masked state without waiting, because no
            // request is involved.
            await input.Find("button.reveal").ClickAsync(new MouseEventArgs());
            Assert.Equal("********", input.Find("input").GetAttribute("value"));
            Assert.Equal("password", input.Find("input").GetAttribute("type"));
            // The reveal made the only request, so hiding the secret sent nothing.
            Assert.Single(proxy.Asked);

            // without a reveal coordinate there is nothing to unmask: no reveal button
            var plain = _bunit.Render<SecretInput>(p => p.Add(s => s.Value, "********"));
            // With only Value set there is no coordinate, and the component renders no reveal
            // button.
            Assert.Empty(plain.FindAll("button.reveal"));
        }

        /// <summary>
        /// If the reveal request fails, RevealedValue shows an error and keeps displaying the mask
        /// text.
        /// </summary>
        [Fact]
        public async Task RevealedValueShowTheRefusalAndKeepTheMaskWhenTheSecretIsNotFound()
        {
            // Every path answers 404, so the reveal is always refused.
            var proxy = Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            var value = _bunit.Render<RevealedValue>(p => p.Add(v => v.Value, RevealedValue.BULLETS).Add(v => v.IsSecret, true)
                .Add(v => v.RevealArea, "DataSources").Add(v => v.RevealId, "erp").Add(v => v.RevealField, "Value"));

            await value.Find("button.reveal").ClickAsync(new MouseEventArgs());
            // The refusal text for a 404 appears in span.error once the asynchronous call has
            // returned.
            value.WaitForAssertion(() => Assert.Contains("could not be found", value.Find("span.error").TextContent));
            Assert.Equal(RevealedValue.BULLETS, value.Find("span.revealed-value-text").TextContent);
            // The failed request still went to the reveal route built from the coordinate, here
            // with the field Value.
            Assert.Contains("/entityPersistence/SecretReveal/DataSources/erp/Value", proxy.Asked);

            // a value that is no secret is shown as given, with no reveal button
            var open = _bunit.Render<RevealedValue>(p => p.Add(v => v.Value, "Server=db1").Add(v => v.RevealArea, "DataSources"));
            // Because IsSecret is not set, the value is shown verbatim even though a RevealArea is
            // given.
            Assert.Equal("Server=db1", open.Find("span.revealed-value-text").TextContent);
            Assert.Empty(open.FindAll("button.reveal"));
        }

        /// <summary>
        /// In each case the displayed phrase depends on Status and Detail, not on Title. A 500
        /// whose detail names a UNIQUE constraint becomes the duplicate-name phrase, 404 and 403
        /// get fixed phrases, and status 0 with no detail falls back to the exception's own
        /// message.
        /// </summary>
        [Theory]
        [InlineData(500, "UNIQUE constraint failed: Lookup.Name", "An item with this name already exists.")]
        [InlineData(404, null, "The requested resource was not found.")]
        [InlineData(403, null, "Authentication error: Please log in again.")]
        [InlineData(0, null, "Connection refused")]
        public async Task ApiExceptionRendererShowTheKnownPhraseBeforeTheStatusAndTheDetailsOnlyOnShow(int status, string? detail, string message)
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            // Detail is null in three of the four cases, and the null-forgiving operator lets that
            // null through.
            var error = new ApiException("Connection refused") { Title = "Save failed", Status = status, Detail = detail! };
            var renderer = _bunit.Render<ApiExceptionRenderer>(p => p.Add(r => r.Exception, error));
            Assert.Equal(message, renderer.Find("p.error-message").TextContent);
            // The technical details are not rendered at all until the user asks for them.
            Assert.Empty(renderer.FindAll("div.technical-details"));

            // The first button in the error actions shows the details, which include the exception
            // message. Its label then switches to Hide.
            await renderer.Find("div.error-actions button").ClickAsync(new MouseEventArgs());
            Assert.Contains("Connection refused", renderer.Find("div.technical-details").TextContent);
            Assert.Contains("Hide", renderer.Find("div.error-actions button").TextContent);
        }
    }
}
