/*
 * Tests the writer editors on the Design page: a CSV writer's options, commit and file target, an
 * XML writer's attribute-name check, and a DB writer's table pick. Each test signs in as admin,
 * renders Design with a routing function that answers the writer-setup, field-map and writer calls
 * with fixed JSON, and selects model h2. It then edits an input or select and checks both the
 * request bodies the proxy recorded and what the page shows after the answer. OpenCsvWriter holds
 * the common steps for the CSV tests, and each test passes in its own answer for the update route.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Bunit;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>A CSV writer's field map: one record with two fields.</summary>
        private const string WRITER_FIELD_MAP = "{\"TransformHash\":\"h2\",\"Capabilities\":3,\"DefinitionToken\":\"t2\"," +
            "\"Columns\":[{\"Key\":\"fldname\",\"Header\":\"Field Name\",\"Kind\":\"Text\",\"Visible\":true}]," +
            "\"Records\":[{\"RecordHash\":\"w1\",\"RecordId\":\"Ledger\",\"Fields\":[" +
            "{\"FieldHash\":\"f1\",\"FieldName\":\"Account\",\"Values\":{\"fldname\":\"Account\"}}," +
            "{\"FieldHash\":\"f2\",\"FieldName\":\"Amount\",\"Values\":{\"fldname\":\"Amount\"}}]}]}";

        /// <summary>The CSV writer's setup: its options and a commit that offers one transaction and commit no data.</summary>
        private const string WRITER_SETUP = "{\"TransformHash\":\"h2\",\"WriterType\":1,\"Options\":{\"delimiter\":\",\",\"quotestrings\":\"2\"," +
            "\"newline\":\"1\",\"writeheaders\":\"True\",\"committran\":\"\",\"filenotran\":\"False\",\"batchsize\":\"0\"}," +
            "\"Commit\":{\"SupportsCommitNoData\":true,\"SupportsCommittableTransaction\":true,\"CommittableTransactionIds\":[\"ReadOrders\"]}," +
            "\"IOController\":{\"Type\":1,\"SupportedTypes\":[1,4],\"Properties\":{\"filedir\":\"/data\",\"filter\":\"ledger.csv\"}},\"Records\":[{\"RecordHash\":\"w1\",\"RecordId\":\"Ledger\"}]}";

        /// <summary>Opens the CSV writer h2 from /Design; its updates answered by <paramref name="update"/>.</summary>
        private async Task<(IRenderedComponent<Pelrobex.IManWebUI.Blazor.Pages.Design.Design> Page, ProxyAnswers Proxy)> OpenCsvWriter(System.Func<HttpResponseMessage> update)
        {
            // Authorization is set before RenderDesign so that the Design page first renders for a
            // signed-in admin.
            _bunit.AddAuthorization().SetAuthorized("admin");
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/fieldmap/get" => Json(WRITER_FIELD_MAP),
                "/integration/writersetup/getsetup" => Json(WRITER_SETUP),
                "/integration/writersetup/update" => update(),
                "/integration/writersetup/updateiocontroller" => Json(WRITER_SETUP.Replace("ledger.csv", "ledger-2.csv")),
                _ => null
            });
            // Waits for the title before selecting a model, so that OnModelSelected runs against a
            // loaded page.
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            // The fourth argument matches the setup's WriterType here and in every other test: 1
            // for CSV, 4 for XML and 2 for DB.
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h2", "WriteLedger", 2, 1, 1, 800));
            // Two rows, one for each field in WRITER_FIELD_MAP (Account and Amount).
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.csv-writer tr.e-row").Count));
            // The proxy records the full path with its query, so this confirms the setup was
            // fetched for transform h2.
            Assert.Contains("/integration/writersetup/getsetup?transformHash=h2", proxy.Asked);
            // Returns only after the delimiter input shows the setup's ",", so callers edit a form
            // that has already been filled from the answer.
            page.WaitForAssertion(() => Assert.Equal(",", page.Find("div.csv-writer input[name=delimiter]").GetAttribute("value")));
            return (page, proxy);
        }

        [Fact]
        public async Task CsvWriterEditorLoadsItsOptionsAndFieldsAndSavesAChangedDelimiter()
        {
            // The update answer echoes the setup with ";" as the delimiter, as the page itself
            // just sent.
            var (page, proxy) = await OpenCsvWriter(() => Json(WRITER_SETUP.Replace("\"delimiter\":\",\"", "\"delimiter\":\";\"")));
            Assert.Contains("Amount", page.FindAll("div.csv-writer tr.e-row")[1].TextContent);
            // The selected option comes from "quotestrings":"2" in WRITER_SETUP.
            Assert.Equal("2", page.Find("div.csv-writer select[name=quotestrings] option[selected]").GetAttribute("value"));

            page.Find("div.csv-writer input[name=delimiter]").Change(";");

            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/update", proxy.Asked));
            // Sent[^1] is the last body the proxy recorded, which is the update triggered by the
            // delimiter change.
            var sent = proxy.Sent[^1];
            Assert.Contains("\"transformHash\":\"h2\"", sent);
            Assert.Contains("\"delimiter\":\";\"", sent);
            Assert.Contains("\"quotestrings\":\"2\"", sent);
            // The update body includes namespaceDeclarations as null for this CSV writer,
            // alongside its options.
            Assert.Contains("\"namespaceDeclarations\":null", sent);

            // The target's file name: written back to the writer's controller.
            page.Find("div.writer-destination input[name=filter]").Change("ledger-2.csv");
            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/updateiocontroller", proxy.Asked));
            // The controller type 1 comes from the setup's IOController.Type.
            Assert.Contains("\"controllerType\":1", proxy.Sent[^1]);
            // The whole property set is sent, so filedir is kept at "/data" while filter takes its
            // new value.
            Assert.Contains("\"filedir\":\"/data\",\"filter\":\"ledger-2.csv\"", proxy.Sent[^1]);
            // The updateiocontroller answer carries ledger-2.csv, so this value is the one read
            // back from the answer.
            page.WaitForAssertion(() => Assert.Equal("ledger-2.csv", page.Find("div.writer-destination input[name=filter]").GetAttribute("value")));
        }

        [Fact]
        public async Task WriterCommitTakesABatchSizeOnlyWithATransactionAndShowsARefusedSave()
        {
            // The first save is refused by the service; later ones are taken.
            int updates = 0;
            // The counter makes the first update answer a 400 with the message as its body, and
            // every later call returns the setup unchanged.
            var (page, proxy) = await OpenCsvWriter(() => ++updates == 1
                ? new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent("Option 'batchsize' must be between 0 and 99.") }
                : Json(WRITER_SETUP));
            // Batch size starts disabled because committran is empty in WRITER_SETUP.
            Assert.True(page.Find("div.csv-writer input[name=batchsize]").HasAttribute("disabled"));

            // ReadOrders is the only id in CommittableTransactionIds.
            page.Find("div.csv-writer select[name=committran]").Change("ReadOrders");
            // Picking a transaction enables the batch size input.
            page.WaitForAssertion(() => Assert.False(page.Find("div.csv-writer input[name=batchsize]").HasAttribute("disabled")));
            page.Find("div.csv-writer input[name=batchsize]").Change("500");
            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/update", proxy.Asked));
            // The last body sent carries both the chosen transaction and the batch size of 500.
            var sent = proxy.Sent[^1];
            Assert.Contains("\"committran\":\"ReadOrders\"", sent);
            Assert.Contains("\"batchsize\":\"500\"", sent);
            // The body text of the refused response is shown in the error paragraph.
            page.WaitForAssertion(() => Assert.Contains("must be between 0 and 99", page.Find("div.csv-writer p.error").TextContent));

            // "(none)" takes the transaction off: saved as an empty committran, and the batch size is no longer editable.
            page.Find("div.csv-writer select[name=committran]").Change("[none]");
            // "[none]" disables the batch size again.
            page.WaitForAssertion(() => Assert.True(page.Find("div.csv-writer input[name=batchsize]").HasAttribute("disabled")));
            // The page sends the transaction as an empty string.
            page.WaitForAssertion(() => Assert.Contains("\"committran\":\"\"", proxy.Sent[^1]));
            // A later update is accepted, and after it the error paragraph is gone.
            Assert.Empty(page.FindAll("div.csv-writer p.error"));
        }

        /// <summary>
        /// The same refusal is expected for both controller types: 4 (over HTTP) and 1 (a file).
        /// </summary>
        [Theory]
        [InlineData(4)]
        [InlineData(1)]
        public async Task XmlWriterRefusesASaveWhileAnExportedFieldHasAnInvalidAttributeName(int controllerType)
        {
            // An XML writer answering over HTTP (response write on) or writing a file: its exported field "Amount" has the attribute name "a".
            const string fieldMap = "{\"TransformHash\":\"h2\",\"Capabilities\":3,\"DefinitionToken\":\"t2\",\"Columns\":[]," +
                "\"Records\":[{\"RecordHash\":\"w1\",\"RecordId\":\"Ledger\",\"Fields\":[" +
                "{\"FieldHash\":\"f1\",\"FieldName\":\"Account\",\"Values\":{\"export\":\"True\",\"attribname\":\"acct\"}}," +
                "{\"FieldHash\":\"f2\",\"FieldName\":\"Amount\",\"Values\":{\"export\":\"True\",\"attribname\":\"a\"}}]}]}";
            // controllerType goes into IOController.Type, and WriterType 4 selects the XML writer.
            string setup = "{\"TransformHash\":\"h2\",\"WriterType\":4,\"Options\":{\"initxpath\":\"/Ledger\",\"rewrite\":\"2\"}," +
                "\"IOController\":{\"Type\":" + controllerType + ",\"Properties\":{}},\"Records\":[{\"RecordHash\":\"w1\",\"RecordId\":\"Ledger\"}]}";
            // The test signs in as admin before Design renders, as OpenCsvWriter does for the CSV
            // tests.
            _bunit.AddAuthorization().SetAuthorized("admin");
            // the HTTP target's panel lists the webservice behaviours (its data manager as Program registers it)
            Microsoft.Extensions.DependencyInjection.ServiceCollectionServiceExtensions.AddScoped<Pelrobex.IManWebUI.Blazor.Data.WebserviceBehaviourDataManager>(_bunit.Services);
            // The webservice-behaviour list is answered as empty, since only the HTTP panel's
            // loading is needed.
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/fieldmap/get" => Json(fieldMap),
                "/integration/writersetup/getsetup" => Json(setup),
                "/entityPersistence/WebserviceBehaviour" => Json("[]"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h2", "WriteLedger", 2, 4, 1, 800));
            // One row for each of the two exported fields.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.xml-writer tr.e-row").Count));

            page.Find("div.xml-writer button.writer-save").Click();

            // The save is refused on the page with this exact message.
            page.WaitForAssertion(() => Assert.Equal("Attribute fields may only contain characters A-Z, 0-9, _, :, .", page.Find("div.xml-writer p.form-error").TextContent));
            // No field-map update was sent, so the refusal comes before any request.
            Assert.DoesNotContain("/integration/fieldmap/update", proxy.Asked);
        }

        [Fact]
        public async Task DbWriterWarnsOfATableTheSourceLacksAndSavesThePickedTableOnTheRecord()
        {
            // The record names the table "Ledger", which the source no longer has; it has "Journal" (columns Id, Amount).
            string setup = WRITER_SETUP.Replace("\"WriterType\":1", "\"WriterType\":2")
                .Replace("{\"RecordHash\":\"w1\",\"RecordId\":\"Ledger\"}", "{\"RecordHash\":\"w1\",\"RecordId\":\"Ledger\",\"Attributes\":{\"table\":\"Ledger\"}}");
            // Loose mode lets JS calls that the test has not set up return defaults instead of
            // failing the render.
            _bunit.JSInterop.Mode = JSRuntimeMode.Loose;
            _bunit.AddAuthorization().SetAuthorized("admin");
            // Both setup update routes answer with the same setup; the tables route lists only
            // Journal, and the columns route answers Id and Amount whatever table is asked for.
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/fieldmap/get" => Json(WRITER_FIELD_MAP),
                "/integration/writersetup/getsetup" => Json(setup),
                "/integration/writersetup/update" or "/integration/writersetup/updaterecord" => Json(setup),
                "/integration/dbwriter/tables" => Json("{\"Tables\":[{\"Id\":\"Journal\"}]}"),
                "/integration/dbwriter/columns" => Json("{\"Columns\":[{\"Id\":\"Id\"},{\"Id\":\"Amount\"}]}"),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h2", "WriteLedger", 2, 2, 1, 800));
            // The record's table Ledger is not among the tables listed, so the warning is shown.
            page.WaitForAssertion(() => Assert.Equal("The table is not defined and the field drop downs will be empty.", page.Find("div.db-writer p.table-warning").TextContent));
            // Columns are still requested for the record's current table Ledger.
            Assert.Contains("/integration/dbwriter/columns?transformHash=h2&table=Ledger", proxy.Asked);

            page.Find("div.db-writer select[name=table]").Change("Journal");

            page.WaitForAssertion(() => Assert.Contains("/integration/writersetup/updaterecord", proxy.Asked));
            // The record update carries the record hash w1 and its new table attribute.
            Assert.Contains("\"recordHash\":\"w1\",\"attributes\":{\"table\":\"Journal\"}", proxy.Sent[^1]);
            // The columns are shown joined by ", " in the order they were answered.
            page.WaitForAssertion(() => Assert.Equal("Id, Amount", page.Find("div.db-writer p.db-writer-columns").TextContent));
            // Journal is among the listed tables, so the warning goes away.
            Assert.Empty(page.FindAll("div.db-writer p.table-warning"));
        }
    }
}
