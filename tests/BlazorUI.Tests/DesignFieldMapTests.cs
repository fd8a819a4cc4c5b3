/*
 * These tests cover the design page's map and sort editors. A transform is opened with
 * Design.OnModelSelected, and its grid is filled from the fieldmap/get reply that the test
 * supplies. A double-clicked row opens the edit dialog, and saving it either shows a validation
 * message or posts to fieldmap/update. A refused name or sort key must never reach the update
 * route. An accepted edit must carry the transform hash, the definition token and the new value.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>A map's field map: one record with two fields, the columns the service names.</summary>
        private const string MAP_FIELD_MAP = "{\"TransformHash\":\"h5\",\"Capabilities\":3,\"DefinitionToken\":\"t1\"," +
            "\"Columns\":[{\"Key\":\"cfldname\",\"Header\":\"Current Field Name\",\"Kind\":\"Text\",\"ReadOnly\":true,\"Visible\":true}," +
            "{\"Key\":\"fldname\",\"Header\":\"New Field Name\",\"Kind\":\"Text\",\"Visible\":true}]," +
            "\"Records\":[{\"RecordHash\":\"r1\",\"RecordId\":\"Order\",\"Fields\":[" +
            "{\"FieldHash\":\"f1\",\"CurrentFieldName\":\"Amount\",\"FieldName\":\"Amount\",\"FieldType\":2,\"Selected\":true,\"Values\":{\"cfldname\":\"Amount\",\"fldname\":\"Amount\"}}," +
            "{\"FieldHash\":\"f2\",\"CurrentFieldName\":\"Customer\",\"FieldName\":\"Customer\",\"FieldType\":3,\"Selected\":true,\"Values\":{\"cfldname\":\"Customer\",\"fldname\":\"Customer\"}}]}]}";

        /// <summary>Opens the map transform h5 from /Design, its field map answered by the test.</summary>
        private async Task<(IRenderedComponent<Pelrobex.IManWebUI.Blazor.Pages.Design.Design> Page, ProxyAnswers Proxy)> OpenMapEditor()
        {
            // Admin authorisation is set before rendering, because the editors are reached from
            // the design page only.
            _bunit.AddAuthorization().SetAuthorized("admin");
            var (page, proxy, _) = await RenderDesign(path => path switch
            {
                "/integration/fieldmap/get" => Json(MAP_FIELD_MAP),
                "/integration/fieldmap/update" => Json("{\"FieldMap\":" + MAP_FIELD_MAP + ",\"ChildTransformHashes\":[]}"),
                _ => null
            });
            // Waits until the design title is shown before selecting a transform.
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            // The hash h5 matches the TransformHash of MAP_FIELD_MAP; the page must then request
            // that map.
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h5", "MapOrders", 5, 0, 1, 800));
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.map-editor tr.e-row").Count));
            // The get call carries the transform hash as a query value.
            Assert.Contains("/integration/fieldmap/get?transformHash=h5", proxy.Asked);
            return (page, proxy);
        }

        [Fact]
        public async Task MapEditorLoadsItsFieldsIntoTheFieldMappingGridAndSavesAnEditedField()
        {
            var (page, proxy) = await OpenMapEditor();
            Assert.Contains("Customer", page.FindAll("div.map-editor tr.e-row")[1].TextContent);

            // The second row is Customer; a double-click opens its edit dialog.
            await page.FindAll("div.map-editor tr.e-row")[1].DoubleClickAsync(new MouseEventArgs());
            page.Find("input.field-mapping-edit-name").Change("CustomerName");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());

            page.WaitForAssertion(() => Assert.Contains("/integration/fieldmap/update", proxy.Asked));
            // Sent[^1] is the last body sent, which is the update body.
            var sent = proxy.Sent[^1];
            Assert.Contains("\"transformHash\":\"h5\"", sent);
            Assert.Contains("\"definitionToken\":\"t1\"", sent);
            Assert.Contains("\"fieldName\":\"CustomerName\"", sent);
        }

        [Fact]
        public async Task FieldMappingGridRefusesAFieldNameAnotherFieldHas()
        {
            var (page, proxy) = await OpenMapEditor();

            await page.FindAll("div.map-editor tr.e-row")[1].DoubleClickAsync(new MouseEventArgs());
            // the name of the other field, in other case and with spaces, is taken; an empty name is missing
            page.Find("input.field-mapping-edit-name").Change(" amount ");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            Assert.Contains("A field with the name 'amount' already exists.", page.Find("div.field-mapping-edit-error").TextContent);
            page.Find("input.field-mapping-edit-name").Change("");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            Assert.Contains("Enter a field name.", page.Find("div.field-mapping-edit-error").TextContent);
            Assert.DoesNotContain("/integration/fieldmap/update", proxy.Asked);

            // its own unchanged name is no clash
            page.Find("input.field-mapping-edit-name").Change("Customer");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("/integration/fieldmap/update", proxy.Asked));
        }

        [Fact]
        public async Task SortEditorRefusesASortKeyAnotherFieldHolds()
        {
            // The sort key column is keyed by the shared resource constant, so this map stays in
            // step with whatever key the editor looks up.
            string key = Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY;
            // Amount already holds sort key 1 and Customer holds none.
            string sortMap = "{\"TransformHash\":\"h6\",\"Columns\":[{\"Key\":\"" + key + "\",\"Header\":\"Sort Key\",\"Kind\":\"PositiveInteger\",\"Visible\":true}]," +
                "\"Records\":[{\"RecordId\":\"Order\",\"Fields\":[{\"FieldHash\":\"f1\",\"FieldName\":\"Amount\",\"Values\":{\"" + key + "\":\"1\"}}," +
                "{\"FieldHash\":\"f2\",\"FieldName\":\"Customer\",\"Values\":{}}]}]}";
            _bunit.AddAuthorization().SetAuthorized("admin");
            var (page, proxy, _) = await RenderDesign(path => path == "/integration/fieldmap/get" ? Json(sortMap) : null);
            page.WaitForAssertion(() => Assert.Equal("orders", page.Find("span.design-title").TextContent));
            await page.InvokeAsync(() => page.Instance.OnModelSelected("h6", "SortOrders", 12, 0, 1, 800));
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("div.sort-editor tr.e-row").Count));

            await page.FindAll("div.sort-editor tr.e-row")[1].DoubleClickAsync(new MouseEventArgs());
            // Giving Customer key 1 clashes with Amount; the message names the field that holds
            // it.
            page.Find("input.field-mapping-edit-value").Change("1");
            await page.Find("button.field-mapping-edit-save").ClickAsync(new MouseEventArgs());
            Assert.Contains("Sort key 1 is already assigned to field 'Amount'.", page.Find("div.field-mapping-edit-error").TextContent);
            Assert.DoesNotContain("/integration/fieldmap/update", proxy.Asked);
        }
    }
}
