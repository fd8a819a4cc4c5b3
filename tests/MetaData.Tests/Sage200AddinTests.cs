/*
 * Checks that each build of one connector, copied into the Addins folder with every Sage.*.dll
 * from the test output, is listed by the connector factory and that its Customer view can be
 * browsed. ListAndBrowse does the copying, cache invalidation, system insert and browse for one
 * build, and it cleans up in finally. It reuses AddSystem and Browse from ProductAddinTests. The
 * two facts differ only in which build is copied and the file name it is given.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Model;
using Xunit;

namespace MetaData.Tests
{
    // Connector metadata with the Sage 200 connector of each generation, copied into the Addins folder as the README's setup does,
    // with the Sage 200 stand-in's assemblies and a company folder under SAGE200_STORE_ROOT: 107 under its own name
    // (092's Core loader), 060 under its runtime kind's name (092's Framework loader: shim, interop thunk, 081's client).
    [Collection(nameof(MetaDataFixture))]
    public sealed class Sage200AddinTests
    {
        private const string Api = ApiModel.META_DATA_CTLR_PATH + "/";
        private readonly MetaDataFixture _fixture;

        public Sage200AddinTests(MetaDataFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// build is the assembly taken from the output folder; addin is its file name in the Addins
        /// folder and also its ASSEMBLY value. For example, the second fact copies
        /// Pelrobex.Connectors45.Sage200.dll to Pelrobex.ConnectorDotNet.Sage200.dll. system serves
        /// as both SYSID and presenter hash.
        /// </summary>
        private async Task<string[]> ListAndBrowse(string build, string addin, string system)
        {
            Environment.SetEnvironmentVariable("SAGE200_STORE_ROOT", Path.Combine(_fixture.Root, "sage200"));
            Directory.CreateDirectory(Path.Combine(_fixture.Root, "sage200", "Demo"));
            // The add-in's target path is appended last. So every entry but the last is a library
            // copied under its own name, the last receives the build, and the whole array doubles
            // as the cleanup list.
            string[] files = Directory.GetFiles(AppContext.BaseDirectory, "Sage.*.dll").Select(f => Path.Combine(_fixture.Addins, Path.GetFileName(f)))
                .Append(Path.Combine(_fixture.Addins, addin + ".dll")).ToArray();
            foreach (string file in files.Take(files.Length - 1))
                File.Copy(Path.Combine(AppContext.BaseDirectory, Path.GetFileName(file)), file, true);
            File.Copy(Path.Combine(AppContext.BaseDirectory, build + ".dll"), files.Last(), true);
            try
            {
                await _fixture.Client.PostAsync(Api + ApiModel.META_INVALIDATE_CONNECTOR_CACHE, null);
                var factory = await _fixture.Client.GetFromJsonAsync<ConnectorFactoryInstance>(Api + ApiModel.META_GET_LOADED_INSTANCE, _fixture.Json);
                Assert.True(factory.Connectors.Single(c => c.ConnectorName == "Sage200").SupportsConnector);
                ProductAddinTests.AddSystem(_fixture, system, addin, "Demo");
                // Passing the system id as the hash gives each fact's presenter its own key.
                return (await ProductAddinTests.Browse(_fixture, system, system, "10", "Customer")).ToArray();
            }
            finally
            {
                // Deletes the copied libraries as well as the add-in.
                foreach (string file in files)
                    File.Delete(file);
                await _fixture.Client.PostAsync(Api + ApiModel.META_INVALIDATE_CONNECTOR_CACHE, null);
            }
        }

        [Fact]
        public async Task TheConnectorIsListedAndItsCustomerImportBrowsed()
        {
            Assert.Contains("Reference", await ListAndBrowse("Pelrobex.Connectors.Sage200", "Pelrobex.Connectors.Sage200", "S200"));
        }

        [Fact]
        public async Task TheDotNetConnectorIsListedAndItsCustomerImportBrowsed()
        {
            Assert.Contains("Reference", await ListAndBrowse("Pelrobex.Connectors45.Sage200", "Pelrobex.ConnectorDotNet.Sage200", "S200N"));
        }
    }
}
