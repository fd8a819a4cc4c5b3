/*
 * Tests of the metadata presenter API through the fixture's client. A presenter is loaded by POST
 * for a job id and hash code, browsed with GET queries that carry the same pair, and then closed.
 * The custom-connector tests rely on the ACME row the fixture inserts, whose connection string
 * "Orders;Returns" becomes two imports with one Header view each. The writer test builds an ODBC
 * string to the same database and browses its tables. Each test uses its own job id (J1, J2, J3),
 * so presenters loaded on the shared server don't collide.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;

namespace MetaData.Tests
{
    // A designer loads the presenter of a system's connector and browses its imports, views and fields,
    // validates reader options against it, and closes it.
    [Collection(nameof(MetaDataFixture))]
    public sealed class MetaPresenterTests
    {
        private const string Api = ApiModel.META_DATA_CTLR_PATH + "/";
        private readonly MetaDataFixture _fixture;

        public MetaPresenterTests(MetaDataFixture fixture)
        {
            _fixture = fixture;
        }

        private async Task<T> Get<T>(string action, string query)
            => await _fixture.Client.GetFromJsonAsync<T>(Api + action + "?" + query, _fixture.Json);

        /// <summary>
        /// Fails the test on any non-success status before it reads the body.
        /// </summary>
        private async Task<T> Post<T>(string action, object body)
        {
            var response = await _fixture.Client.PostAsJsonAsync(Api + action, body, _fixture.Json);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<T>(_fixture.Json);
        }

        [Fact]
        public async Task PresenterOfTheStoredSystemIsBrowsedAndClosed()
        {
            var load = await Post<LoadMetaPresenterResponse>(ApiModel.META_LOAD_PRESENTER,
                new LoadMetaPresenterRequest { JobId = "J1", HashCode = "H1", IsReader = true, SystemId = "ACME" });
            // The test expects this hash code to be registered under job J1 once loading succeeds.
            Assert.True(load.Status);
            Assert.True((await Get<IsPresenterLoadedResponse>(ApiModel.META_PRESENTER_LOADED, "jobId=J1&hashCode=H1")).Status);

            // The imports come from the system's connection string, read from the database and decrypted.
            var imports = await Get<GetSupportedImportsResponse>(ApiModel.META_GET_IMPORTS, "jobId=J1&hashCode=H1");
            // The imports keep the order of the split connection string, so "Orders" comes before
            // "Returns".
            Assert.Equal(new[] { "Orders", "Returns" }, imports.PermittedImports.ConvertAll(i => i.Id));
            var views = await Get<ViewsResponse>(ApiModel.META_GET_VIEWS, "jobId=J1&hashCode=H1&importType=Returns");
            // Asking for the Returns import yields its single Header view, which the add-in
            // describes as "Returns header".
            Assert.Equal("Returns header", Assert.Single(views.Views).Description);
            var fields = await Get<GetFieldDescriptionsResponse>(ApiModel.META_GET_FIELDS, "jobId=J1&hashCode=H1&importType=Orders&viewId=Header");
            // The Header view has one field, Id, whose description is "Number".
            Assert.Equal("Number", Assert.Single(fields.FieldDescriptions.Fields).Description);
            // An unknown view is no error: it has no fields.
            Assert.Null((await Get<GetFieldDescriptionsResponse>(ApiModel.META_GET_FIELDS, "jobId=J1&hashCode=H1&importType=Orders&viewId=Lines")).FieldDescriptions);

            // Close takes a list of hash codes, here only H1 of job J1.
            var close = await Post<CloseMetaPresenterResponse>(ApiModel.META_CLOSE_PRESENTER, new CloseMetaPresenterRequest { JobId = "J1", HashCodes = new List<string> { "H1" } });
            Assert.True(close.Status);
            // After closing, the same job id and hash code no longer count as loaded.
            Assert.False((await Get<IsPresenterLoadedResponse>(ApiModel.META_PRESENTER_LOADED, "jobId=J1&hashCode=H1")).Status);
            // A closed presenter is not browsed any more.
            Assert.Equal(HttpStatusCode.InternalServerError, (await _fixture.Client.GetAsync(Api + ApiModel.META_GET_IMPORTS + "?jobId=J1&hashCode=H1")).StatusCode);
        }

        [Fact]
        public async Task DatabaseWriterPresenterBrowsesTheTablesOfItsDatabase()
        {
            // Reads the fixture's connection string back to reuse its port and database name.
            var product = new System.Data.SqlClient.SqlConnectionStringBuilder(_fixture.ConnectionString());
            string odbc = "Driver={FreeTDS};Server=127.0.0.1;Port=" + product.DataSource.Split(',')[1] + ";Database=" + product.InitialCatalog + ";Uid=sa;Pwd=unused;TDS_Version=7.4;";
            // The ODBC string is sent encrypted, just as the fixture encrypts its stored
            // connection strings.
            var load = await Post<LoadMetaPresenterResponse>(ApiModel.META_LOAD_WRT_PRESENTER, new LoadWriterPresenterRequest
                { JobId = "J3", HashCode = "W1", ConnectorId = "DB", ConnectorString = Pelrobex.Utils.Encryption.EncryptString(odbc), WriterType = eOutputWriterType.eDBWriter });
            Assert.True(load.Status);
            var imports = await Get<GetSupportedImportsResponse>(ApiModel.META_GET_IMPORTS, "jobId=J3&hashCode=W1");
            // FreeTDS' driver has no dialect of 022, so no schema counts as the default one.
            Assert.Contains("dbo.SYSTEMS", imports.PermittedImports.ConvertAll(i => i.Id));
            var views = await Get<ViewsResponse>(ApiModel.META_GET_VIEWS, "jobId=J3&hashCode=W1&importType=dbo.SYSTEMS");
            // The table's single view lists its columns as fields, SYSID among them.
            Assert.Contains("SYSID", Assert.Single(views.Views).Fields.ConvertAll(f => f.Id));
        }

        [Fact]
        public async Task ReaderOptionsAreValidatedByThePresenterLoadedForTheDefinitionsHash()
        {
            var job = new JobDefinition();
            // The reader's HashCode is the key its presenter is loaded under just below.
            TransformDefinition reader = job.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCustomReader);
            await Post<LoadMetaPresenterResponse>(ApiModel.META_LOAD_PRESENTER,
                new LoadMetaPresenterRequest { JobId = "J2", HashCode = reader.HashCode, IsReader = true, SystemId = "ACME" });
            var options = new List<ReaderOption> { new ReaderOption("Region", "Region") };

            // Builds a request with the same one-option list and a single value for that option.
            ValidateReaderOptionsRequest Request(string definition, string region)
                => new ValidateReaderOptionsRequest { JobId = "J2", TransformDefinitionString = definition, Options = options, OptionValues = new[] { region } };

            // A non-empty Region passes the add-in's ValidateSettings.
            Assert.True((await Post<ValidateReaderOptionsResponse>(ApiModel.META_VALIDATE_RDR_OPTIONS, Request(reader.GetXml(), "North"))).OK);
            // The presenter's own refusal comes back as its message.
            var refused = await Post<ValidateReaderOptionsResponse>(ApiModel.META_VALIDATE_RDR_OPTIONS, Request(reader.GetXml(), ""));
            Assert.False(refused.OK);
            Assert.Equal("Region is required", refused.Message);
            // Another transform has another hash, whose presenter was never loaded.
            string other = job.CreateTransform(null, "RDR00002", TransformTypes.eRead, (int)eInputReaderType.eCustomReader).GetXml();
            Assert.False((await Post<ValidateReaderOptionsResponse>(ApiModel.META_VALIDATE_RDR_OPTIONS, Request(other, "North"))).OK);
            // A definition that can't be read is refused with the reason.
            var unreadable = await Post<ValidateReaderOptionsResponse>(ApiModel.META_VALIDATE_RDR_OPTIONS, Request("<TRANSFORM", "North"));
            Assert.False(unreadable.OK);
            // Only the prefix is checked, because the reason after it comes from the failure to
            // read the definition.
            Assert.StartsWith("The connector type could not be loaded:", unreadable.Message);
        }
    }
}
