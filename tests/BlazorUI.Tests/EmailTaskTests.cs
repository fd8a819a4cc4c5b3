/*
 * Drives the e-mail task editor through a stubbed proxy. Each test opens the transform editor for
 * task 100 with a route table that answers the task load, the system list and the update, and
 * returns null for any other path. The test then reads the rendered panel and changes one control.
 * It checks, through the proxy's lists of asked paths and sent bodies, that the editor posted an
 * update whose JSON carries the change. EMAIL_TASK is shared by all three tests, and the second
 * test rewrites parts of it by exact string replacement.
 */
using System.Linq;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor.Components;
using System.Threading.Tasks;
using Xunit;

namespace BlazorUI.Tests
{
    /// <summary>The e-mail task editor opened from /Design: the panel of the task's action, loaded and saved.</summary>
    public sealed partial class PageTests
    {
        /// <summary>
        /// A stored send task (TaskAction 1) with a plain two-line body and no attachments. The
        /// Replace calls in the second test match this exact text, and string.Replace returns the
        /// string unchanged when nothing matches, so reformatting these substrings would quietly
        /// leave that test on the plain fixture.
        /// </summary>
        private const string EMAIL_TASK = "{\"TaskAction\":1,\"SmtpSystemId\":\"out\",\"To\":\"a@example.com\",\"Subject\":\"Orders\"," +
            "\"Body\":[\"Hello\",\"Today's orders\"],\"Attachments\":[],\"Folder\":\"INBOX\"}";

