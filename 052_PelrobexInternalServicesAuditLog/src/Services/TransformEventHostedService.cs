/*
 * Background loop that drains the transform event queue one item at a time. Each item is written
 * to the database, then added to the shared cache, which assigns its sequence number. It is then
 * sent to SignalR clients in its integration group and in the all-events group. If a step throws,
 * the error is logged and the loop moves on to the next item; stopping the host ends the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Pelrobex.InternalServices.AuditLog.Hubs;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventHostedService : BackgroundService
    {
        private readonly ITransformEventQueue _queue;
        private readonly ITransformEventWriter _writer;
        private readonly ITransformEventCache _cache;
        private readonly IHubContext<TransformEventHub> _hubContext;
        private readonly ILogger<TransformEventHostedService> _logger;

        public TransformEventHostedService(
            ITransformEventQueue queue,
            ITransformEventWriter writer,
            ITransformEventCache cache,
            IHubContext<TransformEventHub> hubContext,
            ILogger<TransformEventHostedService> logger)
        {
            _queue = queue;
            _writer = writer;
            _cache = cache;
            _hubContext = hubContext;
            _logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    // Waits until an item is available; stopping cancels the wait with an
                    // OperationCanceledException.
                    var workItem = await _queue.DequeueAsync(stoppingToken);

                    // The write comes first, so a failed insert means the item is neither cached
                    // nor broadcast.
                    await _writer.WriteAsync(workItem);
                    _cache.Add(workItem);
                    await BroadcastEventAsync(workItem);
                }
                catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
                {
                    // Only a cancellation caused by shutdown ends the loop; any other
                    // OperationCanceledException reaches the general handler below and is logged.
                    break;
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed so that one bad item does not stop the
                    // service.
                    _logger.LogError(ex, "Error processing transform event.");
                }
            }
        }

        private async Task BroadcastEventAsync(TransformEventWorkItem workItem)
        {
            // The cache counter is read after Add and sent as the event's sequence, the same scale
            // clients pass back to RequestMissedEvents.
            var eventDto = TransformEventDtoMapper.ToDto(workItem, _cache.CurrentSequence);

            TransformEventDto[] payload = new[] { eventDto };

            // A connection that joined both this group and ALL_GROUP receives the event twice.
            await _hubContext.Clients.Group(workItem.IntegrationId).SendAsync("ReceiveEvents", payload);
            await _hubContext.Clients.Group(TransformEventHub.ALL_GROUP).SendAsync("ReceiveEvents", payload);
        }
    }
}
