// The editor components brought in later (the script editor, the IO controller panels of a reader's source and a
// writer's target, ...), each
// through the page or editor that renders it, 047's own services as its Program registers them; calls answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.IManWebUI.Blazor.Data;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task CustomFunctionOpensInTheScriptEditorKeepsTypedParametersAndTestsTheEditedBody()
        {
            // The CustomFunctions page lists one function and answers a script check with a
            // syntax-ok, check-ok result.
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
            // Opening the editor must import its language module through JS interop.
            Assert.Contains(_bunit.JSInterop.Invocations, i => i.Identifier == "import" && (string)i.Arguments[0] == "./js/iman-vbscript.js");
            page.Find("div.e-edit-dialog input[placeholder='Parameter - value']").Change("abc");

            // an edit of the body keeps the value typed for a parameter whose name stays, and drops the removed one
            var editor = page.FindComponent<ScriptEditor>();
            // The body is changed through the editor's ValueChanged callback, as typing would; the
            // new header keeps value and drops width.
            await page.InvokeAsync(() => editor.Instance.ValueChanged.InvokeAsync("function Pad(value)\n  Pad = value * 2\nend function"));
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("div.e-edit-dialog input[placeholder='Parameter - width']")));

            await page.FindAll("div.e-edit-dialog button").Single(b => b.TextContent == "Test").ClickAsync(new MouseEventArgs());
            // The test body must carry the edited script and the value typed before the edit; the
            // property name is compared ignoring case.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("Pad = value * 2") && body.Contains("\"value\":\"abc\"", StringComparison.OrdinalIgnoreCase)));
            // Nothing sent may mention width, neither its box nor its value.
            Assert.DoesNotContain(proxy.Sent, body => body.Contains("width"));
        }

        /// <summary>Opens the CSV writer h2 from /Design with the given target controller (JSON).</summary>
        private async Task<(IRenderedComponent<Pelrobex.IManWebUI.Blazor.Pages.Design.Design> Page, ProxyAnswers Proxy)> OpenWriterWithTarget(string controller, string updatedController)
        {
            // The given controller JSON replaces the IOController text of WRITER_SETUP; if that
            // text ever differs, Replace changes nothing and the default controller stays.
            string setup = WRITER_SETUP.Replace("\"IOController\":{\"Type\":1,\"SupportedTypes\":[1,4],\"Properties\":{\"filedir\":\"/data\",\"filter\":\"ledger.csv\"}}", "\"IOController\":" + controller);
            _bunit.AddAuthorization().SetAuthorized("admin");
            // as Program registers it (the HTTP panel's behaviour list)
            _bunit.Services.AddScoped<WebserviceBehaviourDataManager>();
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/fieldmap/get" => Json(WRITER_FIELD_MAP),
                "/integration/writersetup/getsetup" => Json(setup),
                "/integration/writersetup/updateiocontroller" => Json(setup.Replace(controller, updatedController)),
                var p when p.StartsWith("/entityPersistence/DatabaseConnection") => Json("[]"),
                "/entityPersistence/WebserviceBehaviour" => Json("[{\"BehaviourId\":\"Ledger API\",\"BaseUrl\":\"http://localhost/\"}]"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h2", "WriteLedger", 2, 1, 1, 800));
            // Waits for the destination panel before handing the page back to the test.
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("div.writer-destination")));
            return (page, proxy);
        }

        [Fact]
        public async Task WriterFileTargetShowsTheFilePanelAndWritesAByteOrderMarkOnlyForAnEncodingThatHasOne()
        {
            var (page, proxy) = await OpenWriterWithTarget("{\"Type\":1,\"SupportedTypes\":[1,4],\"Properties\":{\"filedir\":\"/data\",\"filter\":\"ledger.csv\",\"encoding\":\"utf-8\",\"writebom\":\"true\"}}",
                "{\"Type\":1,\"SupportedTypes\":[1,4],\"Properties\":{\"filedir\":\"/data\",\"filter\":\"ledger.csv\",\"encoding\":\"us-ascii\",\"writebom\":\"false\"}}");
            page.WaitForAssertion(() => Assert.Equal("/data", page.Find("div.file-io-controller input[name=filedir]").GetAttribute("value")));
            // With utf-8 and writebom "true", the byte order mark box starts checked.
            Assert.NotNull(page.Find("div.file-io-controller input[name=writebom][checked]"));

            // an encoding without a byte order mark: the option goes, and the whole set is written with writebom false
            page.Find("div.file-io-controller select[name=encoding]").Change("us-ascii");
            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/updateiocontroller", proxy.Asked));
            Assert.Contains("\"filter\":\"ledger.csv\"", proxy.Sent[^1]);
            // The saved set has writebom "false" right after the new encoding, and it keeps the
            // unchanged filter.
            Assert.Contains("\"encoding\":\"us-ascii\",\"writebom\":\"false\"", proxy.Sent[^1]);
            Assert.Empty(page.FindAll("div.file-io-controller input[name=writebom]"));
        }

        [Fact]
        public async Task WriterHttpTargetShowsTheHttpPanelAndOffersModifyOnlyOnceInsertWrites()
        {
            var (page, proxy) = await OpenWriterWithTarget("{\"Type\":4,\"SupportedTypes\":[1,4],\"Properties\":{\"url\":\"http://localhost/ledger\",\"insertop\":\"6\"}}",
                "{\"Type\":4,\"SupportedTypes\":[1,4],\"Properties\":{\"url\":\"http://localhost/ledger\",\"insertop\":\"4\",\"modifyop\":\"2\"}}");
            page.WaitForAssertion(() => Assert.Equal("http://localhost/ledger", page.Find(".http-io-url input").GetAttribute("value")));
            // insert "Don't write": no modify operation to choose
            Assert.Empty(page.FindAll(".http-io-modifyop"));

            // Choosing insert operation 4 saves, and the body carries modifyop "2" although no
            // modify operation was picked.
            page.Find(".http-io-insertop select").Change("4");
            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/updateiocontroller", proxy.Asked));
            Assert.Contains("\"url\":\"http://localhost/ledger\"", proxy.Sent[^1]);
            Assert.Contains("\"insertop\":\"4\"", proxy.Sent[^1]);
            Assert.Contains("\"modifyop\":\"2\"", proxy.Sent[^1]);
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".http-io-modifyop")));
        }

        [Fact]
        public async Task WriterDatabaseTargetShowsTheDatabasePanelAndSavesATypedConnectionString()
        {
            var (page, proxy) = await OpenWriterWithTarget("{\"Type\":2,\"SupportedTypes\":[1,2],\"Properties\":{\"connectstring\":\"Server=localhost;Database=ledger\"}}",
                "{\"Type\":2,\"SupportedTypes\":[1,2],\"Properties\":{\"connectstring\":\"Server=localhost;Database=ledger2\"}}");
            // The connection string is shown in the reveal box as it stands in the setup.
            page.WaitForAssertion(() => Assert.Equal("Server=localhost;Database=ledger", page.Find("div.db-io-controller div.connection-string-reveal input").GetAttribute("value")));

            page.Find("div.db-io-controller div.connection-string-reveal input").Change("Server=localhost;Database=ledger2");
            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/updateiocontroller", proxy.Asked));
            // The body names controller type 2 and the new connection string; the check on the
            // string is split around the value.
            Assert.Contains("\"controllerType\":2", proxy.Sent[^1]);
            Assert.Contains("\"connectstring\":\"Server", proxy.Sent[^1]);
            Assert.Contains("ledger2", proxy.Sent[^1]);
        }

        [Fact]
        public async Task WriterHttpListenerTargetShowsTheListenerItAnswers()
        {
            // The same JSON serves both load and save; this test only reads the listener
            // description shown in the panel.
            const string controller = "{\"Type\":7,\"SupportedTypes\":[7],\"Properties\":{},\"HttpListenerDescription\":\"orders-in - Orders received\"}";
            var (page, _) = await OpenWriterWithTarget(controller, controller);
            page.WaitForAssertion(() => Assert.Equal("orders-in - Orders received", page.Find("div.writer-destination div.io-controller-panel input").GetAttribute("value")));
        }

        /// <summary>Opens the CSV reader h8 with the given source controller (JSON); the service answers a save with <paramref name="updatedController"/>.</summary>
        private Task<(IRenderedComponent<Pelrobex.IManWebUI.Blazor.Pages.Design.Design> Page, ProxyAnswers Proxy)> OpenReaderWithSource(string controller, string updatedController) =>
            OpenReaderEditor(1, path => path switch
            {
                "/integration/readersetup/getsetup" => Json(ReaderSetup(1).Replace("{\"Type\":1,\"Properties\":{}}", controller)),
                "/integration/readersetup/updateiocontroller" => Json(ReaderSetup(1).Replace("{\"Type\":1,\"Properties\":{}}", updatedController)),
                _ => null
            });

        [Fact]
        public async Task ReaderFileSourceShowsTheFilePanelAndWritesAChangedFolderWithTheOtherValues()
        {
            // The file source starts with folder /in; only the folder changes to /in2.
            var (page, proxy) = await OpenReaderWithSource("{\"Type\":1,\"SupportedTypes\":[1,8],\"Properties\":{\"filesystem\":\"local\",\"filedir\":\"/in\",\"filter\":\"*.csv\",\"encoding\":\"utf-8\"}}",
                "{\"Type\":1,\"SupportedTypes\":[1,8],\"Properties\":{\"filesystem\":\"local\",\"filedir\":\"/in2\",\"filter\":\"*.csv\",\"encoding\":\"utf-8\"}}");
            page.WaitForAssertion(() => Assert.Equal("/in", page.Find("div.reader-source input[name=filedir]").GetAttribute("value")));

            page.Find("div.reader-source input[name=filedir]").Change("/in2");
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/updateiocontroller", proxy.Asked));
            Assert.Contains("\"controllerType\":1", proxy.Sent[^1]);
            Assert.Contains("\"filedir\":\"/in2\"", proxy.Sent[^1]);
            Assert.Contains("\"filter\":\"*.csv\"", proxy.Sent[^1]);
            // File system, filter and controller type are sent unchanged beside the new folder.
            Assert.Contains("\"filesystem\":\"local\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task ReaderTransactionSourceShowsTheEntityReadFieldAndWritesThePickedField()
        {
            var (page, proxy) = await OpenReaderWithSource("{\"Type\":8,\"SupportedTypes\":[1,8],\"Properties\":{\"readfield\":\"Code\"},\"TopRecordFieldIds\":[\"Code\",\"Body\"]}",
                "{\"Type\":8,\"SupportedTypes\":[1,8],\"Properties\":{\"readfield\":\"Body\"},\"TopRecordFieldIds\":[\"Code\",\"Body\"]}");
            // The read field Code is preselected; the options come from TopRecordFieldIds.
            page.WaitForAssertion(() => Assert.NotNull(page.Find("div.reader-source div.io-controller-panel option[value=Code][selected]")));

            page.Find("div.reader-source div.io-controller-panel select").Change("Body");
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/updateiocontroller", proxy.Asked));
            Assert.Contains("\"controllerType\":8", proxy.Sent[^1]);
            Assert.Contains("\"readfield\":\"Body\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task ReaderEMailSourceShowsTheEMailPanelAndWritesAChangedFolderWithTheOtherValues()
        {
            // SupportsMonitor is true, so the monitor box shows; dataasattachment is stored as
            // "True".
            const string source = "{\"Type\":5,\"SupportedTypes\":[1,5],\"Properties\":{\"host\":\"mail2\",\"folder\":\"INBOX/Orders\",\"subjectfilter\":\"Order*\"," +
                "\"dataasattachment\":\"True\",\"deletefromserver\":\"False\",\"encoding\":\"\",\"batchsize\":\"200\"},\"SupportsMonitor\":true,\"Monitor\":true,\"SupportsReadPosition\":true}";
            var (page, proxy) = await OpenReaderEditor(1, path => path switch
            {
                "/integration/readersetup/getsetup" or "/integration/readersetup/updateiocontroller" => Json(ReaderSetup(1).Replace("{\"Type\":1,\"Properties\":{}}", source)),
                "/entityPersistence/Pop" => Json("[{\"Id\":\"mail1\",\"Description\":\"Sales\",\"Type\":1},{\"Id\":\"mail2\",\"Description\":\"Orders\",\"Type\":2}]"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.NotNull(page.Find("div.email-io-controller select option[value=mail2][selected]")));
            Assert.Equal("INBOX/Orders", page.Find("div.email-io-controller input[name=folder]").GetAttribute("value"));
            Assert.Single(page.FindAll("div.reader-source input[name=monitor]"));

            page.Find("div.email-io-controller input[name=folder]").Change("INBOX/Archive");
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/updateiocontroller", proxy.Asked));
            Assert.Contains("\"controllerType\":5", proxy.Sent[^1]);
            Assert.Contains("\"folder\":\"INBOX/Archive\"", proxy.Sent[^1]);
            Assert.Contains("\"host\":\"mail2\"", proxy.Sent[^1]);
            Assert.Contains("\"subjectfilter\":\"Order*\"", proxy.Sent[^1]);
            Assert.Contains("\"batchsize\":\"200\"", proxy.Sent[^1]);
            // Every property is sent back with the new folder, and "True" goes out as "true".
            Assert.Contains("\"dataasattachment\":\"true\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task ReaderSourceSwitchesMonitoringAndResetsTheReadPosition()
        {
            // Type 3 supports monitoring, currently off, and has a read position whose LastUid is
            // 42.
            const string source = "{\"Type\":3,\"SupportedTypes\":[3],\"Properties\":{},\"SupportsMonitor\":true,\"Monitor\":false,\"SupportsReadPosition\":true,\"ReadPosition\":{\"LastUid\":42}}";
            var (page, proxy) = await OpenReaderEditor(1, path => path switch
            {
                "/integration/readersetup/getsetup" or "/integration/readersetup/updateiocontroller" or "/integration/readersetup/resetreadpositiontozero"
                    => Json(ReaderSetup(1).Replace("{\"Type\":1,\"Properties\":{}}", source)),
                _ => null
            });
            // The read position panel shows the last uid in brackets.
            page.WaitForAssertion(() => Assert.Contains("(42)", page.Find("div.reader-source div.read-position").TextContent));

            // Checking monitor saves the controller with monitor true.
            page.Find("div.reader-source input[name=monitor]").Change(true);
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/updateiocontroller", proxy.Asked));
            Assert.Contains("\"monitor\":true", proxy.Sent[^1]);
            Assert.Contains("\"controllerType\":3", proxy.Sent[^1]);

            // "Reset to start" calls its own route instead of the controller update.
            page.FindAll("div.read-position button").Single(b => b.TextContent == "Reset to start").Click();
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/resetreadpositiontozero", proxy.Asked));
        }
    }
}
