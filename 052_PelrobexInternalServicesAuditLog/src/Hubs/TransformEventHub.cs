/*
 * Lets SignalR clients subscribe to transform events and catch up after a gap. A connection joins
 * ALL_GROUP to get every event, or a group named by an integration id; the hosted service sends
 * live events to these groups. The two Request methods read the shared event cache for entries
 * above the caller's last seen sequence and send them to the caller only. They then always send
 * CatchUpComplete with the caller's sequence and the cache's current one.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.InternalServices.AuditLog.Services;

namespace Pelrobex.InternalServices.AuditLog.Hubs
{
    public class TransformEventHub : Hub
    {
        /// <summary>
        /// The hosted service also uses this name and sends each event both here and to the event's
        /// integration group.
        /// </summary>
        public const string ALL_GROUP = "__all__";

        private readonly ITransformEventCache _cache;

        public TransformEventHub(ITransformEventCache cache)
        {
            _cache = cache;
        }

        public async Task JoinAll()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, ALL_GROUP);
        }

        public async Task UnJoinAll()
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, ALL_GROUP);
        }

        public async Task JoinIntegration(string integrationId)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, integrationId);
        }

        public async Task UnJoinIntegration(string integrationId)
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, integrationId);
        }

        public async Task RequestMissedEvents(long lastSequence)
        {
            var missedEvents = _cache.GetEventsSince(lastSequence);
            var events = missedEvents.Select(entry => MapToDto(entry)).ToList();

            // ReceiveEvents is skipped when nothing was missed, but CatchUpComplete is sent either
            // way.
            if (events.Count > 0)
            {
                await Clients.Caller.SendAsync("ReceiveEvents", events.ToArray());
            }

            // Example: the caller passes 10 while the cache is at 14. Entries 11 to 14 that the
            // cache still holds are sent, then CatchUpComplete(10, 14).
            await Clients.Caller.SendAsync("CatchUpComplete", lastSequence, _cache.CurrentSequence);
        }

        public async Task RequestMissedEventsForIntegration(string integrationId, long lastSequence)
        {
            var missedEvents = _cache.GetEventsSince(lastSequence);

            // Filtering happens in memory after all entries since lastSequence are read, and the
            // integration id must match exactly. CatchUpComplete still reports the cache's overall
            // sequence, not the last matching one.
            var filtered = missedEvents
                .Where(entry => entry.Event.IntegrationId == integrationId)
                .ToList();

            var events = filtered.Select(entry => MapToDto(entry)).ToList();

            if (events.Count > 0)
            {
                await Clients.Caller.SendAsync("ReceiveEvents", events.ToArray());
            }

            await Clients.Caller.SendAsync("CatchUpComplete", lastSequence, _cache.CurrentSequence);
        }

        private static TransformEventDto MapToDto(TransformEventCacheEntry entry)
        {
            return TransformEventDtoMapper.ToDto(entry.Event, entry.Sequence);
        }
    }
}
