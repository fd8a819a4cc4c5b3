using System.Linq;
using Bunit;
using System.Threading.Tasks;
using Xunit;

namespace BlazorUI.Tests
{
    /// <summary>The e-mail task editor opened from /Design: the panel of the task's action, loaded and saved.</summary>
    public sealed partial class PageTests
    {
        private const string EMAIL_TASK = "{\"TaskAction\":1,\"SmtpSystemId\":\"out\",\"To\":\"a@example.com\",\"Subject\":\"Orders\"," +
            "\"Body\":[\"Hello\",\"Today's orders\"],\"Attachments\":[],\"Folder\":\"INBOX\"}";

        [Fact]
        public async Task EmailTaskEditorShowsTheSendPanelAndSavesAChangedSubjectAndBody()
        {
            var (page, proxy) = await OpenTransformEditor(100, path => path switch
            {
                "/integration/emailtask/getemailtask" => Json(EMAIL_TASK),
                "/entityPersistence/smtp" => Json("[{\"EmailId\":\"out\",\"Description\":\"Office SMTP\"}]"),
                "/integration/emailtask/updateemailtask" => Json("{\"OK\":true}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("Orders", page.Find("div.email-send-panel input.email-send-subject").GetAttribute("value")));
            Assert.Equal("Hello\nToday's orders", page.Find("textarea.email-send-body").TextContent);
            page.WaitForAssertion(() => Assert.Contains("Office SMTP", page.Find("select.email-send-system").TextContent));

            page.Find("input.email-send-subject").Change("Orders today");
            page.WaitForAssertion(() => Assert.Contains("/integration/emailtask/updateemailtask", proxy.Asked));
            Assert.Contains("\"subject\":\"Orders today\"", proxy.Sent[^1]);
            page.Find("textarea.email-send-body").Change("Hi\nAll orders");
            page.WaitForAssertion(() => Assert.Contains("\"body\":[\"Hi\",\"All orders\"]", proxy.Sent[^1]));
        }

        [Fact]
        public async Task EmailTaskEditorSwitchesToTheDeletePanelAndSavesNothingForAnUnchangedValue()
        {
            var (page, proxy) = await OpenTransformEditor(100, path => path switch
            {
                "/integration/emailtask/getemailtask" => Json(EMAIL_TASK),
                "/entityPersistence/pop" => Json("[{\"Id\":\"in\",\"Description\":\"Office IMAP\"}]"),
                "/integration/emailtask/updateemailtask" => Json("{\"OK\":true}"),
                _ => null
            });
            page.WaitForAssertion(() => page.Find("div.email-send-panel"));
            page.Find("select.email-task-action").Change("eDeleteMail");
            page.WaitForAssertion(() => Assert.Equal("INBOX", page.Find("div.email-delete-panel input.email-delete-folder").GetAttribute("value")));
            Assert.Empty(page.FindAll("div.email-send-panel"));
            page.WaitForAssertion(() => Assert.Contains("\"taskAction\":2", proxy.Sent[^1]));
            int saves = proxy.Asked.Count(p => p == "/integration/emailtask/updateemailtask");

            page.Find("input.email-delete-folder").Change("INBOX");
            Assert.Equal(saves, proxy.Asked.Count(p => p == "/integration/emailtask/updateemailtask"));
            page.WaitForAssertion(() => Assert.Contains("Office IMAP", page.Find("select.email-delete-system").TextContent));
            page.Find("select.email-delete-system").Change("in");
            page.WaitForAssertion(() => Assert.Contains("\"popSystemId\":\"in\"", proxy.Sent[^1]));
        }
    }
}
