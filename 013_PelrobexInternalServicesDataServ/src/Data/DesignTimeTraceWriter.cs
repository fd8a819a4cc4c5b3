/*
 * Sends trace events from running transforms to SignalR clients in batches instead of one call per
 * event. WriteTrace stamps each event with its transform hash, tags it with the tenant/job JSON
 * group and queues it without blocking. A loop started in the constructor reads the queue and
 * groups messages by group name within size and time limits. Each group is sent as one
 * "ReceiveTrace" call. Dispose gives the loop a short time to drain, then cancels it and closes
 * the queue.
 */
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Pelrobex.InternalServices.DataService.Extensions;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.Tenancy.Model;
using System.Security.Cryptography;
using Pelrobex.JobDefinition.Data;
using System.Linq;
using Pelrobex.InternalServices.DataService.Model;
using System.Threading.Channels;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Collections;

namespace Pelrobex.InternalServices.DataService.Data
{
    public class DesignTimeTraceWriter : ITraceWriter, IDisposable
    {
        private readonly IHubContext<DataServiceHub> _hubContext;
        private readonly ITenantProvider _tenantProvider;
        private readonly JobDefinition.JobDefinition _jobDefinition;

        /// <summary>
        /// Many threads may call WriteTrace, but only the processing loop reads. Because the
        /// channel is unbounded, a write never waits or fails for capacity.
        /// </summary>
        private readonly Channel<TraceMessage> _traceChannel = Channel.CreateUnbounded<TraceMessage>(
            new UnboundedChannelOptions
            {
                SingleReader = true,
                SingleWriter = false
            });

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly Task _processingTask;
        /// <summary>
        /// Passed to BatchGroupBy together with MAX_BATCH_SIZE as the time and size limits of a
        /// batch.
        /// </summary>
        private static readonly TimeSpan BATCH_INTERVAL = TimeSpan.FromMilliseconds(100);
        private const int MAX_BATCH_SIZE = 1000;
        private const int BATCH_TIME_MS = 100;
        /// <summary>
        /// Caches transform id to hash, so the job definition is searched only the first time each
        /// transform id is seen.
        /// </summary>
        private readonly CompactStringMap _transformIdHashTranslation = new();

        private bool _disposed;

        public DesignTimeTraceWriter(IHubContext<DataServiceHub> hubContext, ITenantProvider tenantProvider, JobDefinition.JobDefinition jobDefinition)
        {
            _hubContext = hubContext;
            _tenantProvider = tenantProvider;
            _jobDefinition = jobDefinition;
            // The batching loop starts as soon as the writer is built. It runs until the token is
            // cancelled or the channel is completed.
            _processingTask = ProcessTraceBatchesAsync(_cancellationTokenSource.Token);
        }

        public void WriteTrace(string jobId, JobDefinition.Data.TraceEventArgs tracerDto)
        {
            // Traces always go to the JSON-format group for this tenant and job, so clients joined
            // only to the Xml group receive none.
            var messageGroup = new SignalRGroup(_tenantProvider.GetTenant().Id, jobId, DataSetFormat.JSON).ToString();

            // Dramatic space optimisation...
            if (!_transformIdHashTranslation.TryGetValue(tracerDto.TransformId, out var hashCode))
            {
                // On the first trace of a transform, its hash is looked up in the job definition
                // and stored. Later traces reuse the cached value.
                hashCode = _jobDefinition.TransformDefinition(tracerDto.TransformId).HashCode;
                _transformIdHashTranslation.Add(tracerDto.TransformId, hashCode);
            }
            tracerDto.TransformHash = hashCode;

            var message = new TraceMessage
            {
                MessageGroup = messageGroup,
                TracerDto = tracerDto
            };

            // The result is ignored. On an unbounded channel TryWrite fails only after Dispose has
            // completed the writer, and then the trace is dropped.
            _traceChannel.Writer.TryWrite(message);
        }

        private async Task ProcessTraceBatchesAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Each yielded group holds the messages for one group key within the batch limits,
                // and its Key is the SignalR group name.
                await foreach (var group in _traceChannel.Reader
                    .BatchGroupBy(
                        m => m.MessageGroup,
                        MAX_BATCH_SIZE,
                        BATCH_INTERVAL,
                        cancellationToken))
                {
                    try
                    {
                        var traceEvents = group.Select(m => m.TracerDto).ToArray();

                        if (traceEvents.Length == 0)
                            continue;

                        // Passing the token means a send still in flight is abandoned once Dispose
                        // cancels.
                        await _hubContext.Clients
                            .Group(group.Key)
                            .SendAsync("ReceiveTrace", traceEvents, cancellationToken);
                    }
                    catch (Exception)
                    {
                        // Just for production really, to make sure transforms continue if a clients connection is dropped whilst sending trace info back
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blocks for at most about 200 ms in total. The first wait gives queued traces up to 150
        /// ms to be batched and sent. Then cancelling the token and completing the writer stop the
        /// loop and reject new writes. The last wait allows 50 ms for the loop to end. A second
        /// call does nothing because of _disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        _processingTask.Wait(TimeSpan.FromMilliseconds(150));
                        _cancellationTokenSource.Cancel();
                        _traceChannel.Writer.Complete();
                        _processingTask.Wait(TimeSpan.FromMilliseconds(50));
                    }
                    catch (AggregateException)
                    {
                        // Expected on cancellation
                    }
                    _cancellationTokenSource.Dispose();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pairs a trace event with the group name it is batched by.
        /// </summary>
        private class TraceMessage
        {
            public string MessageGroup { get; set; }
            public JobDefinition.Data.TraceEventArgs TracerDto { get; set; }
        }

    }
}
