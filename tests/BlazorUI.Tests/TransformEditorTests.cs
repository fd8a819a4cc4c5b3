/*
 * Bunit tests that render the Design page as an admin, open transform h8 on it through the page's
 * OnModelSelected, and then drive each transform editor by changing inputs and clicking buttons.
 * Every HTTP path the page asks for goes to an answer function built here: the test's own answer
 * is tried first, and a null from it falls back to the shared field map and update replies. Each
 * test then checks the paths in proxy.Asked and the request bodies in proxy.Sent, reading Sent[^1]
 * as the body of the most recent call. Both openers keep the same order: authorize, render, wait
 * for the design title, then select h8.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Xunit;

namespace BlazorUI.Tests
{
    /// <summary>The transform editors opened from /Design's editor host (readers, flatten, hierarchy, tasks, ...).</summary>
    public sealed partial class PageTests
    {
        /// <summary>A reader's field map: one record with two fields and a path column.</summary>
        private const string READER_FIELD_MAP = "{\"TransformHash\":\"h8\",\"Capabilities\":3,\"DefinitionToken\":\"t8\"," +
            "\"Columns\":[{\"Key\":\"xpath\",\"Header\":\"Path\",\"Kind\":\"Text\",\"Visible\":true}]," +
            "\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Order\",\"Fields\":[" +
            "{\"FieldHash\":\"f1\",\"FieldName\":\"Code\",\"Values\":{\"xpath\":\"/code\"}}," +
            "{\"FieldHash\":\"f2\",\"FieldName\":\"Qty\",\"Values\":{\"xpath\":\"/qty\"}}]}]}";

        /// <summary>
        /// Builds the setup reply for reader h8 with one option, HeaderRows set to "1", and the
        /// single record Order. ReaderSetup(6), for example, yields "ReaderType":6 with HeaderRows
        /// "1", and the options panel starts from that value.
        /// </summary>
        private static string ReaderSetup(int readerType) => "{\"TransformHash\":\"h8\",\"ReaderType\":" + readerType +
            ",\"Options\":{\"HeaderRows\":\"1\"},\"IOController\":{\"Type\":1,\"Properties\":{}}," +
            "\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Order\"}],\"NamespaceDeclarations\":[]}";

        /// <summary>Opens the reader transform h8 of the given sub-type from /Design; other calls answered by <paramref name="answer"/>.</summary>
        private async Task<(IRenderedComponent<Pelrobex.IManWebUI.Blazor.Pages.Design.Design> Page, ProxyAnswers Proxy)> OpenReaderEditor(
            int readerType, System.Func<string, HttpResponseMessage?>? answer = null)
        {
            // Authorization is set before RenderDesign, so the page is rendered under the admin
            // role.
            _bunit.AddAuthorization().SetAuthorized("admin");
            // Only when the test's answer returns null, or no answer was given, does the switch
            // supply the field map, the update reply and this sub-type's setup. The update reply
            // is the same map wrapped with an empty ChildTransformHashes, and any other path gets
            // null. The third value from RenderDesign is not used.
            var (page, proxy, _) = await RenderDesign(path => answer?.Invoke(path) ?? path switch
            {
                "/integration/fieldmap/get" => Json(READER_FIELD_MAP),
                "/integration/fieldmap/update" => Json("{\"FieldMap\":" + READER_FIELD_MAP + ",\"ChildTransformHashes\":[]}"),
                "/integration/readersetup/getsetup" => Json(ReaderSetup(readerType)),
                _ => null
            });
            // Waiting for the title "orders" makes sure the design has loaded before h8 is
            // selected.
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            // The selection runs inside InvokeAsync so it goes through the renderer's dispatcher.
            // The reader sub-type is the fourth argument, and the other numbers are passed as they
            // stand.
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h8", "ReadOrders", 1, readerType, 1, 800));
            // Two rows are expected because READER_FIELD_MAP holds one record, Order, with two
            // fields: Code at /code and Qty at /qty.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.reader-editor tr.e-row").Count));
            // The setup fetch carries the hash in its query string, so this exact path must be in
            // Asked.
            Assert.Contains("/integration/readersetup/getsetup?transformHash=h8", proxy.Asked);
            return (page, proxy);
        }

        /// <summary>
        /// One run for each listed reader sub-type. The same field map and HeaderRows setup serve
        /// all six.
        /// </summary>
        [Theory]
        [InlineData(6)]  // fixed width
        [InlineData(12)] // JSON
        [InlineData(3)]  // XML
        [InlineData(7)]  // Excel
        [InlineData(2)]  // database
        [InlineData(14)] // parameter
        public async Task ReaderEditorOfEachKindShowsItsFieldsAndSavesAChangedOption(int readerType)
        {
            var (page, proxy) = await OpenReaderEditor(readerType);
            // Row index 1 is the second field, Qty, so its path column shows /qty.
            Assert.Contains("/qty", page.FindAll("div.reader-editor tr.e-row")[1].TextContent);

            // The options panel is filled only once the setup reply arrives, so the test waits for
            // HeaderRows to show "1" before changing it.
            page.WaitForAssertion(() => Assert.Equal("1", page.Find("div.reader-options input[name=HeaderRows]").GetAttribute("value")));
            // No save button is pressed: the change event alone is expected to post the reader
            // setup update.
            page.Find("div.reader-options input[name=HeaderRows]").Change("2");
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/update", proxy.Asked));
            // The new value goes out as the string "2", in the same form as the setup's options.
            Assert.Contains("\"HeaderRows\":\"2\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task FixedWidthReaderEditsAFieldsPositionAndLength()
        {
            var (page, proxy) = await OpenReaderEditor(6);
            // A double click on the Qty row opens the field edit form, with the fixed-width inputs
            // for sub-type 6.
            await page.FindAll("div.reader-editor tr.e-row")[1].DoubleClickAsync(new MouseEventArgs());
            page.Find("input.fixed-width-field-position").Change("10");
            page.Find("input.fixed-width-field-length").Change("4");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/fieldmap/update", proxy.Asked));
            // Position and length are sent as the strings "10" and "4", not as numbers, in the
            // field map update body.
            Assert.Contains("\"Position\":\"10\"", proxy.Sent[^1]);
            Assert.Contains("\"Length\":\"4\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task PathReaderRefusesAFieldPathTheValidationServiceRejects()
        {
            // Sub-type 12 is the JSON reader. The only extra answer makes the JSON path validator
            // reject every path, with IsSuccess false and an exception text.
            var (page, proxy) = await OpenReaderEditor(12, path => path == "/integration/pathvalidator/validatejson"
                ? Json("{\"IsSuccess\":false,\"Exception\":\"bad pointer\"}")
                : null);

            await page.FindAll("div.reader-editor tr.e-row")[1].DoubleClickAsync(new MouseEventArgs());
            page.Find("input.path-reader-field-path").Change("qty[");
            // Saving a non-empty path posts it to the validator first, and the rejection keeps the
            // field map update from being sent.
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/pathvalidator/validatejson", proxy.Asked));
            // The validator call carries the typed text as "path", here "qty[".
            Assert.Contains("\"path\":\"qty[\"", proxy.Sent[^1]);
            Assert.DoesNotContain("/integration/fieldmap/update", proxy.Asked);

            // an empty path is taken without asking the service
            int asked = proxy.Asked.Count;
            page.Find("input.path-reader-field-path").Change("");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/fieldmap/update", proxy.Asked));
            // Only the calls made after the snapshot are checked, because the earlier rejected
            // save already put validatejson in Asked. With five paths asked before, for example,
            // GetRange(5, Count - 5) covers just this save.
            Assert.DoesNotContain("/integration/pathvalidator/validatejson", proxy.Asked.GetRange(asked, proxy.Asked.Count - asked));
        }

        [Fact]
        public async Task ReaderHierarchySectionRefusesANonAlphanumericOrTakenIdAndAddsUnderTheSelectedRecord()
        {
            // The hierarchy has Order as its root and Line beneath it, so both Order and Line are
            // taken record ids.
            const string hierarchy = "{\"TransformHash\":\"h8\",\"HierarchyFromRecordId\":\"Order\",\"Records\":[" +
                "{\"RecordId\":\"Order\",\"RecordHash\":\"r1\"},{\"RecordId\":\"Line\",\"RecordHash\":\"r2\",\"ParentRecordId\":\"Order\"}]}";
            // The same hierarchy reply answers both the setup fetch and the add call, so after an
            // add the section still shows these two records.
            var (page, proxy) = await OpenReaderEditor(12, path => path switch
            {
                "/integration/hierarchyfieldmap/setup" or "/integration/hierarchyfieldmap/addrecord" => Json(hierarchy),
                _ => null
            });
            // Line appearing in the hierarchy section shows that the hierarchy setup was loaded as
            // part of the JSON reader editor.
            page.WaitForAssertion(() => Assert.Contains("Line", page.Find("div.reader-hierarchy").TextContent));

            // "Tax Line" holds a space, so it fails the alphanumeric check.
            page.Find("input.reader-hierarchy-new-id").Change("Tax Line");
            await page.Find("button.reader-hierarchy-add-record").ClickAsync(new MouseEventArgs());
            // The error is read straight after the click, with no wait, so it must show in the
            // click's own render.
            Assert.Contains("only contain alphanumeric", page.Find("span.reader-hierarchy-error").TextContent);
            page.Find("input.reader-hierarchy-new-id").Change("Line");
            await page.Find("button.reader-hierarchy-add-record").ClickAsync(new MouseEventArgs());
            // "Line" passes the character check but matches an existing record id.
            Assert.Contains("already exists", page.Find("span.reader-hierarchy-error").TextContent);
            // Neither refused id reaches the server.
            Assert.DoesNotContain("/integration/hierarchyfieldmap/addrecord", proxy.Asked);

            // "Tax" passes both checks. With no record clicked, it is sent with Order as its
            // parent.
            page.Find("input.reader-hierarchy-new-id").Change("Tax");
            await page.Find("button.reader-hierarchy-add-record").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/hierarchyfieldmap/addrecord", proxy.Asked));
            Assert.Contains("\"recordId\":\"Tax\"", proxy.Sent[^1]);
            Assert.Contains("\"parentRecordId\":\"Order\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task HttpRequestReaderOffersTheListenerEndpointsAndAssociatesTheChosenOne()
        {
            // Sub-type 13 gets its listener endpoints from a separate call. Associating one
            // answers with the reader setup again.
            var (page, proxy) = await OpenReaderEditor(13, path => path switch
            {
                "/integration/readersetup/httplistenerendpoints" => Json("[{\"EndpointId\":\"ep1\",\"Route\":\"orders/in\",\"Description\":\"Orders in\"}]"),
                "/integration/readersetup/associatehttplistener" => Json(ReaderSetup(13)),
                _ => null
            });
            // This is asserted right after opening, so the endpoint list is fetched while the
            // editor opens, with the hash in the query string.
            Assert.Contains("/integration/readersetup/httplistenerendpoints?transformHash=h8", proxy.Asked);
            page.WaitForAssertion(() => Assert.Contains("Orders in", page.Find("select.http-listener-endpoint").TextContent));

            // Choosing ep1 in the select posts the association at once, without a save button.
            page.Find("select.http-listener-endpoint").Change("ep1");
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/associatehttplistener", proxy.Asked));
            Assert.Contains("\"endpointId\":\"ep1\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task CustomReaderShowsItsConnectorOptionsAndEntitiesAndSavesAChangedOption()
        {
            // The custom setup has system crm already selected, import accounts, one option
            // PAGESIZE at "50" and one selected top entity, Account, described as "Accounts".
            const string custom = "{\"TransformHash\":\"h8\",\"Systems\":[{\"Id\":\"crm\",\"Description\":\"CRM\"}],\"SelectedSystemIds\":[\"crm\"]," +
                "\"Imports\":[],\"SelectedImportId\":\"accounts\",\"CanChangeImport\":true," +
                "\"ReaderOptions\":[{\"Id\":\"PAGESIZE\",\"Label\":\"Page size\",\"Value\":\"50\"}]," +
                "\"Records\":[{\"Id\":\"Account\",\"Description\":\"Accounts\",\"Selected\":true,\"IsTop\":true}]}";
            // Loose mode lets the widgets' JS calls complete without set-up handlers, and bUnit
            // still records each invocation for the check below.
            _bunit.JSInterop.Mode = JSRuntimeMode.Loose;
            var (page, proxy) = await OpenReaderEditor(10, path => path switch
            {
                "/integration/customreader/getsetup" => Json(custom),
                "/integration/customreader/updateoptions" => Json(custom.Replace("\"50\"", "\"100\"")),
                _ => null
            });
            Assert.Contains("/integration/customreader/getsetup?transformHash=h8", proxy.Asked);
            page.WaitForAssertion(() => Assert.Contains("Accounts", page.Find("div.custom-reader-entities").TextContent));
            // the import select's element carries the id that the widget's init names
            var import = page.Find("input.custom-reader-import");
            // Ties the import input to its widget: the recorded init call must name the input's id
            // as its first argument.
            Assert.Contains(_bunit.JSInterop.Invocations, i => i.Identifier == "Pelrobex.Ej2FieldSelect.init" && (string)i.Arguments[0] == import.Id);

            // Each option's input sits in a div whose class ends in the option's Id, here
            // PAGESIZE.
            page.Find("div.custom-reader-option-PAGESIZE input").Change("100");
            page.WaitForAssertion(() => Assert.Contains("/integration/customreader/updateoptions", proxy.Asked));
            // Options are sent keyed by their Id, so the body holds "PAGESIZE":"100".
            Assert.Contains("\"PAGESIZE\":\"100\"", proxy.Sent[^1]);
        }

        /// <summary>Opens transform h8 of the given type from /Design, its field map and other calls answered by the test.</summary>
        private async Task<(IRenderedComponent<Pelrobex.IManWebUI.Blazor.Pages.Design.Design> Page, ProxyAnswers Proxy)> OpenTransformEditor(
            int transformType, System.Func<string, HttpResponseMessage?> answer)
        {
            _bunit.AddAuthorization().SetAuthorized("admin");
            // Here the answer is required, and only the field map and its update fall back. There
            // is no reader setup default.
            var (page, proxy, _) = await RenderDesign(path => answer(path) ?? path switch
            {
                "/integration/fieldmap/get" => Json(READER_FIELD_MAP),
                "/integration/fieldmap/update" => Json("{\"FieldMap\":" + READER_FIELD_MAP + ",\"ChildTransformHashes\":[]}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            // The transform type goes where the reader opener passes 1, and 0 goes where it passes
            // the sub-type. Nothing further is waited for, so each test waits for its own editor.
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h8", "Step", transformType, 0, 1, 800));
            return (page, proxy);
        }

        [Fact]
        public async Task FlattenEditorChangesTheRecordToFlattenToOnlyOnceConfirmed()
        {
            // Type 3 opens the flatten editor. Its setup flattens to Order, offers Order and Line,
            // and the change call answers OK.
            var (page, proxy) = await OpenTransformEditor(3, path => path switch
            {
                "/integration/flattentransform/getsetup" => Json("{\"FlattenToRecordId\":\"Order\",\"ParentRecordIds\":[\"Order\",\"Line\"],\"JoinType\":true}"),
                "/integration/flattentransform/changeflattento" => Json("{\"OK\":true}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.flatten-editor tr.e-row").Count));
            // The select's value starts from FlattenToRecordId.
            page.WaitForAssertion(() => Assert.Equal("Order", page.Find("select.flatten-to").GetAttribute("value")));

            // Changing the select only raises a confirm, and cancelling it sends nothing.
            page.Find("select.flatten-to").Change("Line");
            await page.Find("button.flatten-to-confirm-cancel").ClickAsync(new MouseEventArgs());
            Assert.DoesNotContain("/integration/flattentransform/changeflattento", proxy.Asked);

            // The select is changed again so the confirm shows anew. This time OK sends the choice
            // as flattenToRecordId.
            page.Find("select.flatten-to").Change("Line");
            await page.Find("button.flatten-to-confirm-ok").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/flattentransform/changeflattento", proxy.Asked));
            Assert.Contains("\"flattenToRecordId\":\"Line\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task HierarchyEditorAddsARecordUnderTheSelectedOneAndDeletesOnlyOnceConfirmed()
        {
            // Order is the root with Line beneath it. The setup, add and delete calls all answer
            // with this same setup.
            const string setup = "{\"TransformHash\":\"h8\",\"HierarchyFromRecordId\":\"Order\",\"Records\":[" +
                "{\"RecordId\":\"Order\",\"RecordHash\":\"r1\"},{\"RecordId\":\"Line\",\"RecordHash\":\"r2\",\"ParentRecordId\":\"Order\"}]}";
            var (page, proxy) = await OpenTransformEditor(4, path => path switch
            {
                "/integration/hierarchyfieldmap/setup" => Json(setup),
                "/integration/hierarchyfieldmap/addrecord" or "/integration/hierarchyfieldmap/deleterecord" => Json(setup),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Contains("Line", page.Find("div.hierarchy-records").TextContent));
            // The hierarchy setup is fetched with the hash in the query string.
            Assert.Contains("/integration/hierarchyfieldmap/setup?transformHash=h8", proxy.Asked);

            page.Find("input.hierarchy-record-name").Change("Tax");
            // No record is clicked, so the add goes out with Order as its parent, as in the reader
            // hierarchy test.
            await page.Find("button.hierarchy-add-record").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/hierarchyfieldmap/addrecord", proxy.Asked));
            Assert.Contains("\"recordId\":\"Tax\"", proxy.Sent[^1]);
            Assert.Contains("\"parentRecordId\":\"Order\"", proxy.Sent[^1]);

            await page.Find("button.hierarchy-delete-record").ClickAsync(new MouseEventArgs());
            // Delete first shows a confirm warning that the records beneath the chosen one go with
            // it.
            Assert.Contains("the records beneath it", page.Find("div.hierarchy-delete-confirm").TextContent);
            await page.Find("button.hierarchy-delete-confirm-cancel").ClickAsync(new MouseEventArgs());
            // Cancel sends nothing, so a second delete click is needed to bring the confirm back.
            Assert.DoesNotContain("/integration/hierarchyfieldmap/deleterecord", proxy.Asked);
            await page.Find("button.hierarchy-delete-record").ClickAsync(new MouseEventArgs());
            await page.Find("button.hierarchy-delete-confirm-ok").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/hierarchyfieldmap/deleterecord", proxy.Asked));
            // The record deleted is Order, the same one the add used as its parent.
            Assert.Contains("\"recordId\":\"Order\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task TranslateEditorShowsTheFirstRecordsFieldsAndSavesAnEditedField()
        {
            // Type 8 needs no extra answers: its two rows come from the default field map, Code
            // and Qty.
            var (page, proxy) = await OpenTransformEditor(8, _ => null);
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.translate-editor tr.e-row").Count));

            await page.FindAll("div.translate-editor tr.e-row")[1].DoubleClickAsync(new MouseEventArgs());
            // Qty is renamed to Quantity through the shared field edit form.
            page.Find("input.field-mapping-edit-name").Change("Quantity");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/fieldmap/update", proxy.Asked));
            // The update body names the field with camel-case fieldName.
            Assert.Contains("\"fieldName\":\"Quantity\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task AggregateEditorAddsACalcRecordAndDeletesOneOnlyOnceConfirmed()
        {
            // The aggregate has one record, r1 (Order), with one calc record, c1 "Totals", whose
            // Amount field carries Sum in the agg column.
            const string aggregate = "{\"TransformHash\":\"h8\",\"Capabilities\":1," +
                "\"Columns\":[{\"Key\":\"agg\",\"Header\":\"Aggregation\",\"Kind\":\"Text\",\"Visible\":true}]," +
                "\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Order\",\"CalcRecords\":[{\"CalcRecordId\":\"c1\",\"Description\":\"Totals\"," +
                "\"Condition\":\"True\",\"Fields\":[{\"FieldHash\":\"f1\",\"FieldName\":\"Amount\",\"Values\":{\"agg\":\"Sum\"}}]}]}]}";
            // Create and delete both answer with CalcRecordId c1 and the same aggregate.
            var (page, proxy) = await OpenTransformEditor(11, path => path switch
            {
                "/integration/aggregatetransform/get" => Json(aggregate),
                "/integration/aggregatetransform/createcalcrecord" or "/integration/aggregatetransform/deletecalcrecord" =>
                    Json("{\"CalcRecordId\":\"c1\",\"Aggregate\":" + aggregate + "}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Contains("Totals", page.Find("table.aggregate-calc-records").TextContent));
            // The agg column's value, Sum, shows in the field row.
            Assert.Contains("Sum", page.Find("div.aggregate-editor tr.e-row").TextContent);

            await page.Find("button.aggregate-add-calc-record").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/aggregatetransform/createcalcrecord", proxy.Asked));
            Assert.Contains("\"recordHash\":\"r1\"", proxy.Sent[^1]);
            // The new calc record is created on r1 with the editor's default description "New Calc
            // Record".
            Assert.Contains("\"description\":\"New Calc Record\"", proxy.Sent[^1]);

            await page.Find("button.aggregate-delete-calc-record").ClickAsync(new MouseEventArgs());
            await page.Find("button.aggregate-delete-confirm-cancel").ClickAsync(new MouseEventArgs());
            Assert.DoesNotContain("/integration/aggregatetransform/deletecalcrecord", proxy.Asked);
            await page.Find("button.aggregate-delete-calc-record").ClickAsync(new MouseEventArgs());
            await page.Find("button.aggregate-delete-confirm-ok").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/aggregatetransform/deletecalcrecord", proxy.Asked));
            // Delete names the calc record shown, c1.
            Assert.Contains("\"calcRecordId\":\"c1\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task FileTaskEditorNamesTheUnzipFileAndSavesAChangedSource()
        {
            // Type 102 loads a file task with TaskAction 1, source /in, filter *.csv and
            // destination /done.
            var (page, proxy) = await OpenTransformEditor(102, path => path switch
            {
                "/integration/filetask/getfiletask" => Json("{\"TaskAction\":1,\"SourcePath\":\"/in\",\"SourceFileFilter\":\"*.csv\",\"DestinationPath\":\"/done\"}"),
                "/integration/filetask/updatefiletask" => Json("{\"OK\":true}"),
                _ => null
            });
            // The inputs are filled from the loaded task.
            page.WaitForAssertion(() => Assert.Equal("/in", page.Find("input.file-task-source-path").GetAttribute("value")));
            // The labels follow the chosen action: with action 1 the destination is marked
            // optional. Picking the unzip action by its enum name makes the text mention Unzip
            // File.
            Assert.Contains("Destination File (optional)", page.Find("div.file-task-editor").TextContent);
            page.Find("select.file-task-action").Change("eFileTaskUnzipFile");
            Assert.Contains("Unzip File", page.Find("div.file-task-editor").TextContent);

            page.Find("input.file-task-source-path").Change("/incoming");
            await page.Find("button.file-task-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/filetask/updatefiletask", proxy.Asked));
            // Only the source path was edited, and it is sent as sourcePath.
            Assert.Contains("\"sourcePath\":\"/incoming\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task ProcessTaskEditorWaitsForTheMappedFieldsThenSavesAChangedCommand()
        {
            // Type 104 loads the process task and, separately, the transform's fields, which here
            // have an empty record list.
            var (page, proxy) = await OpenTransformEditor(104, path => path switch
            {
                "/integration/processtask/getprocesstask" => Json("{\"Command\":\"run.sh\",\"MaxProcesses\":1}"),
                "/integration/transformfields/get" => Json("{\"TransformHash\":\"h8\",\"Records\":[]}"),
                "/integration/processtask/updateprocesstask" => Json("{\"Command\":\"run2.sh\",\"MaxProcesses\":1}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("run.sh", page.Find("input.process-task-command").GetAttribute("value")));
            // The fields request carries the hash in its query string.
            Assert.Contains("/integration/transformfields/get?transformHash=h8", proxy.Asked);
            // The command input stays disabled until the fields arrive, so the test waits for the
            // disabled attribute to go before typing.
            page.WaitForAssertion(() => Assert.False(page.Find("input.process-task-command").HasAttribute("disabled")));

            page.Find("input.process-task-command").Change("run2.sh");
            await page.Find("button.process-task-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/processtask/updateprocesstask", proxy.Asked));
            // The edited command is sent as command.
            Assert.Contains("\"command\":\"run2.sh\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task SystemConnectorEditorChangesTheImportTypeOnlyOnceConfirmed()
        {
            // The connector setup names system type CRM, system crm1, import accounts, two import
            // types and one record.
            const string setup = "{\"TransformHash\":\"h8\",\"SystemTypeName\":\"CRM\",\"SystemId\":\"crm1\",\"ImportId\":\"accounts\"," +
                "\"Systems\":[{\"Id\":\"crm1\",\"Description\":\"Sales CRM\"}]," +
                "\"ImportTypes\":[{\"Id\":\"accounts\",\"Description\":\"Accounts\"},{\"Id\":\"contacts\",\"Description\":\"Contacts\"}]," +
                "\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Order\"}]}";
            // The setimport reply swaps ImportId to contacts, so the editor gets back the chosen
            // import.
            var (page, proxy) = await OpenTransformEditor(90, path => path switch
            {
                "/integration/systemconnector/setup" => Json(setup),
                "/integration/systemconnector/setimport" => Json(setup.Replace("\"ImportId\":\"accounts\"", "\"ImportId\":\"contacts\"")),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Contains("Sales CRM", page.Find("select.system-connector-system").TextContent));
            // "CRM System" in the setup text matches SystemTypeName CRM, not the system
            // description "Sales CRM".
            Assert.Contains("CRM System", page.Find("div.system-connector-setup").TextContent);
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.system-connector-editor tr.e-row").Count));

            // Changing the import only raises a confirm, and cancelling it sends nothing.
            page.Find("select.system-connector-import").Change("contacts");
            await page.Find("button.system-connector-import-confirm-cancel").ClickAsync(new MouseEventArgs());
            Assert.DoesNotContain("/integration/systemconnector/setimport", proxy.Asked);
            // The import is changed again so the confirm shows anew. Confirming it sends importId
            // contacts.
            page.Find("select.system-connector-import").Change("contacts");
            await page.Find("button.system-connector-import-confirm-ok").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/systemconnector/setimport", proxy.Asked));
            Assert.Contains("\"importId\":\"contacts\"", proxy.Sent[^1]);
        }

        [Fact]
        public async Task FtpTaskEditorOffersDeleteRemoteOnlyForADownloadAndSavesTheChosenSystem()
        {
            // Type 101 loads an FTP task with TaskAction 2, local /out and remote /in. The FTP
            // systems come from the entity persistence list.
            var (page, proxy) = await OpenTransformEditor(101, path => path switch
            {
                "/integration/ftptask/getftptask" => Json("{\"TaskAction\":2,\"LocalDirectory\":\"/out\",\"RemoteDirectory\":\"/in\"}"),
                "/entityPersistence/ftp" => Json("[{\"FTPId\":\"partner\",\"Description\":\"Partner FTP\"}]"),
                "/integration/ftptask/updateftptask" => Json("{\"TaskAction\":1}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("/out", page.Find("input.ftp-task-local-directory").GetAttribute("value")));
            // With TaskAction 2 the delete-remote box starts disabled.
            Assert.True(page.Find("input.ftp-task-delete-remote").HasAttribute("disabled"));
            // Ticking copy saves at once: the last body carries taskAction 1, and the
            // delete-remote box becomes enabled.
            page.Find("input.ftp-task-copy").Change(true);
            page.WaitForAssertion(() => Assert.False(page.Find("input.ftp-task-delete-remote").HasAttribute("disabled")));
            Assert.Contains("\"taskAction\":1", proxy.Sent[^1]);

            // The system list is filled from the entity persistence reply, one option for the
            // partner entry.
            page.WaitForAssertion(() => Assert.Contains("Partner FTP", page.Find("select.ftp-task-system").TextContent));
            page.Find("select.ftp-task-system").Change("partner");
            // Choosing partner also saves at once, and the last body carries ftpSystemId partner.
            page.WaitForAssertion(() => Assert.Contains("\"ftpSystemId\":\"partner\"", proxy.Sent[^1]));
            Assert.Contains("/integration/ftptask/updateftptask", proxy.Asked);
        }
    }
}
