/*
 * Tests against the shared MetaData test server that cover the connector catalogue and the
 * connector image endpoint. The catalogue is read as the loaded ConnectorFactoryInstance and
 * reduced to sorted connector names. A DLL added to or deleted from the fixture's Addins folder
 * shows in the catalogue only after a POST to an invalidate action, which can target one assembly
 * or the whole cache. The add-in test deletes its extra DLL and invalidates again, so the shared
 * catalogue ends as it began.
 */
using System.IO;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Model;
using Xunit;

namespace MetaData.Tests
{
    // Connector images and control of the connector catalogue the service keeps per tenant.
    [Collection(nameof(MetaDataFixture))]
    public sealed class ConnectorCacheTests
    {
        private const string Api = ApiModel.META_DATA_CTLR_PATH + "/";
        private readonly MetaDataFixture _fixture;

        public ConnectorCacheTests(MetaDataFixture fixture)
        {
            _fixture = fixture;
        }

        private async Task<string[]> CatalogueNames()
        {
            var factory = await _fixture.Client.GetFromJsonAsync<ConnectorFactoryInstance>(Api + ApiModel.META_GET_LOADED_INSTANCE, _fixture.Json);
            // The names are sorted so that comparisons don't depend on load order, for example
            // "Invoices" before "Orders".
            return factory.Connectors.Select(c => c.ConnectorName).OrderBy(n => n).ToArray();
        }

        private async Task Invalidate(string action)
        {
            var response = await _fixture.Client.PostAsync(Api + action, null);
            // The test fails unless the invalidation response reports Status true.
            Assert.True((await response.Content.ReadFromJsonAsync<InvalidateConnectorResponse>(_fixture.Json)).Status);
        }

        [Fact]
        public async Task AddinFolderChangesReachTheCatalogueWhenInvalidated()
        {
            Assert.Equal(new[] { "Orders" }, await CatalogueNames());
            // Writes a second add-in DLL beside the Orders one, and the test keeps its path so it
            // can delete the DLL later.
            string invoices = _fixture.CompileAddin("Acme.Connectors.Invoices.1");
            // The catalogue is kept until it is invalidated.
            Assert.Equal(new[] { "Orders" }, await CatalogueNames());

            // The targeted invalidation names the new assembly, and that alone brings its
            // connector into the catalogue.
            await Invalidate(ApiModel.META_INVALIDATE_CONNECTOR + "/Acme.Connectors.Invoices.1");
            Assert.Equal(new[] { "Invoices", "Orders" }, await CatalogueNames());

            File.Delete(invoices);
            // After the DLL is deleted, only a full cache invalidation drops its connector.
            await Invalidate(ApiModel.META_INVALIDATE_CONNECTOR_CACHE);
            Assert.Equal(new[] { "Orders" }, await CatalogueNames());
        }

        [Fact]
        public async Task ConnectorWithoutAnIconGetsTheUnknownIcon()
        {
            // One add-in that exists and one assembly name with no DLL at all. The compiled
            // add-in's ConnectorBitmap returns null, so neither has an icon of its own, and both
            // are expected to get an SVG served as image/svg+xml.
            foreach (string assembly in new[] { MetaDataFixture.OrdersAddin, "Acme.Connectors.Missing.1" })
            {
                var response = await _fixture.Client.GetAsync(ApiModel.IMAGE_CTLR_PATH + "/" + assembly + "?isReader=true");
                Assert.Equal("image/svg+xml", response.Content.Headers.ContentType.MediaType);
                Assert.StartsWith("<svg", await response.Content.ReadAsStringAsync());
            }
        }
    }
}
