/*
 * Exercises the integration service's job-definition, diagramming, transform-setup, reader-setup
 * and script-check endpoints through the shared fixture's Send, which posts JSON as tenant 1 and
 * fails the test on any status other than 200. Results are checked both in the returned DTOs and
 * on disk. The product database's JOBDETAIL row gives the definition file's name under the
 * fixture's work folder, and the autosaved copy beside that file is read back with JobDefinition.
 * The classes in the collection share one fixture and so one running service, whose loaded
 * integration carries over from call to call, so the tests that edit a job each add their own
 * integration id.
 */
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.JobDefinition.Model.ReaderSetup;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using Pelrobex.Resources;
using Xunit;

namespace Integration.Tests
{
    /// <summary>The designer's jobs on the loaded job definition: integrations, a reader's setup, scripts.</summary>
    [Collection(nameof(IntegrationFixture))]
    public sealed class DesignTests
    {
        private const string JobApi = "/integration-api/jobdefinition/";
        private readonly IntegrationFixture _fixture;

        /// <summary>
        /// xUnit passes in the collection's single fixture instance, so the service, database and
        /// work folder are the same for every test here.
        /// </summary>
        public DesignTests(IntegrationFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The reply's JobDefinitionModel is the newly added job, which the service then treats as
        /// the loaded integration for the calls that follow.
        /// </summary>
        private Task<AddIntegrationResult> AddIntegration(string id)
            => _fixture.Send<AddIntegrationResult>("POST", JobApi + "addIntegration", new AddIntegrationRequest
            {
                NewIntegrationId = id,
                OpenFileType = JobDefinitionOpenFileType.Saved,
                LoadedIntegrationSaveOption = LoadedIntegrationSaveOption.Save
            });

        /// <summary>The job's row in the product database names its definition file in the work folder.</summary>
        private string DefinitionFile(string id)
        {
            // The connection opens on the fixture's product database and is disposed when the
            // query returns.
            using (SqlConnection connection = _fixture.Open())
            {
                // If no row matches, ExecuteScalar gives null and Path.Combine throws, so an
                // unknown job fails the test here rather than at the later file check.
                var query = new SqlCommand("SELECT JOBCONFIG FROM JOBDETAIL WHERE JOBID = @id", connection);
                query.Parameters.AddWithValue("@id", id);
                // JOBCONFIG is combined with the work folder, so the row holds a name relative to
                // it. An absolute path stored there would make Path.Combine return that path
                // unchanged.
                return Path.Combine(_fixture.Work, (string)query.ExecuteScalar());
            }
        }

        [Fact]
        public async Task AnIntegrationIsAddedSavedClosedAndLoadedAgain()
        {
            // The definition file exists as soon as the integration is added, before any explicit
            // save.
            JobDefinitionModel model = (await AddIntegration("IN1")).JobDefinitionModel;
            Assert.Equal("IN1", model.IntegrationId);
            Assert.True(File.Exists(DefinitionFile("IN1")));

            // The edited model is sent back whole, and the saved file on disk must then carry the
            // new description.
            model.Description = "Orders in";
            Assert.True((await _fixture.Send<SaveIntegrationResult>("POST", JobApi + "saveIntegration",
                new SaveIntegrationRequest { JobDefinitionModel = model, SaveType = JobDefinitionOpenFileType.Saved })).Success);
            Assert.Contains("Orders in", File.ReadAllText(DefinitionFile("IN1")));
            // The close uses the Undefined save type, and afterwards the loaded integration has a
            // null IntegrationId, meaning nothing is loaded.
            Assert.True((await _fixture.Send<CloseIntegrationResult>("POST", JobApi + "closeIntegration",
                new CloseIntegrationRequest { JobDefinitionModel = model, SaveType = JobDefinitionOpenFileType.Undefined })).OK);
            Assert.Null((await _fixture.Send<JobDefinitionModel>("GET", JobApi + "getLoadedIntegration")).IntegrationId);

            // The description comes back both in the load result and as the loaded integration, so
            // it was read from the saved file.
            LoadIntegrationResult loaded = await _fixture.Send<LoadIntegrationResult>("POST", JobApi + "loadIntegration",
                new LoadIntegrationRequest { IntegrationId = "IN1", OpenFileType = JobDefinitionOpenFileType.Saved, LoadedIntegrationSaveOption = LoadedIntegrationSaveOption.Save });
            Assert.Equal("Orders in", loaded.JobDefinitionModel.Description);
            Assert.Equal("Orders in", (await _fixture.Send<JobDefinitionModel>("GET", JobApi + "getLoadedIntegration")).Description);
        }

        [Fact]
        public async Task AReaderTransformIsAddedAndSetUp()
        {
            await AddIntegration("IN3");
            // The new node's TransformHash is the key that every later setup call uses to address
            // this reader.
            NodeDetails node = await _fixture.Send<NodeDetails>("POST", "/integration-api/diagramming/addentrynode",
                new AddEntryNodeRequest { TransformType = TransformTypes.eRead, SubType = (int)eInputReaderType.eCSVReader, X = -1, Y = -1 });
            Assert.True(node.IsOK);

            Assert.True((await _fixture.Send<UpdateTransformResult>("POST", "/integration-api/transformsetup/updateComment",
                new UpdateTransformCommentRequest { TransformHash = node.TransformHash, Comment = "Orders file" })).OK);
            // The client shows a tab delimiter as \t and sends it back so.
            ReaderSetupDto setup = await _fixture.Send<ReaderSetupDto>("POST", "/integration-api/readersetup/update", new UpdateReaderOptionsRequest
            {
                TransformHash = node.TransformHash,
                Options = new Dictionary<string, string> { [GlobalResources.XML_ATTR_CSV_READ_DELIMITER] = @"\t" }
            });
            // The reply keeps the escaped two-character form that the client sent.
            Assert.Equal(@"\t", setup.Options[GlobalResources.XML_ATTR_CSV_READ_DELIMITER]);

            // The fixture's Send splits the path at '?' into the request path and the query
            // string.
            Assert.Equal("Orders file", (await _fixture.Send<TransformSetupModel>("GET", "/integration-api/transformsetup/getsetup?transformHash=" + node.TransformHash)).Comment);
            // The edits are kept as the job's autosaved version beside its saved file.
            Assert.True((await _fixture.Send<HasChangesResult>("GET", JobApi + "hasChanges")).HasChanges);
            // The autosaved file is the definition file's path with the extension changed to
            // .autosav. There the delimiter is a single tab character, so the two characters
            // backslash and t are stored unescaped while the API returns them escaped.
            var autosaved = new Pelrobex.JobDefinition.JobDefinition(Path.ChangeExtension(DefinitionFile("IN3"), ".autosav"));
            Assert.Equal("\t", autosaved.TransformDefinitionByHash(node.TransformHash).Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER));
        }

        [Fact]
        public async Task AVBScriptExpressionIsCheckedWithTheErrorPosition()
        {
            const string Api = "/integration-api/scriptEvaluator/checkSyntaxStandalone";
            // WholeFunction false checks a lone expression rather than a whole function.
            Assert.True((await _fixture.Send<ScriptResult>("POST", Api, new CheckSyntaxRequest { FunctionCode = "Left(\"abc\", 2) & \"d\"", WholeFunction = false })).OK);

            // The position is the editor's: the column in the line as typed.
            ScriptResult bad = await _fixture.Send<ScriptResult>("POST", Api, new CheckSyntaxRequest { FunctionCode = "Left(\"abc\", 2) &", WholeFunction = false });
            Assert.False(bad.OK);
            Assert.Equal((1, 16), (bad.Line, bad.Column));
        }
    }
}
