/*
 * A single test drives the CSV reader editor, which loads the field map and the reader setup of
 * transform h7 into its grid and option boxes. Changing an option saves at once through
 * readersetup/update, and the whole option set is sent, not only the changed value.
 */
using System.Threading.Tasks;
using Bunit;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task CsvReaderEditorLoadsItsSettingsAndFieldsAndSavesAChangedOption()
        {
            const string fieldMap = "{\"TransformHash\":\"h7\",\"Capabilities\":3,\"DefinitionToken\":\"t7\"," +
                "\"Columns\":[{\"Key\":\"fldname\",\"Header\":\"Field Name\",\"Kind\":\"Text\",\"Visible\":true}]," +
                "\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Line\",\"Fields\":[" +
                "{\"FieldHash\":\"f1\",\"FieldName\":\"Code\",\"Values\":{\"fldname\":\"Code\"}}," +
                "{\"FieldHash\":\"f2\",\"FieldName\":\"Qty\",\"Values\":{\"fldname\":\"Qty\"}}]}]}";
            // Options start with Delimiter "," and HeaderRows "1"; the one record hash r1 matches
            // the field map's record.
            const string setup = "{\"TransformHash\":\"h7\",\"ReaderType\":1,\"Options\":{\"Delimiter\":\",\",\"HeaderRows\":\"1\"}," +
                "\"IOController\":{\"Type\":1,\"Properties\":{}},\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Line\"}]}";
            _bunit.AddAuthorization().SetAuthorized("admin");
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/fieldmap/get" => Json(fieldMap),
                "/integration/readersetup/getsetup" => Json(setup),
                "/integration/readersetup/update" => Json(setup.Replace("\"Delimiter\":\",\"", "\"Delimiter\":\";\"")),
                _ => null
            });
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h7", "ReadLines", 1, 1, 1, 800));

            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.reader-editor tr.e-row").Count));
            Assert.Contains("/integration/readersetup/getsetup?transformHash=h7", proxy.Asked);
            page.WaitForAssertion(() => Assert.Equal(",", page.Find("div.reader-options input[name=Delimiter]").GetAttribute("value")));
            Assert.Contains("Qty", page.FindAll("div.reader-editor tr.e-row")[1].TextContent);

            // No save button is pressed; the change of the box alone triggers the update.
            page.Find("div.reader-options input[name=Delimiter]").Change(";");
            page.WaitForAssertion(() => Assert.Contains("/integration/readersetup/update", proxy.Asked));
            var sent = proxy.Sent[^1];
            Assert.Contains("\"transformHash\":\"h7\"", sent);
            Assert.Contains("\"Delimiter\":\";\"", sent);
            // HeaderRows was not touched, yet it must appear in the body, showing that every
            // option is sent.
            Assert.Contains("\"HeaderRows\":\"1\"", sent);
        }
    }
}