        [Fact]
        public async Task EmailTaskEditorShowsTheSendPanelAndSavesAChangedSubject()
        {
            // Loose mode makes any JS interop call from the editor's components return a default
            // instead of failing the render, since this test sets up no specific calls.
            _bunit.JSInterop.Mode = JSRuntimeMode.Loose;
            // Opens task 100. The lambda maps each requested path to a canned reply, and the
            // returned proxy records the paths asked and the bodies sent, for the asserts below.
            var (page, proxy) = await OpenTransformEditor(100, path => path switch
            {
                "/integration/emailtask/getemailtask" => Json(EMAIL_TASK),
                "/entityPersistence/smtp" => Json("[{\"EmailId\":\"out\",\"Description\":\"Office SMTP\"}]"),
                "/integration/emailtask/updateemailtask" => Json("{\"OK\":true}"),
                _ => null
            });
            // WaitForAssertion retries until the asynchronously loaded task has rendered its
            // subject.
            page.WaitForAssertion(() => Assert.Equal("Orders", page.Find("div.email-send-panel input.email-send-subject").GetAttribute("value")));
            // The SMTP list arrives through its own request, so it is awaited separately; the
            // select shows the system's Description, not its EmailId.
            page.WaitForAssertion(() => Assert.Contains("Office SMTP", page.Find("select.email-send-system").TextContent));
            // a body not written in the rich form opens as HTML source, with its stylesheet choice
            Assert.Equal("Edit Rich Text", page.Find("div.email-body-editor button.email-body-mode-toggle").TextContent);

            // Change fires the input's change handler. No save button is pressed, so the update
            // checked next comes from the change itself.
            page.Find("input.email-send-subject").Change("Orders today");
            page.WaitForAssertion(() => Assert.Contains("/integration/emailtask/updateemailtask", proxy.Asked));
            // The posted body uses camelCase names, so the check is for "subject" although the
            // loaded JSON used "Subject"; Sent[^1] is the most recent body.
            Assert.Contains("\"subject\":\"Orders today\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task EmailSendPanelEditsItsRichBodyAndAttachmentsThroughTheirEditorsAndSavesThem()
        {
            // The expected saved body keeps this marker at its front, and the chip check below
            // depends on this body opening in the rich form.
            const string sentinel = "<!--iman-wysiwyg:1-->";
            // Only the toolbar module is loosened here; the Reflect.get call that returns the
            // editor's HTML gets an explicit result further down.
            _bunit.JSInterop.SetupModule("./js/rich-text-toolbar.js").Mode = JSRuntimeMode.Loose;
            var (page, proxy) = await OpenTransformEditor(100, path => path switch
            {
                "/integration/emailtask/getemailtask" => Json(EMAIL_TASK.Replace("[\"Hello\",\"Today's orders\"]", "[\"" + sentinel + "<p>Dear %[Order.Customer]</p>\"]")
                    .Replace("\"Attachments\":[]", "\"Attachments\":[\"/out/orders.csv\"],\"FileSystemId\":\"local\"")),
                "/integration/transformfields/get" => Json("{\"TransformHash\":\"h8\",\"Records\":[{\"RecordId\":\"Order\",\"Fields\":[{\"Name\":\"Customer\",\"DataType\":1}]}]}"),
                "/integration/emailtask/updateemailtask" => Json("{\"OK\":true}"),
                _ => null
            });
            // the stored merge field shows as a chip of a known field; the attachment in its row, an empty row after it
            page.WaitForAssertion(() => Assert.False(page.Find("div.email-body-editor span.iman-merge-chip[data-token='Order.Customer']").HasAttribute("data-unresolved")));
            // A missing value attribute maps to "", so the trailing empty row compares as an empty
            // string.
            Assert.Equal(new[] { "/out/orders.csv", "" }, page.FindAll("div.attachments-row input").Select(i => i.GetAttribute("value") ?? ""));
            // Saved reparses the latest sent body on every call, so each wait below sees the
            // emailTask object of the newest update.
            System.Func<string> sentTask = () => proxy.Sent[^1];
            JsonElement Saved() => JsonDocument.Parse(sentTask()).RootElement.GetProperty("emailTask");

            // the editor's HTML (as the browser holds it) goes back as tokens: the chip as its field, a stray '%' encoded
            _bunit.JSInterop.Setup<string>("Reflect.get", _ => true).SetResult(
                "<p>Dear <span class=\"e-mention-chip\"><span class=\"iman-merge-chip\" data-token=\"Order.Customer\">Order ▸ Customer</span></span>, 50% off</p>");
            // The blur makes the editor read its HTML through the Reflect.get setup and post the
            // body; the expected value puts the sentinel back in front of the converted paragraph.
            await page.Find("div.email-body-editor div.e-content").TriggerEventAsync("onblur", new FocusEventArgs());
            page.WaitForAssertion(() => Assert.Equal(sentinel + "<p>Dear %[Order.Customer], 50&#37; off</p>", Saved().GetProperty("body")[0].GetString()));

            // a path typed into the empty row is added; a browsed file replaces the first one
            page.FindAll("div.attachments-row input")[1].Change("%[Order.Customer].pdf");
            // Two entries: the existing path plus the typed one. The empty row that follows is not
            // sent.
            page.WaitForAssertion(() => Assert.Equal(2, Saved().GetProperty("attachments").GetArrayLength()));
            // The click is left pending because it waits on the browse service; the next line
            // completes that browse on the renderer's dispatcher through InvokeAsync.
            var browse = page.FindAll("button.attachments-browse")[0].ClickAsync(new MouseEventArgs());
            // The result's Directory and FileName come back joined as C:\out\march.csv and replace
            // the first attachment.
            await page.InvokeAsync(() => _bunit.Services.GetRequiredService<IFileSystemBrowseService>().Complete(new FileSystemBrowseResult { Directory = @"C:\out", FileName = "march.csv" }));
            await browse;
            page.WaitForAssertion(() => Assert.Equal(@"C:\out\march.csv", Saved().GetProperty("attachments")[0].GetString()));
            // The typed second path keeps its merge token as written.
            Assert.Equal("%[Order.Customer].pdf", Saved().GetProperty("attachments")[1].GetString());
        }

        [Fact]
        public async Task EmailTaskEditorSwitchesToTheDeletePanelAndSavesNothingForAnUnchangedValue()
        {
            // Loose interop again, as in the first test, since nothing here sets up JS calls.
            _bunit.JSInterop.Mode = JSRuntimeMode.Loose;
            var (page, proxy) = await OpenTransformEditor(100, path => path switch
            {
                "/integration/emailtask/getemailtask" => Json(EMAIL_TASK),
                "/entityPersistence/pop" => Json("[{\"Id\":\"in\",\"Description\":\"Office IMAP\"}]"),
                "/integration/emailtask/updateemailtask" => Json("{\"OK\":true}"),
                _ => null
            });
            // Waits for the send panel so that the action select exists before it is changed.
            page.WaitForAssertion(() => page.Find("div.email-send-panel"));
            // eDeleteMail is the option value; the saved JSON shows it as taskAction 2.
            page.Find("select.email-task-action").Change("eDeleteMail");
            // The Folder of the loaded task carries over into the delete panel.
            page.WaitForAssertion(() => Assert.Equal("INBOX", page.Find("div.email-delete-panel input.email-delete-folder").GetAttribute("value")));
            // Only one action panel is rendered at a time.
            Assert.Empty(page.FindAll("div.email-send-panel"));
            page.WaitForAssertion(() => Assert.Contains("\"taskAction\":2", proxy.Sent[^1]));
            // Records how many updates have been posted after the action switch, so the next step
            // can show that an unchanged value adds none.
            int saves = proxy.Asked.Count(p => p == "/integration/emailtask/updateemailtask");

            // The folder already holds INBOX, so writing it again is not a change. The count is
            // compared right afterwards.
            page.Find("input.email-delete-folder").Change("INBOX");
            Assert.Equal(saves, proxy.Asked.Count(p => p == "/integration/emailtask/updateemailtask"));
            // The IMAP list comes from its own request and fills only the delete panel's select.
            page.WaitForAssertion(() => Assert.Contains("Office IMAP", page.Find("select.email-delete-system").TextContent));
            page.Find("select.email-delete-system").Change("in");
            // The chosen Id goes out as popSystemId in the latest update.
            page.WaitForAssertion(() => Assert.Contains("\"popSystemId\":\"in\"", proxy.Sent[^1]));
        }
    }
}
