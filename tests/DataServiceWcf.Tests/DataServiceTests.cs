// The three services of the PelrobexDataService process, called the way their built callers call them: the data
// service through 111's ClientProxy (the WebForms designer's preview), the connection tester through a channel on its
// contract and address (as the site's setup pages open it), the meta presenter through 061's PresenterClientProxy.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Pelrobex.Connectors.Service;
using Pelrobex.DataService;
using Pelrobex.DataService.Client;
using Pelrobex.DataService.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.WcfExtensions;
using Xunit;
using DataSetResultProgress = Pelrobex.DataService.Model.DataSetResultProgress;
using IConnectorMetaPresenter = Pelrobex.Connectors.Service.IConnectorMetaPresenter;

namespace DataServiceWcf.Tests
{
    [Collection(nameof(DataServiceFixture))]
    public sealed class DataServiceTests
    {
        private readonly DataServiceFixture _fixture;

        public DataServiceTests(DataServiceFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new instance for each test, so every test waits here before opening a
            // session with the shared service.
            _fixture.WaitForSessionsToClose();
        }

        /// <summary>
        /// Each field is a string taken from the given column of the comma-separated line.
        /// </summary>
        private static TransformRecordField AddField(TransformRecordDefinition record, string name, string position)
        {
            TransformRecordField field = record.CreateField(name);
            field.Type = IntManFieldTypeEnum.eString;
            field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, position);
            return field;
        }

        [Fact]
        public void PreviewOfAReaderComesBackThroughTheDataServiceClient()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "csv")).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brick" });
            var job = new JobDefinition { JobId = "PREVIEWJOB" };
            TransformDefinition reader = job.CreateTransform(null, "PREVIEWJOB0", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", "1");
            AddField(record, "Name", "2");
            // The saved file name, PREVIEWJOB.xml, matches the JOBCONFIG value of the row inserted
            // into the fixture's database.
            job.SaveDocument(Path.Combine(_fixture.WorkPath, job.JobId + ".xml"));
            _fixture.Execute("DataServiceWcfTests", "INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES ('PREVIEWJOB', 'preview', 1, 'PREVIEWJOB.xml')");

            using (var client = new ClientProxy())
            {
                Assert.True(client.IsAlive());
                // Initiating returns before the transform finishes, so the results are polled
                // below.
                client.InitiateTransform(job.JobId, reader.TransformId, job.GetXmlNode());

                DataSetResult result = client.GetTransformResults(job.JobId, reader.TransformId, DataSetFormat.JSON);
                // The loop polls up to 600 times at 100 ms, about 60 seconds, while progress is
                // Queued or PartialResults. Any other progress stops it and is judged below.
                for (int i = 0; i < 600 && (result.ResultProgress == DataSetResultProgress.Queued || result.ResultProgress == DataSetResultProgress.PartialResults); i++)
                {
                    Thread.Sleep(100);
                    result = client.GetTransformResults(job.JobId, reader.TransformId, DataSetFormat.JSON);
                }

                // The failure message joins any process errors with "; ", using an empty string
                // when ProcessErrors is null, and appends the service's captured output.
                Assert.True(result.ResultProgress == DataSetResultProgress.Complete,
                    result.ResultProgress + ": " + (result.ProcessErrors == null ? "" : string.Join("; ", result.ProcessErrors.ConvertAll(e => e.Message))) + _fixture.Output);
                Assert.Contains("Acme", result.DataSet);
                Assert.Contains("Brick", result.DataSet);
            }
        }

        [Fact]
        public void ResultsOfAJobNeverInitiatedComeBackAsAnError()
        {
            using (var client = new ClientProxy())
            {
                // No InitiateTransform call comes first, so the service has nothing for this job.
                DataSetResult result = client.GetTransformResults("NOSUCHJOB", "NOSUCHJOB0", DataSetFormat.JSON);

                // The missing job is reported as Error progress inside the result rather than
                // thrown, and its first process error names the job.
                Assert.Equal(DataSetResultProgress.Error, result.ResultProgress);
                Assert.Contains("NOSUCHJOB", result.ProcessErrors[0].Message);
            }
        }

        /// <summary>
        /// Each call opens a new channel over the data service's net.tcp binding, at the address
        /// ConnectionTester.ServiceUri gives.
        /// </summary>
        private static IConnectionTester ConnectionTesterChannel()
            => new ChannelFactory<IConnectionTester>(new DataServiceNetTcpBinding(), new EndpointAddress(ConnectionTester.ServiceUri)).CreateChannel();

        [Fact]
        public void DatabaseConnectionTestSucceedsAgainstTheDatabase()
        {
            // There is no assertion: the test passes unless DatabaseTest throws.
            ConnectionTesterChannel().DatabaseTest(new DatabaseConnection { ConnectionString = _fixture.OdbcConnectionString(_fixture.SqlServerPort) });
        }

        [Fact]
        public void DatabaseConnectionTestFailsWhereNoServerListens()
        {
            // a port nothing listens on: the connection is refused and the tester reports the failure as a fault
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            // Binding port 0 gets a free port from the system, and stopping the listener releases
            // it so nothing listens there when the tester connects.
            listener.Start();
            string port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();

            // ThrowsAny also accepts types derived from FaultException, such as a typed
            // FaultException<T>.
            Assert.ThrowsAny<FaultException>(() =>
                ConnectionTesterChannel().DatabaseTest(new DatabaseConnection { ConnectionString = _fixture.OdbcConnectionString(port) }));
        }

        [Fact]
        public void MetaPresenterServesTheConnectorCatalogue()
        {
            IConnectorMetaPresenter presenter = PresenterClientProxy.Instance;

            // The catalogue for the "en" culture is returned, and no presenter is loaded for an
            // unknown job and hash.
            Assert.NotNull(presenter.GetLoadedInstance("en"));
            Assert.False(presenter.IsPresenterLoaded("NOJOB", "NOHASH"));
        }
    }
}
