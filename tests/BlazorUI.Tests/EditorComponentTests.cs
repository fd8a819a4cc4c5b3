// The editor components brought in later (the script editor, the IO controller panels of a writer's target, ...), each
// through the page or editor that renders it, 047's own services as its Program registers them; calls answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task CustomFunctionOpensInTheScriptEditorKeepsTypedParametersAndTestsTheEditedBody()
        {
            var (proxy, page) = await SetupPage("CustomFunctions", path => path switch
            {
                "/entityPersistence/Functions" => Json("[{\"Id\":3,\"Name\":\"Pad\",\"Body\":\"function Pad(value, width)\\n  Pad = value\\nend function\"}]"),
                "/entitycheck/ConnectionTester/CustomScriptCheck" => Json("{\"SyntaxOk\":true,\"CheckOk\":true,\"Result\":\"abc\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            page.WaitForAssertion(() => Assert.Contains("Pad", page.Find("table.e-table tbody").TextContent));
            await EditFirstRow(page);

            // the script editor holds the body (its language module loaded); the header's parameters get their boxes
            page.WaitForAssertion(() => Assert.Contains("Custom Function", page.Find("div.e-edit-dialog div.script-editor-title").TextContent));
            Assert.Contains(_bunit.JSInterop.Invocations, i => i.Identifier == "import" && (string)i.Arguments[0] == "./js/iman-vbscript.js");
            page.Find("div.e-edit-dialog input[placeholder='Parameter - value']").Change("abc");

            // an edit of the body keeps the value typed for a parameter whose name stays, and drops the removed one
            var editor = page.FindComponent<ScriptEditor>();
            await page.InvokeAsync(() => editor.Instance.ValueChanged.InvokeAsync("function Pad(value)\n  Pad = value * 2\nend function"));
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("div.e-edit-dialog input[placeholder='Parameter - width']")));

            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("Pad = value * 2") && body.Contains("\"value\":\"abc\"", StringComparison.OrdinalIgnoreCase)));
            Assert.DoesNotContain(proxy.Sent, body => body.Contains("width"));
        }
    }
}
