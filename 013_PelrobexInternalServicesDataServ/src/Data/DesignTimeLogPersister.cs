/*
 * Sends design-time log entries to SignalR clients as audit events, grouped by tenant and process.
 * WriteEntry looks up the transform's hash, first in a local cache and then in a job definition
 * taken from the Autofac scope. It then queues an AuditMessage on an unbounded channel. A
 * background loop, started by the constructor, reads that channel in batches keyed by group name
 * and sends each batch to the matching hub group. Dispose stops the loop by cancelling its token
 * and completing the channel writer.
 */
using Microsoft.AspNetCore.SignalR;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.Tenancy.Model;
using Autofac;
using Pelrobex.InternalServices.DataService.Extensions;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Utils.Collections;
using System.Threading.Channels;

namespace Pelrobex.InternalServices.DataService.Data
{
    public class DesignTimeLogPersister : ILogPersister, IDisposable
    {
        private readonly IHubContext<DataServiceHub> _hubContext;
        private readonly ITenantProvider _tenantProvider;
        private readonly ILifetimeScope _lifetimeScope;
        private Pelrobex.JobDefinition.JobDefinition? _jobDefinition;
        /// <summary>
        /// Caches transform id to hash. Only successful lookups are stored, so an id that could not
        /// be resolved is looked up again on its next entry.
        /// </summary>
        private readonly CompactStringMap _transformIdHashTranslation = new();
        /// <summary>
        /// Any thread calling WriteEntry may write to this channel, but only the background loop
        /// reads it, which is what SingleReader = true declares.
        /// </summary>
        private readonly Channel<AuditMessage> _auditChannel;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly Task _processingTask;
        /// <summary>
        /// A batch holds at most 1000 messages for one group, and BATCH_INTERVAL caps how long a
        /// batch waits to fill.
        /// </summary>
        private const int MAX_BATCH_SIZE = 1000;
        private static readonly TimeSpan BATCH_INTERVAL = TimeSpan.FromMilliseconds(100);
        private const int BATCH_TIME_MS = 100;
        private bool _disposed;

        public DesignTimeLogPersister(
            IHubContext<DataServiceHub> hubContext, 
            ITenantProvider tenantProvider,
            ILifetimeScope lifetimeScope)
        {
            _hubContext = hubContext;
            _tenantProvider = tenantProvider;
            _lifetimeScope = lifetimeScope;

            _auditChannel = Channel.CreateUnbounded<AuditMessage>(new UnboundedChannelOptions
            {
                SingleReader = true,
                SingleWriter = false
            });

            _cancellationTokenSource = new CancellationTokenSource();
            // The loop starts as soon as the object is built, and this instance owns the task
            // until Dispose stops it.
            _processingTask = ProcessAuditBatchesAsync(_cancellationTokenSource.Token);
        }

        public void WriteEntry(ErrorEntry logEntry)
        {
            // Source of truth for the transform's hash is the job definition's
            // TransformDefinition. Entries whose hash cannot be resolved are not sent.
            var transformHash = ResolveTransformHash(logEntry.TransformId);
            // An entry with no resolvable hash is dropped here, before any group name or channel
            // write.
            if (string.IsNullOrEmpty(transformHash)) return;

            // The string form of this group (tenant id, process id and Newtonsoft format) is both
            // the batching key and the hub group the batch is sent to.
            var group = new SignalRGroup(
                _tenantProvider.GetTenant().Id,
                logEntry.ProcessId, 
                DataSetFormat.Newtonsoft).ToString();

            var auditEventArgs = new AuditEventArgs
            {
                TransformId = logEntry.TransformId,
                TransformHash = transformHash,
                LogType = logEntry.LogType,
                Message = logEntry.ErrorReason,
                Source = logEntry.Source,
                ResultCode = logEntry.ResultCode,
                ProcessDate = logEntry.ProcessDate,
                TenantId = logEntry.TenantId
            };

            var message = new AuditMessage
            {
                MessageGroup = group,
                AuditDto = auditEventArgs
            };

            // On an unbounded channel TryWrite fails only once the writer is completed, so entries
            // written after Dispose are dropped.
            _auditChannel.Writer.TryWrite(message);
        }

        private string? ResolveTransformHash(string? transformId)
        {
            if (string.IsNullOrEmpty(transformId)) return null;
            if (_transformIdHashTranslation.TryGetValue(transformId, out var cached)) return cached;

            var jobDefinition = GetJobDefinition();
            if (jobDefinition == null) return null;

            var definition = jobDefinition.TransformDefinition(transformId);
            if (definition == null) return null;

            _transformIdHashTranslation.Add(transformId, definition.HashCode);
            return definition.HashCode;
        }

        private Pelrobex.JobDefinition.JobDefinition? GetJobDefinition()
        {
            // A found definition is cached for the object's lifetime, while a null result leaves
            // the field empty so that the next call tries to resolve it again.
            if (_jobDefinition != null) return _jobDefinition;
            try
            {
                // A JobDefinition registered directly in the scope is preferred, and otherwise the
                // session's definition is used. Any exception during resolution gives null.
                _jobDefinition = _lifetimeScope.TryResolve<Pelrobex.JobDefinition.JobDefinition>(out var cachedDefinition)
                    ? cachedDefinition
                    : _lifetimeScope.Resolve<Pelrobex.Data.Transform.ISession>()?.JobDefinition;
            }
            catch
            {
                _jobDefinition = null;
            }
            return _jobDefinition;
        }

        private async Task ProcessAuditBatchesAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Each batch has a Key, the MessageGroup shared by its messages, which becomes the
                // SignalR group name below.
                await foreach (var batch in _auditChannel.Reader.BatchGroupBy(
                    m => m.MessageGroup, MAX_BATCH_SIZE, BATCH_INTERVAL, cancellationToken))
                {
                    try
                    {
                        var dtos = batch.Select(m => m.AuditDto).ToArray();
                        if (dtos.Length > 0)
                        {
                            // Each batch is sent as one array through "ReceiveAudit". A failed
                            // send is caught inside the loop, so later batches still go out.
                            await _hubContext.Clients
                                .Group(batch.Key)
                                .SendAsync("ReceiveAudit", dtos, cancellationToken);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // cancelled exit
            }
            catch (Exception)
            {
            }
        }

        class AuditMessage
        {
            public string MessageGroup { get; set; }
            public AuditEventArgs? AuditDto { get; set; }
        }

        /// <summary>
        /// Waits up to 150 ms for pending work, then cancels the token and completes the writer,
        /// then waits another 50 ms. AggregateException from these waits is ignored, and _disposed
        /// ensures this runs only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        // Grace period - give processing task a chance to finish current work
                        _processingTask.Wait(TimeSpan.FromMilliseconds(150));
                        
                        _cancellationTokenSource.Cancel();
                        _auditChannel.Writer.Complete();
                        _processingTask.Wait(TimeSpan.FromMilliseconds(50));
                    }
                    catch (AggregateException)
                    {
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
    }
}
