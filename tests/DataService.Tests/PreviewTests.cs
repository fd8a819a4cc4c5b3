// The designer asks 013 to run one transform of a stored job (POST /DataService/ExecuteTransform) and the
// transform's records and status reach the SignalR clients that joined the job's group on /hubs/dataServices.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Xunit;

namespace DataService.Tests
{
    /// <summary>
    /// All tests share one DataServiceFixture, so each one gives its job a distinct id and, through
    /// CsvJob, its own folder under Root.
    /// </summary>
    [Collection(nameof(DataServiceFixture))]
    public sealed class PreviewTests
    {
        private readonly DataServiceFixture _fixture;

        public PreviewTests(DataServiceFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>A stored job whose CSV reader reads two customers from a file of its own.</summary>
        private (JobDefinition Job, TransformDefinition Reader) CsvJob(string jobId)
        {
            // The folder is named after the job id, so jobs with different ids never read each
            // other's in.csv.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brick" });
            var job = new JobDefinition { JobId = jobId };
            // A null parent makes the reader a root transform, and its id is the job id followed
            // by "0".
            TransformDefinition reader = job.CreateTransform(null, jobId + "0", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            // Positions 1 and 2 map the two comma-separated columns of each line to Code and Name.
            foreach (var (name, position) in new[] { ("Code", "1"), ("Name", "2") })
            {
                TransformRecordField field = record.CreateField(name);
                field.Type = IntManFieldTypeEnum.eString;
                field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, position);
            }
            return (job, reader);
        }

        /// <summary>
        /// Each call builds a new client on the fixture's server and posts to the controller path
        /// joined with the preview action.
        /// </summary>
        private Task<HttpResponseMessage> ExecuteTransform(DataServiceRequest request)
            => _fixture.Server.CreateClient().PostAsJsonAsync($"{ApiModel.DATA_SVC_CTLR_PATH}/{ApiModel.INITIATE_PREVIEW}", request);

        /// <summary>Previews the transform as the designer does (join the job's JSON group, then ask) and returns the
        /// statuses (transform hash and status) and the last data of that transform the group got until it ended.</summary>
        private async Task<((string Hash, TransformStatusOptions Status)[] Statuses, DataServiceResult Data)> Preview(JobDefinition job, TransformDefinition transform)
        {
            await using HubConnection connection = _fixture.HubConnection();
            var statuses = new ConcurrentQueue<(string, TransformStatusOptions)>();
            DataServiceResult data = null;
            // RunContinuationsAsynchronously keeps the awaiting test code off the SignalR callback
            // thread that sets the result.
            var ended = new TaskCompletionSource<TransformStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            connection.On<DataServiceResult>(DataServiceSignalRMethods.RECEIVE_DATA_FROM_SIGNALR, result =>
            {
                // Data for other transforms of the job is ignored, such as the parent during a
                // chained preview. Only the last message for this hash is kept.
                if (result.TransformHash == transform.HashCode)
                    data = result;
            });
            // Every status is queued, whatever its transform, so a chained preview shows which
            // transforms started and in what order.
            connection.On<TransformStatus>(DataServiceSignalRMethods.RECEIVE_TRANSFORM_STATUS_FROM_SIGNALR, status =>
            {
                statuses.Enqueue((status.TransformHash, status.Status));
                // Both Completed and Error end the wait, so a failed run is reported through
                // end.Error rather than as a timeout.
                if (status.TransformHash == transform.HashCode && status.Status is TransformStatusOptions.Completed or TransformStatusOptions.Error)
                    ended.TrySetResult(status);
            });
            await connection.StartAsync();
            // The group is joined before the request is posted, so no early status is missed. Its
            // name is built from 1, the job id and the JSON format.
            await connection.InvokeAsync(DataServiceSignalRMethods.JOIN, new SignalRGroup(1, job.JobId, DataSetFormat.JSON).ToString());

            // The whole job definition travels as XML with the request, and the hash picks the
            // transform to run.
            HttpResponseMessage response = await ExecuteTransform(new DataServiceRequest
            {
                JobId = job.JobId,
                TransformHash = transform.HashCode,
                JobDefinitionXml = job.GetXmlNode().OuterXml
            });

            // A true Status only means the request was accepted. Records and statuses arrive
            // through the hub.
            Assert.True((await response.Content.ReadFromJsonAsync<DataServiceResponse>()).Status);
            // WaitAsync throws a TimeoutException if no Completed or Error status for this hash
            // arrives within 60 seconds.
            TransformStatus end = await ended.Task.WaitAsync(TimeSpan.FromSeconds(60));
            Assert.True(end.Status == TransformStatusOptions.Completed, end.Error);
            return (statuses.ToArray(), data);
        }

        [Fact]
        public async Task PreviewOfAReaderStreamsItsRecordsAndCompletionToTheJobsGroup()
        {
            var (job, reader) = CsvJob("DSPREVIEW");
            // Storing the job lets the service accept its id; RequestsThatStartNothing shows that
            // an unstored job is refused.
            _fixture.Store(job);

            var (statuses, data) = await Preview(job, reader);

            // The exact sequence is required: only two statuses, both for the reader, with Started
            // before Completed.
            Assert.Equal(new[] { (reader.HashCode, TransformStatusOptions.Started), (reader.HashCode, TransformStatusOptions.Completed) }, statuses);
            // The data sent with Completed holds all that the reader read.
            Assert.Contains("C001", data.Data.ToString());
            Assert.Contains("Brick", data.Data.ToString());
        }

        [Fact]
        public async Task PreviewOfAChildRunsItsParentOnceAndThenTakesTheParentsCachedRecords()
        {
            var (job, reader) = CsvJob("DSCHAIN");
            TransformDefinition filter = job.CreateTransform(reader, "DSCHAIN1", TransformTypes.eFilter, 0);
            // The condition keeps only the Customer records whose Name is Brick.
            filter["Customer"].SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, "%Name = \"Brick\"");
            _fixture.Store(job);

            var (first, data) = await Preview(job, filter);
            // The second preview runs the same filter again on the same fixture, after the first
            // preview has finished.
            var (second, _) = await Preview(job, filter);

            // On the first preview the reader starts before the filter, because the filter needs
            // its parent's records.
            Assert.Equal(new[] { reader.HashCode, filter.HashCode }, first.Where(s => s.Status == TransformStatusOptions.Started).Select(s => s.Hash));
            // On the second preview only the filter starts; the reader's records are taken from
            // what the first run left.
            Assert.Equal(new[] { filter.HashCode }, second.Where(s => s.Status == TransformStatusOptions.Started).Select(s => s.Hash));
            Assert.Contains("Brick", data.Data.ToString());
            // Acme is absent, so the filter was applied rather than the reader's records passed
            // through.
            Assert.DoesNotContain("Acme", data.Data.ToString());
        }

        [Fact]
        public async Task RequestsThatStartNothing()
        {
            // The job is built but never passed to Store.
            var (job, reader) = CsvJob("DSUNKNOWN");

            // A job that is not stored is refused before its definition is read.
            HttpResponseMessage unknown = await ExecuteTransform(new DataServiceRequest { JobId = job.JobId, TransformHash = reader.HashCode, JobDefinitionXml = job.GetXmlNode().OuterXml });
            // The refusal comes back as a 500 whose body names the job.
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
            Assert.Contains(job.JobId + " Does Not Exist", await unknown.Content.ReadAsStringAsync());

            // A cancel needs no definition, and says no run was cancelled when none runs under the tenant, job and hash.
            HttpResponseMessage cancel = await ExecuteTransform(new DataServiceRequest { JobId = job.JobId, TransformHash = reader.HashCode, IsCancellationRequested = true });
            Assert.False((await cancel.Content.ReadFromJsonAsync<DataServiceResponse>()).Status);
        }
    }
}
