/*
 * Forwards ErrorEntry messages from a message queue to SignalR clients grouped by tenant and job.
 * The constructor starts a background loop that keeps receiving until Dispose clears
 * _showMessages. Clients call JoinJob or UnJoinJob with a job id. The tenant comes from the
 * caller's "DataKey" claim. For example, the claim "7." and JobId "abc" give group "7_abc". An
 * entry with TenantId 7 and ProcessId "abc" builds the same name, so it reaches only that group.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.SignalR;
using Pelrobex.LogService.Dequeue.Model;
using Pelrobex.Log.Model;
using System.Collections.Concurrent;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.LogService.Dequeue.Hubs;

public class ErrorEntryHub : Hub
{

    /// <summary>
    /// Static, so it would be shared by every hub instance.
    /// </summary>
    private static readonly ConcurrentDictionary<string, bool> GroupStatus = new();
    private readonly IMessageQueue _msgQueue;
    /// <summary>
    /// Passed to Receive as the wait for each receive, and also used as the delay in milliseconds
    /// after a failure.
    /// </summary>
    private const double MESSAGE_QUEUE_WAITING_TIME = 1000;
    /// <summary>
    /// Volatile so the background loop sees a clear made by Dispose on another thread.
    /// </summary>
    private volatile bool _showMessages = true;

    public ErrorEntryHub(IMessageQueue msgQueue)
    {
        _msgQueue = msgQueue;
        // Fire and forget
        _= Task.Run(()=> ReceiveErrorEntries());
    }

    protected override void Dispose(bool disposing)
    {
        // The loop stops only after its current receive returns.
        if (disposing)
            _showMessages = false;
        base.Dispose(disposing);
    }

    public async Task JoinJob(SignalRGroup signalRGroup)
    {
        var groupName = CreateGroupName(signalRGroup);
        await Groups.AddToGroupAsync(Context.ConnectionId, groupName);
    }

    public async Task UnJoinJob(SignalRGroup signalRGroup)
    {
        var groupName = CreateGroupName(signalRGroup);
        await Groups.RemoveFromGroupAsync(Context.ConnectionId, groupName);
    }

    private async Task ReceiveErrorEntries()
    {
        while (_showMessages)
        {
            try
            {
                ErrorEntry? messageErrorEntry;
                var message = await _msgQueue.Receive<ErrorEntry>(MESSAGE_QUEUE_WAITING_TIME);

                if (message is not null)
                {
                    messageErrorEntry = message.Body;
                    var groupName = $"{messageErrorEntry.TenantId}_{messageErrorEntry.ProcessId}";
                    await Clients.Group(groupName).SendAsync("ReceiveErrorEntries", messageErrorEntry);
                }
            }
            catch (Exception ex)
            {
                // Notify all clients of the error and continue processing other messages
                ErrorEntry errorEntry = new()
                {
                    ErrorReason = "Error while receiving messages."
                };
                // Once disposal has begun, the loop exits without broadcasting the failure.
                if (!_showMessages)
                    break;
                await Clients.All.SendAsync("ReceiveErrorEntries", errorEntry);
                // The pause keeps a queue that fails over and over from flooding every client.
                await Task.Delay(TimeSpan.FromMilliseconds(MESSAGE_QUEUE_WAITING_TIME));
            }
        }
    }
    private string CreateGroupName(SignalRGroup signalRGroup)
    {
        // A caller with no tenant claim is rejected, so it can never join a group without a tenant
        // prefix.
        var tenantId = GetTenantIdFromToken() ?? throw new HubException("Tenant could not be determined.");
        return $"{tenantId}_{signalRGroup.JobId}";
    }

    private string? GetTenantIdFromToken()
    {
        var user = Context.User;
        if (user == null)
            return null;
        var tenantIdClaim = user.Claims.FirstOrDefault(c => c.Type == "DataKey");
        // Trailing dots are trimmed, so "7." and "7" map to the same group.
        return tenantIdClaim?.Value.TrimEnd('.');
    }
}
